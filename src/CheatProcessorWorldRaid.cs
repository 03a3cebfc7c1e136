/// <summary>
/// Debug cheat that sends the world boss command with the typed parameter. The reply makes no local
/// change. Its macro reloads the market goods list.
/// </summary>
public class CheatProcessorWorldRaid : CheatProcessorBase
{
	public CheatProcessorWorldRaid()
	{
		_cheatCommands = new System.Collections.Generic.List<string>() { "Worldboss Init" };
	}

	public override void Request()
	{
		Singleton<IFunNetworkManager>.Instance.RequestGMCommand_WorldRaid(_param, RecvGmCommandWorldRaid);
	}

	private void RecvGmCommandWorldRaid(RequestIFun reqIFun)
	{
		if (reqIFun.m_objRecv == null)
		{
			return;
		}
		the_nine_messages_game_cheat.ResGMCommandWorldBossResult resGMCommandWorldBossResult = reqIFun.m_objRecv as the_nine_messages_game_cheat.ResGMCommandWorldBossResult;
		if (resGMCommandWorldBossResult.result == 0)
		{
		}
	}

	public override string GetTipMsg()
	{
		return "월드레이드 시작";
	}

	public override void RunMacro()
	{
		Singleton<MarketManager>.Instance.RequestMarketGoodsList();
	}
}
