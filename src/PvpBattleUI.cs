using UnityEngine;

/// <summary>
/// HP bars of a one-to-one fight: the player's and the opponent's. Each bar carries the gauge
/// that the fighter's HP drives.
/// </summary>
public class PvpBattleUI : MonoBehaviour
{
	public UISprite bar_myHp;
	public UISprite bar_aiHp;
}
