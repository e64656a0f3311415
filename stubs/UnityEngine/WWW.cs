// Stand-in for Unity's WWW downloads and asset bundles. A WWW loads when it is made: file://PATH,
// jar:file://ARCHIVE!/ENTRY (a zip entry, as in an apk) or http://HOST/PATH by a real GET, where the
// environment variable WWW_HOST, when set, takes the place of HOST and port. An asset bundle is a
// zip archive with one entry an asset, named after it.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		AssetBundle bundle;

		public byte[] bytes { get; private set; }
		public string error { get; private set; }
		public bool isDone { get { return true; } }
		public float progress { get { return 1; } }
		public ThreadPriority threadPriority;

		public WWW(string url)
		{
			try
			{
				// The whole load finishes inside the constructor, so isDone is true and progress
				// is 1 from the start. Unity's WWW loads in the background and reports its
				// progress as it goes.
				bytes = Fetch(url);
			}
			catch (Exception e) when (e is IOException || e is HttpRequestException || e is UnauthorizedAccessException || e is InvalidDataException || e is OperationCanceledException)
			{
				error = e.Message;
				bytes = new byte[0];
			}
		}

		static byte[] Fetch(string url)
		{
			if (url.StartsWith("jar:file://"))
			{
				string[] parts = url.Substring("jar:file://".Length).Split(new[] { "!/" }, 2, StringSplitOptions.None);
				using (ZipArchive archive = ZipFile.OpenRead(parts[0]))
				{
					ZipArchiveEntry entry = archive.GetEntry(parts[1]);
					if (entry == null) throw new FileNotFoundException("no entry " + parts[1] + " in " + parts[0]);
					using (Stream s = entry.Open()) using (MemoryStream m = new MemoryStream())
					{
						s.CopyTo(m);
						return m.ToArray();
					}
				}
			}
			if (url.StartsWith("file://")) return File.ReadAllBytes(url.Substring("file://".Length));
			if (url.StartsWith("http://"))
			{
				string host = Environment.GetEnvironmentVariable("WWW_HOST");
				if (!string.IsNullOrEmpty(host))
				{
					int slash = url.IndexOf('/', "http://".Length);
					url = "http://" + host + (slash < 0 ? "/" : url.Substring(slash));
				}
				using (HttpResponseMessage response = http.GetAsync(url).GetAwaiter().GetResult())
				{
					response.EnsureSuccessStatusCode();
					return response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
				}
			}
			throw new IOException("unsupported url " + url);
		}

		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }

		/// <summary>
		/// The bytes go undecoded into a new texture on each call; Unity decodes PNG or JPG data
		/// into the texture's pixels.
		/// </summary>
		public Texture texture { get { return new Texture2D { bytes = bytes }; } }

		/// <summary>The same bundle on every call; null when the bytes are not a zip archive.</summary>
		public AssetBundle assetBundle
		{
			get
			{
				if (bundle is null && error == null)
				{
					try { bundle = new AssetBundle(new ZipArchive(new MemoryStream(bytes))); }
					catch (InvalidDataException) { }
				}
				return bundle;
			}
		}

		public void Dispose() { }
	}

	public class AssetBundle : Object
	{
		readonly ZipArchive archive;
		readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		internal AssetBundle(ZipArchive archive) { this.archive = archive; }

		Object Asset(ZipArchiveEntry entry)
		{
			if (loaded.TryGetValue(entry.FullName, out Object asset)) return asset;
			string name = Path.GetFileNameWithoutExtension(entry.Name);
			string content;
			byte[] data;
			using (Stream s = entry.Open()) using (MemoryStream m = new MemoryStream())
			{
				s.CopyTo(m);
				data = m.ToArray();
				content = System.Text.Encoding.UTF8.GetString(data);
			}
			switch (Path.GetExtension(entry.Name))
			{
				case ".atlas":
					GameObject atlasObject = new GameObject(name, false);
					UIAtlas atlas = atlasObject.AddComponent<UIAtlas>();
					atlas.texture = new Texture2D { name = name };
					foreach (string line in content.Split('\n').Where(l => l.Trim().Length > 0))
					{
						int[] n = line.Trim().Split(' ').Skip(1).Select(int.Parse).Concat(new int[6]).ToArray();
						atlas.spriteList.Add(new UISpriteData { name = line.Trim().Split(' ')[0], width = n[0], height = n[1], borderLeft = n[2], borderBottom = n[3], borderRight = n[4], borderTop = n[5] });
					}
					asset = atlasObject;
					break;
				case ".font":
					GameObject fontObject = new GameObject(name, false);
					fontObject.AddComponent<UIFont>().texture = new Texture2D { name = name };
					asset = fontObject;
					break;
				default:
					asset = new TextAsset { name = name, bytes = data };
					break;
			}
			loaded[entry.FullName] = asset;
			return asset;
		}

		/// <summary>The named asset, or that component of its GameObject.</summary>
		public Object LoadAsset(string name, Type type)
		{
			Object asset = LoadAssetWithSubAssets(name).FirstOrDefault();
			if (asset is GameObject go && !type.IsInstanceOfType(go)) return go.GetComponent(type);
			return type.IsInstanceOfType(asset) ? asset : null;
		}

		public Object[] LoadAssetWithSubAssets(string name)
		{
			return archive.Entries.Where(e => Path.GetFileNameWithoutExtension(e.Name) == name).Select(Asset).ToArray();
		}

		public Object[] LoadAllAssets() { return archive.Entries.Select(Asset).ToArray(); }

		/// <summary>True destroys what was loaded from the bundle; false keeps it.</summary>
		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects)
			{
				foreach (Object asset in loaded.Values) EngineHost.DestroyNow(asset);
			}
			destroyed = true;
		}
	}
}
