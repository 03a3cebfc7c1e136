using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the game from a scene as the example does, on a fresh engine.</summary>
public static class Play
{
	static bool s_registered;

	/// <summary>A fresh engine and game server, then the scene, as the example starts.</summary>
	public static void Start(string scene)
	{
		EngineLoop.Reset();
		if (!s_registered) Example.Scenes.Register();
		s_registered = true;
		Example.Account.User = null;
		Example.Host.Start();
		SceneManager.LoadScene(scene);
		EngineLoop.Frame();
	}

	/// <summary>A click on the active object of that name or path (with n, the n-th of them), as
	/// the example delivers it.</summary>
	public static void Click(string name, int n = 0)
	{
		GameObject go = n > 0 ? Example.Program.Nth(name, n) : GameObject.Find(name);
		Assert.True(go != null, "no active object named " + name);
		Example.Program.Click(go);
	}

	/// <summary>Text typed into the input of that name, as the example delivers it.</summary>
	public static void Type(string name, string text)
	{
		GameObject.Find(name).SendMessage("OnInput", text, SendMessageOptions.DontRequireReceiver);
		EngineLoop.Frame();
	}

	/// <summary>A Lobby screen opened from the all-menu by its E_LOBBY_UI_SUB_TYPE name.</summary>
	public static void Open(string screen)
	{
		Click("btn_all_menu");
		EngineLoop.Frame();
		Click("btn_menu_" + screen);
		EngineLoop.Frames(10);
	}

	public static void Until(Func<bool> condition, int maxFrames)
	{
		for (int i = 0; i < maxFrames && !condition(); i++) EngineLoop.Frame();
		Assert.True(condition(), "not reached within " + maxFrames + " frames");
	}
}
