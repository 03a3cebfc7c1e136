using System.Collections.Generic;
using the_nine_define;
using the_nine_messages_game;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ScenesTests
{
	/// <summary>A player's first sign-in: the title asks for a nickname, and the account is made
	/// with it. On a device that has played the tutorial battle the game goes to character
	/// select.</summary>
	static void NewAccount(bool tutorialPlayed)
	{
		Play.Start("Logo");
		Example.Account.NewAccount = true;
		if (tutorialPlayed) PlayerPrefs.SetString(BattleTutorial.KEY_BATTLE_TUTORIAL, "0");
		TitleSceneUIManager title = null;
		Play.Until(() => (title = TitleSceneUIManager.GetClass()) != null && title.m_nowLoginStep == E_LOGIN_STEP.LOAD_FX_SOUND_DATA && title.m_btnPressScreen.gameObject.activeSelf, 600);
		Play.Click("m_btnPressScreen");
		Play.Until(() => GameObject.Find("m_btnGameStart") != null, 60);
		EngineLoop.Frames(10);
		Play.Click("m_btnGameStart");
		Play.Until(() => title.m_nicknamePanel.gameObject.activeSelf, 120);
		title.m_inputNickname.value = "Alice";
		Play.Click("m_btnSetNIckname");
		Example.Account.NewAccount = false;
	}

	[Fact]
	public void CharacterSelectPlaysTheJobsIntroAndThePickGoesToTheTown()
	{
		List<string> log = LobbyTests.Log(() =>
		{
			NewAccount(true);
			Play.Until(() => SceneManager.GetActiveScene().name == "CharSelect", 300);
			EngineLoop.Frames(10);
			CharViewControllerSelect views = Object.FindObjectOfType<CharViewControllerSelect>();
			Assert.Equal(E_CHAR_JOB_TYPE.YUTIL, views.m_nowSelectChar);
			Assert.True(views.m_seqsChar00[0].IsPlaying);

			Play.Click("btn_job_2");
			EngineLoop.Frames(10);
			Assert.True(views.m_charViews_3[2].gameObject.activeSelf);
			Assert.False(views.m_charViews_3[0].gameObject.activeSelf);
			Assert.True(views.m_seqsChar02[0].IsPlaying);
			Play.Until(() => views.m_seqsChar02[1].IsPlaying, 150);

			Play.Click("btn_start");
			Play.Until(() => SceneManager.GetActiveScene().name == "Lobby", 300);
		});
		Assert.Equal(3, MainGameManager.GetClass().NetUserInfoMine.User.my_character_idx);
		Assert.Equal(3, Example.Account.User.my_character_idx);
		Assert.DoesNotContain(log, l => l.StartsWith("Exception") || l.StartsWith("Error"));
	}
}
