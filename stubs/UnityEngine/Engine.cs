// Stand-in for the Unity engine's services and value types that src/ calls: time, input,
// application, screen, random, math, log, vectors and colours, assets, Resources, and a plain
// Android activity.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static float timeScale = 1;
		public static float fixedDeltaTime = 0.02f;
	}

	public enum KeyCode { None, Escape }

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) { return EngineHost.keysDown.Contains(key); }
	}

	public enum RuntimePlatform { OSXEditor, WindowsPlayer, WindowsEditor, IPhonePlayer, Android }

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.WindowsEditor;
		public static string dataPath = string.Empty;
		public static string persistentDataPath = string.Empty;
		public static void Quit() { EngineHost.QuitAsked = true; }
	}

	public struct Resolution
	{
		public int width;
		public int height;
	}

	public static class Screen
	{
		public static int width = 1136;
		public static int height = 640;
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();
		/// <summary>The upper bound is exclusive, as Unity has it for ints.</summary>
		public static int Range(int min, int max) { return random.Next(min, max); }
	}

	public static class Mathf
	{
		public static int Abs(int value) { return Math.Abs(value); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2(0, 0); } }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
	}

	public struct Vector4
	{
		public float x, y, z, w;
		public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public static Quaternion identity { get { return new Quaternion { w = 1 }; } }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white { get { return new Color(1, 1, 1); } }
		public static Color black { get { return new Color(0, 0, 0); } }
		public static implicit operator Color(Color32 c) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }
	}

	public struct Color32
	{
		public byte r, g, b, a;
		public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public enum FilterMode { Point, Bilinear, Trilinear }

	public enum ThreadPriority { Low, BelowNormal, Normal, High }

	public class BoxCollider : Component
	{
		public Vector3 size;
		public Vector3 center;
	}

	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new shader in this stub, while Unity returns null for a shader it
		/// cannot find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Texture : Object
	{
		public FilterMode filterMode = FilterMode.Bilinear;
	}

	public class Texture2D : Texture
	{
		public byte[] bytes;
		/// <summary>
		/// Does nothing in this stub; Unity compresses the texture's pixels into a GPU format here.
		/// </summary>
		public void Compress(bool highQuality) { }
	}

	public class Material : Object
	{
		public readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		public bool HasProperty(string property) { return textures.ContainsKey(property); }
		public Texture GetTexture(string property) { return textures[property]; }
	}

	public class Font : Object
	{
	}

	public class TextAsset : Object
	{
		public byte[] bytes;
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
	}

	/// <summary>Reads the Resources folder that the build copies beside the program.</summary>
	public static class Resources
	{
		public static Object Load(string path)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			// A prefab comes back as an empty GameObject named after its file, and a new one on
			// each call. None of the components or children that Unity would load from the prefab
			// are built.
			if (File.Exists(file + ".prefab")) return new GameObject(Path.GetFileName(path), false);
			foreach (string extension in new[] { ".txt", ".bytes" })
			{
				if (File.Exists(file + extension)) return new TextAsset { name = Path.GetFileName(path), bytes = File.ReadAllBytes(file + extension) };
			}
			return null;
		}

		public static T Load<T>(string path) where T : Object { return Load(path) as T; }

		public static void UnloadAsset(Object asset) { EngineHost.DestroyNow(asset); }
	}

	/// <summary>A plain Android activity: it records the calls made to it; the channel id comes back
	/// as the ReceiveChannelID message that the host sends.</summary>
	public class AndroidJavaObject : IDisposable
	{
		public static readonly List<string> calls = new List<string>();
		protected readonly string className;

		public AndroidJavaObject(string className) { this.className = className; }

		/// <summary>
		/// No Java code runs in this stub. The call is only recorded as class and method name and
		/// its arguments are dropped, while Unity calls the Java method with them.
		/// </summary>
		public void Call(string methodName, params object[] args) { calls.Add(className + "." + methodName); }

		public T GetStatic<T>(string fieldName) { return (T)Activator.CreateInstance(typeof(T), className + "." + fieldName); }

		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
