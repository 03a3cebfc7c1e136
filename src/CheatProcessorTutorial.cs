/// <summary>
/// Debug cheat that sets the tutorial step on the server. On a zero result it copies the returned
/// step into the local user data.
/// </summary>
public class CheatProcessorTutorial : CheatProcessorBase
{
	public CheatProcessorTutorial()
	{
		_cheatCommands = new System.Collections.Generic.List<string>() { "Tutorial step" };
	}

	public override void Request()
	{
		Singleton<IFunNetworkManager>.Instance.RequestGMCommand_Tutorial(base._param, RecvGmCommandTutorial);
	}

	private void RecvGmCommandTutorial(RequestIFun reqIFun)
	{
		if (reqIFun.m_objRecv == null)
		{
			return;
		}
		the_nine_messages_game_cheat.ResGMCommandTutorialResult resGMCommandTutorialResult = reqIFun.m_objRecv as the_nine_messages_game_cheat.ResGMCommandTutorialResult;
		Fun.FunDebug.Log("Received an echo message: {0}", resGMCommandTutorialResult.result);
		if (resGMCommandTutorialResult.result == 0)
		{
			the_nine_messages_game.PbufUser user = MainGameManager.GetClass().NetUserInfoMine.User;
			// The step comes from the reply rather than the typed parameter, so the local value
			// matches what the server returned.
			user.tutorial_step = resGMCommandTutorialResult.tutorial_step;
		}
	}

	public override string GetTipMsg()
	{
		return "튜토리얼 단계 변경.\n( 예: 1)";
	}
}
