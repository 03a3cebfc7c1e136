// The battle's part of the account: the stage being played, and its clears kept with their stars
// (the best of each stage), from which the clear's reply is filled.
using System.Collections.Generic;
using the_nine_define;
using the_nine_messages_game;
using the_nine_messages_game_account;

namespace Example
{
	public static partial class Account
	{
		/// <summary>The stage entered last.</summary>
		static int s_nStageTid;
		/// <summary>Revivals bought in the battle being played.</summary>
		static int s_nRevivals;

		static partial void CreateBattle()
		{
			s_nStageTid = 0;
			s_nRevivals = 0;
		}

		static partial void ServeBattle(GameServer.Server server)
		{
			server.Handle("game_ReqEnterStage", r => { s_nStageTid = ((ReqEnterStage)r.Message).stage_tid; s_nRevivals = 0; });
			server.Handle("game_ReqClearStage", r => ClearStage((ReqClearStage)r.Message, (ResClearStage)r.Reply));
			server.Handle("game_ReqRevival", r => ((ResRevival)r.Reply).money = Revival(((ReqRevival)r.Message).content_type));
		}

		/// <summary>A revival's price (DTFixValue) taken from the money it is paid in: in a stage or
		/// friend raid each revival of the battle costs one price more than the last, elsewhere the
		/// price is flat. The money left goes back.</summary>
		static PbufMoney Revival(E_CONTENT_TYPE content)
		{
			DTFixValue fix = GameDataManager.GetClass().m_dtFixValue;
			PbufMoney money;
			int cost;
			switch (content)
			{
				case E_CONTENT_TYPE.FRIEND_RAID: money = Money(fix.m_friendRaidModeRivivalMoneyType); cost = fix.nFriendRaidModeRivivalCost * (s_nRevivals + 1); break;
				case E_CONTENT_TYPE.OPEN_FIELD: money = Money(fix.m_nOpenFieldCostMoneyType); cost = fix.nOpenFieldCostMoneyValue; break;
				case E_CONTENT_TYPE.DEFENSE_STAGE: money = Money(fix.m_nDefenseStageCostMoneyType); cost = fix.nDefenseStageCostMoneyValue; break;
				case E_CONTENT_TYPE.WORLD_RAID: money = Money(fix.m_nWorldRaidRetryMoneyType); cost = fix.nWorldRaidRetryValue; break;
				default: money = Money(fix.m_stageModeRetryMoneyType); cost = fix.nStageModeRetryCost * (s_nRevivals + 1); break;
			}
			s_nRevivals++;
			money.count -= cost;
			return money;
		}

		/// <summary>A clear keeps the stage with its best stars and the stars of all stages; a
		/// failed stage changes nothing.</summary>
		static void ClearStage(ReqClearStage req, ResClearStage res)
		{
			PbufCharacter character = User.GetSelectedCharacter();
			PbufStage best = Stages(character).Find(s => s.stage_id == s_nStageTid);
			if (req.is_clear && (best == null || best.star_count < req.star_count))
				character.UpdateClearStage(new PbufStage { stage_id = s_nStageTid, star_count = req.star_count });

			int total = 0;
			foreach (PbufStage stage in Stages(character)) total += stage.star_count;
			character.stage_star_count = total;
			res.total_star_count = total;
			res.stage = new PbufStage { stage_id = s_nStageTid, star_count = req.is_clear ? req.star_count : 0 };
			s_nRevivals = 0;
		}

		static List<PbufStage> Stages(PbufCharacter character)
		{
			List<PbufStage> stages = new List<PbufStage>();
			foreach (MapChapterEntry chapter in character.map_clear_stages)
				foreach (MapStageEntry level in chapter.chapter) stages.AddRange(level.stages);
			return stages;
		}
	}
}
