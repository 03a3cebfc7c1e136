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
	public static partial class Scenes
	{
		static List<KeyValuePair<Component, Action>> s_roots = new List<KeyValuePair<Component, Action>>();
		/// <summary>Made at run time (CharacterManager creates the characters, TreasureBoxManager
		/// the boxes): no scene holds one,
		/// so references to them stay empty.</summary>
		static readonly Type[] s_madeAtRunTime = { typeof(Character), typeof(TreasureBox) };

		/// <summary>The scene table, in build order. A root's data runs first (it may fill its
		/// fields itself first, with Fill); then what it left empty is filled.</summary>
		public static void Register()
		{
			Prefabs.Register();
			Add("Logo", () =>
			{
				Root<UIAtlasManager>("UIAtlasManager", AtlasSlots);
				Root<LogoSceneUIManager>("LogoSceneUIManager", m => { Fill(m, 0); m.sequence.Duration = 2f; });
				Root<CharResPathInfoManager>("CharResPathInfoManager", CharResPaths);
				Root<FadeInOutManager>("FadeInOutManager", m => Path<UnityEngine.UI.Image>(m, "Canvas/Image", x => { }));
				Root<CheatUI>("CheatUI", CheatConsole);
			});
			Add("Title", () =>
			{
				Root<UIAtlasManager>("UIAtlasManager", AtlasSlots);
				Root<UIRoot>("UI Root", m => { });
				Root<TitleSceneUIManager>("TitleSceneUIManager", m =>
				{
					// The user ID panel (log in, create) and the nickname panel hold their inputs and buttons.
					m.m_panel_createAccount = Kid<UIPanel>(m, "m_panel_createAccount");
					m.m_inputUserID = Kid<UIInput>(m.m_panel_createAccount, "m_inputUserID");
					m.m_btnLogin = Button(m.m_panel_createAccount, "m_btnLogin");
					m.m_btnCreateAccount = Button(m.m_panel_createAccount, "m_btnCreateAccount");
					m.m_nicknamePanel = Kid<UIPanel>(m, "m_nicknamePanel");
					m.m_inputNickname = Kid<UIInput>(m.m_nicknamePanel, "m_inputNickname");
					m.m_btnSetNIckname = Button(m.m_nicknamePanel, "m_btnSetNIckname");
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
				Root<TreasureBoxManager>("TreasureBoxManager", m =>
				{
					m.m_treasurBoxPos = new Transform[3];
					for (int i = 0; i < 3; i++)
					{
						m.m_treasurBoxPos[i] = Child(m, "box_pos_" + i).transform;
						m.m_treasurBoxPos[i].position = new Vector3(4f * i - 4f, 0f, 6f);
					}
				});
				Root<LobbySceneManager>("LobbySceneManager", Lobby.Town);
				Root<LobbySceneUIManager>("LobbySceneUIManager", Lobby.UI);
			});
			RegisterBattle();
			RegisterScenes();
			RegisterViewers();
			RegisterTutorial();
		}

		// Each part of the game's other scenes, in its own file (Scenes.*.cs).
		static partial void RegisterBattle();
		static partial void RegisterScenes();
		static partial void RegisterViewers();
		static partial void RegisterTutorial();

		/// <summary>The four jobs' resource path tables. The clips are on the armours' models, so
		/// they list none.</summary>
		static void CharResPaths(CharResPathInfoManager m)
		{
			for (int i = 0; i < 4; i++)
			{
				CharResPathInfos paths = Child(m, "CharInfo_0" + i).AddComponent<CharResPathInfos>();
				paths.m_pathAniInfos = paths.m_nameAniInfos = paths.m_fxPathInfos = paths.m_fxNameInfos = new string[0];
			}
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
		/// reference (the child named after the field, made if there is none; three levels deep),
		/// an empty array or list, an empty string, a new serializable record (a plain object
		/// field is not one).</summary>
		internal static void Fill(Component c, int depth)
		{
			foreach (FieldInfo f in EngineLoop.SerializedFields(c.GetType()))
			{
				Type t = f.FieldType;
				if (f.GetValue(c) != null || t.IsAbstract || Array.Exists(s_madeAtRunTime, r => r.IsAssignableFrom(t))) continue;
				if (depth > 2 && (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))) continue;
				Transform named = c.transform.Find(f.Name);
				GameObject kid = named != null ? named.gameObject : null;
				if (t == typeof(GameObject))
					f.SetValue(c, kid ?? Child(c, f.Name));
				else if (t == typeof(Transform))
					f.SetValue(c, (kid ?? Child(c, f.Name)).transform);
				else if (typeof(Component).IsAssignableFrom(t))
				{
					KeyValuePair<Component, Action> root = s_roots.Find(r => t.IsInstanceOfType(r.Key));
					if (kid == null && root.Key == null) kid = Child(c, f.Name);
					Component value = root.Key ?? kid.GetComponent(t) ?? kid.AddComponent(t);
					if (value is CButton && value.GetComponent<BoxCollider>() == null) value.gameObject.AddComponent<BoxCollider>();
					f.SetValue(c, value);
					if (root.Key == null) Fill(value, depth + 1);
				}
				else if (t.IsArray)
					f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
				else if (t == typeof(string))
					f.SetValue(c, "");
				else if ((t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) || (t.IsSerializable && t.IsClass && t != typeof(object) && t.GetConstructor(Type.EmptyTypes) != null))
					f.SetValue(c, Activator.CreateInstance(t));
			}
		}

		/// <summary>A prefab: an asset object outside every scene holding T, filled as a scene's
		/// (with no scene's objects to point at) unless fill is false; data runs first, and may make
		/// it inactive.</summary>
		internal static GameObject Prefab<T>(string name, Action<T> data = null, bool fill = true) where T : Component
		{
			T c = EngineLoop.CreateAsset(name).AddComponent<T>();
			List<KeyValuePair<Component, Action>> roots = s_roots;
			s_roots = new List<KeyValuePair<Component, Action>>();
			try
			{
				if (data != null) data(c);
				if (fill) Fill(c, 0);
			}
			finally { s_roots = roots; }
			EngineLoop.MakeAsset(c.gameObject);
			return c.gameObject;
		}

		/// <summary>A child at a path of names (made as needed) holding T, filled as a scene's.</summary>
		internal static T Path<T>(Component parent, string path, Action<T> data) where T : Component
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
		internal static void Kids<T>(Component parent, params string[] names) where T : Component
		{
			foreach (string name in names) Child(parent, name).AddComponent<T>();
		}

		/// <summary>A child holding T, by the name the scripts look it up by.</summary>
		internal static T Kid<T>(Component parent, string name) where T : Component
		{
			return Child(parent, name).AddComponent<T>();
		}

		/// <summary>A button at a path (made as needed): a CButton with its collider and label.</summary>
		internal static CButton Button(Component parent, string path)
		{
			CButton btn = Path<CButton>(parent, path, b => b.gameObject.AddComponent<BoxCollider>());
			Kid<UILabel>(btn, "lbl_name");
			return btn;
		}

		/// <summary>A tab group at a path: a radio button per name, indexed in order, each with its
		/// selected and unselected backs.</summary>
		internal static CRadioBtnCtrl Tabs(Component parent, string path, params string[] names)
		{
			return Path<CRadioBtnCtrl>(parent, path, ctrl =>
			{
				ctrl.m_radioBtns = new CRadioBtn[names.Length];
				for (int i = 0; i < names.Length; i++)
				{
					CRadioBtn tab = Button(ctrl, names[i]).gameObject.AddComponent<CRadioBtn>();
					tab.m_nIndex = i;
					tab.m_sprBackSelect = Kid<UISprite>(tab, "select");
					tab.m_sprBackNonSelect = Kid<UISprite>(tab, "nonselect");
					tab.m_labelTextSelect = tab.GetComponentInChildren<UILabel>();
					tab.m_radioBtnCtrl = ctrl;
					ctrl.m_radioBtns[i] = tab;
				}
			});
		}

		/// <summary>The sub screens' top bar: money, title and the back button (its labels are
		/// its fields' children).</summary>
		internal static void SubTopBar(LobbySubTopBarController bar)
		{
			bar.btn_back = Button(bar, "btn_back");
			bar.sub_bg = new[] { Child(bar, "sub_bg_0"), Child(bar, "sub_bg_1") };
		}

		/// <summary>A character view per job, in job order, under parent.</summary>
		internal static CharView[] JobViews(Component parent)
		{
			CharView[] views = new CharView[4];
			for (int job = 0; job < views.Length; job++)
			{
				views[job] = Kid<CharView>(parent, "CharView_" + job);
				views[job].m_charJobType = (the_nine_define.E_CHAR_JOB_TYPE)job;
			}
			return views;
		}

		internal static GameObject Child(Component parent, string name)
		{
			GameObject go = new GameObject(name);
			go.transform.SetParent(parent.transform, false);
			return go;
		}
	}
}
