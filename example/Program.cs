// The start: does the engine's part. It registers the scene table, loads "Logo" as the game does
// (or, given a scene's name, that scene, as the editor plays any scene), runs the frame loop and
// delivers typed commands as the engine delivers input:
//   click <object> [n]    a click on the active object of that name or path (its OnClick; none
//                         while its collider is off); with n, the n-th of that name (from 1)
//   type <object> <text>  text typed into that object (its OnInput)
//   tap                   a tap on the screen (the mouse button goes down in the next frame)
//   key <name>            a key pressed and let go, read in the next frame (Escape: the device's
//                         back button)
//   press <label>         a press of the OnGUI button or toggle of that label, in the next frame
//   hold <object> [x y]   a finger put down on that object (its OnPress) and held there, moved by
//                         x, y pixels once down (a joypad steered that way)
//   release <object>      the finger lifted from it
//   drag <object> <target>
//                         a drag from that object dropped on the target (as NGUI delivers it)
//   say <name> <text>     that player of the game server's account says the text on the town's
//                         chat channel, through the chat's second client
//   close-session         the game server closes the sessions it has (as a restart of it does)
//   show <object>         what the screen shows of the active object of that name or path: the
//                         texts of its active labels, the motions its models play
//   wait <frames>         lets that many frames pass
//   quit
// Options: --editor runs as the editor (Application.isEditor); --prefs <file> keeps the saved
// settings (PlayerPrefs) in that file (default: PlayerPrefs.txt beside the program), written when
// the program ends; --idle <frames>: with input from a file or pipe, the program ends after the
// last command and that many frames (150 unless given).
// The engine's log goes to standard output, an error that repeats shown once (as the engine's
// console collapses them).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using Fun;
using funapi.service.multicast_message;
using the_nine_messages;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Example
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			int idle = 150;
			string scene = "Logo";
			string prefs = System.IO.Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] == "--idle" && i + 1 < args.Length) idle = int.Parse(args[++i]);
				else if (args[i] == "--prefs" && i + 1 < args.Length) prefs = args[++i];
				else if (args[i] == "--editor") Application.isEditor = true;
				else scene = args[i];
			}
			PlayerPrefs.file = prefs;
			try { return Run(scene, idle); }
			finally { PlayerPrefs.Save(); }
		}

		static int Run(string scene, int idle)
		{
			HashSet<string> shown = new HashSet<string>();
			Debug.logger = line =>
			{
				if (!line.StartsWith("Exception:") || shown.Add(line)) Console.WriteLine(line);
			};
			Scenes.Register();
			Host.Start();
			SceneManager.LoadScene(scene);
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

		/// <summary>A click, as the UI camera delivers it: an object whose collider is off (a
		/// disabled button) takes none.</summary>
		public static void Click(GameObject go)
		{
			Collider collider = go.GetComponent<Collider>();
			if (collider != null && !collider.enabled) Console.WriteLine(go.name + " takes no click: its collider is off");
			else go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>A finger put down on the object (its OnPress) at the screen's middle and kept
		/// there, moved by x, y pixels once down.</summary>
		public static void Hold(GameObject go, float x, float y)
		{
			UICamera.MouseOrTouch finger = UICamera.GetTouch(UICamera.currentTouchID);
			Input.touchCount = 1;
			finger.pos = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
			go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			finger.pos = new Vector2(finger.pos.x + x, finger.pos.y + y);
		}

		/// <summary>The finger lifted from the object.</summary>
		public static void Release(GameObject go)
		{
			Input.touchCount = 0;
			go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>A drag from the object dropped on the target, as NGUI delivers it: the object's
		/// OnDragStart, OnDrag by the way to the target and OnDragEnd over it, then the target's OnDrop.</summary>
		public static void Drag(GameObject go, GameObject target)
		{
			go.SendMessage("OnDragStart", SendMessageOptions.DontRequireReceiver);
			go.SendMessage("OnDrag", (Vector2)(target.transform.position - go.transform.position), SendMessageOptions.DontRequireReceiver);
			go.SendMessage("OnDragEnd", target, SendMessageOptions.DontRequireReceiver);
			target.SendMessage("OnDrop", go, SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>A line that the game server's account's player of that name says on the chat
		/// channel the game joined, through the chat's second client; false for no such player.</summary>
		public static bool Say(string name, string text)
		{
			string uid = Account.Uid(name);
			if (uid == null) return false;
			FunapiSession session = FunapiSession.Create("localhost", true);
			session.Connect(TransportProtocol.kTcp, FunEncoding.kProtobuf, (ushort)NativePlatformManager.GetClass().GetSelectChattingServerPort());
			FunapiMulticastClient chat = new FunapiMulticastClient(session, FunEncoding.kProtobuf) { sender = uid };
			EngineLoop.Frames(2);
			FunMulticastMessage line = FunapiMessage.CreateMulticastMessage(new PbufTheNineChatMessage { account_uid = uid, nickname = name, message_id = Guid.NewGuid().ToString(), message = text, type = (int)eChat_Message_Type.Chat }, MulticastMessageType.chat);
			line.channel = "normal_" + Singleton<ChatManager>.Instance.JoinedChannel;
			chat.JoinChannel(line.channel, null);
			return chat.SendToChannel(line);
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
				case "tap":
					Input.Tap();
					break;
				case "key":
					KeyCode key;
					if (words.Length > 1 && Enum.TryParse(words[1], out key)) Input.Key(key);
					else Console.WriteLine("keys: " + string.Join(", ", Enum.GetNames(typeof(KeyCode))));
					break;
				case "press":
					GUI.Press(line.Trim().Substring(5).Trim());
					break;
				case "show":
					GameObject shown = words.Length < 2 ? null : GameObject.Find(words[1]);
					if (shown == null) Console.WriteLine("no active object named " + (words.Length > 1 ? words[1] : "''"));
					else
					{
						List<string> texts = new List<string>();
						foreach (UILabel label in shown.GetComponentsInChildren<UILabel>())
							if (!string.IsNullOrEmpty(label.text)) texts.Add(label.name + ": " + label.text);
						// A gauge's fill (its own sprite or its last one below it, as GauageCtrl takes it).
						foreach (GauageCtrl gauge in shown.GetComponentsInChildren<GauageCtrl>())
						{
							UISprite[] fills = gauge.GetComponentsInChildren<UISprite>(true);
							if (fills.Length > 0) texts.Add(gauge.name + ": " + Mathf.RoundToInt((gauge.GetComponent<UISprite>() ?? fills[fills.Length - 1]).fillAmount * 100) + "%");
						}
						foreach (Animation ani in shown.GetComponentsInChildren<Animation>())
							foreach (AnimationState state in ani)
								if (state.enabled) texts.Add(ani.transform.parent.name + "/" + ani.name + " plays " + state.name);
						Console.WriteLine(words[1] + " is shown: " + (texts.Count == 0 ? "no text" : string.Join(" | ", texts)));
					}
					return true;
				case "close-session":
					Host.Server.Close();
					Host.NewServer.Close();
					break;
				case "hold":
				case "release":
					GameObject pad = words.Length < 2 ? null : GameObject.Find(words[1]);
					if (pad == null) { Console.WriteLine("no active object named " + (words.Length > 1 ? words[1] : "''")); break; }
					if (words[0] == "release") { Release(pad); break; }
					string[] move = words.Length > 2 ? words[2].Split(' ') : new string[0];
					if (move.Length == 2) Hold(pad, float.Parse(move[0]), float.Parse(move[1]));
					else Hold(pad, 0f, 0f);
					break;
				case "drag":
					GameObject dragged = words.Length < 3 ? null : GameObject.Find(words[1]), onto = dragged == null ? null : GameObject.Find(words[2]);
					if (onto == null) Console.WriteLine("no active objects named " + string.Join(" and ", words, 1, words.Length - 1));
					else Drag(dragged, onto);
					break;
				case "say":
					if (words.Length < 3 || !Say(words[1], words[2])) Console.WriteLine("say <name> <text>: the name of a player the account knows");
					break;
				case "click":
				case "type":
					int nth;
					GameObject go = words.Length < 2 ? null
						: words[0] == "click" && words.Length > 2 && int.TryParse(words[2], out nth) ? Nth(words[1], nth)
						: GameObject.Find(words[1]);
					if (go == null) Console.WriteLine("no active object named " + (words.Length > 1 ? words[1] : "''"));
					else if (words[0] == "click") Click(go);
					else go.SendMessage("OnInput", words.Length > 2 ? words[2] : "", SendMessageOptions.DontRequireReceiver);
					break;
				default:
					Console.WriteLine("commands: click <object> [n] | type <object> <text> | tap | key <name> | press <label> | hold <object> [x y] | release <object> | drag <object> <target> | say <name> <text> | close-session | show <object> | wait <frames> | quit");
					return true;
			}
			EngineLoop.Frame();
			return true;
		}
	}
}
