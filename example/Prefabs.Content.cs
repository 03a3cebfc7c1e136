// The content part's prefabs: the shop lottery's card spreads (one card, eleven cards), each its own
// UI root with the cards and their open and close buttons; the item buy popup that the popup
// manager opens on a shop tab.
using UnityEngine;

namespace Example
{
	public static partial class Prefabs
	{
		static partial void RegisterContent()
		{
			Add("UI/Shop/ShopOneLotteryResult", () => Scenes.Prefab<ShopOneLotteryResult>("ShopOneLotteryResult", p =>
				Lottery(p, "Lottery_Direction_Card_One", "one_card_open", 1), false));
			Add("UI/Shop/ShopElevenLotteryResult", () => Scenes.Prefab<ShopElevenLotteryResult>("ShopElevenLotteryResult", p =>
				Lottery(p, "Lottery_Direction_Card_Eleven", "eleven_card_open", 11), false));
			Add("Prefabs/UI/Popup/ItemBuyPopup", () => Scenes.Prefab<UIPanel>("ItemBuyPopup", p =>
			{
				p.gameObject.SetActive(false);
				Scenes.Kid<UILabel>(p, "lbl_title");
				Scenes.Button(p, "btn_close");
				Scenes.Path<NGUIScrollList>(p, "item_list", list => list.itemPrefab = Scenes.Prefab<UISprite>("ItemBuyItem", row =>
				{
					Scenes.Kids<UILabel>(row, "lbl_name", "lbl_price");
					Scenes.Button(row, "btn_buy");
				}));
			}, false));
		}

		/// <summary>A card spread under "UI Root/Camera/": its cards (one, or card_1 to card_11
		/// under the cards' object), the open and close buttons, and the root of the item info
		/// popup a card opens.</summary>
		static void Lottery(Component p, string direction, string cards, int count)
		{
			Transform camera = Scenes.Path<Transform>(p, "UI Root/Camera", c => { });
			Scenes.Child(camera, "ItemInfoPopupRoot");
			Transform root = Scenes.Child(camera, direction).transform;
			if (count == 1) Card(root, cards);
			else
			{
				Transform spread = Scenes.Child(root, cards).transform;
				for (int i = 1; i <= count; i++) Card(spread, "card_" + i);
			}
			Scenes.Button(root, "btn_open");
			Scenes.Button(root, "btn_close");
		}

		/// <summary>A card: its face (name, grade, item slot, back), the grade effects, its open
		/// button and the sequences that turn it over.</summary>
		static void Card(Component parent, string name)
		{
			LotteryCardObject card = Scenes.Kid<LotteryCardObject>(parent, name);
			Transform face = Scenes.Child(card, "card").transform;
			Scenes.Kids<UILabel>(face, "lbl_itemname", "lbl_grade");
			Scenes.Kid<UISprite>(face, "card_back");
			Scenes.Path<CItemSlot>(face, "item_slot", slot => { });
			Transform effects = Scenes.Child(card, "EffectGroup_end").transform;
			for (int i = 1; i <= 6; i++) Scenes.Child(effects, "effect" + i);
			Scenes.Button(card, "btn_open");
			card.OpenSequence = Scenes.Kid<WellFired.USSequencer>(card, "open_sequence");
			card.OpenSoundSequence = Scenes.Kid<WellFired.USSequencer>(card, "open_sound_sequence");
		}
	}
}
