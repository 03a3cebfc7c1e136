// Stand-in for NGUI's NGUITools: helpers for the object tree of a user interface.
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
	/// <summary>A new child of parent: a copy of prefab when one is given, else an empty object. It
	/// takes the parent's layer and sits at the parent's origin with no rotation and unit scale.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = prefab != null ? Object.Instantiate(prefab) : new GameObject();
		if (parent != null)
		{
			Transform t = go.transform;
			t.SetParent(parent.transform, false);
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	/// <summary>The active camera that draws the layer: one on that layer.</summary>
	public static Camera FindCameraForLayer(int layer)
	{
		foreach (Camera cam in Object.FindObjectsOfType<Camera>())
			if (cam.gameObject.layer == layer && cam.enabled) return cam;
		return null;
	}

	/// <summary>The T on go or on the nearest of its ancestors that has one.</summary>
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T c = t.gameObject.GetComponent<T>();
			if (c != null) return c;
		}
		return null;
	}

	/// <summary>Whether go exists and is active in the hierarchy.</summary>
	public static bool GetActive(GameObject go)
	{
		return go != null && go.activeInHierarchy;
	}

	/// <summary>The path of go's name from its root: "Root/Panel/Button".</summary>
	public static string GetHierarchy2(GameObject go)
	{
		if (go == null) return "";
		List<string> names = new List<string>();
		for (Transform t = go.transform; t != null; t = t.parent) names.Add(t.name);
		names.Reverse();
		return string.Join("/", names.ToArray());
	}
}
