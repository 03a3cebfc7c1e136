// The prefabs of the skill screens' part: the options popup.
using System;
using UnityEngine;

namespace Example
{
	public static partial class Prefabs
	{
		static partial void RegisterSkills()
		{
			Popup<GameOptionController>(Option);
		}

		/// <summary>The options popup: the push switch, a button per graphics preset (LOW, NORMAL,
		/// HIGH) and a custom option slot per E_CUSTOM_OPTION, in enum order.</summary>
		static void Option(GameOptionController p)
		{
			p.m_btnGrapicStates = new[] { Scenes.Button(p, "btn_low"), Scenes.Button(p, "btn_normal"), Scenes.Button(p, "btn_high") };
			E_CUSTOM_OPTION[] options = (E_CUSTOM_OPTION[])Enum.GetValues(typeof(E_CUSTOM_OPTION));
			p.m_customOptionSlots = Array.ConvertAll(options, o => Scenes.Path<CustomOptionSlot>(p, "slot_" + o, OptionSlot));
		}

		/// <summary>A custom option slot: its title and the three layouts (two buttons, three buttons,
		/// the slider with its plus and minus), in E_CUSTOM_OPTION_UI_TYPE order; Init shows the one
		/// its option takes.</summary>
		static void OptionSlot(CustomOptionSlot s)
		{
			Scenes.Kid<UILabel>(s, "title_name");
			s.obj_type = new[] { Scenes.Child(s, "TwoButton"), Scenes.Child(s, "ThreeButton"), Scenes.Child(s, "Slider") };
			for (int i = 0; i < 2; i++) SelectButton(s, "TwoButton/btn_" + i, i);
			for (int i = 0; i < 3; i++) SelectButton(s, "ThreeButton/btn_" + i, i);
			Scenes.Button(s, "Slider/btn_plus");
			Scenes.Button(s, "Slider/btn_minus");
			Scenes.Path<UISlider>(s, "Slider/slider", x => { });
		}

		static void SelectButton(Component parent, string path, int index)
		{
			SimpleSelectButton btn = Scenes.Button(parent, path).gameObject.AddComponent<SimpleSelectButton>();
			btn._indexNum = index;
			btn.SprSelect = Scenes.Kid<UISprite>(btn, "spr_select");
		}
	}
}
