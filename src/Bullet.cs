using System.Collections.Generic;
using UnityEngine;
using the_nine_define;

/// <summary>
/// A bullet fired by a skill. The character's bullet code rents it from the pool, fills it in and
/// hands it to BulletManager; from then on it moves and hits by its type:
/// - STRAIGHT_MOVE, HOMING_*: flies along m_fDirection at m_fSpeed (a Homing component turns the
///   heading) and explodes on the first enemy it touches;
/// - GROUND_AIMING, GRAVITY_THROW: flies (or stays, at speed 0) until its lifetime ends, then lands;
/// - AREA_CIRCLE, AREA_ALL: hits once when it appears, enemies within m_fExplosionLenght or all;
/// - AREA_THUNDER: rises from m_posStart to m_posTargetForUp, waits, drops to m_posTargetForDown
///   and lands.
/// A landing hits every enemy within m_fExplosionLenght; an explosion on touch hits only the
/// touched enemy when m_explosionType is 0, else everything within m_fExplosionLenght. A bullet
/// of the other side of a real-time battle (m_bBulletNet) only shows: its owner decides its hits
/// and its end.
/// </summary>
public class Bullet : MonoBehaviour
{
	const float k_fTouchDistance = 1.0f;	// 접촉 판정 거리

	public E_BULLET_TYPE	m_bulletType;					// 발사체 타입
	public int				m_explosionType = 0;			// 폭발 타입 (0 : 맞은 대상만)
	public float			m_fExplosionLenght = 0.0f;		// 폭발 범위
	public DamageInfo		m_damageInfo = null;
	public Homing			m_homing = null;

	public float			m_fSpeed = 0.0f;
	public float			m_fDirection = 0.0f;			// 진행 방향 (y축 각도)
	public float			m_fLifeTime = 0.0f;
	public float			m_fNowTime = 0.0f;

	// 실시간 대전
	public bool				m_bBulletNet = false;			// 상대편 발사체 (표시만)
	public string			m_strBulletUid = string.Empty;
	public Vector3			m_posTargetForNet;

	// AREA_THUNDER : 상승, 대기, 낙하
	public Vector3			m_posStart;
	public Vector3			m_posTargetForUp;
	public Vector3			m_posTargetForDown;
	public float			m_fBulletUpTime = 0.0f;
	public float			m_fBulletWaitTime = 0.0f;
	public float			m_fBulletDownTime = 0.0f;

	bool					m_bDie = false;
	bool					m_bAreaApplied = false;

	/// <summary>
	/// Pooled bullets are reused: each enable starts a new flight.
	/// </summary>
	void OnEnable()
	{
		m_bDie = false;
		m_bAreaApplied = false;
	}

	void Update()
	{
		if (m_bDie)
			return;

		if (BattleSceneManager.GetClass() != null && BattleSceneManager.GetClass().m_battleState == E_BATTLE_STATE.PAUSE)
			return;

		m_fNowTime += Time.deltaTime;

		switch (m_bulletType)
		{
		case E_BULLET_TYPE.AREA_THUNDER:
			ProcThunder();
			return;

		case E_BULLET_TYPE.AREA_CIRCLE:
		case E_BULLET_TYPE.AREA_ALL:
			if (m_bAreaApplied == false)
			{
				m_bAreaApplied = true;

				if (m_bulletType == E_BULLET_TYPE.AREA_ALL)
					ApplyDamageList(GetTargetList(), -1.0f);
				else
					ApplyDamageList(GetTargetList(), m_fExplosionLenght);
			}
			break;

		case E_BULLET_TYPE.GROUND_AIMING:
		case E_BULLET_TYPE.GRAVITY_THROW:
			MoveForward();

			if (m_fNowTime >= m_fLifeTime)
			{
				Land();
				return;
			}
			break;

		default:
			MoveForward();

			Character charTouch = FindTouchTarget();
			if (charTouch != null)
			{
				Explode(charTouch);
				return;
			}
			break;
		}

		if (m_fNowTime >= m_fLifeTime)
		{
			StartDie();
		}
	}

	/// <summary>
	/// Ends the bullet: in a real-time battle the owner tells the other side, and the bullet goes
	/// back to the pool. Calling it again does nothing.
	/// </summary>
	public void StartDie()
	{
		if (m_bDie)
			return;

		m_bDie = true;

		if (m_bBulletNet == false && string.IsNullOrEmpty(m_strBulletUid) == false &&
			BattleSceneManager.GetClass() != null &&
			BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.REAL_TIME_PVP)
		{
			RealTimeBattleManager.GetClass().SendMyDataDelBullet(m_strBulletUid);
		}

		if (m_homing != null)
			m_homing.SetTarget(null);

		m_damageInfo = null;

		BulletManager.GetClass().m_BulletList.Remove(gameObject);
		ResPoolManager.GetClass().RestoreRes(gameObject);
	}

	void MoveForward()
	{
		if (m_homing != null && m_homing.enabled)
			m_fDirection = m_homing.m_fDirection;

		Quaternion rot = Quaternion.Euler(0, m_fDirection, 0);

		transform.rotation = rot;
		transform.position += rot * Vector3.forward * (m_fSpeed * Time.deltaTime);
	}

	/// <summary>
	/// Up for m_fBulletUpTime, held for m_fBulletWaitTime, down for m_fBulletDownTime, then lands.
	/// </summary>
	void ProcThunder()
	{
		float fTime = m_fNowTime;

		if (fTime < m_fBulletUpTime)
		{
			transform.position = Vector3.Lerp(m_posStart, m_posTargetForUp, fTime / m_fBulletUpTime);
			return;
		}

		fTime -= m_fBulletUpTime;
		if (fTime < m_fBulletWaitTime)
		{
			transform.position = m_posTargetForUp;
			return;
		}

		fTime -= m_fBulletWaitTime;
		if (fTime < m_fBulletDownTime)
		{
			transform.position = Vector3.Lerp(m_posTargetForUp, m_posTargetForDown, fTime / m_fBulletDownTime);
			return;
		}

		transform.position = m_posTargetForDown;
		Land();
	}

	void Land()
	{
		ApplyDamageList(GetTargetList(), m_fExplosionLenght);
		StartDie();
	}

	void Explode(Character charTouch)
	{
		if (m_explosionType == 0 || m_fExplosionLenght <= 0.0f)
			ApplyDamage(charTouch);
		else
			ApplyDamageList(GetTargetList(), m_fExplosionLenght);

		StartDie();
	}

	/// <summary>
	/// The enemies of the bullet's owner that can be hit. A bullet whose owner is gone (it fell)
	/// hits no one, unless it came from the other side of a network battle.
	/// </summary>
	internal List<Character> GetTargetList()
	{
		List<Character> listTarget = new List<Character>();

		if (CharacterManager.GetClass() == null)
			return listTarget;

		Character charOwner = (m_damageInfo != null) ? m_damageInfo.m_charOnwer : null;

		if (charOwner == null && m_bBulletNet)
			listTarget.AddRange(CharacterManager.GetClass().m_listPartyChars);
		else if (charOwner != null)
			listTarget.AddRange(CharacterManager.GetClass().GetOpponents(charOwner));

		listTarget.RemoveAll(charTarget => charTarget == charOwner || CharacterManager.CheckTargetable(charTarget) == false);

		return listTarget;
	}

	Character FindTouchTarget()
	{
		List<Character> listTarget = GetTargetList();

		for (int i = 0; i < listTarget.Count; i++)
		{
			if (GetFlatDistance(listTarget[i]) <= k_fTouchDistance)
				return listTarget[i];
		}

		return null;
	}

	float GetFlatDistance(Character charTarget)
	{
		Vector3 dir = charTarget.transform.position - transform.position;
		dir.y = 0.0f;

		return dir.magnitude;
	}

	/// <summary>
	/// Hits every target within fRange on the ground plane; a negative range hits them all.
	/// </summary>
	void ApplyDamageList(List<Character> listTarget, float fRange)
	{
		for (int i = 0; i < listTarget.Count; i++)
		{
			if (fRange >= 0.0f && GetFlatDistance(listTarget[i]) > fRange)
				continue;

			ApplyDamage(listTarget[i]);
		}
	}

	/// <summary>
	/// As the character's real-time hits: in real-time PvP the damage is also sent to the other
	/// side, and only the owner's side (not m_bBulletNet) deals damage at all.
	/// </summary>
	void ApplyDamage(Character charTarget)
	{
		if (charTarget == null || m_bBulletNet || m_damageInfo == null)
			return;

		if (BattleSceneManager.GetClass() != null &&
			BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.REAL_TIME_PVP)
		{
			string strUid = RealTimeBattleManager.GetClass().GetBattleUserUid(charTarget);
			RealTimeBattleManager.GetClass().SendDataDamageInfo(m_damageInfo, strUid);
			charTarget.SetDamageForRealTimeSelf(m_damageInfo);
		}
		else
		{
			charTarget.SetDamage(ref m_damageInfo);
		}
	}
}
