/*
 * Keeps the shared state of a two-player real-time PvP match and carries it between the players as
 * small JSON messages. Each Send method fills one of the serializable payload classes or a few
 * flat keys. It writes the payload as a JsonFx string under "d" next to a numeric type code under
 * "t" and hands the text to the network manager. RecvData parses the same shape with SimpleJSON,
 * switches on the type code and applies the change to the matching fighter's Character. Fighters
 * are found by uid in m_listBattleUserInfos, so AddRealTimeBattleUserInfo must run for both
 * players before CreateBattleUserChars, and characters must exist before incoming messages can
 * reach them.
 */
using UnityEngine;
using System;

using System.Collections.Generic;

using the_nine_define;
using the_nine_messages_game;
using the_nine_messages_game_sync_pvp;
using JsonFx.Json;
using SimpleJSON;



/// <summary>
/// Per-fighter record. The network profile's User.uid is the lookup key for every message. The
/// Character stays null until CreateBattleUserChars, the ready flag is set by
/// CompleteReadyBattleUser, and the result is written when the match ends.
/// </summary>
[SerializeField]
public class RealTimeUserInfo
{
    public NetUserInfo							m_userInfo;
	public Character							m_charCtrl;
	/// <summary>
	/// The master spawns at m_transformStart and is the only side that reports the match end when
	/// HP reaches zero. The non-master spawns at m_transformStartForPvpEnemy and has its default
	/// camera turned by 180 degrees.
	/// </summary>
	public bool									m_bMaster;
	public bool									m_bReady;
	public Vector3								m_pos =Vector3.zero; 
	public E_PVP_RESULT 						m_pvpResult;
}



/// <summary>
/// COMPLETE_READY payload, carrying only the uid of the fighter that finished loading.
/// </summary>
[Serializable]
public class RealTimeDataInfoCompleteReady
{
	public string								m_strCharUid;
}


/// <summary>
/// TRANSFORM payload. The one-letter field names become the JSON keys, so both sides must use the
/// same class shape. id is the mover's uid, and d and s go unchanged into
/// Character.SetTransformData.
/// </summary>
[Serializable]
public class RealTimeDataInfoTransform
{
public string id;
	public float x;
	public float y;
	public float z;
	public float d;		//direction
	public float s;		//speed
}



/// <summary>
/// ANI_MOTION payload. The motion state is sent as its int value and cast back to
/// E_CHAR_MOTION_STATE on receipt, so both sides need the same enum numbering.
/// </summary>
[Serializable]
public class RealTimeDataInfoAniMotion
{
	public string								m_strCharUid;
	public int									m_charMotionState;
	public int									m_charMotionStateStep;
	public int									m_NowSkillSlot;
	public int									m_NowSkillStep;
	public float								m_fDirection;
}



/// <summary>
/// HEIGHT payload; the receiver applies m_fHeight with SetModelHeight on the named fighter.
/// </summary>
[Serializable]
public class RealTimeDataInfoHeight
{
	public string								m_strCharUid;
	public float								m_fHeight;
}



/// <summary>
/// MAKE_BULLET payload, handed whole to MakeBulletForNetOther. Vectors are split into separate
/// floats: the spawn position, and the m_posTargetForDown trio as a second point.
/// </summary>
[Serializable]
public class RealTimeDataInfoMakeBullet
{
	public string								m_strCharUid;
	public string								m_strBulletUid;
	public int									m_nNowSkillSlot;
	public int									m_nNowSkillStep;
	public float                                m_fDirection;
	public float 								m_fPosX;
	public float 								m_fPosY;
	public float 								m_fPosZ;
	public float 								m_fSpeed;
	public float 								m_posTargetForDownX;
	public float 								m_posTargetForDownY;
	public float 								m_posTargetForDownZ;
}


/// <summary>
/// DEL_BULLET payload. The uid is the one given to SendMyDataMakeBullet, so both sides can find the
/// same bullet through BulletManager.
/// </summary>
[Serializable]
public class RealTimeDataInfoDieBullet
{
	public string								m_strBulletUid;
}

/// <summary>
/// Equipment entry with level, exp, template id, uid and its socketed jewels as an array of
/// key/value entries.
/// </summary>
[Serializable]
public class RealTimeDataInfoEquipItem {

	public bool                 equipped { get; set; }

	public int                  exp { get; set; }	

	public int                  level { get; set; }

	public RealTimeDataInfoJewelEntry[]        map_jewel_socket { get; set; }

	public int                  tid { get; set; }

	public string               uid { get; set; }
}


[Serializable]
public class RealTimeDataInfoJewelEntry {

	public int               key	{ get; set; }

	public string            value	{ get; set; }
}



/// <summary>
/// TIME_OUT payload: either DRAW, or the winner's and loser's uids. Receivers decide their side
/// from m_strWinUid alone.
/// </summary>
[Serializable]
public class RealTimeDataInfotBattleTimeOut
{
	public E_PVP_RESULT							m_pvpResult;
	public string								m_strWinUid;
	public string								m_strLosUid;
}

public class RealTimeBattleManager : MonoBehaviour
{
	/// <summary>
	/// Rolling record of recently received message types. RecvData appends to it before dispatch
	/// and trims it from the front.
	/// </summary>
	[HideInInspector]
	public List<E_REAL_TIME_DATA_TYPE>			m_listbufferDataType;


	

	/// <summary>
	/// Cached singleton. Awake or GetClass sets it, and OnDestroy clears it.
	/// </summary>
	private static RealTimeBattleManager 		s_instance;
	/// <summary>
	/// Shortcuts into m_listBattleUserInfos chosen by AddRealTimeBattleUserInfo: the entry whose
	/// uid equals the local user's uid, and the other one. Many receive paths dereference them
	/// without checks, so both must be set before battle messages arrive.
	/// </summary>
	public RealTimeUserInfo						m_battleUserInfoMine;
	public RealTimeUserInfo						m_battleUserInfoEnemy;
	public List<RealTimeUserInfo>				m_listBattleUserInfos;

	public PbufSyncPVPRank						m_myPvpRankInfo;

	public string								m_strRoomId;
 
	public bool									m_bBattleStart;


	/// <summary>
	/// Unity builds MonoBehaviours itself, so the collections are made here to exist before Awake
	/// or any lookup. GetBattleUserInfo therefore never walks a null list.
	/// </summary>
	public RealTimeBattleManager()
	{
		m_listBattleUserInfos						= new List<RealTimeUserInfo>();
		m_strRoomId		= String.Empty;
		m_listbufferDataType = new List<E_REAL_TIME_DATA_TYPE>();
	}


	/// <summary>
	/// Applies one message from the opponent. The text must be a JSON object with a numeric type
	/// code under "t". Most types carry a JsonFx-serialized payload string under "d"; others use
	/// flat keys such as "s", "a", "tuid" or "TargetUid". Messages naming an unknown uid fall
	/// through the null checks on GetBattleUserInfo and do nothing.
	/// </summary>
	public void RecvData(string msg)
	{		
		var j = JSON.Parse(msg);
		var type = (string)j["t"];

		// The type code travels as the enum's integer value in decimal text and is parsed back
		// with Value.GetInt.
		E_REAL_TIME_DATA_TYPE dataType = (E_REAL_TIME_DATA_TYPE)Value.GetInt(ref type);

		m_listbufferDataType.Add(dataType);
		// Trimming happens after adding. With 19 entries, a new one makes 20 and the oldest is
		// removed, so the list never holds more than 19.
		if(m_listbufferDataType.Count>=20)
		{
			m_listbufferDataType.RemoveAt(0);
		}

		switch (dataType)
		{
			case E_REAL_TIME_DATA_TYPE.COMPLETE_READY:
			{
				var data = JsonFx.Json.JsonReader.Deserialize<RealTimeDataInfoCompleteReady>((string)j["d"]);
				CompleteReadyBattleUser(data.m_strCharUid);
			}
			break;

			case E_REAL_TIME_DATA_TYPE.TRANSFORM:
			{
				// Transforms can arrive before the battle scene exists or after it has reached
				// WIN, DIE or DRAW. They are dropped then, so a finished fight no longer moves.
				if (BattleSceneManager.GetClass() == null)
				{
					return;
				}
				if (BattleSceneManager.GetClass().m_battleState == E_BATTLE_STATE.WIN || BattleSceneManager.GetClass().m_battleState == E_BATTLE_STATE.DIE || BattleSceneManager.GetClass().m_battleState == E_BATTLE_STATE.DRAW)
				{
					return;
				}

				var data = JsonReader.Deserialize<RealTimeDataInfoTransform>((string)j["d"]);

				RealTimeUserInfo userInfo = GetBattleUserInfo(data.id);
				if (userInfo != null)
				{
					Vector3 vec = Vector3.zero;

					vec.x = data.x;
					vec.y = data.y;
					vec.z = data.z;

					if (userInfo.m_charCtrl != null)
					{
						userInfo.m_charCtrl.SetTransformData(vec, data.d, data.s);
					}
				}
			}
			break;

			case E_REAL_TIME_DATA_TYPE.ANI_MOTION:
			{
				var data = JsonReader.Deserialize<RealTimeDataInfoAniMotion>((string)j["d"]);

				RealTimeUserInfo userInfo = GetBattleUserInfo(data.m_strCharUid);
				if (userInfo != null)
				{
					if (userInfo.m_charCtrl != null)
					{
						// A KO_START from the other side is shown as IDEL with zero steps, and
						// only the facing is kept.
						if (data.m_charMotionState == (int)E_CHAR_MOTION_STATE.KO_START)
						{
							userInfo.m_charCtrl.SetAniMotion(E_CHAR_MOTION_STATE.IDEL, 0, 0, 0);
							userInfo.m_charCtrl.setLookDirection(data.m_fDirection);
						}
						else
						{
							userInfo.m_charCtrl.SetAniMotion((E_CHAR_MOTION_STATE)data.m_charMotionState, data.m_charMotionStateStep, data.m_NowSkillSlot, data.m_NowSkillStep);
							userInfo.m_charCtrl.setLookDirection(data.m_fDirection);
						}
					}
				}
			}
			break;

			case E_REAL_TIME_DATA_TYPE.DAMAGE_INFO:
			{
				// The target is named by "tuid". The skill and attack index are resolved on
				// m_battleUserInfoEnemy's character, which also becomes the damage owner, so the
				// hit is rebuilt from the opponent's own skill data.
				RealTimeUserInfo userInfo = GetBattleUserInfo((string)j["tuid"]);
				if (userInfo != null)
				{
					if (userInfo.m_charCtrl != null)
					{
						string strTemp = String.Empty;
	
						bool bCri = false;
						int nTid = 0;
						int nIndex = 0;
	
						strTemp = (string)j["cri"];
						// SendDataDamageInfo writes "1" or "0"; any other text counts as not
						// critical.
						if (strTemp.CompareTo("1") == 0)
						{
							bCri = true;
						}
						strTemp = (string)j["s"];
						nTid = Value.GetInt(ref strTemp);
						strTemp = (string)j["a"];
						nIndex = Value.GetInt(ref strTemp);
	
						CharStatusSkillInfo skillInfo = m_battleUserInfoEnemy.m_charCtrl.m_charStatus.GetSkillInfoBySkillTid(nTid);
						DamageInfo damageInfo = m_battleUserInfoEnemy.m_charCtrl.MakeDamageInfo(skillInfo, nIndex);
						damageInfo.m_bCriticalActive = bCri;
						damageInfo.m_charOnwer = m_battleUserInfoEnemy.m_charCtrl;
	
						userInfo.m_charCtrl.SetDamage(ref damageInfo, false);
					}
				}
			}
			break;

			case E_REAL_TIME_DATA_TYPE.HEALTH_STATE_INFO:
			{
				string strTemp = String.Empty;
				
				int nTid = 0;
				int nIndex = 0;
                float fRestTime = 0;
				
				// "s", "a" and "r" mirror SendDataHealthStateInfo: skill tid, attack index and
				// hold release time, all as text.
				strTemp = (string)j["s"];
				nTid = Value.GetInt(ref strTemp);
				strTemp = (string)j["a"];
				nIndex = Value.GetInt(ref strTemp);

                strTemp = (string)j["r"];
                fRestTime = Value.GetFloat(ref strTemp);
				
				// The effect is rebuilt locally from the owner's skill data and handed to the
				// target's Character. Only uids and numbers arrive, never object references.
				RealTimeUserInfo userInfoTarget = GetBattleUserInfo((string)j["TargetUid"]);
				RealTimeUserInfo userInfoOnwer = GetBattleUserInfo((string)j["OnwerUid"]);
				
				if (userInfoTarget != null)
				{
					if (userInfoTarget.m_charCtrl != null)
					{
						CharStatusSkillInfo skillInfo = userInfoOnwer.m_charCtrl.m_charStatus.GetSkillInfoBySkillTid(nTid);
						DamageInfo damageInfo = userInfoOnwer.m_charCtrl.MakeDamageInfo(skillInfo, nIndex);
                        HealthStateInfo healthStateInfo = userInfoTarget.m_charCtrl.MakeHealthStateForRealTime(skillInfo, damageInfo, userInfoOnwer.m_charCtrl, nIndex,fRestTime);
						
						// Points the effect's damage owner at the owning fighter's local
						// Character.
						if (healthStateInfo.m_damageInfo != null)
						{
						healthStateInfo.m_damageInfo.m_charOnwer = userInfoOnwer.m_charCtrl;
						}
						userInfoTarget.m_charCtrl.AddHealthState(healthStateInfo);
					}
				}
			}
			break;
			
			case E_REAL_TIME_DATA_TYPE.HEIGHT:
			{
				var data = JsonFx.Json.JsonReader.Deserialize<RealTimeDataInfoHeight>((string)j["d"]);

				RealTimeUserInfo userInfo = GetBattleUserInfo(data.m_strCharUid);
				if (userInfo != null)
				{
					if (userInfo.m_charCtrl != null)
					{
						userInfo.m_charCtrl.SetModelHeight(data.m_fHeight);
					}
				}
			}
			break;
			
			case E_REAL_TIME_DATA_TYPE.SET_PARENT:
			{
				// The target is the sender's own uid. It is attached to the owner's hold link
				// position through StartHold, and only when both uids are listed.
				RealTimeUserInfo userInfoTarget = GetBattleUserInfo((string)j["TargetUid"]);
				RealTimeUserInfo userInfoOnwer = GetBattleUserInfo((string)j["OnwerUid"]);
				
				
				if (userInfoTarget != null && userInfoOnwer != null)
				{
					userInfoTarget.m_charCtrl.StartHold(userInfoOnwer.m_charCtrl.m_boneLinks.m_holdLinkPos);
				}
			}  
			break;
			
			case E_REAL_TIME_DATA_TYPE.RELEASE_PARENT:
			break;

			case E_REAL_TIME_DATA_TYPE.MAKE_BULLET:
			{
				var data = JsonFx.Json.JsonReader.Deserialize<RealTimeDataInfoMakeBullet>((string)j["d"]);

				RealTimeUserInfo userInfo = GetBattleUserInfo(data.m_strCharUid);
				if (userInfo != null)
				{
					if (userInfo.m_charCtrl != null)
					{
						userInfo.m_charCtrl.MakeBulletForNetOther(data);
					}
				}
			}
			break;

			case E_REAL_TIME_DATA_TYPE.DEL_BULLET:
			{
				var data = JsonReader.Deserialize<RealTimeDataInfoDieBullet>((string)j["d"]);
				// Bullets are matched by the uid shared through MAKE_BULLET; a uid that no longer
				// exists is ignored.
				var bullet = BulletManager.GetClass().GetBulletForUid(data.m_strBulletUid);

				if (bullet != null)
				{
					var bulletCtrl = bullet.GetComponent<Bullet>();
					if (bulletCtrl != null)
					{
						bulletCtrl.StartDie();
					}
				}
			}
			break;

			case E_REAL_TIME_DATA_TYPE.HP_INFO:
			{
				// HP arrives as decimal text under "d" and overwrites the local value, so the
				// sender's number is taken as is.
				string strTemp = (string)j["d"];

				long lNowHp = Value.GetLong(ref strTemp);

				RealTimeUserInfo userInfo = GetBattleUserInfo((string)j["TargetUid"]);
				if (userInfo != null)
				{
					userInfo.m_charCtrl.m_charStatus.m_lNowHp = lNowHp;
					userInfo.m_charCtrl.SetHpGauage();

					// At zero or below, only the master decides the result and reports it with
					// SendSyncPvpEnd using its own uid. If the dead fighter is the local one,
					// local loses; otherwise local wins. The non-master only updates the gauge
					// here.
					if (userInfo.m_charCtrl.m_charStatus.m_lNowHp <= 0)
					{
						if (userInfo == m_battleUserInfoMine)
						{
							if (m_battleUserInfoMine.m_bMaster == true)
							{
								m_battleUserInfoMine.m_pvpResult = E_PVP_RESULT.LOSE;
								m_battleUserInfoEnemy.m_pvpResult = E_PVP_RESULT.WIN;

								Singleton<IFunNetworkManager>.Instance.SendSyncPvpEnd(m_battleUserInfoMine.m_userInfo.User.uid);
							}
						}
						else
						{
							if (m_battleUserInfoMine.m_bMaster == true)
							{
								m_battleUserInfoMine.m_pvpResult = E_PVP_RESULT.WIN;
								m_battleUserInfoEnemy.m_pvpResult = E_PVP_RESULT.LOSE;

								Singleton<IFunNetworkManager>.Instance.SendSyncPvpEnd(m_battleUserInfoMine.m_userInfo.User.uid);
							}
						}
					}
				}
			} 
			break;
			case E_REAL_TIME_DATA_TYPE.PLAY_TIME:
			{
				string strTemp = (string)j["d"];
				
				float fTime = Value.GetFloat(ref strTemp);
				// The local battle clock is overwritten with the sender's value.
				BattleSceneManager.GetClass().m_fBattlePlayTime = fTime;
			}
			break;
			
			case E_REAL_TIME_DATA_TYPE.TIME_OUT:
			{
				var data = JsonReader.Deserialize<RealTimeDataInfotBattleTimeOut>((string)j["d"]);
				
				// DRAW knocks both fighters into DIE and sets the scene state. Otherwise only the
				// winner uid is checked. If it resolves to the local entry, local wins, RunGameWin
				// gets 2.2 and the enemy dies. Any other uid, including one not found, plays the
				// local death and sets DIE.
				if (data.m_pvpResult == E_PVP_RESULT.DRAW)
				{
					RealTimeBattleManager.GetClass().m_battleUserInfoMine.m_charCtrl.SetMotionState(E_CHAR_MOTION_STATE.DIE, true, true);
					RealTimeBattleManager.GetClass().m_battleUserInfoEnemy.m_charCtrl.SetMotionState(E_CHAR_MOTION_STATE.DIE, true, true);
					
					BattleSceneManager.GetClass().SetBattleState(E_BATTLE_STATE.DRAW);
				}
				else
				{
					RealTimeUserInfo userInfo = RealTimeBattleManager.GetClass().GetBattleUserInfo(data.m_strWinUid);
					
					if (userInfo == RealTimeBattleManager.GetClass().m_battleUserInfoMine)
					{						
						m_battleUserInfoMine.m_pvpResult = E_PVP_RESULT.WIN;
						m_battleUserInfoEnemy.m_pvpResult = E_PVP_RESULT.LOSE;

						BattleAreaManager.GetClass().GetNowMonsterWaveController().RunGameWin(2.2f);
						m_battleUserInfoEnemy.m_charCtrl.SetMotionState(E_CHAR_MOTION_STATE.DIE,true,true);
					}
					else
					{
						CharacterManager.GetClass().m_NowSelectChar.SetMotionState(E_CHAR_MOTION_STATE.DIE, true, true);
						BattleSceneManager.GetClass().SetBattleState(E_BATTLE_STATE.DIE);
					}
				}
			}
			break;
		}
	}

	public void RecvDataSelf(string msg)
	{
		var j = JSON.Parse(msg);
		var type = (string)j["t"];
		
		E_REAL_TIME_DATA_TYPE dataType = (E_REAL_TIME_DATA_TYPE)Value.GetInt(ref type);
		
		switch (dataType)
		{
			case E_REAL_TIME_DATA_TYPE.COMPLETE_READY:
				break;
			case E_REAL_TIME_DATA_TYPE.TRANSFORM:
				break;
			case E_REAL_TIME_DATA_TYPE.ANI_MOTION:
				break;
		}
	}
	
	
	//==================================================================================================
	//
	//			데이터 전송부분
	//
	//==================================================================================================
	
	public void SendMyDataCompleteReady()
	{	
		
		// The payload is serialized to a string first and then stored as a string under "d", so
		// the message holds nested JSON as text. RecvData undoes it in the same two steps.
		var data = new RealTimeDataInfoCompleteReady();
		data.m_strCharUid = MainGameManager.GetClass().NetUserInfoMine.User.uid;
		string strData = JsonFx.Json.JsonWriter.Serialize(data);
		
		var obj = new JSONClass();		
		obj["t"] = ((int)E_REAL_TIME_DATA_TYPE.COMPLETE_READY).ToString();
		obj["d"] = strData;
		
		Singleton<IFunNetworkManager>.Instance.SendPvpMessage(obj.ToString());
	}
	
	
	
	/// <summary>
	/// Sends the local position, facing and speed. The sender uid always comes from
	/// MainGameManager, never from a parameter.
	/// </summary>
	public void SendMyDataTransform(Vector3 pos, float fDirection, float fSpeed)
	{	
		
		var data = new RealTimeDataInfoTransform();
		data.id = MainGameManager.GetClass().NetUserInfoMine.User.uid;
		data.x = pos.x;
		data.y = pos.y;
		data.z = pos.z;
		data.d = fDirection;
		data.s = fSpeed;
		
		string strData = JsonFx.Json.JsonWriter.Serialize(data);
		
		var obj = new JSONClass();		
		obj["t"] = ((int)E_REAL_TIME_DATA_TYPE.TRANSFORM).ToString();
		obj["d"] = strData;
		Singleton<IFunNetworkManager>.Instance.SendPvpMessage(obj.ToString());
	}

	
	/// <summary>
	/// Sends the local motion state, step, skill slot, skill step and facing. These are exactly the
	/// values RecvData passes to SetAniMotion and setLookDirection.
	/// </summary>
	public void SendMyDataAniMotion(E_CHAR_MOTION_STATE charMotionState, int nMotionStateStep, int nNowSkillSlot, int nNowSkillStep, float fDirection)
	{
		var data = new RealTimeDataInfoAniMotion();

		data.m_strCharUid = MainGameManager.GetClass().NetUserInfoMine.User.uid;
		data.m_charMotionState = (int)charMotionState;
		data.m_charMotionStateStep = nMotionStateStep;
		data.m_NowSkillSlot = nNowSkillSlot;
		data.m_NowSkillStep = nNowSkillStep;
		data.m_fDirection = fDirection;
	
		string strData = JsonFx.Json.JsonWriter.Serialize(data);

	
		var obj = new JSONClass();		
		obj["t"] = ((int)E_REAL_TIME_DATA_TYPE.ANI_MOTION).ToString();
		obj["d"] = strData;

		Singleton<IFunNetworkManager>.Instance.SendPvpMessage(obj.ToString());
	}


	/// <summary>
	/// Sends the local model height, which the receiver applies with SetModelHeight.
	/// </summary>
	public void SendMyDataHeight(float fHeigt)
	{
		var data = new RealTimeDataInfoHeight();
		
		data.m_strCharUid = MainGameManager.GetClass().NetUserInfoMine.User.uid;
		data.m_fHeight = fHeigt;

		string strData = JsonFx.Json.JsonWriter.Serialize(data);
		
		
		var obj = new JSONClass();		
		obj["t"] = ((int)E_REAL_TIME_DATA_TYPE.HEIGHT).ToString();
		obj["d"] = strData;

		Singleton<IFunNetworkManager>.Instance.SendPvpMessage(obj.ToString());
	}



	
	/// <summary>
	/// Tells the other side that the local fighter is held by strOnwerUid. It uses flat keys
	/// instead of a "d" payload, matching the SET_PARENT receive case.
	/// </summary>
	public void SendMyDataSetParent(string strOnwerUid)
	{
		
		var obj = new JSONClass();		
		obj["t"] = ((int)E_REAL_TIME_DATA_TYPE.SET_PARENT).ToString();
	    obj["TargetUid"] = MainGameManager.GetClass().NetUserInfoMine.User.uid;
	    obj["OnwerUid"] = strOnwerUid;
		
		Singleton<IFunNetworkManager>.Instance.SendPvpMessage(obj.ToString());
	}
	
	public void SendMyDataRealseParent()
	{
		
	}

	/// <summary>
	/// Announces a bullet spawned locally. strBulletUid must be unique per bullet, because
	/// DEL_BULLET later finds the copy by that uid.
	/// </summary>
	public void SendMyDataMakeBullet(int nNowSkillSlot, int nNowSkillStep, float fDirection, Vector3 pos, string strBulletUid, float fSpeed, Vector3 posTargetForDown)
	{
		var data = new RealTimeDataInfoMakeBullet();
		
		data.m_strCharUid = MainGameManager.GetClass().NetUserInfoMine.User.uid;
		data.m_nNowSkillSlot = nNowSkillSlot;
		data.m_nNowSkillStep = nNowSkillStep;
		data.m_fDirection = fDirection;
		data.m_strBulletUid = strBulletUid;
		data.m_fPosX = pos.x;
		data.m_fPosY = pos.y;
		data.m_fPosZ = pos.z;
		data.m_fSpeed = fSpeed;
		data.m_posTargetForDownX = posTargetForDown.x;
		data.m_posTargetForDownY = posTargetForDown.y;
		data.m_posTargetForDownZ = posTargetForDown.z;
		
		string strData = JsonFx.Json.JsonWriter.Serialize(data);
		
		var obj = new JSONClass();		
		obj["t"] = ((int)E_REAL_TIME_DATA_TYPE.MAKE_BULLET).ToString();
		obj["d"] = strData;
		
		Singleton<IFunNetworkManager>.Instance.SendPvpMessage(obj.ToString());
	}
	
	
	/// <summary>
	/// Asks the other side to run StartDie on its bullet with this uid.
	/// </summary>
	public void SendMyDataDelBullet(string strBulletUid)
	{	
		
		var data = new RealTimeDataInfoDieBullet();
		
		data.m_strBulletUid = strBulletUid;
		
		string strData = JsonFx.Json.JsonWriter.Serialize(data);
		
		var obj = new JSONClass();		
		obj["t"] = ((int)E_REAL_TIME_DATA_TYPE.DEL_BULLET).ToString();
		obj["d"] = strData;
		
		Singleton<IFunNetworkManager>.Instance.SendPvpMessage(obj.ToString());
	}

	/// <summary>
	/// HP is sent as decimal text under "d" with the target uid beside it. Receivers overwrite
	/// their copy, and the master ends the match at zero.
	/// </summary>
	public void SendDataHpInfo(string strTargetUid, long lNowHp)
	{
		var obj = new JSONClass();		
		obj["t"] = ((int)E_REAL_TIME_DATA_TYPE.HP_INFO).ToString();
		obj["d"] = lNowHp.ToString();
		obj["TargetUid"] = strTargetUid;
		
		Singleton<IFunNetworkManager>.Instance.SendPvpMessage(obj.ToString());
	}

	/// <summary>
	/// Only the skill tid, attack index, critical flag and target uid are sent. The receiver
	/// rebuilds the DamageInfo from its own skill tables, so both sides must hold matching skill
	/// data.
	/// </summary>
	public void SendDataDamageInfo(DamageInfo info, string strTargetUid)
	{
		var tempInfo = new DamageInfo();
		tempInfo.SetDataForRealTime(info);
		
		var obj = new JSONClass();		
		obj["t"] = ((int)E_REAL_TIME_DATA_TYPE.DAMAGE_INFO).ToString();

		if (info.m_bCriticalActive)
		{
			obj["cri"] = "1";				
		}
		else
		{
			obj["cri"] = "0";
		}
		
		obj["s"] = info.m_nSkillTid.ToString();
		obj["a"] = info.m_nSkillAtkIndex.ToString();
		obj["tuid"] = strTargetUid;
		
		Singleton<IFunNetworkManager>.Instance.SendPvpMessage(obj.ToString());
	}
	
	/// <summary>
	/// Clears the hold parent on hold effects and the damage owner directly on the caller's info,
	/// so the caller's object is changed by this call. The message itself carries only the tid,
	/// attack index, release time and the two uids.
	/// </summary>
	public void SendDataHealthStateInfo(HealthStateInfo info, string strTargetUid, string strOnwerUid, int nSkillTid, int nAtkIndex, float fReleaseHoldTime)
	{
		if (info.m_healthState == E_CC_TOKEN_TYPE.E_CC_TOKEN_TYPE_HOLD)
		{
			info.m_holdParent = null;
		}
		
		if (info.m_damageInfo != null)
		{
			if (info.m_damageInfo.m_charOnwer != null)
			{
				info.m_damageInfo.m_charOnwer = null;
			}
		}
		
		
		var obj = new JSONClass();		
		obj["t"] = ((int)E_REAL_TIME_DATA_TYPE.HEALTH_STATE_INFO).ToString();
		
		obj["s"] = nSkillTid.ToString();
		obj["a"] = nAtkIndex.ToString();
        obj["r"] = fReleaseHoldTime.ToString();
		obj["TargetUid"] = strTargetUid;
		obj["OnwerUid"] = strOnwerUid;
		
		
		Singleton<IFunNetworkManager>.Instance.SendPvpMessage(obj.ToString());
	}

	/// <summary>
	/// Sends the current battle time as text; the receiver overwrites its m_fBattlePlayTime.
	/// </summary>
	public void SendDataPlayTime(float fTime)
	{		
		var obj = new JSONClass();		
		obj["t"] = ((int)E_REAL_TIME_DATA_TYPE.PLAY_TIME).ToString();
		obj["d"] = fTime.ToString();
		
		Singleton<IFunNetworkManager>.Instance.SendPvpMessage(obj.ToString());
	}

	/// <summary>
	/// Sends the time-out result; receivers act on m_pvpResult and m_strWinUid.
	/// </summary>
	public void SendDataTimeOut(RealTimeDataInfotBattleTimeOut info)
	{
		var strData = JsonFx.Json.JsonWriter.Serialize(info);
		var obj = new JSONClass();		
		obj["t"] = ((int)E_REAL_TIME_DATA_TYPE.TIME_OUT).ToString();
		obj["d"] = strData;
		
		Singleton<IFunNetworkManager>.Instance.SendPvpMessage(obj.ToString());
	}
	

	//==================================================================================================
	//
	//			PVP 기본함수
	//
	//==================================================================================================

	void OnDestroy()
	{
		// Clearing the cache lets GetClass find or build a new instance later.
		s_instance = null;
	}
	
	
	/// <summary>
	/// Returns the cached instance or searches the scene. As a last resort it builds a new
	/// GameObject with this component that survives scene loads. AddComponent runs Awake, which
	/// sets s_instance too.
	/// </summary>
	public static RealTimeBattleManager GetClass()
	{
		if(s_instance==null)
		{
			s_instance = FindObjectOfType(typeof(RealTimeBattleManager)) as RealTimeBattleManager;
		}
		if(s_instance==null)
		{			
			GameObject prefab = new GameObject("RealTimeBattleManager");
			s_instance = prefab.AddComponent(typeof(RealTimeBattleManager)) as RealTimeBattleManager ;
			DontDestroyOnLoad(prefab);	
		}	
		return s_instance;
	}
	
	/// <summary>
	/// The most recently awakened instance becomes the singleton and is kept across scene loads.
	/// </summary>
	void Awake()
	{
		s_instance = this;
		DontDestroyOnLoad(gameObject);
	}
	
	/// <summary>
	/// Clears the match data so the next AddRealTimeBattleUserInfo calls start from an empty list,
	/// and resets MainGameManager's real-time PvP wait and disconnect flags. m_strRoomId and
	/// m_bBattleStart are left unchanged.
	/// </summary>
	public void ResetUserData()
	{
		m_myPvpRankInfo					= null;
		m_battleUserInfoMine			= null;
		m_battleUserInfoEnemy			= null;
		m_listBattleUserInfos.Clear();
		MainGameManager.GetClass().m_bRealTimePvpDisconnectTimeOut = false;
		MainGameManager.GetClass().m_bConnectWaitForRealTimePvp = false;
	}
	
	/// <summary>
	/// Adds the fighter unless its uid is already listed, then always rebinds the Mine or Enemy
	/// shortcut by comparing with the local user's uid. A repeated uid moves the shortcut to the
	/// new object, while the list keeps the first one.
	/// </summary>
	public void AddRealTimeBattleUserInfo(RealTimeUserInfo userInfo)
	{	
		if (GetBattleUserInfo(userInfo.m_userInfo.User.uid) == null)
		{
			m_listBattleUserInfos.Add(userInfo);
		}
		
		if (MainGameManager.GetClass().NetUserInfoMine.User.uid == userInfo.m_userInfo.User.uid)
		{
			m_battleUserInfoMine = userInfo;
		}
		else
		{
			m_battleUserInfoEnemy = userInfo;
		}
	}
	
	/// <summary>
	/// Linear search by uid that returns the first match or null.
	/// </summary>
	public RealTimeUserInfo GetBattleUserInfo(string charUid)
	{	
		for (int i=0;i<m_listBattleUserInfos.Count;i++)
		{
			if (m_listBattleUserInfos[i].m_userInfo.User.uid == charUid)
			{
				return m_listBattleUserInfos[i];
			}
		}
		return null;
	}
	
	/// <summary>
	/// Spawns a Character for each listed fighter. Placement depends on m_bMaster, not on mine or
	/// enemy, so both clients put the same player at the same start. The local fighter is created
	/// as MINE and becomes the selected character. The other is created as REAL_TIME_OTHER_NET,
	/// gets its wings set and uses a layer that ignores ripple raycasts. m_battleUserInfoMine must
	/// be set.
	/// </summary>
	public void CreateBattleUserChars()
	{
		for (int i=0;i<m_listBattleUserInfos.Count;i++)
		{
			RealTimeUserInfo realTimeUserInfo = m_listBattleUserInfos[i];
			GameObject charObject = null;
			
			Character charCtrl = null;
			
			float fLookDirection = 0f;
			
			if (realTimeUserInfo == m_battleUserInfoMine)
			{				
				if (realTimeUserInfo.m_bMaster)
				{
					CharacterManager.GetClass().CreateChar(ref realTimeUserInfo.m_userInfo, ref BattleAreaManager.GetClass().m_transformStart, out charObject,0,E_CHAR_TYPE.MINE);
					fLookDirection = BattleAreaManager.GetClass().m_transformStart.eulerAngles.y;
				}
				else
				{
					CharacterManager.GetClass().CreateChar(ref realTimeUserInfo.m_userInfo, ref BattleAreaManager.GetClass().m_transformStartForPvpEnemy, out charObject,0,E_CHAR_TYPE.MINE);
					fLookDirection = BattleAreaManager.GetClass().m_transformStartForPvpEnemy.eulerAngles.y;
				}
				
				// When the scene provides a hide checker, it follows the local character from the
				// main camera.
				if (BattleSceneManager.GetClass().m_characterHideChecker != null) {
					

					BattleSceneManager.GetClass().m_characterHideChecker.SetCamera(Camera.main);
					BattleSceneManager.GetClass().m_characterHideChecker.SetTarget(charObject);
					BattleSceneManager.GetClass().m_characterHideChecker.IsRunning = true;
				}
			}
			else
			{
				if (realTimeUserInfo.m_bMaster)
				{
					CharacterManager.GetClass().CreateCharForEnemy(ref realTimeUserInfo.m_userInfo, ref BattleAreaManager.GetClass().m_transformStart, out charObject,1,E_CHAR_TYPE.REAL_TIME_OTHER_NET);
					fLookDirection = BattleAreaManager.GetClass().m_transformStart.eulerAngles.y;
				}
				else
				{
					CharacterManager.GetClass().CreateCharForEnemy(ref realTimeUserInfo.m_userInfo, ref BattleAreaManager.GetClass().m_transformStartForPvpEnemy, out charObject,1,E_CHAR_TYPE.REAL_TIME_OTHER_NET);
					fLookDirection = BattleAreaManager.GetClass().m_transformStartForPvpEnemy.eulerAngles.y;
				}
				
				if (charObject != null)
				{
					if (charObject.GetComponentInChildren<BoneLinks>() != null)
					{
						charObject.GetComponentInChildren<BoneLinks>().SetWing();
					}
					
					charObject.layer = (int)E_GAME_LAYER.IGNORE_RIPPLE_RAYCAST;
					charObject.GetComponent<Character>().m_nBaseLayer = (int)E_GAME_LAYER.IGNORE_RIPPLE_RAYCAST;
				}
			}
			
			if (realTimeUserInfo.m_userInfo.User.uid == m_battleUserInfoMine.m_userInfo.User.uid)
			{	
				CharacterManager.GetClass().SetNowSelectChar(charObject);
			}
			
			charCtrl = charObject.GetComponent<Character>();
			
			charCtrl.SetMotionState(E_CHAR_MOTION_STATE.IDEL, true, true);
			charCtrl.SetDirection(fLookDirection);
			
			realTimeUserInfo.m_charCtrl = charCtrl;

			// The other fighter holds its start place until its own moves come.
			if (realTimeUserInfo != m_battleUserInfoMine)
			{
				charCtrl.SetTransformData(charObject.transform.position, fLookDirection, 0f);
			}
		}

		// The non-master stands at the opposite start, so its default camera yaw is turned by 180
		// degrees. The area's cam property is edited in place: a yaw of 0 becomes 180 after one
		// call and 360 after a second.
		if (m_battleUserInfoMine.m_bMaster == false)
		{
			var camInfo = BattleAreaManager.GetClass().GetNowAreaInfo().FindCurrentCamProperty(CAM_USE_TYPE.DEFAULT);
			camInfo.fCamAngleH += 180;
		}
	}

	/// <summary>
	/// Marks the fighter ready, and the uid must be listed. For the local uid it also sends
	/// COMPLETE_READY. A received COMPLETE_READY carries the opponent's uid, so it marks them ready
	/// without sending again.
	/// </summary>
	public void CompleteReadyBattleUser(string strCharUid)
	{	
		RealTimeUserInfo realTimeUserInfo = GetBattleUserInfo(strCharUid);	
		realTimeUserInfo.m_bReady = true;
		
		if (strCharUid == m_battleUserInfoMine.m_userInfo.User.uid)
		{	
			SendMyDataCompleteReady();
		}
	}
	
	/// <summary>
	/// True once AddRealTimeBattleUserInfo has set both shortcuts.
	/// </summary>
	public bool CheckBattleUserInfo()
	{
		if (m_battleUserInfoMine != null && m_battleUserInfoEnemy != null)
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// Reverse lookup from a Character to its fighter's uid; returns an empty string when the
	/// Character isn't listed.
	/// </summary>
	public string GetBattleUserUid(Character charCtrl)
	{	
		for (int i=0;i<m_listBattleUserInfos.Count;i++)
		{
			if (m_listBattleUserInfos[i].m_charCtrl == charCtrl)
			{
				return m_listBattleUserInfos[i].m_userInfo.User.uid;
			}
		}
		return String.Empty;
	}
	
	/// <summary>
	/// True when every listed fighter is ready, and also true for an empty list.
	/// </summary>
	public bool CheckAllReady()
	{
		bool bLoad = true;
		for (int i=0;i<m_listBattleUserInfos.Count;i++)
		{
			if (!m_listBattleUserInfos[i].m_bReady)
			{
				bLoad = false;
			}
		}
		return bLoad;
	}
}
