// The other scenes' prefabs: the tutorial battle's talk panel and its character panel.
using UnityEngine;

namespace Example
{
	public static partial class Prefabs
	{
		static partial void RegisterScenes()
		{
			// The talk: the speaker's portrait and line, next and quit (shown for the last talk).
			Add("Prefabs/UI/Tutorial/Panel_Battle_Tutorial", () => Scenes.Prefab<Panel_Battle_Tutorial>("Panel_Battle_Tutorial", p =>
			{
				Scenes.Fill(p, 0);
				p.transform.Find("_btnQuit").gameObject.SetActive(false);
				p.transform.Find("_goCharTalk").gameObject.SetActive(false);
			}));
			// The character the player plays now: its name, its tip, the quit button.
			Add("Prefabs/UI/Tutorial/Panel_Battle_TutorialChar", () => Scenes.Prefab<Panel_Battle_TutorialChar>("Panel_Battle_TutorialChar"));
		}
	}
}
