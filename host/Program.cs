// The start: plays Unity's part for the game in src/. It registers the scenes, loads the first
// one, runs the frame loop and reads typed commands, one a line, from standard input or from the
// file named as the first argument; the game's log goes to standard output.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Host
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			using (TextReader input = args.Length > 0 ? File.OpenText(args[0]) : Console.In)
			{
				Run(input, Console.Out);
			}
			return 0;
		}

		public static void Run(TextReader input, TextWriter output)
		{
			Engine.Log = output;
			Scenes.Register();
			output.WriteLine("[host] version " + Singleton<ApplicationInfo>.Instance.AppVersion);
			Engine.Start(Scenes.First);
			string line;
			while (!Engine.QuitRequested && (line = input.ReadLine()) != null)
			{
				Execute(line.Trim(), output);
			}
			Engine.Quit();
		}

		static float Number(string text)
		{
			return float.Parse(text, CultureInfo.InvariantCulture);
		}

		static void Execute(string line, TextWriter output)
		{
			string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#"))
			{
				return;
			}
			Vector2 centre = new Vector2(Screen.width / 2f, Screen.height / 2f);
			switch (words[0])
			{
				case "frames":
					Engine.RunFrames(int.Parse(words[1]));
					break;
				case "tap":
					Engine.Tap(new Vector2(Number(words[1]), Number(words[2])));
					RunQueuedInput();
					break;
				case "swipe":
					// A direction, or two for a diagonal: "upright", "downleft" ...
					Vector2 direction = (words[1].Contains("left") ? Vector2.left : words[1].Contains("right") ? Vector2.right : Vector2.zero)
						+ (words[1].Contains("up") ? Vector2.up : words[1].Contains("down") ? Vector2.down : Vector2.zero);
					direction = direction * (1f / direction.magnitude);
					Engine.Swipe(centre, centre + direction * (Screen.height / 3f), 4);
					RunQueuedInput();
					break;
				case "hold":
					Engine.Hold(new Vector2(Number(words[1]), Number(words[2])), Number(words[3]));
					RunQueuedInput();
					break;
				case "click":
					Click(string.Join(" ", words.Skip(1)), output);
					break;
				case "scene":
					output.WriteLine("[host] scene " + Application.loadedLevelName + "; passed through: " + string.Join(", ", Engine.LoadedScenes));
					break;
				case "quit":
					Engine.Quit();
					break;
				default:
					output.WriteLine("[host] unknown command: " + line);
					break;
			}
		}

		static void RunQueuedInput()
		{
			while (Engine.QueuedInputFrames > 0 && !Engine.QuitRequested)
			{
				Engine.Step();
			}
		}

		// NGUI's part: the pressed object gets OnClick. "click NAME N" presses the Nth active object
		// of that name, in the order they were made.
		static void Click(string name, TextWriter output)
		{
			int nth;
			int space = name.LastIndexOf(' ');
			GameObject target = space > 0 && int.TryParse(name.Substring(space + 1), out nth)
				? UnityEngine.Object.FindObjectsOfType<GameObject>().Where(go => go.name == name.Substring(0, space)).ElementAtOrDefault(nth - 1)
				: GameObject.Find(name);
			if (target == null)
			{
				output.WriteLine("[host] nothing named " + name + " to click");
				return;
			}
			target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		}
	}
}
