// The engine's part of the game's scenes: which root objects each scene holds, with the data its
// scene file would give them. The loader gives every serialized reference a blank object, as a
// scene file holding that object would.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Example
{
	public static class Scenes
	{
		/// <summary>The scene table, in build order.</summary>
		public static void Register()
		{
			SceneManager.AddScene("Logo", () =>
			{
				Root<UIAtlasManager>("UIAtlasManager", m => m.uiAtlas = new UIAtlas[Enum.GetValues(typeof(E_ATLAS_TYPE)).Length]);
				Root<LogoSceneUIManager>("LogoSceneUIManager", m => m.sequence.Duration = 2f);
			});
			SceneManager.AddScene("Title", () => { });
		}

		static T Root<T>(string name, Action<T> data) where T : Component
		{
			T c = new GameObject(name).AddComponent<T>();
			Fill(c);
			data(c);
			return c;
		}

		/// <summary>Serialized fields that the scene data leaves empty: a blank object for a
		/// reference, an empty array or list, an empty string, a new serializable record.</summary>
		static void Fill(Component c)
		{
			foreach (FieldInfo f in EngineLoop.SerializedFields(c.GetType()))
			{
				Type t = f.FieldType;
				if (f.GetValue(c) != null || t.IsAbstract) continue;
				if (t == typeof(GameObject))
					f.SetValue(c, Child(c, f.Name));
				else if (t == typeof(Transform))
					f.SetValue(c, Child(c, f.Name).transform);
				else if (typeof(Component).IsAssignableFrom(t))
					f.SetValue(c, Child(c, f.Name).AddComponent(t));
				else if (t.IsArray)
					f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
				else if (t == typeof(string))
					f.SetValue(c, "");
				else if ((t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) || (t.IsSerializable && t.IsClass && t.GetConstructor(Type.EmptyTypes) != null))
					f.SetValue(c, Activator.CreateInstance(t));
			}
		}

		static GameObject Child(Component parent, string name)
		{
			GameObject go = new GameObject(name);
			go.transform.SetParent(parent.transform, false);
			return go;
		}
	}
}
