// Stand-in for Unity's Resources (blank placeholder assets), legacy Network and WWW (no network) and Social (sign-in and achievements): plain, for this game's code to run; not Unity's code.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	// The assets aren't written: each path gives a blank asset of the asked type, named like the asset, the same object for the same path.
	public static class Resources
	{
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static T[] LoadAll<T>(string path) where T : Object { return new[] { Load<T>(path) }; }
		internal static Object Load(string path, Type type)
		{
			if (type == typeof(Object)) type = typeof(GameObject);
			string key = type.FullName + ":" + path;
			Object a;
			if (assets.TryGetValue(key, out a)) return a;
			string name = path.Substring(path.LastIndexOf('/') + 1);
			if (type == typeof(GameObject)) a = new GameObject(name, typeof(Transform), true) { placeholder = true };
			else
			{
				a = (Object)Activator.CreateInstance(type, true);
				a.name = name;
			}
			assets[key] = a;
			return a;
		}
	}

	public static class Network
	{
		public static bool isMessageQueueRunning { get; set; }
		public static void SetSendingEnabled(int group, bool enabled) { }
		public static Object Instantiate(Object prefab, Vector3 position, Quaternion rotation, int group) { return null; }
	}

	public class WWW
	{
		public string error { get { return "no network"; } }
		public void LoadImageIntoTexture(Texture2D tex) { }
	}

	public static class Social
	{
		class LocalUser : SocialPlatforms.ILocalUser
		{
			public void Authenticate(Action<bool> callback) { callback(true); }
		}
		static readonly LocalUser user = new LocalUser();
		public static SocialPlatforms.ILocalUser localUser { get { return user; } }
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Console.WriteLine("achievement: " + achievementID + " " + progress.ToString(CultureInfo.InvariantCulture));
			if (callback != null) callback(true);
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
	}
}
