/// <summary>
/// Debug cheat that sends a purchase request with the typed parameter. On success in the lobby, it
/// flags new mail and refreshes the goods list if the package shop is open. It then reloads the
/// event list and, after that, the market goods list through RunMacro.
/// </summary>
public class CheatProcessorMarket : CheatProcessorBase
{
	public CheatProcessorMarket()
	{
		_cheatCommands = new System.Collections.Generic.List<string>() { "market buy" };
	}

	public override void Request()
	{
		Singleton<IFunNetworkManager>.Instance.RequestGMCommand_Market(_param, RecvGmCommandMarket);
	}

	private void RecvGmCommandMarket(RequestIFun reqIFun)
	{
		if (reqIFun.m_objRecv == null)
		{
			return;
		}
		the_nine_messages_game_cheat.ResGMCommandMarketResult resGMCommandMarketResult = reqIFun.m_objRecv as the_nine_messages_game_cheat.ResGMCommandMarketResult;
		if (resGMCommandMarketResult.result != 0)
		{
			return;
		}
		if (MainGameManager.GetClass().m_nowSceneType == E_SCENE_TYPE.LOBBY)
		{
			MainGameManager.GetClass().ShowNewMail(true);
			if (LobbySceneUIManager.GetClass().m_nowSelectUISubType == E_LOBBY_UI_SUB_TYPE.PACKAGE_SHOP)
			{
				PackageShopUI packageShopUI = LobbySceneUIManager.GetClass().FindLobbySubUIObject<PackageShopUI>();
				packageShopUI.RefreshMargetGoodsList();
			}
		}
		// RunMacro runs inside this callback, so the goods list request is sent only once the
		// event list request completes.
		Singleton<NineEventManager>.Instance.RequestEventList(delegate
		{
			RunMacro();
		});
	}

	public override string GetTipMsg()
	{
		return "상품 구매 요청  (IAP 코드 입력)";
	}

	/// <summary>
	/// Also bound to the cheat UI's macro button, so the goods list can be reloaded without making
	/// a purchase.
	/// </summary>
	public override void RunMacro()
	{
		Singleton<MarketManager>.Instance.RequestMarketGoodsList();
	}
}
