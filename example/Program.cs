// The start: does the engine's part. It registers the scene table, loads "Logo" as the game does,
// runs the frame loop and delivers typed commands as the engine delivers input:
//   click <object> [n]    a click on the active object of that name or path (its OnClick); with n,
//                         the n-th of that name (from 1), for repeated rows
//   type <object> <text>  text typed into that object (its OnInput)
//   press <object> [x y]  a finger put down on that object (its OnPress) and held there, moved by
//                         x, y pixels once down (a joypad steered that way)
//   release <object>      the finger lifted from it
//   wait <frames>         lets that many frames pass
//   quit
// The engine's log goes to standard output, an error that repeats shown once (as the engine's
// console collapses them). With input from a file or pipe, the program ends after the last command
// and --idle frames (150 unless given).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Example
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			int idle = 150;
			for (int i = 0; i + 1 < args.Length; i++)
				if (args[i] == "--idle") idle = int.Parse(args[i + 1]);

			HashSet<string> shown = new HashSet<string>();
			Debug.logger = line =>
			{
				if (!line.StartsWith("Exception:") || shown.Add(line)) Console.WriteLine(line);
			};
			Scenes.Register();
			Host.Start();
			SceneManager.LoadScene("Logo");
			EngineLoop.Frame();

			if (Console.IsInputRedirected)
			{
				string line;
				while ((line = Console.ReadLine()) != null && !Application.quitRequested)
					if (!Command(line)) return 0;
				for (int i = 0; i < idle && !Application.quitRequested; i++) EngineLoop.Frame();
				return 0;
			}

			BlockingCollection<string> lines = new BlockingCollection<string>();
			new Thread(() => { string l; while ((l = Console.ReadLine()) != null) lines.Add(l); lines.CompleteAdding(); }) { IsBackground = true }.Start();
			while (!lines.IsCompleted && !Application.quitRequested)
			{
				string line;
				if (lines.TryTake(out line, (int)(Time.captureDeltaTime * 1000)))
				{
					if (!Command(line)) return 0;
				}
				else EngineLoop.Frame();
			}
			return 0;
		}

		/// <summary>The n-th active object (from 1) of that name or path, in the order the scene
		/// holds them.</summary>
		public static GameObject Nth(string name, int n)
		{
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>())
				if (IsAt(go, name)) found.Add(go);
			return n >= 1 && n <= found.Count ? found[n - 1] : null;
		}

		static bool IsAt(GameObject go, string path)
		{
			string[] names = path.Split('/');
			Transform t = go.transform;
			for (int i = names.Length - 1; i >= 0; i--, t = t.parent)
				if (t == null || t.name != names[i]) return false;
			return true;
		}

		/// <summary>Runs one command, then one frame; false on quit.</summary>
		static bool Command(string line)
		{
			string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#")) return true;
			switch (words[0])
			{
				case "quit":
					return false;
				case "wait":
					EngineLoop.Frames(words.Length > 1 ? int.Parse(words[1]) : 1);
					return true;
				case "press":
				case "release":
					GameObject pad = words.Length < 2 ? null : GameObject.Find(words[1]);
					if (pad == null) { Console.WriteLine("no active object named " + (words.Length > 1 ? words[1] : "''")); break; }
					UICamera.MouseOrTouch finger = UICamera.GetTouch(UICamera.currentTouchID);
					if (words[0] == "release") { Input.touchCount = 0; pad.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver); break; }
					Input.touchCount = 1;
					finger.pos = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
					pad.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
					string[] move = words.Length > 2 ? words[2].Split(' ') : new string[0];
					if (move.Length == 2) finger.pos = new Vector2(finger.pos.x + float.Parse(move[0]), finger.pos.y + float.Parse(move[1]));
					break;
				case "click":
				case "type":
					int nth;
					GameObject go = words.Length < 2 ? null
						: words[0] == "click" && words.Length > 2 && int.TryParse(words[2], out nth) ? Nth(words[1], nth)
						: GameObject.Find(words[1]);
					if (go == null) Console.WriteLine("no active object named " + (words.Length > 1 ? words[1] : "''"));
					else if (words[0] == "click") go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
					else go.SendMessage("OnInput", words.Length > 2 ? words[2] : "", SendMessageOptions.DontRequireReceiver);
					break;
				default:
					Console.WriteLine("commands: click <object> [n] | type <object> <text> | press <object> [x y] | release <object> | wait <frames> | quit");
					return true;
			}
			EngineLoop.Frame();
			return true;
		}
	}
}
