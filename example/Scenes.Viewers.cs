// The viewers' and test scenes, which no code loads: the example starts one when given its name,
// as the editor plays any scene. The character and monster motion viewers, the lottery card
// tester, and the test buttons to a battle and to the real-time PvP lobby. Also the cheat console
// that the Logo scene holds.
using System.Collections.Generic;
using UnityEngine;

namespace Example
{
	public static partial class Scenes
	{
		static partial void RegisterViewers()
		{
			// The four jobs' bodies with their armour, weapon and wing, in job order.
			Add("CharAniViewer", () =>
			{
				Root<CharResPathInfoManager>("CharResPathInfoManager", CharResPaths);
				ViewerCamera();
				Root<CharAniViewer>("CharAniViewer", v =>
				{
					v.m_CharBasePrefabs = new GameObject[4];
					v.m_charArmorPrefabs = new GameObject[4];
					v.m_charWeaponPrefabs = new GameObject[4];
					v.m_charWingPrefabs = new GameObject[4];
					for (int job = 0; job < 4; job++)
					{
						v.m_CharBasePrefabs[job] = Prefabs.ViewerBody(job);
						v.m_charArmorPrefabs[job] = Prefabs.JobPrefab("Item/Armour/armour_", job);
						v.m_charWeaponPrefabs[job] = Prefabs.JobPrefab("Item/Weapon/weapon_", job);
						v.m_charWingPrefabs[job] = Prefabs.JobPrefab("Item/Wing/wing_", job);
					}
				});
			});
			// The monsters' bodies.
			Add("MobAniViewer", () =>
			{
				ViewerCamera();
				Root<MobAniViewer>("MobAniViewer", v =>
				{
					v.m_mobBasePrefabs = new GameObject[9];
					for (int i = 0; i < 9; i++) v.m_mobBasePrefabs[i] = (GameObject)Resources.Load("Monster/monster_0" + (i + 1));
				});
			});
			// One equipment card, and eleven.
			Add("ShopLotteryUITester", () =>
			{
				Root<UIAtlasManager>("UIAtlasManager", AtlasSlots);
				Root<ShopLotteryUITester>("ShopLotteryUITester", t =>
				{
					t.onePrefab = (ShopOneLotteryResult)Resources.Load("UI/Shop/ShopOneLotteryResult", typeof(ShopOneLotteryResult));
					t.elevenPrefab = (ShopElevenLotteryResult)Resources.Load("UI/Shop/ShopElevenLotteryResult", typeof(ShopElevenLotteryResult));
					t.IntroDirectionObject = Child(t, "IntroDirectionObject");
					Kid<Animator>(t.IntroDirectionObject.transform, "Get_itemBox");
					t.IntroDirectionObject.SetActive(false);
					t.itemCateogry = the_nine_define.E_CATEGORY_TYPE.CATEGORY_EQUIP;
					t.itemOne = 10001;
					t.itemEleven = new List<int> { 10001, 10002, 10003, 10004, 10101, 10102, 10103, 10104, 10201, 10202, 10203 };
				});
			});
			// Each test button is a button of its own.
			Add("TestGo", () =>
			{
				Root<UIRoot>("UI Root", m => { });
				Root<TestGoBattle>("TestGoBattle", b => TestButton(b));
				Root<TestGoRealTimePvp>("TestGoRealTimePvp", b => TestButton(b));
			});
		}

		static void TestButton(Component b)
		{
			b.gameObject.AddComponent<CButton>();
			b.gameObject.AddComponent<BoxCollider>();
			Kid<UILabel>(b, "lbl_name");
		}

		/// <summary>The viewers' camera, which the motions direct.</summary>
		static void ViewerCamera()
		{
			Root<MoveCamera>("Main Camera", c =>
			{
				c.gameObject.AddComponent<Camera>();
				c.gameObject.tag = "MainCamera";
			});
		}

		/// <summary>The cheat console (editor only): its panel under Camera/root, hidden until three
		/// quick taps open it; choosing a cheat type fills its commands.</summary>
		static void CheatConsole(CheatUI c)
		{
			Transform root = Child(Child(c, "Camera").transform, "root").transform;
			UIPopupList types = Kid<UIPopupList>(root, "cheat_type_list");
			types.onChange = c.CheatDropdownValueChanged;
			Kid<UIPopupList>(root, "main_command_list");
			Kid<UIInput>(root, "command_input");
			Kid<UILabel>(root, "lbl_tips");
			foreach (string btn in new[] { "btn_x", "btn_macro", "btn_send" }) Button(root, btn);
		}
	}
}
