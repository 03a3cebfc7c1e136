// The engine's part of the game's scenes: which root objects each scene holds, with the data its
// scene file would give them. As a scene file would, the loader gives every serialized reference
// an object: the scene's root object of that type if there is one, else a blank child object
// holding that component, itself filled the same way (three levels deep).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Example
{
	public static class Scenes
	{
		static readonly List<KeyValuePair<Component, Action>> s_roots = new List<KeyValuePair<Component, Action>>();
		/// <summary>Made at run time (CharacterManager creates the characters): no scene holds one,
		/// so references to them stay empty.</summary>
		static readonly Type[] s_madeAtRunTime = { typeof(Character) };

		/// <summary>The scene table, in build order. A root's data runs first (it may fill its
		/// fields itself first, with Fill); then what it left empty is filled.</summary>
		public static void Register()
		{
			Add("Logo", () =>
			{
				Root<UIAtlasManager>("UIAtlasManager", AtlasSlots);
				Root<LogoSceneUIManager>("LogoSceneUIManager", m => { Fill(m, 0); m.sequence.Duration = 2f; });
			});
			Add("Title", () =>
			{
				Root<UIAtlasManager>("UIAtlasManager", AtlasSlots);
				Root<UIRoot>("UI Root", m => { });
				Root<TitleSceneUIManager>("TitleSceneUIManager", m =>
				{
					Fill(m, 0);
					m.TitleAni.AddComponent<Animator>();
					m.m_inputUserID.onChange = m.OnUserIDInputValueChanged;
					m.m_serverListUIBase.gameObject.SetActive(false);
					m.m_serverListUIBase.m_nowServerPopup.gameObject.SetActive(false);
					m.m_serverListUIBase.m_serverListPopup.gameObject.SetActive(false);
					m.m_serverListUIBase.m_serverListPopup.m_dragPanel.itemPrefab = Prefab<ServerInfoSlot>("ServerInfoSlot", slot =>
					{
						slot.gameObject.AddComponent<CButton>();
						Kids<UILabel>(slot, "lbl_name", "lbl_state", "mine", "curServerLabel");
						Kids<UISprite>(slot, "spr_select_mark", "recommend", "new");
					});
				});
			});
			Add("Lobby", () =>
			{
				Root<UIAtlasManager>("UIAtlasManager", AtlasSlots);
				Root<UIRoot>("UI Root", m => { });
				Root<CharacterManager>("CharacterManager", m => { });
				Root<RealTimeTownManager>("RealTimeTownManager", m => { });
				Root<TreasureBoxManager>("TreasureBoxManager", m => { });
				Root<LobbySceneManager>("LobbySceneManager", m => { });
				Root<LobbySceneUIManager>("LobbySceneUIManager", m =>
				{
					m.m_itemAcquireBroadcastUI = Path<ItemAcquireBroadcastUI>(m, "UI Root/Camera/ItemAcquireBroadcastUI", ui => Path<TweenPanelAlpha>(ui, "Panel", p => p.gameObject.AddComponent<UIPanel>()));
					Path<HuntQuestPopup>(m, "UI Root/Camera/HuntQuestPopup", p => p.gameObject.SetActive(false));
					Path<BannerUI>(m, "UI Root/Camera/BannerUI", p => p.gameObject.SetActive(false));
					Path<Transform>(m, "UI Root/Camera/BlockPanel", p => p.gameObject.SetActive(false));
				});
			});
		}

		static void AtlasSlots(UIAtlasManager m)
		{
			m.uiAtlas = new UIAtlas[Enum.GetValues(typeof(E_ATLAS_TYPE)).Length];
		}

		static void Add(string name, Action roots)
		{
			SceneManager.AddScene(name, () =>
			{
				s_roots.Clear();
				roots();
				foreach (KeyValuePair<Component, Action> root in s_roots) root.Value();
				foreach (KeyValuePair<Component, Action> root in s_roots) Fill(root.Key, 0);
			});
		}

		static void Root<T>(string name, Action<T> data) where T : Component
		{
			T c = new GameObject(name).AddComponent<T>();
			s_roots.Add(new KeyValuePair<Component, Action>(c, () => data(c)));
		}

		/// <summary>Serialized fields that the scene data leaves empty: an object for a
		/// reference, an empty array or list, an empty string, a new serializable record.</summary>
		static void Fill(Component c, int depth)
		{
			foreach (FieldInfo f in EngineLoop.SerializedFields(c.GetType()))
			{
				Type t = f.FieldType;
				if (f.GetValue(c) != null || t.IsAbstract || Array.Exists(s_madeAtRunTime, r => r.IsAssignableFrom(t))) continue;
				if (t == typeof(GameObject))
					f.SetValue(c, Child(c, f.Name));
				else if (t == typeof(Transform))
					f.SetValue(c, Child(c, f.Name).transform);
				else if (typeof(Component).IsAssignableFrom(t))
				{
					KeyValuePair<Component, Action> root = s_roots.Find(r => t.IsInstanceOfType(r.Key));
					Component value = root.Key ?? Child(c, f.Name).AddComponent(t);
					f.SetValue(c, value);
					if (root.Key == null && depth < 2) Fill(value, depth + 1);
				}
				else if (t.IsArray)
					f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
				else if (t == typeof(string))
					f.SetValue(c, "");
				else if ((t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) || (t.IsSerializable && t.IsClass && t.GetConstructor(Type.EmptyTypes) != null))
					f.SetValue(c, Activator.CreateInstance(t));
			}
		}

		/// <summary>A prefab: an object outside the scene holding T, filled as a scene's.</summary>
		static GameObject Prefab<T>(string name, Action<T> data = null) where T : Component
		{
			T c = new GameObject(name).AddComponent<T>();
			Fill(c, 0);
			if (data != null) data(c);
			EngineLoop.MakeAsset(c.gameObject);
			return c.gameObject;
		}

		/// <summary>A child at a path of names (made as needed) holding T, filled as a scene's.</summary>
		static T Path<T>(Component parent, string path, Action<T> data) where T : Component
		{
			Transform at = parent.transform;
			foreach (string name in path.Split('/'))
				at = at.Find(name) ?? Child(at, name).transform;
			T c = at.GetComponent<T>() ?? at.gameObject.AddComponent<T>();
			data(c);
			Fill(c, 1);
			return c;
		}

		/// <summary>Children holding T, by the names the scripts look them up by.</summary>
		static void Kids<T>(Component parent, params string[] names) where T : Component
		{
			foreach (string name in names) Child(parent, name).AddComponent<T>();
		}

		static GameObject Child(Component parent, string name)
		{
			GameObject go = new GameObject(name);
			go.transform.SetParent(parent.transform, false);
			return go;
		}
	}
}
