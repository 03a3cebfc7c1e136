// Stand-in for the Unity engine's player loop. It holds the scene's objects and runs each frame as
// the engine does: pending Start calls, Update, the engine's own component work (navigation,
// triggers), Invoke calls and coroutines, LateUpdate, OnGUI, then destroys and scene loads. The example
// (or a test) drives it with Frame(); time is simulated, one frame being Time.captureDeltaTime of
// game time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineLoop
	{
		static readonly List<GameObject> s_objects = new List<GameObject>();
		static readonly List<MonoBehaviour> s_toStart = new List<MonoBehaviour>();
		static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		static readonly List<InvokeCall> s_invokes = new List<InvokeCall>();
		static readonly List<KeyValuePair<Object, float>> s_toDestroy = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();
		/// <summary>While a scene is being built, Awake and OnEnable wait until it is complete.</summary>
		static List<GameObject> s_loading;

		class InvokeCall { public MonoBehaviour owner; public string method; public float at, repeat; }

		/// <summary>The engine's own per-frame work on its components (trigger messages between
		/// colliders), run after Update.</summary>
		internal static event Action EngineUpdate;
		/// <summary>Navigation agents moving: after Update, Invoke and the coroutines, before
		/// LateUpdate, as the engine's own frame runs them.</summary>
		internal static event Action AIUpdate;

		internal static void Register(GameObject go)
		{
			s_objects.Add(go);
			if (s_loading != null) s_loading.Add(go);
		}
		internal static List<GameObject> Objects() { return s_objects.FindAll(go => !go.m_destroyed); }

		internal static List<Object> FindAll(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Objects())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsAssignableFrom(typeof(GameObject))) found.Add(go);
				else found.AddRange(go.GetComponents(type));
			}
			return found;
		}

		/// <summary>Creates a scene's objects: Awake and OnEnable run once all of them exist.</summary>
		public static void LoadScene(Action build)
		{
			List<GameObject> created = s_loading = new List<GameObject>();
			try { build(); }
			finally { s_loading = null; }
			foreach (GameObject go in created)
				if (go.transform.m_parent == null) ActiveChanged(go, false);
		}

		// ---- lifecycle -------------------------------------------------------------------------

		internal static void Added(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && s_loading == null && c.m_gameObject.activeInHierarchy) Activate(mb);
		}

		static void Activate(MonoBehaviour mb)
		{
			if (!mb.m_awoken)
			{
				mb.m_awoken = true;
				Call(mb, "Awake", null, false);
			}
			if (mb.m_enabled && !mb.m_destroyed && mb.m_gameObject.activeInHierarchy)
			{
				Call(mb, "OnEnable", null, false);
				if (!mb.m_started && !s_toStart.Contains(mb)) s_toStart.Add(mb);
			}
		}

		internal static void ActiveChanged(GameObject go, bool wasActive)
		{
			if (s_loading != null || go.m_isAsset) return;
			bool now = go.activeInHierarchy;
			if (now == wasActive) return;
			foreach (MonoBehaviour mb in Behaviours(go, !now))
			{
				if (now) Activate(mb);
				else if (mb.m_enabled && mb.m_awoken)
				{
					StopCoroutines(mb, c => true);
					Call(mb, "OnDisable", null, false);
				}
			}
		}

		/// <summary>The behaviours of go and its children, skipping children that stay inactive.</summary>
		static List<MonoBehaviour> Behaviours(GameObject go, bool includeInactive)
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (Component c in go.m_components.ToArray())
				if (c is MonoBehaviour && !c.m_destroyed) list.Add((MonoBehaviour)c);
			foreach (Transform child in go.transform.m_children.ToArray())
				if (includeInactive || child.m_gameObject.m_activeSelf) list.AddRange(Behaviours(child.m_gameObject, includeInactive));
			return list;
		}

		internal static void EnabledChanged(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || !mb.m_gameObject.activeInHierarchy || s_loading != null) return;
			if (b.m_enabled) Activate(mb);
			else if (mb.m_awoken) Call(mb, "OnDisable", null, false);
		}

		internal static void Destroy(Object obj, float delay)
		{
			if (!ReferenceEquals(obj, null)) s_toDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.m_destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				foreach (Transform child in go.transform.m_children.ToArray()) DestroyNow(child.m_gameObject);
				bool active = go.activeInHierarchy;
				foreach (Component c in go.m_components.ToArray())
					if (!(c is Transform)) DestroyComponent(c, active);
				if (go.transform.m_parent != null) go.transform.m_parent.m_children.Remove(go.transform);
				go.transform.m_destroyed = true;
				go.m_destroyed = true;
				s_objects.Remove(go);
			}
			else if (obj is Component && !(obj is Transform))
				DestroyComponent((Component)obj, ((Component)obj).m_gameObject.activeInHierarchy);
			else
				obj.m_destroyed = true;
		}

		static void DestroyComponent(Component c, bool active)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				StopCoroutines(mb, co => true);
				CancelInvoke(mb, null);
				if (active && mb.m_enabled && mb.m_awoken) Call(mb, "OnDisable", null, false);
				if (mb.m_awoken) Call(mb, "OnDestroy", null, false);
				s_toStart.Remove(mb);
			}
			c.m_destroyed = true;
			c.m_gameObject.m_components.Remove(c);
		}

		// ---- the frame ------------------------------------------------------------------------

		/// <summary>Runs one frame.</summary>
		public static void Frame()
		{
			Time.Advance();
			foreach (MonoBehaviour mb in s_toStart.ToArray())
			{
				s_toStart.Remove(mb);
				if (mb.m_destroyed || mb.m_started || !mb.isActiveAndEnabled) continue;
				mb.m_started = true;
				object r = Call(mb, "Start", null, false, true);
				if (r is IEnumerator) StartCoroutine(mb, (IEnumerator)r);
			}
			// FixedUpdate runs exactly once per frame here, after the pending Start calls,
			// whatever Time.fixedDeltaTime holds; Unity runs it zero, one or several times a
			// frame, so that each call stands for fixedDeltaTime of game time.
			Broadcast("FixedUpdate");
			Broadcast("Update");
			if (EngineUpdate != null) EngineUpdate();
			foreach (InvokeCall call in s_invokes.ToArray())
			{
				if (call.at > Time.time || !s_invokes.Contains(call)) continue;
				if (call.repeat >= 0f) call.at += Math.Max(call.repeat, 1E-05f); else s_invokes.Remove(call);
				if (!call.owner.m_destroyed && call.owner.isActiveAndEnabled) Call(call.owner, call.method, null, false);
			}
			ResumeCoroutines();
			if (AIUpdate != null) AIUpdate();
			Broadcast("LateUpdate");
			// OnGUI is called once per frame here, with no GUI event behind it; Unity calls it at
			// least once a frame, once for each GUI event (layout, repaint, input).
			Broadcast("OnGUI");
			foreach (KeyValuePair<Object, float> d in s_toDestroy.ToArray())
			{
				if (d.Value > Time.time) continue;
				s_toDestroy.Remove(d);
				DestroyNow(d.Key);
			}
			SceneManagement.SceneManager.Process();
		}

		public static void Frames(int count)
		{
			for (int i = 0; i < count; i++) Frame();
		}

		/// <summary>Destroys every object, as when the program ends; tests start from here.</summary>
		public static void Reset()
		{
			// Twice: an object made while the others go (a singleton a popup's OnDisable asks for)
			// goes too, instead of living on outside the engine.
			for (int pass = 0; pass < 2; pass++)
				foreach (GameObject go in Objects())
					if (go.transform.m_parent == null) DestroyNow(go);
			s_objects.Clear();
			s_toStart.Clear();
			s_coroutines.Clear();
			s_invokes.Clear();
			s_toDestroy.Clear();
			Time.Reset();
			Random.Reset();
			Input.Reset();
			PlayerPrefs.file = null;
			SceneManagement.SceneManager.Reset();
		}

		/// <summary>Destroys the scene's objects, keeping those marked DontDestroyOnLoad.</summary>
		internal static void UnloadScene()
		{
			foreach (GameObject go in Objects())
				if (go.transform.m_parent == null && !go.m_dontDestroy) DestroyNow(go);
		}

		static void Broadcast(string message)
		{
			foreach (GameObject go in Objects())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.m_components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && mb.m_started && mb.m_enabled && !mb.m_destroyed) Call(mb, message, null, false);
				}
			}
		}

		// ---- messages -------------------------------------------------------------------------

		internal static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + "." + name;
			MethodInfo m;
			if (s_methods.TryGetValue(key, out m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && mi.GetParameters().Length <= 1 && (m == null || mi.GetParameters().Length == 0)) m = mi;
			s_methods[key] = m;
			return m;
		}

		internal static bool Call(Component c, string name, object arg, bool withArg) { object r; return TryCall(c, name, arg, withArg, out r); }
		static object Call(Component c, string name, object arg, bool withArg, bool result) { object r; TryCall(c, name, arg, withArg, out r); return r; }

		static bool TryCall(Component c, string name, object arg, bool withArg, out object result)
		{
			result = null;
			MethodInfo m = FindMethod(c.GetType(), name);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new object[] { withArg ? arg : (ps[0].HasDefaultValue ? ps[0].DefaultValue : null) };
			try { result = m.Invoke(c, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			return true;
		}

		// ---- coroutines and Invoke ------------------------------------------------------------

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { m_owner = owner, m_routine = routine };
			if (routine == null) { c.m_done = true; return c; }
			s_coroutines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			c.m_frame = Time.frameCount;
			bool more;
			try { more = c.m_routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; }
			if (!more || c.m_done) { Finish(c); return; }
			object w = c.m_routine.Current;
			if (w is IEnumerator && !(w is CustomYieldInstruction)) w = StartCoroutine(c.m_owner, (IEnumerator)w);
			if (w is WaitForSeconds) c.m_until = Time.time + ((WaitForSeconds)w).m_seconds;
			if (w is WaitForSecondsRealtime) c.m_until = Time.realtimeSinceStartup + ((WaitForSecondsRealtime)w).waitTime;
			c.m_wait = w;
		}

		static void Finish(Coroutine c)
		{
			c.m_done = true;
			s_coroutines.Remove(c);
		}

		static bool Ready(Coroutine c)
		{
			object w = c.m_wait;
			if (w is Coroutine) return ((Coroutine)w).m_done;
			if (w is WaitForSeconds) return Time.time >= c.m_until;
			if (w is WaitForSecondsRealtime) return Time.realtimeSinceStartup >= c.m_until;
			if (w is CustomYieldInstruction) return !((CustomYieldInstruction)w).keepWaiting;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			return c.m_frame < Time.frameCount;
		}

		static void ResumeCoroutines()
		{
			foreach (Coroutine c in s_coroutines.ToArray())
			{
				if (c.m_done || !s_coroutines.Contains(c)) continue;
				if (c.m_owner.m_destroyed || !c.m_owner.m_gameObject.activeInHierarchy) continue;
				if (Ready(c)) Step(c);
			}
		}

		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
		{
			foreach (Coroutine c in s_coroutines.ToArray())
				if (c.m_owner == owner && which(c)) Finish(c);
		}

		internal static void Invoke(MonoBehaviour owner, string method, float delay, float repeat)
		{
			s_invokes.Add(new InvokeCall { owner = owner, method = method, at = Time.time + delay, repeat = repeat });
		}
		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			s_invokes.RemoveAll(i => i.owner == owner && (method == null || i.method == method));
		}
		internal static bool IsInvoking(MonoBehaviour owner, string method)
		{
			return s_invokes.Exists(i => i.owner == owner && i.method == method);
		}

		// ---- Instantiate ----------------------------------------------------------------------

		internal static Object Clone(Object original, Transform parent)
		{
			GameObject source = original is Component ? ((Component)original).m_gameObject : original as GameObject;
			// An original that is neither a GameObject nor a Component comes back as a new
			// instance of its type, made with the parameterless constructor, with none of the
			// original's fields copied; Unity's Instantiate copies the original's serialized data
			// into the new object.
			if (source == null) return (Object)Activator.CreateInstance(original.GetType());
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(new RefEq());
			List<GameObject> created = s_loading == null ? new List<GameObject>() : null;
			List<GameObject> outer = s_loading;
			s_loading = created ?? outer;
			GameObject copy;
			try { copy = CloneTree(source, map); }
			finally { s_loading = outer; }
			copy.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Value is Component && !(pair.Value is Transform)) Remap((Component)pair.Value, map);
			if (parent != null) copy.transform.SetParent(parent, false);
			if (created != null && copy.m_activeSelf) ActiveChanged(copy, false);
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name) { layer = src.layer, tag = src.tag, m_activeSelf = src.m_activeSelf };
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			foreach (Component c in src.m_components)
			{
				if (c is Transform) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType());
				copy.m_gameObject = go;
				if (c is Behaviour) ((Behaviour)copy).m_enabled = ((Behaviour)c).m_enabled;
				foreach (FieldInfo f in SerializedFields(c.GetType())) f.SetValue(copy, CopyValue(f.GetValue(c)));
				go.m_components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in src.transform.m_children)
				CloneTree(child.m_gameObject, map).transform.SetParent(go.transform, false);
			return go;
		}

		/// <summary>The fields a scene or prefab file keeps: public or [SerializeField], not static.</summary>
		public static List<FieldInfo> SerializedFields(Type type)
		{
			List<FieldInfo> fields = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsNotSerialized && !f.IsInitOnly) fields.Add(f);
			return fields;
		}

		/// <summary>A serialized value as the copy holds it: arrays, lists and the game's serializable
		/// records are copied member by member, as a prefab file keeps them by value (to the
		/// engine's depth of ten); objects of the engine stay references (Remap points them into
		/// the copy).</summary>
		static object CopyValue(object v, int depth = 0)
		{
			Array array = v as Array;
			if (array != null)
			{
				Array copy = (Array)array.Clone();
				if (depth < 10 && IsRecord(array.GetType().GetElementType()))
					for (int i = 0; i < copy.Length; i++) copy.SetValue(CopyValue(copy.GetValue(i), depth + 1), i);
				return copy;
			}
			if (v is IList && v.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(v.GetType(), v);
				if (depth < 10 && IsRecord(v.GetType().GetGenericArguments()[0]))
					for (int i = 0; i < copy.Count; i++) copy[i] = CopyValue(copy[i], depth + 1);
				return copy;
			}
			if (v == null || depth >= 10 || !IsRecord(v.GetType()) || v.GetType().GetConstructor(Type.EmptyTypes) == null) return v;
			object record = Activator.CreateInstance(v.GetType());
			foreach (FieldInfo f in SerializedFields(v.GetType())) f.SetValue(record, CopyValue(f.GetValue(v), depth + 1));
			return record;
		}

		/// <summary>A serializable class of the game's (not the engine's objects, not the system's).</summary>
		static bool IsRecord(Type t)
		{
			return t.IsClass && t.IsSerializable && !typeof(Object).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t);
		}

		/// <summary>References to objects inside the cloned tree point at their copies, in the
		/// component's fields and in the lists and records they hold.</summary>
		static void Remap(Component c, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in SerializedFields(c.GetType())) f.SetValue(c, RemapValue(f.GetValue(c), map, 0));
		}

		static object RemapValue(object v, Dictionary<Object, Object> map, int depth)
		{
			Object mapped;
			if (v is Object) return map.TryGetValue((Object)v, out mapped) ? mapped : v;
			IList list = v as IList;
			if (list != null)
			{
				for (int i = 0; i < list.Count; i++) list[i] = RemapValue(list[i], map, depth + 1);
				return v;
			}
			if (v != null && depth < 10 && IsRecord(v.GetType()))
				foreach (FieldInfo f in SerializedFields(v.GetType())) f.SetValue(v, RemapValue(f.GetValue(v), map, depth + 1));
			return v;
		}

		class RefEq : IEqualityComparer<Object>
		{
			public bool Equals(Object a, Object b) { return ReferenceEquals(a, b); }
			public int GetHashCode(Object o) { return o.GetInstanceID(); }
		}

		/// <summary>An asset object (prefab or placeholder), outside every scene.</summary>
		public static GameObject CreateAsset(string name) { return new GameObject(name, true); }

		/// <summary>Takes an object and its children out of the scene: it becomes an asset (a
		/// prefab), as a prefab file holds it; its scripts run only in the copies made of it.</summary>
		public static void MakeAsset(GameObject root)
		{
			root.m_isAsset = true;
			s_objects.Remove(root);
			if (s_loading != null) s_loading.Remove(root);
			foreach (Transform child in root.transform.m_children) MakeAsset(child.m_gameObject);
		}
	}
}
