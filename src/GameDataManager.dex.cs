using UnityEngine;

public partial class GameDataManager : MonoBehaviour
{
	/// <summary>
	/// A data manager that lives on GameDataManager's object, added there on first use.
	/// </summary>
	public static T GetClass<T>() where T : Component
	{
		GameDataManager gameDataManager = GetClass();

		T component = gameDataManager.gameObject.GetComponent<T>();
		if (component == null)
			component = gameDataManager.gameObject.AddComponent<T>();

		return component;
	}
}
