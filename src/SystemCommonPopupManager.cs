using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Makes the common popups from their prefabs and keeps one of each type, and shows the scene cover,
/// the shop's item buy popup and the reserved quest notice. It lives across scenes; the popups it
/// holds are the scene's, as the scene's UI is: they go with the scene (a popup put under another
/// parent goes with that parent) and the next scene makes its own.
/// </summary>
public partial class SystemCommonPopupManager : MonoBehaviour
{
	static SystemCommonPopupManager s_instance = null;

	/// <summary>The popups made so far, one per type; a destroyed one is made again.</summary>
	Dictionary<Type, MonoBehaviour> m_dicPopup = new Dictionary<Type, MonoBehaviour>();
	/// <summary>The holder of the popups in the scene being played (gone with that scene).</summary>
	Transform m_scenePopups;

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
	/// under parent, or under the scene's popup holder when parent is null.
	/// </summary>
	public T GetPopup<T>(Transform parent = null) where T : MonoBehaviour
	{
		if (m_scenePopups == null)
			m_scenePopups = new GameObject("SystemCommonPopups").transform;
		Transform target = (parent != null) ? parent : m_scenePopups;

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
	/// The popup made from its prefab ("Prefabs/UI/Popup/" and the type's name) under parent. The
	/// prefab is kept hidden, so the popup stays hidden until it shows itself.
	/// </summary>
	T CreatePopup<T>(Transform parent) where T : MonoBehaviour
	{
		GameObject prefab = Resources.Load("Prefabs/UI/Popup/" + typeof(T).Name) as GameObject;
		T popup = Instantiate(prefab, parent).GetComponent<T>();

		SystemCommonPopupBase commonPopup = popup as SystemCommonPopupBase;
		if (commonPopup != null)
			commonPopup.Init();

		return popup;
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
			node.gameObject.AddComponent(componentType);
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
