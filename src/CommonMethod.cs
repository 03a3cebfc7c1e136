/*
 * Holds a shared set-item count constant and Transform extension helpers that find, test for or
 * create components on a transform or its children.
 */
using UnityEngine;

public class CommonInfo
{
	public const int m_nSetItemFullSetCount = 5;
}

public static class TransformExtension
{
	public static T FindChildComponent<T>(this Transform transofrm, string childPath) where T : Component
	{
		Transform findobj = transofrm.Find( childPath);


		if( null != findobj)
		{
			return findobj.GetComponent<T>();
		}

		return null;
	}

	public static bool HaveComponent<T>(this Transform transform) where T : Component
	{
		return (transform.GetComponent<T>() != null);
	}

	public static T GetOrAddComponent<T>(this Transform transform) where T : Component
	{
		// A missing Unity component converts to false, so this returns the existing component or
		// adds a new one.
		if ( transform.GetComponent<T>())
			return transform.GetComponent<T>();
		else
			return transform.gameObject.AddComponent<T>();
	}
}
