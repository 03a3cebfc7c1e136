/*
 * Starts the Logo scene and checks that the text table is parsed while its sequence plays, and
 * that the scene hands over to Title once the sequence has stopped.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LogoTests
{
	[Fact]
	public void LogoParsesTheTextTableAndLoadsTitleWhenItsSequenceFinishes()
	{
		Play.Start("Logo");
		LogoSceneUIManager logo = Object.FindObjectOfType<LogoSceneUIManager>();

		Play.Until(() => logo.sequence.IsPlaying, 10);
		Assert.Equal("Version {0}", GameDataManager.GetClass().GetStaticText(30000905));
		Assert.Equal("Logo", SceneManager.GetActiveScene().name);

		Play.Until(() => SceneManager.GetActiveScene().name == "Title", 90);
		Assert.False(logo.sequence.IsPlaying);
	}
}
