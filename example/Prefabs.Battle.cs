// The battle's part of the prefab table: what the bodies' motions need to fight (the attack
// points of the skill motions, the moves of the dodge), and the prefabs the battle modes load.
using System;
using UnityEngine;

namespace Example
{
	public static partial class Prefabs
	{
		static partial void RegisterBattle()
		{
		}

		/// <summary>A body and all its children on its side's layer (the motions play only there).</summary>
		static void Layer(Component body, CHARACTER_LAYER layer)
		{
			foreach (Transform t in body.GetComponentsInChildren<Transform>(true)) t.gameObject.layer = (int)layer;
		}

		/// <summary>The six attack range marks, in the order the control picks them (the ring by
		/// angle up to 60, 90, 120, 180 and all around, then the rectangle); none shown.</summary>
		static void RangeMarks(AtkRangeMarkCtrl ctrl)
		{
			ctrl.m_atkRangeMarks = new AtkRangeMark[6];
			for (int i = 0; i < ctrl.m_atkRangeMarks.Length; i++) ctrl.m_atkRangeMarks[i] = Scenes.Kid<AtkRangeMark>(ctrl, "mark_" + i);
			ctrl.m_nNowSelectAtkRangeMarkIndex = -1;
		}

		/// <summary>The fighting AI of a body (its auto battle) and of a monster: go for the nearest
		/// enemy and attack, then a short pause, over and over. An open field's monster keeps to its
		/// chase area: an enemy within 10 of it, 5 around its place, back there after 3 s alone.</summary>
		static void Ai(AiController ai)
		{
			ai.m_fChaseRange = 10f;
			ai.m_fMoveRange = 5f;
			ai.m_fChaseRamdomMoveDelayTime = 3f;
			ai.m_aiInfos = new[]
			{
				new AiInfo
				{
					m_aiSubInfos = new[]
					{
						new AiSubInfo { m_aiType = E_AI_TYPE.NORMAL_BATTLE, m_bLoopStart = true },
						new AiSubInfo { m_aiType = E_AI_TYPE.STAY, m_fStayTimeMIn = 0.5f, m_fStayTimeMax = 1f },
					},
				},
			};
		}

		/// <summary>The bullet a bullet skill fires (its motion's bullet effect).</summary>
		static GameObject s_bullet;

		/// <summary>A motion's battle data: a skill step hits at the middle of its clip, and fires
		/// the bullet when its skill is a bullet skill; a dodge moves the body along its facing (the
		/// code sets the speed); a hit reaction is short; a run turns as it goes (the joypad steers
		/// it).</summary>
		static void Fight(MotionStateInfo info)
		{
			MotionData data = info.m_motionDatas[0];
			if (info.m_charMotionState == E_CHAR_MOTION_STATE.RUN)
				data.m_bActiveAngleChange = true;
			else if (info.m_charMotionState == E_CHAR_MOTION_STATE.UES_SKILL)
			{
				data.m_attackDatas = new[] { new AttackInfo { m_fCheckNormal = 0.5f } };
				EffectData bullet = info.gameObject.AddComponent<EffectData>();
				bullet.m_bBullet = true;
				bullet.m_effectObject = s_bullet ?? (s_bullet = Scenes.Prefab<Bullet>("bullet", null, false));
				data.m_effectData = new[] { bullet };
			}
			else if (info.m_charMotionState == E_CHAR_MOTION_STATE.DODGE)
				data.m_moveData = new MoveInfo { m_bMove = true, m_fEndNormal = 1f };
			else if (info.m_charMotionState == E_CHAR_MOTION_STATE.HIT)
				data.m_aniSpeed = 4f;
		}
	}
}
