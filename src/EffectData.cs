using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One effect of a motion step (or a character's hit effect). The motion controller creates it
/// when the clip reaches m_fDelayNormalRate, at its bone link or start transform; bullet and
/// bullet-marker entries are created by the character's bullet code instead. Copies come from the
/// resource pool, from m_effectObject or, once the original was taken out for loading by path,
/// from m_strFxName.
/// </summary>
public class EffectData : MonoBehaviour
{
	public Object		m_effectObject = null;				// 이펙트 원본
	public string		m_strFxName = string.Empty;			// 이펙트 리소스 경로
	public int			m_nFxSoundIndex = -1;				// 이펙트 사운드

	public float		m_fDelayNormalRate = 0.0f;			// 생성 시점 (normalized time)
	public Transform	m_startTransform = null;			// 생성 위치
	public bool			m_bUseBoneLink = false;				// 본 링크 위치에 생성
	public int			m_nBoneLinkPosIndex = 0;			// BoneLinks.m_otherFxPos 인덱스
	public int			m_nBulletLinkIndex = 0;				// BoneLinks.m_bulletLinks 인덱스

	public bool			m_bBullet = false;					// 발사체
	public bool			m_bBulletMarker = false;			// 발사체 위치 표시

	public bool			m_bCompleteCreate = false;			// 이번 재생에서 생성 완료

	Character			m_charOwner = null;
	List<GameObject>	m_listCreateFx = new List<GameObject>();

	/// <summary>
	/// Arms the effect for a new play of its motion by owner.
	/// </summary>
	public void InitEffectData(Character charOwner)
	{
		m_charOwner = charOwner;
		m_bCompleteCreate = false;
	}

	public void PlayFxSound()
	{
		if (m_nFxSoundIndex < 0)
			return;

		if (m_charOwner != null && m_charOwner.m_bEnableSound == false)
			return;

		SoundFXManager.GetClass().PlayFx(m_nFxSoundIndex, true);
	}

	/// <summary>
	/// Creates the effect at linkTransform (a bone it then follows), or else where the start
	/// transform or this object stands, playing at fPlayRate (the clip's speed).
	/// </summary>
	public GameObject StartCreateEffect(Transform linkTransform, float fPlayRate)
	{
		Transform anchor = linkTransform;
		if (anchor == null)
			anchor = m_startTransform;
		if (anchor == null)
			anchor = transform;

		GameObject objFx = CreateFx(fPlayRate);
		if (objFx == null)
			return null;

		if (linkTransform != null)
		{
			objFx.transform.SetParent(linkTransform, false);
			objFx.transform.localPosition = Vector3.zero;
			objFx.transform.localRotation = Quaternion.identity;
		}
		else
		{
			objFx.transform.position = anchor.position;
			objFx.transform.rotation = anchor.rotation;
		}

		return objFx;
	}

	/// <summary>
	/// Creates the effect at a world position (hits, bullet markers) and returns it.
	/// </summary>
	public GameObject StartCreateEffect(Vector3 pos)
	{
		GameObject objFx = CreateFx(1.0f);
		if (objFx == null)
			return null;

		objFx.transform.position = pos;

		return objFx;
	}

	/// <summary>
	/// Ends the copies this entry created. bTimeIgnore stops timed effects too (the motion was cut
	/// short); otherwise timed effects run out by themselves. bImmediate returns them to the pool
	/// at once.
	/// </summary>
	public void DeleteFx(bool bTimeIgnore, bool bImmediate)
	{
		for (int i = 0; i < m_listCreateFx.Count; i++)
		{
			GameObject objFx = m_listCreateFx[i];

			if (objFx == null || objFx.activeSelf == false)
				continue;

			FxCtrlForResPool fxCtrl = objFx.GetComponent<FxCtrlForResPool>();

			// A copy already handed to another entry is not this entry's to stop.
			if (fxCtrl != null && fxCtrl.m_effectDataParent != this)
				continue;

			if (bImmediate)
			{
				ResPoolManager.GetClass().RestoreRes(objFx);
			}
			else if (fxCtrl != null)
			{
				fxCtrl.RunStop(bTimeIgnore);
			}
			else if (bTimeIgnore)
			{
				ResPoolManager.GetClass().RestoreRes(objFx);
			}
		}

		m_listCreateFx.RemoveAll(obj => obj == null || obj.activeSelf == false || bImmediate || bTimeIgnore);
	}

	GameObject CreateFx(float fPlayRate)
	{
		// One attempt per play, whether or not a copy could be made.
		m_bCompleteCreate = true;

		GameObject objFx = null;

		if (m_effectObject != null)
			ResPoolManager.GetClass().RentResOut(ref m_effectObject, out objFx);
		else if (!string.IsNullOrEmpty(m_strFxName))
			ResPoolManager.GetClass().RentResOut(ref m_strFxName, out objFx);

		if (objFx == null)
			return null;

		FxCtrlForResPool fxCtrl = objFx.GetComponent<FxCtrlForResPool>();
		if (fxCtrl != null)
		{
			fxCtrl.m_effectDataParent = this;
			fxCtrl.m_fPlayRate = fPlayRate;
			fxCtrl.RunPlay();
		}

		m_listCreateFx.RemoveAll(obj => obj == null || obj.activeSelf == false);
		m_listCreateFx.Add(objFx);

		PlayFxSound();

		return objFx;
	}
}
