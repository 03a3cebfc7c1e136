// The prefabs of the viewers' and test scenes, which those scenes reference: the viewer's character
// bodies and the card reveals of the lottery tester.
using System.Collections.Generic;
using UnityEngine;

namespace Example
{
	public static partial class Prefabs
	{
		static readonly Dictionary<string, GameObject> s_viewerPrefabs = new Dictionary<string, GameObject>();

		static GameObject Viewer(string name, System.Func<GameObject> build)
		{
			GameObject prefab;
			if (!s_viewerPrefabs.TryGetValue(name, out prefab)) s_viewerPrefabs[name] = prefab = build();
			return prefab;
		}

		/// <summary>The prefab of the table at pathPrefix + the job's resource name.</summary>
		internal static GameObject JobPrefab(string pathPrefix, int job)
		{
			return (GameObject)Resources.Load(pathPrefix + s_jobs[job]);
		}

		/// <summary>The body of the character of that job (the job order of s_jobs), as the
		/// character viewer's scene holds it: the game's body, each attack and class skill motion
		/// in its three steps (prepare, action, end) whose speeds the viewer sets, each playing the
		/// skill's clip (the armours hold one clip a skill).</summary>
		internal static GameObject ViewerBody(int job)
		{
			string name = "char_" + s_jobs[job];
			return Viewer(name, () =>
			{
				GameObject body = Body(name);
				foreach (MotionStateInfo info in body.GetComponentsInChildren<MotionStateInfo>(true))
				{
					string parent = info.transform.parent.name;
					if (parent != "MotionStateInfosBaseSkill" && parent != "MotionStateInfosSkill") continue;
					string clip = info.m_motionDatas[0].m_aniName;
					info.m_motionDatas = new[] { new MotionData { m_aniName = clip }, new MotionData { m_aniName = clip }, new MotionData { m_aniName = clip } };
				}
				return body;
			});
		}

		/// <summary>The single card reveal: its card, open and close buttons, and the root the item
		/// popup goes under.</summary>
		internal static ShopOneLotteryResult LotteryOne()
		{
			return Viewer("ShopOneLotteryResult", () => Scenes.Prefab<ShopOneLotteryResult>("ShopOneLotteryResult", p =>
			{
				p.gameObject.SetActive(false);
				At(p, "UI Root/Camera/ItemInfoPopupRoot");
				Card(Scenes.Path<LotteryCardObject>(p, "UI Root/Camera/Lottery_Direction_Card_One/one_card_open", x => { }));
				Scenes.Button(p, "UI Root/Camera/Lottery_Direction_Card_One/btn_open");
				Scenes.Button(p, "UI Root/Camera/Lottery_Direction_Card_One/btn_close");
			})).GetComponent<ShopOneLotteryResult>();
		}

		/// <summary>The eleven card reveal: card_1 to card_11, and its buttons.</summary>
		internal static ShopElevenLotteryResult LotteryEleven()
		{
			return Viewer("ShopElevenLotteryResult", () => Scenes.Prefab<ShopElevenLotteryResult>("ShopElevenLotteryResult", p =>
			{
				p.gameObject.SetActive(false);
				At(p, "UI Root/Camera/ItemInfoPopupRoot");
				for (int i = 1; i < 12; i++)
					Card(Scenes.Path<LotteryCardObject>(p, "UI Root/Camera/Lottery_Direction_Card_Eleven/eleven_card_open/card_" + i, x => { }));
				Scenes.Button(p, "UI Root/Camera/Lottery_Direction_Card_Eleven/btn_open");
				Scenes.Button(p, "UI Root/Camera/Lottery_Direction_Card_Eleven/btn_close");
			})).GetComponent<ShopElevenLotteryResult>();
		}

		/// <summary>A card: its face (name, grade, item slot, back), the six grade effects and its
		/// open button.</summary>
		static void Card(LotteryCardObject card)
		{
			Scenes.Kids<UILabel>(At(card, "card"), "lbl_itemname", "lbl_grade");
			Scenes.Path<CItemSlot>(card, "card/item_slot", x => { });
			Scenes.Path<UISprite>(card, "card/card_back", x => { });
			for (int i = 1; i <= 6; i++) At(card, "EffectGroup_end/effect" + i);
			Scenes.Button(card, "btn_open");
		}

		/// <summary>The object at a path of names under parent, made as needed.</summary>
		static Transform At(Component parent, string path)
		{
			Transform at = parent.transform;
			foreach (string name in path.Split('/'))
				at = at.Find(name) ?? Scenes.Child(at, name).transform;
			return at;
		}
	}
}
