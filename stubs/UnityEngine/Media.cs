// Stands in for the Unity engine's data, sound and device parts: saved prefs, file reads, asset
// bundles (a ZIP of WAV clips here), resources, a speaker that prints what it plays, and the
// Android device, which prints each call and never calls back.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	/// <summary>Kept in a file beside the program, so progress survives a restart.</summary>
	public static class PlayerPrefs
	{
		static readonly string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
		static readonly Dictionary<string, string> values = File.Exists(file)
			? File.ReadAllLines(file).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1])
			: new Dictionary<string, string>();

		public static int GetInt(string key, int fallback) { return values.TryGetValue(key, out string v) ? int.Parse(v) : fallback; }
		public static string GetString(string key, string fallback) { return values.TryGetValue(key, out string v) ? v : fallback; }
		public static void SetInt(string key, int value) { Set(key, value.ToString()); }
		public static void SetString(string key, string value) { Set(key, value); }

		public static void DeleteAll()
		{
			values.Clear();
			Save();
		}

		static void Set(string key, string value)
		{
			values[key] = value;
			Save();
		}

		static void Save() { File.WriteAllLines(file, values.Select(p => p.Key + "\t" + p.Value)); }
	}

	/// <summary>Reads a file:// URL or a plain path at once.</summary>
	public class WWW
	{
		public readonly bool isDone = true;
		public readonly byte[] bytes;
		public WWW(string url) { bytes = File.ReadAllBytes(url.StartsWith("file://") ? url.Substring(7) : url); }
	}

	/// <summary>A ZIP archive of named assets; each is a clip stored as name.wav.</summary>
	public class AssetBundle : Object
	{
		ZipArchive zip;

		public static AssetBundle CreateFromMemoryImmediate(byte[] data)
		{
			return new AssetBundle { zip = new ZipArchive(new MemoryStream(data)) };
		}

		public Object Load(string name)
		{
			ZipArchiveEntry entry = zip.GetEntry(name + ".wav");
			if (entry == null) return null;
			using (Stream s = entry.Open())
			{
				MemoryStream m = new MemoryStream();
				s.CopyTo(m);
				return AudioClip.FromWav(name, m.ToArray());
			}
		}

		public void Unload(bool unloadAllLoadedObjects) { zip.Dispose(); }
	}

	public static class Resources
	{
		/// <summary>The clip in Resources/path.wav beside the program, named by its path, or null.</summary>
		public static Object Load(string path)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".wav");
			return File.Exists(file) ? AudioClip.FromWav(path, File.ReadAllBytes(file)) : null;
		}

		public static void UnloadUnusedAssets() { }
	}

	public class AudioClip : Object
	{
		public readonly float length;

		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}

		/// <summary>The length is the data chunk's size over the header's bytes per second.</summary>
		internal static AudioClip FromWav(string name, byte[] wav)
		{
			int bytesPerSecond = BitConverter.ToInt32(wav, 28);
			for (int at = 12; at + 8 <= wav.Length; at += 8 + BitConverter.ToInt32(wav, at + 4))
				if (Encoding.ASCII.GetString(wav, at, 4) == "data")
					return new AudioClip(name, BitConverter.ToInt32(wav, at + 4) / (float)bytesPerSecond);
			return new AudioClip(name, 0);
		}
	}

	/// <summary>The speaker: each Play, and each Stop of a playing clip, prints one line.</summary>
	public class AudioSource : Component
	{
		public AudioClip clip;
		public bool loop;
		bool playing;
		double end;

		public bool isPlaying { get { return playing && (loop || Engine.time < end); } }

		public void Play() { PlayDelayed(0); }

		public void PlayDelayed(float delay)
		{
			playing = true;
			end = Engine.time + delay + (clip ? clip.length : 0);
			Engine.Print("sound: play " + (clip ? clip.name : "nothing"));
		}

		public void Stop()
		{
			if (isPlaying) Engine.Print("sound: stop " + (clip ? clip.name : "nothing"));
			playing = false;
		}
	}

	public class AndroidJavaObject
	{
		public AndroidJavaObject(string className, params object[] args) { }

		public void Call(string method, params object[] args)
		{
			Engine.Print("android: " + method + "(" + string.Join(", ", args) + ")");
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
		public T GetStatic<T>(string field) { return (T)(object)new AndroidJavaObject(field); }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Print("log: " + message); }
	}
}
