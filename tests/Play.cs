using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the game from a scene as the example does, on a fresh engine.</summary>
public static class Play
{
	static bool s_registered;

	public static void Start(string scene)
	{
		EngineLoop.Reset();
		if (!s_registered) Example.Scenes.Register();
		s_registered = true;
		SceneManager.LoadScene(scene);
		EngineLoop.Frame();
	}

	public static void Until(Func<bool> condition, int maxFrames)
	{
		for (int i = 0; i < maxFrames && !condition(); i++) EngineLoop.Frame();
		Assert.True(condition(), "not reached within " + maxFrames + " frames");
	}
}
