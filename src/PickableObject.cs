using UnityEngine;

/// <summary>
/// An object in the 3D view that the player can pick (NPCs, treasure boxes). A pick reaches it from
/// the scene's ObjectPicker, or as a click on its collider, and only while that picker is running.
/// </summary>
public abstract class PickableObject : MonoBehaviour
{
	/// <summary>
	/// What the object does when picked.
	/// </summary>
	protected abstract void OnPick();

	void OnClick()
	{
		ObjectPicker picker = FindObjectOfType<ObjectPicker>();
		if (picker != null && picker.IsRunning)
			OnPick();
	}
}
