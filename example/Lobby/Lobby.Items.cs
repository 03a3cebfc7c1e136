// The Lobby's item screens: equipment, consumables and jewels.
using System;
using UnityEngine;
using static Example.Scenes;

namespace Example
{
	static partial class Lobby
	{
		static void Items(LobbySceneUIManager m)
		{
		}

		static void Inven(InvenBaseController s) { }

		static void ConsumeInven(ConsumeItemInvenBaseController s) { }

		static void JewelInven(JewelItemInvenBaseController s) { }
	}
}
