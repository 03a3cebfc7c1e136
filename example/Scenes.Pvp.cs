// Real-time PvP's parts of the battle scene "BattleSceneBase": where the room's second fighter
// starts (facing the master's start, a few steps away), the two fighters' HP bars and the result
// popup (hidden at load).
using UnityEngine;

namespace Example
{
	public static partial class Scenes
	{
		/// <summary>Where the room's second fighter starts; the master starts at the battle's start
		/// point (the origin).</summary>
		internal static readonly Vector3 PvpEnemyStart = new Vector3(0f, 0f, 4f);

		static void RealTimePvpStart(BattleAreaManager m)
		{
			m.m_transformStartForPvpEnemy = Child(m, "StartPosForPvpEnemy").transform;
			m.m_transformStartForPvpEnemy.position = PvpEnemyStart;
			m.m_transformStartForPvpEnemy.rotation = Quaternion.Euler(0f, 180f, 0f);
		}

		/// <summary>The fighters' bars (each a gauge on its fill sprite) and the result popup: the
		/// result, the record, the reward and the ok button.</summary>
		static void RealTimePvpUI(BattleSceneUIManager m)
		{
			m.m_realTimePvpBattleUIController = Path<RealTimePvpBattleUIController>(m, "RealTimePvpBattleUI", ui =>
			{
				ui.m_battleUI = Path<PvpBattleUI>(ui, "BattleUI", bars =>
				{
					bars.bar_myHp = Kid<UISprite>(bars, "bar_myHp");
					bars.bar_myHp.gameObject.AddComponent<GauageCtrl>();
					bars.bar_aiHp = Kid<UISprite>(bars, "bar_aiHp");
					bars.bar_aiHp.gameObject.AddComponent<GauageCtrl>();
				});
				ui.m_resultPopup = Child(ui, "ResultPopup");
				ui.m_resultPopup.SetActive(false);
				ui.m_lblResult = Kid<UILabel>(ui.m_resultPopup.transform, "lbl_result");
				ui.m_lblRecord = Kid<UILabel>(ui.m_resultPopup.transform, "lbl_record");
				ui.m_lblReward = Kid<UILabel>(ui.m_resultPopup.transform, "lbl_reward");
				ui.m_btnResultOk = Button(ui.m_resultPopup.transform, "btn_ok");
			});
		}
	}
}
