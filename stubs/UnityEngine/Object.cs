// Stand-in for the Unity engine's object model: Object (with the engine's "destroyed equals null"
// rule), GameObject, Component, Behaviour, MonoBehaviour and Transform. Scripts' messages (Awake,
// OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy) are found by reflection and called by
// EngineLoop, as the engine does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum HideFlags { HideAndDontSave = 61 }
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		static int s_nextId = 1;
		readonly int m_id = s_nextId++;
		internal bool m_destroyed;
		string m_name = "";

		public virtual string name { get { return m_name; } set { m_name = value; } }
		public HideFlags hideFlags { get; set; }
		public int GetInstanceID() { return m_id; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : (o == null && m_destroyed); }
		public override int GetHashCode() { return m_id; }

		public static void Destroy(Object obj) { EngineLoop.Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { EngineLoop.Destroy(obj, t); }
		public static void DestroyImmediate(Object obj) { EngineLoop.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj is Component ? ((Component)obj).gameObject : obj as GameObject;
			if (go != null) go.transform.root.gameObject.m_dontDestroy = true;
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)EngineLoop.Clone(original, null); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)EngineLoop.Clone(original, parent); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			T copy = Instantiate(original);
			Transform t = copy is Component ? ((Component)(Object)copy).transform : copy is GameObject ? ((GameObject)(Object)copy).transform : null;
			if (t != null) { t.position = position; t.rotation = rotation; }
			return copy;
		}
		public static Object Instantiate(Object original) { return EngineLoop.Clone(original, null); }

		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in EngineLoop.FindAll(type)) return o;
			return null;
		}
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object[] FindObjectsOfType(Type type) { return EngineLoop.FindAll(type).ToArray(); }
		public static T[] FindObjectsOfType<T>() where T : Object { return EngineLoop.FindAll(typeof(T)).ConvertAll(o => (T)o).ToArray(); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true;
		internal bool m_dontDestroy;
		/// <summary>An asset (a prefab or a placeholder from Resources): not in any scene, never run.</summary>
		internal bool m_isAsset;
		/// <summary>
		/// Any int is kept here; Unity accepts only layers 0 to 31 and reports an error for others.
		/// </summary>
		public int layer;
		/// <summary>
		/// Any string can be set here; Unity throws when the tag being set is not defined in its
		/// tag list.
		/// </summary>
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }
		internal GameObject(string name, bool asset)
		{
			this.name = name;
			m_isAsset = asset;
			m_components.Add(new Transform { m_gameObject = this });
			if (!asset) EngineLoop.Register(this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return (Transform)m_components[0]; } }
		public bool activeSelf { get { return m_activeSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = transform; t != null; t = t.m_parent)
					if (!t.m_gameObject.m_activeSelf) return false;
				return !transform.root.m_gameObject.m_isAsset && !m_destroyed;
			}
		}
		public void SetActive(bool value)
		{
			if (m_activeSelf == value) return;
			bool was = activeInHierarchy;
			m_activeSelf = value;
			EngineLoop.ActiveChanged(this, was);
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.m_gameObject = this;
			m_components.Add(c);
			EngineLoop.Added(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			if (!typeof(Component).IsAssignableFrom(type) && !type.IsInterface)
				throw new ArgumentException("GetComponent requires that the requested component '" + type.Name + "' derives from MonoBehaviour or Component or is an interface.");
			foreach (Component c in m_components) if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component[] GetComponents(Type type) { return m_components.FindAll(c => !c.m_destroyed && type.IsInstanceOfType(c)).ToArray(); }

		public Component GetComponentInChildren(Type type, bool includeInactive = false)
		{
			Component[] all = GetComponentsInChildren(type, includeInactive);
			return all.Length > 0 ? all[0] : null;
		}
		public T GetComponentInChildren<T>(bool includeInactive = false) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			List<Component> found = new List<Component>();
			Collect(this, type, includeInactive, found);
			return found.ToArray();
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return Array.ConvertAll(GetComponentsInChildren(typeof(T), includeInactive), c => (T)(object)c); }
		static void Collect(GameObject go, Type type, bool includeInactive, List<Component> found)
		{
			if (!includeInactive && !go.m_activeSelf) return;
			found.AddRange(go.GetComponents(type));
			foreach (Transform child in go.transform.m_children.ToArray()) Collect(child.m_gameObject, type, includeInactive, found);
		}
		public Component GetComponentInParent(Type type)
		{
			// This walks up from this object whatever the active state; Unity's
			// GetComponentInParent without includeInactive returns only components on active
			// objects.
			for (Transform t = transform; t != null; t = t.m_parent)
			{
				Component c = t.m_gameObject.GetComponent(type);
				if (c != null) return c;
			}
			return null;
		}
		public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }

		/// <summary>Finds an active object by name, or by a path of names ("A/B").</summary>
		public static GameObject Find(string name)
		{
			// Leading and trailing slashes are dropped, so "/A" matches an active A at any depth;
			// in Unity a leading slash limits the search to root objects.
			string[] path = name.Trim('/').Split('/');
			foreach (GameObject go in EngineLoop.Objects())
			{
				if (go.name != path[path.Length - 1] || !go.activeInHierarchy) continue;
				Transform t = go.transform;
				bool match = true;
				for (int i = path.Length - 2; i >= 0 && match; i--)
				{
					t = t.m_parent;
					match = t != null && t.name == path[i];
				}
				if (match) return go;
			}
			return null;
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in m_components.ToArray())
				if (c is MonoBehaviour && !c.m_destroyed) received |= EngineLoop.Call(c, methodName, value, true);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}

	public class Component : Object
	{
		internal GameObject m_gameObject;
		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject.transform; } }
		public override string name { get { return m_gameObject.name; } set { m_gameObject.name = value; } }
		public bool CompareTag(string t) { return m_gameObject.tag == t; }
		public Component GetComponent(Type type) { return m_gameObject.GetComponent(type); }
		public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
		public Component GetComponentInChildren(Type type, bool includeInactive = false) { return m_gameObject.GetComponentInChildren(type, includeInactive); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return m_gameObject.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return m_gameObject.GetComponentInParent<T>(); }
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { m_gameObject.SendMessage(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		internal bool m_enabled = true;
		public bool enabled
		{
			get { return m_enabled; }
			set { if (m_enabled != value) { m_enabled = value; EngineLoop.EnabledChanged(this); } }
		}
		public bool isActiveAndEnabled { get { return m_enabled && m_gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_awoken, m_started;

		public Coroutine StartCoroutine(IEnumerator routine) { return EngineLoop.StartCoroutine(this, routine); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = EngineLoop.FindMethod(GetType(), methodName);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			object[] args = m.GetParameters().Length == 0 ? null : new object[] { value };
			Coroutine c = StartCoroutine((IEnumerator)m.Invoke(this, args));
			c.m_methodName = methodName;
			return c;
		}
		public void StopCoroutine(Coroutine routine) { EngineLoop.StopCoroutines(this, c => c == routine); }
		public void StopCoroutine(string methodName) { EngineLoop.StopCoroutines(this, c => c.m_methodName == methodName); }
		public void StopAllCoroutines() { EngineLoop.StopCoroutines(this, c => true); }

		public void Invoke(string methodName, float time) { EngineLoop.Invoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { EngineLoop.Invoke(this, methodName, time, repeatRate); }
		public void CancelInvoke(string methodName) { EngineLoop.CancelInvoke(this, methodName); }
		public bool IsInvoking(string methodName) { return EngineLoop.IsInvoking(this, methodName); }
		public static void print(object message) { Debug.Log(message); }
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform m_parent;
		internal readonly List<Transform> m_children = new List<Transform>();
		Vector3 m_localPosition = Vector3.zero, m_localScale = Vector3.one;
		Quaternion m_localRotation = Quaternion.identity;

		public Transform parent
		{
			get { return m_parent; }
			set { SetParent(value, true); }
		}
		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == m_parent) return;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			bool was = m_gameObject.activeInHierarchy;
			if (m_parent != null) m_parent.m_children.Remove(this);
			m_parent = p;
			if (p != null) p.m_children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = p != null ? p.lossyScale : Vector3.one;
				m_localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			EngineLoop.ActiveChanged(m_gameObject, was);
		}
		static float Div(float a, float b) { return b == 0f ? a : a / b; }

		public Transform root { get { Transform t = this; while (t.m_parent != null) t = t.m_parent; return t; } }
		public int childCount { get { return m_children.Count; } }
		/// <summary>
		/// An index out of range throws ArgumentOutOfRangeException from the list here; Unity
		/// throws a UnityException saying the transform child is out of bounds.
		/// </summary>
		public Transform GetChild(int index) { return m_children[index]; }
		public IEnumerator GetEnumerator() { return m_children.ToArray().GetEnumerator(); }
		public void SetSiblingIndex(int index)
		{
			if (m_parent == null) return;
			m_parent.m_children.Remove(this);
			m_parent.m_children.Insert(Math.Max(0, Math.Min(index, m_parent.m_children.Count)), this);
		}
		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
		/// <summary>Finds a child by name, or by a path of names ("A/B").</summary>
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.m_children.Find(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}
		public Transform FindChild(string path) { return Find(path); }

		public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }
		public Quaternion localRotation { get { return m_localRotation; } set { m_localRotation = value; } }
		public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }
		public Vector3 localEulerAngles { get { return m_localRotation.eulerAngles; } set { m_localRotation = Quaternion.Euler(value); } }
		public Vector3 position
		{
			get { return m_parent != null ? m_parent.TransformPoint(m_localPosition) : m_localPosition; }
			set { m_localPosition = m_parent != null ? m_parent.InverseTransformPoint(value) : value; }
		}
		public Quaternion rotation
		{
			get { return m_parent != null ? m_parent.rotation * m_localRotation : m_localRotation; }
			set { m_localRotation = m_parent != null ? Quaternion.Inverse(m_parent.rotation) * value : value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return m_parent != null ? Vector3.Scale(m_parent.lossyScale, m_localScale) : m_localScale; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale, v = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
		}
		public void Rotate(Vector3 euler) { m_localRotation = m_localRotation * Quaternion.Euler(euler); }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
		public void LookAt(Vector3 worldPosition) { Vector3 d = worldPosition - position; if (d.sqrMagnitude > 0f) rotation = Quaternion.LookRotation(d); }
	}
}
