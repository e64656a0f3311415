// Test helpers: a fresh scene and game state for each test, frames, the sample game folder (made
// once a run by stubs/sample/make-sample.sh), and a CDN served on this machine.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Scene
{
	/// <summary>
	/// Walks up from the test binaries until a folder holds Game.slnx, and uses it as the working
	/// directory for scripts.
	/// </summary>
	public static readonly string Root = FindRoot();
	/// <summary>
	/// The sample is built at most once per run, on first use. Tests work on copies from Sample().
	/// </summary>
	static readonly Lazy<string> sample = new Lazy<string>(() => MakeSample(Temp()));

	static string FindRoot()
	{
		string dir = AppContext.BaseDirectory;
		while (!File.Exists(Path.Combine(dir, "Game.slnx"))) dir = Path.GetDirectoryName(dir);
		return dir;
	}

	public static string Temp()
	{
		string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	public static string Run(string command, string input = "")
	{
		// Input is written and stdin closed before the output is read, so the script sees the end
		// of its commands. The output is read to its end before WaitForExit, so a full pipe cannot
		// stall the child.
		Process p = Process.Start(new ProcessStartInfo("bash", command) { RedirectStandardInput = true, RedirectStandardOutput = true, WorkingDirectory = Root });
		p.StandardInput.Write(input);
		p.StandardInput.Close();
		string output = p.StandardOutput.ReadToEnd();
		p.WaitForExit();
		// A non-zero exit fails the test, with the script's output as the message.
		Assert.True(p.ExitCode == 0, output);
		return output;
	}

	static string MakeSample(string dir)
	{
		Run("stubs/sample/make-sample.sh " + dir);
		return dir;
	}

	/// <summary>A copy of the sample, so that a test may write into its local folders.</summary>
	public static string Sample()
	{
		string copy = Temp();
		foreach (string file in Directory.GetFiles(sample.Value, "*", SearchOption.AllDirectories))
		{
			// Keeps each file's path relative to the sample by cutting off the sample folder's
			// prefix.
			string target = copy + file.Substring(sample.Value.Length);
			Directory.CreateDirectory(Path.GetDirectoryName(target));
			File.Copy(file, target);
		}
		return copy;
	}

	/// <summary>Zips the game's StreamingAssets under assets/, as an apk holds them.</summary>
	public static string Apk(string sample, string sdkConfig)
	{
		string apk = Path.Combine(sample, "Game.apk");
		string assets = Path.Combine(sample, "Game/Assets/StreamingAssets");
		// Writes the configuration into the sample copy's StreamingAssets before zipping, so it
		// becomes assets/sdkConfig.txt in the apk.
		File.WriteAllText(Path.Combine(assets, "sdkConfig.txt"), sdkConfig);
		using (ZipArchive zip = ZipFile.Open(apk, ZipArchiveMode.Create))
		{
			foreach (string file in Directory.GetFiles(assets, "*", SearchOption.AllDirectories))
				zip.CreateEntryFromFile(file, "assets/" + Path.GetRelativePath(assets, file));
		}
		return apk;
	}

	/// <summary>A new empty scene on the platform, with the game's shared state as at start-up.</summary>
	public static void Reset(RuntimePlatform platform = RuntimePlatform.WindowsEditor, string dataPath = null, string persistentDataPath = null)
	{
		dataPath = dataPath ?? Temp() + "/Game/Assets";
		// The scene is replaced first, and the static fields below are then put back to their
		// start-up values, because tests share them across runs in one process.
		EngineHost.NewScene();
		Application.platform = platform;
		Application.dataPath = dataPath;
		Application.persistentDataPath = persistentDataPath ?? Temp();
		UnityEngine.Screen.width = 1136;
		UnityEngine.Screen.height = 640;
		UrlManagerC.serverRes = false;
		UrlManagerC.serverRootPath = string.Empty;
		// Clears every atlas and font slot, so a test sees them loaded only by the code under test
		// or set by itself.
		MyUISettingsC.atlasAutoUpdate = MyUISettingsC.atlas = MyUISettingsC.atlas2 = MyUISettingsC.atlas3 = MyUISettingsC.atlas4 = MyUISettingsC.number = null;
		MyUISettingsC.assetFont = MyUISettingsC.font = null;
		LoadingScreenC.isShow = false;
		TipDialogC.style = 0;
		SDKPlatformC.ChannelID = SDKPlatformC.version = null;
		ServerConfigC.SdkConfig = null;
		SceneData.assembly = SceneData.protoBuff3 = null;
		AndroidJavaObject.calls.Clear();
		Environment.SetEnvironmentVariable("WWW_HOST", "127.0.0.1:9");
	}

	/// <summary>The scene of the code-update stage: CodeUpdate (UIRoot, CodeUpdateC) / Camera / Anchor.</summary>
	public static GameObject CodeUpdate()
	{
		// The anchor's grandparent is the "CodeUpdate" root. CodeUpdateC goes there, and the tests
		// send messages to that root.
		GameObject root = Anchor().transform.parent.parent.gameObject;
		root.AddComponent<CodeUpdateC>();
		return root;
	}

	/// <summary>A Windows editor scene on the sample CDN, with the CDN host and the channel's resource
	/// root that CodeUpdateC sets.</summary>
	public static Cdn ChannelCdn(string sample)
	{
		Reset(RuntimePlatform.WindowsEditor, sample + "/Game/Assets");
		ServerConfigC.cdn_server = "cdn.game.example/share/client";
		UrlManagerC.serverRootPath = "/android1";
		// The server also re-points WWW_HOST, which Reset has just set. The caller owns the Cdn
		// and disposes it.
		return new Cdn(sample + "/cdn");
	}

	public static GameObject Anchor()
	{
		GameObject root = new GameObject("CodeUpdate");
		root.AddComponent<UIRoot>();
		GameObject camera = new GameObject("Camera");
		camera.transform.parent = root.transform;
		GameObject anchor = new GameObject("Anchor");
		anchor.transform.parent = camera.transform;
		return anchor;
	}

	public static void Frames(float seconds)
	{
		// Steps whole frames until Time.time is within 1 ms of the target, so rounding in the
		// accumulated time does not add one frame too many.
		for (float end = Time.time + seconds; Time.time < end - 0.001f;) EngineHost.Frame();
	}

	public static string Screen() { return NGUIHost.ScreenText(); }

	public static UIAtlas Atlas(string name, params string[] sprites)
	{
		GameObject go = new GameObject(name);
		UIAtlas atlas = go.AddComponent<UIAtlas>();
		foreach (string s in sprites)
		{
			// Each sprite is written as "name [left border]". A border marks the sprite as sliced
			// to the widget factory, and every sprite is 10×10.
			string[] w = s.Split(' ');
			atlas.spriteList.Add(new UISpriteData { name = w[0], width = 10, height = 10, borderLeft = w.Length > 1 ? int.Parse(w[1]) : 0 });
		}
		return atlas;
	}

	public static T Find<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }

	/// <summary>Writes an asset bundle: a zip archive with an entry for each "name.ext=content".</summary>
	public static void Bundle(string path, params string[] entries)
	{
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		using (ZipArchive zip = ZipFile.Open(path, ZipArchiveMode.Create))
		{
			foreach (string entry in entries)
			{
				// The text between the first and second "=" is written as content, and an empty
				// content gives an empty entry.
				string[] parts = entry.Split('=');
				using (StreamWriter w = new StreamWriter(zip.CreateEntry(parts[0]).Open())) w.Write(parts[1]);
			}
		}
	}
}

/// <summary>Serves a folder over HTTP on 127.0.0.1, with WWW_HOST pointed at it; names in Failing
/// answer 404.</summary>
sealed class Cdn : IDisposable
{
	readonly HttpListener listener = new HttpListener();
	public readonly List<string> Requests = new List<string>();
	public readonly HashSet<string> Failing = new HashSet<string>();
	public readonly int Port;

	public Cdn(string root)
	{
		// Binding port 0 lets the system pick a free port, which is read and released for
		// HttpListener to take.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		Port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
		listener.Start();
		Environment.SetEnvironmentVariable("WWW_HOST", "127.0.0.1:" + Port);
		Task.Run(() =>
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				// Stopping the listener makes GetContext throw, which ends the serving loop.
				try { context = listener.GetContext(); } catch (HttpListenerException) { return; } catch (ObjectDisposedException) { return; }
				string path = context.Request.Url.AbsolutePath;
				// Every request is logged before the failure check, so failed attempts also count
				// in Count.
				lock (Requests) Requests.Add(path);
				string file = root + path;
				bool failing;
				// Failing matches on file name only, whatever folder the request names.
				lock (Failing) failing = Failing.Contains(Path.GetFileName(path));
				context.Response.StatusCode = File.Exists(file) && !failing ? 200 : 404;
				if (context.Response.StatusCode == 200) context.Response.OutputStream.Write(File.ReadAllBytes(file));
				context.Response.Close();
			}
		});
	}

	/// <summary>
	/// Matches on the last path segment, so "loading2.jpg" counts requests from any folder.
	/// </summary>
	public int Count(string name) { lock (Requests) return Requests.Count(r => r.EndsWith("/" + name)); }

	public void Dispose()
	{
		listener.Stop();
		// Puts WWW_HOST back to the address Reset uses.
		Environment.SetEnvironmentVariable("WWW_HOST", "127.0.0.1:9");
	}
}
