// The tutorial battle's map "Battle_Tutorial", loaded over the battle scene while the tutorial runs:
// its own areas (the player takes each character in turn in the first four, the boss comes in the
// last), where the party stands before and after the boss, the camera's place at the end and the
// boss's gate.
using UnityEngine;

namespace Example
{
	public static partial class Scenes
	{
		/// <summary>The tutorial's areas along the z axis, in the order they are walked: the tutorial
		/// stage table's areas 0 to 4.</summary>
		static readonly float[] s_tutorialAreaZ = { 6f, 26f, 46f, 66f, 86f };

		static partial void RegisterTutorial()
		{
			Add("Battle_Tutorial", () =>
			{
				Root<BattleAreaManager>("BattleAreaManager_Tutorial", TutorialAreas);
				float boss = s_tutorialAreaZ[s_tutorialAreaZ.Length - 1];
				for (int i = 1; i <= 4; i++)
				{
					new GameObject("Boss_Start_Point_" + i).transform.position = new Vector3(2f * i - 5f, 0f, boss - 4f);
					new GameObject("Boss_End_Point_" + i).transform.position = new Vector3(2f * i - 5f, 0f, boss + 2f);
				}
				new GameObject("End_Cam_Point").transform.position = new Vector3(0f, 3f, boss + 10f);
				new GameObject("GT_8").transform.position = new Vector3(0f, 0f, boss + 6f);
			});
		}

		/// <summary>The start point and the areas, each as the battle scene's (a trigger box with its
		/// wave controller, walls and the place the player walks to), the last one ending the battle.</summary>
		static void TutorialAreas(BattleAreaManager m)
		{
			m.m_transformStart = Child(m, "StartPos").transform;
			m.m_areaInfos = new BattleAreaInfo[s_tutorialAreaZ.Length];
			for (int i = 0; i < s_tutorialAreaZ.Length; i++)
			{
				int num = i;
				m.m_areaInfos[i] = Path<BattleAreaInfo>(m, "Area_" + i, area =>
				{
					Area(area, 0);
					area.m_nAreaNum = num;
					area.transform.position = new Vector3(0f, 0f, s_tutorialAreaZ[num]);
					area.m_eAreaType = num == s_tutorialAreaZ.Length - 1 ? AREA_TYPE.END : AREA_TYPE.START;
				});
			}
		}
	}
}
