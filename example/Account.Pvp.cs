// The account's part for real-time PvP: the room the player waits in (paired with a second account,
// "Rival", after a wait, then counted down), the room's messages (each relayed to the room, the
// player's own too) and the match's end (the account's record and the win's reward). The second
// account's side is played by the stand-in, plainly, through the same messages: it says it is
// ready when the player is, walks up to the player, strikes with its PvP skill as its cool time
// allows, and takes the player's hits with the tables' numbers, telling its HP.
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using the_nine_define;
using the_nine_messages_game;
using the_nine_messages_game_account;
using the_nine_messages_game_item;
using the_nine_messages_game_skill;
using the_nine_messages_game_sync_pvp;
using UnityEngine;

namespace Example
{
	public static partial class Account
	{
		/// <summary>The account's real-time PvP record (made with the account).</summary>
		static PbufSyncPVPRank s_pvpRank;

		/// <summary>The other players of the real-time PvP ranking, by their wins.</summary>
		static readonly int[] s_pvpOthersWins = { 2, 1 };

		static partial void ServePvp(GameServer.Server server)
		{
			server.Handle("game_sync_pvp_ReqSyncPvpMatch", r => PvpRoom.Open(server));
			server.Handle("game_sync_pvp_ReqSyncPvpMatchCancel", r => PvpRoom.Cancel(server));
			server.Handle("game_sync_pvp_ReqSyncPvpMessage", r =>
			{
				string message = ((ReqSyncPvpMessage)r.Message).message;
				server.Notify("game_sync_pvp_NotifySyncPvpMessage", new NotifySyncPvpMessage { sender_uid = User.uid, message = message });
				PvpRoom.Hear(message);
			});
			server.Handle("game_sync_pvp_ReqSyncPvpEnd", r => PvpRoom.End(server, ((ReqSyncPvpEnd)r.Message).uid));
		}

		/// <summary>The second account: a level 1 character of the second job with its base weapon
		/// and armour, its job's first skill learned and in its PvP preset.</summary>
		internal static PbufSyncPvpUser Rival()
		{
			DTCharacterInfo info = GameDataManager.GetClass().GetDTCharacterInfo(E_CHAR_JOB_TYPE.HEUKTIL);
			PbufUser user = new PbufUser { uid = "2", name = "rival", nickname = "Rival", my_character_idx = 2, tutorial_step = 100 };
			PbufCharacter character = new PbufCharacter { char_id = 2, class_type = E_CHAR_JOB_TYPE.HEUKTIL, name = "Rival", level = 1, max_level = 1, town_tid = 1 };
			user.characters.Add(character);
			PbufAccountInven inven = new PbufAccountInven();
			inven.inven_equip.Add(new PbufEquipItem { uid = "r1", tid = info.nBaseItemWeaponTid, level = 1, equipped = 2 });
			inven.inven_equip.Add(new PbufEquipItem { uid = "r2", tid = info.nBaseItemArmourTid, level = 1, equipped = 2 });
			character.map_equip_item.Add(new MapEquipEntry { key = (int)E_EQUIP_TYPE.WEAPON, value = "r1" });
			character.map_equip_item.Add(new MapEquipEntry { key = (int)E_EQUIP_TYPE.ARMOR, value = "r2" });
			character.skills.Add(new PbufSkill { tid = info.GetActiveSkillTid(0), type = E_SKILL_TYPE.ACTIVE });
			character.map_skill_preset.Add(Preset(E_SKILL_PRESET_TYPE.PVP, new[] { info.GetActiveSkillTid(0) }));
			return new PbufSyncPvpUser { user = user, inven = inven };
		}

		/// <summary>A hit of the attacker's skill step on the target as the game counts it in
		/// real-time PvP: attack less defence at the step's rate, its fixed damage, the critical's
		/// bonus, 30% of it kept, at least 1.</summary>
		static long PvpDamage(NetUserInfo attacker, NetUserInfo target, int nSkillTid, int nAtkIndex, bool bCritical)
		{
			PbufCharacter atkChar = attacker.User.GetSelectedCharacter();
			DTSkillInfo skill = GameDataManager.GetClass().GetDTSkillInfo(nSkillTid);
			long lBase = System.Math.Max(0L, (long)atkChar.GetAtk(attacker) - target.User.GetSelectedCharacter().GetDef(target));
			long lDamage = (long)(lBase * skill.GetdamageValueRates(nAtkIndex) * 0.01f) + skill.GetfixedDamageValues(nAtkIndex);
			if (bCritical) lDamage += (long)(lDamage * atkChar.GetCriticalDamageRate(attacker) * 0.01f);
			return System.Math.Max(1L, (long)(lDamage * 0.3f));
		}

		/// <summary>The match's end for the account: a win or a loss on its record, its rank among
		/// the others by wins, and for a win the money rewards of the rank table's row of that rank.
		/// The end told to the room.</summary>
		static NotifySyncPvpEnd EndPvp(string roomId, string winUid)
		{
			NotifySyncPvpEnd end = new NotifySyncPvpEnd { room_id = roomId, win_uid = winUid ?? "" };
			if (s_pvpRank == null) s_pvpRank = new PbufSyncPVPRank();
			bool bWin = winUid == User.uid;
			if (bWin) s_pvpRank.win_count++;
			else if (string.IsNullOrEmpty(winUid) == false) s_pvpRank.lose_count++;
			s_pvpRank.rank = 1;
			foreach (int wins in s_pvpOthersWins)
				if (wins > s_pvpRank.win_count) s_pvpRank.rank++;
			end.rank = s_pvpRank;

			// The table keeps its values encoded.
			DTRealTimePvpRewardRank row = bWin ? GameDataManager.GetClass().m_listDTRealTimePvpRewardRank.Find(x =>
				Base64.SecureInt(x._nRankRangeMin) <= s_pvpRank.rank && s_pvpRank.rank <= Base64.SecureInt(x._nRankRangeMax)) : null;
			if (row != null)
			{
				PvpReward(end, row.m_nRewardType01, Base64.SecureInt(row._nRewardTid01), Base64.SecureInt(row._nRewardValue01));
				PvpReward(end, row.m_nRewardType02, Base64.SecureInt(row._nRewardTid02), Base64.SecureInt(row._nRewardValue02));
				PvpReward(end, row.m_nRewardType03, Base64.SecureInt(row._nRewardTid03), Base64.SecureInt(row._nRewardValue03));
			}
			return end;
		}

		static void PvpReward(NotifySyncPvpEnd end, E_CATEGORY_TYPE type, int nTid, int nValue)
		{
			DTMoneyInfo info = type == E_CATEGORY_TYPE.GOLD ? GameDataManager.GetClass().GetDTMoneyInfo(nTid) : null;
			if (info == null || nValue == 0) return;
			PbufMoney money = Money(info.m_moneyType);
			money.count += nValue;
			end.rewards.Add(new PbufMoney { type = info.m_moneyType, count = nValue });
			end.moneys.Add(money);
		}

		/// <summary>The server's real-time PvP room, on the engine's frames: the waiting player is
		/// paired with the second account after a wait (the player, who asked first, is the room's
		/// master), then the seconds to the battle are counted down; the room lasts until the
		/// match's end. A cancel before the pairing ends the wait. The second account's side plays
		/// here.</summary>
		class PvpRoom : MonoBehaviour
		{
			const float WAIT_FOR_OPPONENT = 3f;
			/// <summary>How often the second account looks at the fight.</summary>
			const float RIVAL_STEP = 0.25f;
			static PvpRoom s_room;

			GameServer.Server m_server;
			bool m_bPaired;
			bool m_bEnded;

			NetUserInfo m_player;
			NetUserInfo m_rival;
			Vector3 m_playerPos;
			long m_lPlayerHp = 1;
			Vector3 m_rivalPos;
			long m_lRivalHp;
			DTSkillInfo m_rivalSkill;

			internal static void Open(GameServer.Server server)
			{
				if (s_room != null) return;
				GameObject go = new GameObject("GameServer.PvpRoom");
				DontDestroyOnLoad(go);
				s_room = go.AddComponent<PvpRoom>();
				s_room.m_server = server;
			}

			internal static void Cancel(GameServer.Server server)
			{
				if (s_room == null || s_room.m_bPaired) return;
				Close();
				server.Notify("game_sync_pvp_NotifySyncPvpMatchCancel", new NotifySyncPvpMatchCancel());
			}

			static void Close()
			{
				Destroy(s_room.gameObject);
				s_room = null;
			}

			/// <summary>The match is over (winUid: its winner): the account's end told to the room.</summary>
			internal static void End(GameServer.Server server, string winUid)
			{
				if (s_room == null || s_room.m_bEnded) return;
				s_room.m_bEnded = true;
				Close();
				server.Notify("game_sync_pvp_NotifySyncPvpEnd", EndPvp("room-1", winUid));
			}

			/// <summary>A message of the player to the room, as the second account's game takes it.</summary>
			internal static void Hear(string message)
			{
				if (s_room == null || s_room.m_bPaired == false || s_room.m_bEnded) return;
				JSONNode j = JSON.Parse(message);
				switch ((E_REAL_TIME_DATA_TYPE)int.Parse((string)j["t"]))
				{
					case E_REAL_TIME_DATA_TYPE.COMPLETE_READY:
						s_room.Send(E_REAL_TIME_DATA_TYPE.COMPLETE_READY, new RealTimeDataInfoCompleteReady { m_strCharUid = s_room.m_rival.User.uid });
						s_room.StartCoroutine(s_room.Fight());
						break;
					case E_REAL_TIME_DATA_TYPE.TRANSFORM:
						RealTimeDataInfoTransform pos = JsonFx.Json.JsonReader.Deserialize<RealTimeDataInfoTransform>((string)j["d"]);
						s_room.m_playerPos = new Vector3(pos.x, pos.y, pos.z);
						break;
					case E_REAL_TIME_DATA_TYPE.HP_INFO:
						if ((string)j["TargetUid"] == User.uid) s_room.m_lPlayerHp = long.Parse((string)j["d"]);
						break;
					case E_REAL_TIME_DATA_TYPE.DAMAGE_INFO:
						if ((string)j["tuid"] == s_room.m_rival.User.uid) s_room.TakeHit(int.Parse((string)j["s"]), int.Parse((string)j["a"]), (string)j["cri"] == "1");
						break;
				}
			}

			IEnumerator Start()
			{
				yield return new WaitForSeconds(WAIT_FOR_OPPONENT);
				m_bPaired = true;
				PbufSyncPvpUser rival = Rival();
				m_player = new NetUserInfo { User = User, Inven = Inven };
				m_rival = new NetUserInfo { User = rival.user, Inven = rival.inven };
				m_lRivalHp = rival.user.GetSelectedCharacter().GetMaxHp(m_rival);
				m_rivalPos = Scenes.PvpEnemyStart;
				m_rivalSkill = GameDataManager.GetClass().GetDTSkillInfo(rival.user.GetSelectedCharacter().GetSkillPreset(E_SKILL_PRESET_TYPE.PVP).map_skill_preset[0].value.skills[0]);

				NotifySyncPvpEnterRoom room = new NotifySyncPvpEnterRoom { room_id = "room-1" };
				room.users.Add(new PbufSyncPvpUser { user = User, inven = Inven, master = true });
				room.users.Add(rival);
				m_server.Notify("game_sync_pvp_NotifySyncPvpEnterRoom", room);
				for (int count = 3; count >= 0; count--)
				{
					yield return new WaitForSeconds(1f);
					m_server.Notify("game_sync_pvp_NotifySyncPvpCountDown", new NotifySyncPvpCountDown { countdown = count });
				}
			}

			/// <summary>The second account's fight: it walks at its move speed until the player is in
			/// its skill's reach, then strikes with the skill each time its cool time allows, while
			/// both stand.</summary>
			IEnumerator Fight()
			{
				PbufCharacter character = m_rival.User.GetSelectedCharacter();
				float fMoveSpeed = character.GetMoveSpeed(m_rival);
				float fStrikeGap = Mathf.Max(m_rivalSkill.fMaxCoolTime, 1f / character.GetAtkSpeed(m_rival));
				float fNextStrike = 0f;
				E_CHAR_MOTION_STATE motion = E_CHAR_MOTION_STATE.IDEL;
				while (m_bEnded == false && m_lRivalHp > 0 && m_lPlayerHp > 0)
				{
					yield return new WaitForSeconds(RIVAL_STEP);
					fNextStrike -= RIVAL_STEP;
					Vector3 toPlayer = m_playerPos - m_rivalPos;
					toPlayer.y = 0f;
					float fDirection = Mathf.Atan2(toPlayer.x, toPlayer.z) * Mathf.Rad2Deg;
					if (toPlayer.magnitude > m_rivalSkill.fApplyDistance * 0.8f)
					{
						if (motion != E_CHAR_MOTION_STATE.RUN) Motion(motion = E_CHAR_MOTION_STATE.RUN, fDirection);
						m_rivalPos += toPlayer.normalized * Mathf.Min(fMoveSpeed * RIVAL_STEP, toPlayer.magnitude);
						Send(E_REAL_TIME_DATA_TYPE.TRANSFORM, new RealTimeDataInfoTransform { id = m_rival.User.uid, x = m_rivalPos.x, y = m_rivalPos.y, z = m_rivalPos.z, d = fDirection, s = fMoveSpeed });
					}
					else if (fNextStrike <= 0f)
					{
						fNextStrike = fStrikeGap;
						Motion(motion = E_CHAR_MOTION_STATE.UES_SKILL, fDirection);
						JSONClass hit = new JSONClass();
						hit["t"] = ((int)E_REAL_TIME_DATA_TYPE.DAMAGE_INFO).ToString();
						hit["cri"] = "0";
						hit["s"] = m_rivalSkill.nTid.ToString();
						hit["a"] = "0";
						hit["tuid"] = User.uid;
						Say(hit);
					}
					else if (motion != E_CHAR_MOTION_STATE.IDEL)
					{
						Motion(motion = E_CHAR_MOTION_STATE.IDEL, fDirection);
					}
				}
			}

			/// <summary>The second account's motion (a skill: its PvP skill's first step).</summary>
			void Motion(E_CHAR_MOTION_STATE motion, float fDirection)
			{
				Send(E_REAL_TIME_DATA_TYPE.ANI_MOTION, new RealTimeDataInfoAniMotion { m_strCharUid = m_rival.User.uid, m_charMotionState = (int)motion, m_fDirection = fDirection });
			}

			/// <summary>A hit of the player on the second account: its HP told to the room.</summary>
			void TakeHit(int nSkillTid, int nAtkIndex, bool bCritical)
			{
				if (m_lRivalHp <= 0) return;
				m_lRivalHp = System.Math.Max(0L, m_lRivalHp - PvpDamage(m_player, m_rival, nSkillTid, nAtkIndex, bCritical));
				JSONClass hp = new JSONClass();
				hp["t"] = ((int)E_REAL_TIME_DATA_TYPE.HP_INFO).ToString();
				hp["d"] = m_lRivalHp.ToString();
				hp["TargetUid"] = m_rival.User.uid;
				Say(hp);
			}

			void Send(E_REAL_TIME_DATA_TYPE type, object data)
			{
				JSONClass obj = new JSONClass();
				obj["t"] = ((int)type).ToString();
				obj["d"] = JsonFx.Json.JsonWriter.Serialize(data);
				Say(obj);
			}

			/// <summary>A message of the second account to the room.</summary>
			void Say(JSONClass obj)
			{
				m_server.Notify("game_sync_pvp_NotifySyncPvpMessage", new NotifySyncPvpMessage { sender_uid = m_rival.User.uid, message = obj.ToString() });
			}
		}
	}
}
