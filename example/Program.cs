// The host's part, as Unity's player does it: builds the CodeUpdate scene, runs frames in step with
// the clock, and carries out the commands read from standard input between frames, in order:
//   key NAME       presses a key (Escape)
//   click NAME     clicks the active object of that name
//   screen         prints the text view of the screen
//   wait SECONDS   holds the next command back for that much game time
// It ends when the game asks to quit, or when its input has ended and the last command is done.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using UnityEngine;

static class Program
{
	static readonly ConcurrentQueue<string> commands = new ConcurrentQueue<string>();
	static volatile bool inputEnded;
	static float waitUntil;

	static int Main(string[] args)
	{
		if (args.Length != 2)
		{
			Console.Error.WriteLine("usage: Example DATAPATH WindowsEditor|Android");
			return 2;
		}
		Application.dataPath = args[0];
		Application.persistentDataPath = Path.Combine(Path.GetDirectoryName(args[0]), "persistent");
		Application.platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), args[1]);
		Screen.width = 1136;
		Screen.height = 640;

		GameObject root = new GameObject("CodeUpdate");
		root.AddComponent<UIRoot>();
		GameObject camera = new GameObject("Camera");
		camera.transform.parent = root.transform;
		new GameObject("Anchor").transform.parent = camera.transform;
		root.AddComponent<CodeUpdateC>();

		new Thread(ReadInput) { IsBackground = true }.Start();
		Stopwatch clock = Stopwatch.StartNew();
		while (!EngineHost.QuitAsked)
		{
			bool ended = inputEnded;
			while (Time.time >= waitUntil && commands.TryDequeue(out string command)) Run(command.Trim());
			if (ended && commands.IsEmpty && Time.time >= waitUntil) break;
			EngineHost.Frame();
			int ahead = (int)(EngineHost.frameCount * EngineHost.FrameTime * 1000 - clock.ElapsedMilliseconds);
			if (ahead > 0) Thread.Sleep(ahead);
		}
		return 0;
	}

	static void ReadInput()
	{
		string line;
		while ((line = Console.In.ReadLine()) != null) commands.Enqueue(line);
		inputEnded = true;
	}

	static void Run(string command)
	{
		string[] words = command.Split(new[] { ' ' }, 2);
		string argument = words.Length > 1 ? words[1].Trim() : string.Empty;
		switch (words[0])
		{
			case "key":
				EngineHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), argument));
				break;
			case "click":
				if (!NGUIHost.Click(argument)) Console.WriteLine("no active object named " + argument);
				break;
			case "screen":
				Console.Write(NGUIHost.ScreenText());
				break;
			case "wait":
				waitUntil = Time.time + float.Parse(argument, CultureInfo.InvariantCulture);
				break;
			case "":
				break;
			default:
				Console.WriteLine("commands: key NAME, click NAME, screen, wait SECONDS");
				break;
		}
	}
}
