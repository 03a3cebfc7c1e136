/// <summary>
/// Debug cheat that asks the server to open content for the selected character. On a zero result it
/// marks every content type in the enum as open locally and refreshes the lobby's content locks, so
/// the UI matches without a reload.
/// </summary>
public class CheatProcessorContentsOpen : CheatProcessorBase
{
	public CheatProcessorContentsOpen()
	{
		_cheatCommands = new System.Collections.Generic.List<string> { "Character ContentOpen" };
	}

	public override void Request()
	{
		Singleton<IFunNetworkManager>.Instance.RequestGMCommand_ContentsOpen(_param, RecvGmCommandContentsOpen);
	}

	private void RecvGmCommandContentsOpen(RequestIFun reqIFun)
	{
		if (reqIFun.m_objRecv == null)
		{
			return;
		}
		the_nine_messages_game_cheat.ResGMCommandCharacterContentOpenResult resGMCommandCharacterContentOpenResult = reqIFun.m_objRecv as the_nine_messages_game_cheat.ResGMCommandCharacterContentOpenResult;
		Fun.FunDebug.Log("Received an echo message: {0}", resGMCommandCharacterContentOpenResult.result);
		if (resGMCommandCharacterContentOpenResult.result == 0)
		{
			the_nine_messages_game.PbufCharacter selectedCharacter = MainGameManager.GetClass().GetSelectedCharacter();
			// The loop runs over all enum values, so a content type added to E_CONTENT_TYPE is
			// opened too without changing this code.
			foreach (the_nine_define.E_CONTENT_TYPE contentType in System.Enum.GetValues(typeof(the_nine_define.E_CONTENT_TYPE)))
			{
				PbufCharacterExtensions.SetContentOpen(selectedCharacter, contentType);
			}
			if (LobbySceneUIManager.GetClass() != null)
			{
				LobbySceneUIManager.GetClass().UpdateContentLimitControl();
			}
		}
	}

	/// <summary>
	/// Returns the tip text shown in the cheat UI's tip label for this command.
	/// </summary>
	public override string GetTipMsg()
	{
		return "요청을 보내면 모든 컨텐츠가 오픈 상태로 바뀐다.";
	}
}
