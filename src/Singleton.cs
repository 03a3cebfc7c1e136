using UnityEngine;

/// <summary>
/// Base of the managers reached through Singleton&lt;T&gt;.Instance. The instance is the one in
/// the scene, or, when there is none, a new GameObject named after T that carries it.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	static T s_instance = null;

	public static T Instance
	{
		get
		{
			// A destroyed instance compares equal to null, so a new one takes its place.
			if (s_instance == null)
			{
				s_instance = FindObjectOfType(typeof(T)) as T;

				if (s_instance == null)
				{
					GameObject go = new GameObject(typeof(T).Name);
					s_instance = go.AddComponent<T>();
				}
			}

			return s_instance;
		}
	}

	/// <summary>
	/// The first instance to wake is the one Instance hands out. A subclass that declares its own
	/// Awake replaces this one, so OnStart does not run for it.
	/// </summary>
	void Awake()
	{
		if (s_instance == null)
			s_instance = this as T;

		OnStart();
	}

	/// <summary>
	/// Runs once, when the component wakes (as soon as Instance has made it, or when its scene is
	/// loaded).
	/// </summary>
	protected virtual void OnStart()
	{
	}

	/// <summary>
	/// Keeps the object (with its hierarchy) when another scene is loaded.
	/// </summary>
	protected void SetDontDestroyOnLoad()
	{
		DontDestroyOnLoad(transform.root.gameObject);
	}
}
