// The Lobby's skill screens: skills and skill books.
using System;
using UnityEngine;
using static Example.Scenes;

namespace Example
{
	static partial class Lobby
	{
		static void Skills(LobbySceneUIManager m)
		{
		}

		static void Skill(LobbySkillController s) { }

		static void SkillBook(SKillBookInvenController s) { }
	}
}
