// Stand-in for the DynamicBone asset (springy secondary motion of a bone chain, such as hair or
// cloth). Physics and animation are not simulated here: the component keeps the root of its chain
// and whether it is enabled.
using UnityEngine;

public class DynamicBone : MonoBehaviour
{
	/// <summary>The first bone of the chain that swings.</summary>
	public Transform m_Root;
}
