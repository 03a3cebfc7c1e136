/*
 * When picked, activates the assigned target object; does nothing if no target is set.
 */
using UnityEngine;

public class TestNPC : PickableObject
{
	public GameObject target;
	
	protected override void OnPick()
	{
		if (target)
		{
			target.SetActive(true);
		}
	}
}
