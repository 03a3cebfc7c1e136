using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Makes the common popups from their prefabs and keeps one of each type, and shows the scene cover,
/// the shop's item buy popup and the reserved quest notice. It lives across scenes, and so do the
/// popups it holds (a popup put under another parent goes with that parent).
/// </summary>
public partial class SystemCommonPopupManager : MonoBehaviour
{
	static SystemCommonPopupManager s_instance = null;

	/// <summary>The popups made so far, one per type; a destroyed one is made again.</summary>
	Dictionary<Type, MonoBehaviour> m_dicPopup = new Dictionary<Type, MonoBehaviour>();

	/// <summary>
	/// The children that popups looking theirs up by path (rather than through serialized fields)
	/// hold in their prefabs: the path and the component on it.
	/// </summary>
	static readonly Dictionary<Type, KeyValuePair<string, Type>[]> s_dicPrefabChild = new Dictionary<Type, KeyValuePair<string, Type>[]>
	{
		{ typeof(AlarmPopup), new KeyValuePair<string, Type>[]
			{
				Child("lbl_msg", typeof(UILabel)),
				Child("lbl_msg/spr_bg", typeof(UISprite)),
				Child("Panel_Effect/ef_pvp_gold", typeof(UISprite)),
				Child("Panel_Effect/effct_light_big", typeof(UISprite)),
			}
		},
		{ typeof(SpecialStageBattleReadyPopup), new KeyValuePair<string, Type>[]
			{
				Child("btn_enter_event_stage", typeof(CButton)),
				Child("btn_enter_openfield", typeof(CButton)),
				Child("btn_close", typeof(CButton)),
				Child("lbl_title", typeof(UILabel)),
				Child("lbl_desc_openField", typeof(UILabel)),
				Child("lbl_desc_quest", typeof(UILabel)),
				Child("btn_enter_openfield/lbl_title", typeof(UILabel)),
				Child("btn_enter_openfield/lbl_ticket_count", typeof(UILabel)),
				Child("stage_item_icons/icon_1", typeof(StageItemIcon)),
				Child("stage_item_icons/icon_2", typeof(StageItemIcon)),
				Child("stage_item_icons/icon_3", typeof(StageItemIcon)),
				Child("stage_item_icons/icon_4", typeof(StageItemIcon)),
				Child("stage_item_icons/icon_5", typeof(StageItemIcon)),
			}
		},
	};

	static KeyValuePair<string, Type> Child(string strPath, Type type)
	{
		return new KeyValuePair<string, Type>(strPath, type);
	}

	public static SystemCommonPopupManager Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = FindObjectOfType(typeof(SystemCommonPopupManager)) as SystemCommonPopupManager;
			}

			if (s_instance == null)
			{
				GameObject go = new GameObject("SystemCommonPopupManager");
				s_instance = go.AddComponent<SystemCommonPopupManager>();
				DontDestroyOnLoad(go);
			}

			return s_instance;
		}
	}

	void OnDestroy()
	{
		if (s_instance == this)
			s_instance = null;
	}

	/// <summary>
	/// The popup of type T, made from its prefab on first use (hidden, with Init run once). It is put
	/// under parent, or under this manager when parent is null.
	/// </summary>
	public T GetPopup<T>(Transform parent = null) where T : MonoBehaviour
	{
		Transform target = (parent != null) ? parent : transform;

		MonoBehaviour cached;
		if (m_dicPopup.TryGetValue(typeof(T), out cached) && cached != null)
		{
			if (cached.transform.parent != target)
				cached.transform.SetParent(target, false);
			return (T)cached;
		}

		T popup = CreatePopup<T>(target);
		m_dicPopup[typeof(T)] = popup;
		return popup;
	}

	/// <summary>
	/// True when a popup of type T has been made and still exists (shown or not), so callers can
	/// close one without making it.
	/// </summary>
	public bool HasCacheObject<T>() where T : MonoBehaviour
	{
		MonoBehaviour cached;
		if (m_dicPopup.TryGetValue(typeof(T), out cached))
		{
			if (cached != null)
				return true;

			m_dicPopup.Remove(typeof(T));
		}
		return false;
	}

	/// <summary>
	/// The popup's prefab: an object named after the type, with a panel, the children the popup's
	/// code uses and the popup itself. It stays hidden until the popup shows itself.
	/// </summary>
	T CreatePopup<T>(Transform parent) where T : MonoBehaviour
	{
		GameObject go = new GameObject(typeof(T).Name);
		go.SetActive(false);
		go.transform.SetParent(parent, false);
		go.AddComponent<UIPanel>();

		KeyValuePair<string, Type>[] arrChild;
		if (s_dicPrefabChild.TryGetValue(typeof(T), out arrChild))
		{
			for (int i = 0; i < arrChild.Length; i++)
				AddPrefabChild(go.transform, arrChild[i].Key, arrChild[i].Value);
		}

		T popup = go.AddComponent<T>();
		BuildChildren(popup);

		SystemCommonPopupBase commonPopup = popup as SystemCommonPopupBase;
		if (commonPopup != null)
			commonPopup.Init();

		return popup;
	}

	/// <summary>
	/// Gives the empty serialized references of a popup (public or [SerializeField] fields of a
	/// component, Transform or GameObject type) the children a prefab holds for them: a child named
	/// after the field, with that component. So a field btn_ok is the child "btn_ok" that a click
	/// finds. References already set are kept.
	/// </summary>
	internal static void BuildChildren(Component owner)
	{
		InitSerializedValues(owner);

		foreach (FieldInfo field in SerializedFields(owner.GetType()))
		{
			Type fieldType = field.FieldType;
			if (fieldType != typeof(GameObject) && (!typeof(Component).IsAssignableFrom(fieldType) || fieldType.IsAbstract))
				continue;
			if ((field.GetValue(owner) as UnityEngine.Object) != null)
				continue;

			if (fieldType == typeof(GameObject))
				field.SetValue(owner, AddPrefabChild(owner.transform, field.Name, null).gameObject);
			else if (fieldType == typeof(Transform))
				field.SetValue(owner, AddPrefabChild(owner.transform, field.Name, null));
			else
				field.SetValue(owner, AddPrefabChild(owner.transform, field.Name, fieldType).GetComponent(fieldType));
		}
	}

	/// <summary>The fields a prefab keeps: public or [SerializeField], not static or read-only.</summary>
	static List<FieldInfo> SerializedFields(Type componentType)
	{
		List<FieldInfo> list = new List<FieldInfo>();
		for (Type type = componentType; type != null && type != typeof(MonoBehaviour) && type != typeof(Component); type = type.BaseType)
		{
			FieldInfo[] fields = type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
			for (int i = 0; i < fields.Length; i++)
			{
				FieldInfo field = fields[i];
				if ((field.IsPublic || field.IsDefined(typeof(SerializeField), false)) && !field.IsInitOnly && !field.IsDefined(typeof(NonSerializedAttribute), false))
					list.Add(field);
			}
		}
		return list;
	}

	/// <summary>
	/// A prefab never holds a null array, list or string: empty ones are given where the code left
	/// them null.
	/// </summary>
	static void InitSerializedValues(Component component)
	{
		foreach (FieldInfo field in SerializedFields(component.GetType()))
		{
			if (field.GetValue(component) != null)
				continue;

			Type fieldType = field.FieldType;
			if (fieldType.IsArray)
				field.SetValue(component, Array.CreateInstance(fieldType.GetElementType(), 0));
			else if (fieldType.IsGenericType && fieldType.GetGenericTypeDefinition() == typeof(List<>))
				field.SetValue(component, Activator.CreateInstance(fieldType));
			else if (fieldType == typeof(string))
				field.SetValue(component, string.Empty);
		}
	}

	/// <summary>
	/// The child at path under root ("a/b"), made where missing, with a component of componentType
	/// (none when null). A button also gets the collider that NGUI buttons have.
	/// </summary>
	internal static Transform AddPrefabChild(Transform root, string strPath, Type componentType)
	{
		Transform node = root;
		string[] names = strPath.Split('/');
		for (int i = 0; i < names.Length; i++)
		{
			Transform next = node.FindChild(names[i]);
			if (next == null)
			{
				next = new GameObject(names[i]).transform;
				next.SetParent(node, false);
			}
			node = next;
		}

		if (componentType != null && node.GetComponent(componentType) == null)
		{
			if (componentType == typeof(CButton) && node.GetComponent<BoxCollider>() == null)
				node.gameObject.AddComponent<BoxCollider>();
			InitSerializedValues(node.gameObject.AddComponent(componentType));
		}

		return node;
	}

	#region Scene cover

	GameObject m_objSceneCover;

	/// <summary>
	/// Covers the screen while a scene sets itself up: the cover shows at once and fades out once the
	/// scene has run its first frame.
	/// </summary>
	public void ShowSceneCover()
	{
		if (m_objSceneCover == null)
		{
			m_objSceneCover = new GameObject("SceneCover");
			m_objSceneCover.transform.SetParent(transform, false);
			m_objSceneCover.AddComponent<UIPanel>().depth = 1000;
			m_objSceneCover.AddComponent<UISprite>().color = Color.black;

			TweenAlpha fade = m_objSceneCover.AddComponent<TweenAlpha>();
			fade.from = 1f;
			fade.to = 0f;
			fade.duration = 0.3f;
			fade.enabled = false;
			fade.SetOnFinished(delegate { m_objSceneCover.SetActive(false); });
		}

		StopCoroutine("FadeSceneCover");
		TweenAlpha tween = m_objSceneCover.GetComponent<TweenAlpha>();
		tween.enabled = false;
		tween.ResetToBeginning();
		m_objSceneCover.SetActive(true);
		StartCoroutine("FadeSceneCover");
	}

	IEnumerator FadeSceneCover()
	{
		// The scene's Start and first Update run under the cover.
		yield return null;
		yield return null;

		m_objSceneCover.GetComponent<TweenAlpha>().PlayForward();
	}

	#endregion

	#region Quest complete notice

	/// <summary>
	/// Shows again the quest complete notice that was put aside while a result popup covered the
	/// screen, if a completed quest still waits to be reported.
	/// </summary>
	public void ShowReservedQuestCompleteNoti()
	{
		if (!HasCacheObject<QuestCompleteNotiUI>())
			return;

		QuestCompleteNotiUI noti = GetPopup<QuestCompleteNotiUI>();
		if (!noti.gameObject.activeSelf && MainGameManager.GetClass().GetQuestManager().CompleteNotiQuickMoveQuestTid != 0)
			noti.gameObject.SetActive(true);
	}

	#endregion
}
