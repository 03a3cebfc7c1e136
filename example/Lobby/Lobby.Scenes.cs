// The Lobby's ways into the other scenes: stone smash.
using System;
using UnityEngine;
using static Example.Scenes;

namespace Example
{
	static partial class Lobby
	{
		static void OtherScenes(LobbySceneUIManager m)
		{
		}

		static void StoneSmash(StoneSmashController s) { }
	}
}
