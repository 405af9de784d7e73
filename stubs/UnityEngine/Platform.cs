// Stand-in for the engine (Unity): saved preferences, resources, the screen, and the phone and
// platform calls, which print what they were asked.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	/// <summary>Kept in a plain file beside the program's binaries, so that values last from one
	/// run to the next as on a phone.</summary>
	public static class PlayerPrefs
	{
		static string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
		static Dictionary<string, string> values = File.Exists(file)
			? File.ReadAllLines(file).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1])
			: new Dictionary<string, string>();

		/// <summary>
		/// Every change rewrites the whole file at once, unlike Unity, which writes preferences to
		/// disk only on PlayerPrefs.Save or when the application quits.
		/// </summary>
		static void Set(string key, string value)
		{
			values[key] = value;
			Save();
		}

		static void Save()
		{
			File.WriteAllLines(file, values.Select(p => p.Key + "\t" + p.Value));
		}

		public static void SetInt(string key, int value)
		{
			Set(key, "i" + value);
		}

		public static void SetString(string key, string value)
		{
			Set(key, "s" + value);
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			return values.TryGetValue(key, out string v) && v[0] == 'i' ? int.Parse(v.Substring(1)) : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			return values.TryGetValue(key, out string v) && v[0] == 's' ? v.Substring(1) : defaultValue;
		}

		public static bool HasKey(string key)
		{
			return values.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			values.Remove(key);
			Save();
		}

		public static void DeleteAll()
		{
			values.Clear();
			Save();
		}
	}
}

namespace UnityEngine
{
	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

	public enum SystemLanguage { English, ChineseSimplified }

	public enum FullScreenMovieControlMode { Hidden }

	public enum FullScreenMovieScalingMode { AspectFit }

	public static class Application
	{
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		public static string identifier = "com.example.game";

		/// <summary>The language of the machine, as a phone reports its own.</summary>
		public static SystemLanguage systemLanguage
		{
			get { return CultureInfo.CurrentUICulture.Name.StartsWith("zh") ? SystemLanguage.ChineseSimplified : SystemLanguage.English; }
		}

		public static void OpenURL(string url)
		{
			Console.WriteLine("[Application] OpenURL " + url);
		}
	}

	public static class Screen
	{
		public static int width = 1080, height = 1920;
	}

	public static class AudioListener
	{
		public static float volume = 1f;
	}

	public static class Handheld
	{
		public static void PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
		{
			Console.WriteLine("[Handheld] PlayFullScreenMovie " + path);
		}

		public static void Vibrate()
		{
			Console.WriteLine("[Handheld] Vibrate");
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public static class Random
	{
		static System.Random random = new System.Random();

		/// <summary>
		/// NextDouble stays below 1, so max is never returned, unlike Unity, whose float Range
		/// includes max.
		/// </summary>
		public static float Range(float min, float max)
		{
			return min + (float)random.NextDouble() * (max - min);
		}
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	/// <summary>Reads the files of the game's Resources folder, copied beside the binaries.</summary>
	public static class Resources
	{
		public static T Load<T>(string path) where T : TextAsset, new()
		{
			string[] files = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources"), path + ".*");
			return files.Length == 0 ? null : new T { text = File.ReadAllText(files[0]) };
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public static class Social
	{
		public static void ShowLeaderboardUI()
		{
			Console.WriteLine("[Social] ShowLeaderboardUI");
		}
	}
}
