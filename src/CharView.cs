using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using the_nine_define;

/// <summary>
/// One job's character model in the lobby screens (character select, inventory, skills, training,
/// rebirth, town defense): it wears the armour, weapons and wing it is given and plays the
/// screen's motions. The armour model carries the body, its BoneLinks and the Animation.
/// </summary>
public class CharView : MonoBehaviour
{
	public E_CHAR_JOB_TYPE m_charJobType;

	// The skill shown now, as an index into the list PlayMotionForSkill was given.
	public int m_nNowPlayIndexForSkill = 0;

	// Clip names of the lobby motions.
	const string ANI_IDLE = "idle";
	const string ANI_TRAINING = "training";
	const string ANI_REBIRTH = "rebirth";
	const string ANI_DEFENCE_TOWN = "defence_town";
	const string ANI_DEFENCE_TOWN_SELECT = "defence_town_select";
	const string ANI_CHAR_SELECT_BASE = "charselect_base";
	const string ANI_CHAR_SELECT_MODE_BASE = "charselect_mode_base";
	const string ANI_SKILL_PREFIX = "skill_";

	// A motion without its clip in the model lasts this long.
	const float DEFAULT_MOTION_TIME = 1.0f;
	// Degrees turned per point of drag.
	const float ROTATE_SPEED = 0.5f;

	GameObject m_objArmour = null;
	GameObject m_objWeaponRight = null;
	GameObject m_objWeaponLeft = null;
	GameObject m_objWing = null;
	BoneLinks m_boneLinks = null;
	Animation m_animation = null;

	Quaternion m_baseRotation = Quaternion.identity;
	bool m_bBaseRotationSaved = false;

	Coroutine m_coMotion = null;
	string m_strLoopMotion = null;

	#region Equip
	/// <summary>
	/// Puts on the armour (the body model), replacing the one worn.
	/// </summary>
	public void EquipArmourStart(int nTid)
	{
		GameObject obj = LoadEquipModel(nTid, false);
		if (obj == null)
			return;

		if (m_objArmour != null)
			Destroy(m_objArmour);

		m_objArmour = obj;
		AttachTo(m_objArmour, transform);

		m_boneLinks = m_objArmour.GetComponentInChildren<BoneLinks>();
		m_animation = m_objArmour.GetComponentInChildren<Animation>();

		DTEquipItemInfo equipInfo = GameDataManager.GetClass().GetDTEquipItemInfo(nTid);
		FxCtrlForArmour armourFx = m_objArmour.GetComponentInChildren<FxCtrlForArmour>();
		if (armourFx != null && equipInfo != null)
			armourFx.SetInfo(equipInfo.m_grade);

		// Weapons and wing hang on the old body's bones; they follow to the new one.
		if (m_objWeaponRight != null && m_boneLinks != null)
			AttachTo(m_objWeaponRight, m_boneLinks.m_weaponLinkRight);
		if (m_objWeaponLeft != null && m_boneLinks != null)
			AttachTo(m_objWeaponLeft, m_boneLinks.m_weaponLinkLeft);
		if (m_objWing != null && m_boneLinks != null)
			AttachTo(m_objWing, m_boneLinks.m_wingPos);
	}

	/// <summary>
	/// Puts the weapon in the right hand, or its second model (bow, orb) in the left, lit with the
	/// attribute.
	/// </summary>
	public void EquipWeaponStart(int nTid, E_ATTRIBUTE_TYPE attType, bool bRightHand)
	{
		GameObject obj = LoadEquipModel(nTid, bRightHand == false);
		if (obj == null)
			return;

		if (bRightHand)
		{
			if (m_objWeaponRight != null)
				Destroy(m_objWeaponRight);
			m_objWeaponRight = obj;
		}
		else
		{
			if (m_objWeaponLeft != null)
				Destroy(m_objWeaponLeft);
			m_objWeaponLeft = obj;
		}

		Transform link = null;
		if (m_boneLinks != null)
			link = bRightHand ? m_boneLinks.m_weaponLinkRight : m_boneLinks.m_weaponLinkLeft;
		AttachTo(obj, link != null ? link : transform);

		DTEquipItemInfo equipInfo = GameDataManager.GetClass().GetDTEquipItemInfo(nTid);
		FxCtrlForWeapon weaponFx = obj.GetComponentInChildren<FxCtrlForWeapon>();
		if (weaponFx != null && equipInfo != null)
			weaponFx.SetWeaponInfo(attType, equipInfo.m_grade);
	}

	public void EquipWingStart(int nTid)
	{
		GameObject obj = LoadEquipModel(nTid, false);
		if (obj == null)
			return;

		UnEquipWing();

		m_objWing = obj;
		AttachTo(m_objWing, (m_boneLinks != null && m_boneLinks.m_wingPos != null) ? m_boneLinks.m_wingPos : transform);

		// The wing display option decides whether it shows.
		if (m_boneLinks != null)
			m_boneLinks.SetWing();
	}

	public void UnEquipWing()
	{
		if (m_objWing != null)
		{
			Destroy(m_objWing);
			m_objWing = null;
		}
	}

	/// <summary>
	/// The item's model (its sub model for bSub) from the resource table, or null.
	/// </summary>
	GameObject LoadEquipModel(int nTid, bool bSub)
	{
		DTEquipItemInfo equipInfo = GameDataManager.GetClass().GetDTEquipItemInfo(nTid);
		if (equipInfo == null)
			return null;

		DTResourcesInfo resInfo = GameDataManager.GetClass().GetDTResourcesInfo(bSub ? equipInfo.nResIdForItemSub : equipInfo.nResIdForItem);
		if (resInfo == null)
			return null;

		UnityEngine.Object prefab = null;
		if (MainGameManager.GetClass().m_bLocalResLoadMode)
			prefab = Resources.Load(resInfo.GetResourceFullPath());
		else
			prefab = AssetBundleManager.GetClass().LoadObj(resInfo.StrAsserBundlName, resInfo.StrFileName);

		GameObject objPrefab = prefab as GameObject;
		if (objPrefab == null)
			return null;

		return Instantiate(objPrefab);
	}

	static void AttachTo(GameObject obj, Transform parent)
	{
		obj.transform.parent = parent;
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localRotation = Quaternion.identity;
		obj.transform.localScale = Vector3.one;
	}
	#endregion

	#region Motion
	/// <summary>
	/// The standing motion, looped.
	/// </summary>
	public void PlayMotion()
	{
		PlayLoop(ANI_IDLE);
	}

	/// <summary>
	/// Stops every motion, looped or in a run.
	/// </summary>
	public void StopMotion()
	{
		if (m_coMotion != null)
		{
			StopCoroutine(m_coMotion);
			m_coMotion = null;
		}

		m_strLoopMotion = null;

		if (m_animation != null)
			m_animation.Stop();
	}

	/// <summary>
	/// Shows the skills one after another (each skill's motion once), then stands. The listener
	/// gets the index of each skill as its motion starts; m_nNowPlayIndexForSkill holds it.
	/// </summary>
	public void PlayMotionForSkill(List<int> skillUIds, Action<int> motionChangeListener)
	{
		StopMotion();

		if (skillUIds == null || skillUIds.Count == 0)
		{
			PlayMotion();
			return;
		}

		m_coMotion = StartCoroutine(CoPlaySkills(new List<int>(skillUIds), motionChangeListener));
	}

	IEnumerator CoPlaySkills(List<int> skillUIds, Action<int> motionChangeListener)
	{
		for (int i = 0; i < skillUIds.Count; i++)
		{
			m_nNowPlayIndexForSkill = i;

			if (motionChangeListener != null)
				motionChangeListener(i);

			yield return new WaitForSeconds(PlayOnce(ANI_SKILL_PREFIX + skillUIds[i]));
		}

		m_coMotion = null;
		PlayMotion();
	}

	public void PlayMotionForTraining()
	{
		PlayLoop(ANI_TRAINING);
	}

	public void StopMotionForTraining()
	{
		if (m_strLoopMotion == ANI_TRAINING)
		{
			StopMotion();
			PlayMotion();
		}
	}

	/// <summary>
	/// The rebirth motion once, then standing.
	/// </summary>
	public void PlayMotionForRebirth()
	{
		PlayOnceThenIdle(ANI_REBIRTH);
	}

	public void PlayMotionForDefenceTown()
	{
		PlayLoop(ANI_DEFENCE_TOWN);
	}

	/// <summary>
	/// The character chosen for the town defense answers once, then waits in the defense pose.
	/// </summary>
	public void GoNextPlayMotionForDefenceTown()
	{
		StopMotion();
		m_coMotion = StartCoroutine(CoPlayOnceThenLoop(ANI_DEFENCE_TOWN_SELECT, ANI_DEFENCE_TOWN));
	}

	public void PlayMotionForCharSelectBase()
	{
		PlayLoop(ANI_CHAR_SELECT_BASE);
	}

	public void StopMotionForCharSelectBase()
	{
		if (m_strLoopMotion == ANI_CHAR_SELECT_BASE)
			StopMotion();
	}

	public void PlayMotionForCharSelectModeBase()
	{
		PlayLoop(ANI_CHAR_SELECT_MODE_BASE);
	}

	public void StopMotionForCharSelectModeBase()
	{
		if (m_strLoopMotion == ANI_CHAR_SELECT_MODE_BASE)
			StopMotion();
	}

	void PlayLoop(string strClip)
	{
		StopMotion();

		m_strLoopMotion = strClip;

		if (m_animation != null && m_animation[strClip] != null)
		{
			m_animation[strClip].wrapMode = WrapMode.Loop;
			m_animation.Play(strClip);
		}
	}

	void PlayOnceThenIdle(string strClip)
	{
		StopMotion();
		m_coMotion = StartCoroutine(CoPlayOnceThenLoop(strClip, ANI_IDLE));
	}

	IEnumerator CoPlayOnceThenLoop(string strOnce, string strLoop)
	{
		yield return new WaitForSeconds(PlayOnce(strOnce));

		m_coMotion = null;
		PlayLoop(strLoop);
	}

	/// <summary>
	/// Plays the clip once and returns how long it lasts.
	/// </summary>
	float PlayOnce(string strClip)
	{
		if (m_animation == null || m_animation[strClip] == null)
			return DEFAULT_MOTION_TIME;

		AnimationState state = m_animation[strClip];
		state.wrapMode = WrapMode.Default;
		m_animation.Play(strClip);

		return (state.length > 0.0f) ? state.length : DEFAULT_MOTION_TIME;
	}
	#endregion

	#region Rotation
	/// <summary>
	/// A sideways drag turns the model about its up axis.
	/// </summary>
	public void RotateCharacter(Vector2 delta)
	{
		SaveBaseRotation();
		transform.Rotate(0.0f, -delta.x * ROTATE_SPEED, 0.0f);
	}

	/// <summary>
	/// Turns the model back to where it faced before any drag.
	/// </summary>
	public void ResetCharRotation()
	{
		SaveBaseRotation();
		transform.localRotation = m_baseRotation;
	}

	void SaveBaseRotation()
	{
		if (m_bBaseRotationSaved)
			return;

		m_baseRotation = transform.localRotation;
		m_bBaseRotationSaved = true;
	}
	#endregion
}
