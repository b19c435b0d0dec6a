// Stand-ins for Unity's runtime services: simulated Time, Input set by the host, Application, Screen,
// SystemInfo, Debug (to stderr), Camera (world = screen, 1:1) and the Android device bridge.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1f;
		static double scaled, unscaled;
		public static float time { get { return (float)scaled; } }
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		/// <summary>
		/// Grows only by the steps given to Advance, while Unity's follows the real clock.
		/// </summary>
		public static float realtimeSinceStartup { get { return (float)unscaled; } }
		public static int frameCount { get; private set; }
		internal static void Reset() { timeScale = 1f; scaled = unscaled = 0; deltaTime = unscaledDeltaTime = 0f; frameCount = 0; }
		internal static void Advance(float step)
		{
			frameCount++;
			unscaledDeltaTime = step;
			unscaled += step;
			deltaTime = step * timeScale;
			scaled += deltaTime;
		}
		/// <summary>Whether a moment of game (or unscaled) time has come, within a hair of rounding.</summary>
		internal static bool Reached(float moment, bool realtime) { return (realtime ? unscaled : scaled) >= moment - 1e-4; }
	}

	public enum KeyCode { Escape = 27 }

	public static class Input
	{
		static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
		public static Vector3 mousePosition { get; set; }
		/// <summary>Host: a key press seen by GetKeyDown during the next frame.</summary>
		public static void PressKey(KeyCode key) { pressed.Add(key); }
		public static bool GetKeyDown(KeyCode key) { return pressed.Contains(key); }
		internal static void EndFrame() { pressed.Clear(); }
		internal static void Reset() { pressed.Clear(); mousePosition = Vector3.zero; }
	}

	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		/// <summary>Reachable only when the setting GAME_SERVER points the game's URLs at a server.</summary>
		public static NetworkReachability internetReachability
		{
			get { return string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_SERVER")) ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork; }
		}
		/// <summary>
		/// Only prints the address; Unity opens it in the browser or another app.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("open url: " + url); }
		public static void Quit() { PlayerPrefs.Save(); Engine.OnQuit(); }
	}

	public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

	public static class Screen
	{
		public static int sleepTimeout = SleepTimeout.SystemSetting;
	}

	public static class SystemInfo
	{
		public static string operatingSystem { get { return "Android OS (stand-in)"; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine("error: " + message); Engine.Errors.Add(Convert.ToString(message)); }
	}

	public class Camera : Behaviour
	{
		static Camera main_;
		/// <summary>
		/// Creates an untagged camera on first use, where Unity returns the first enabled camera
		/// tagged MainCamera, or null if there is none.
		/// </summary>
		public static Camera main { get { if (main_ == null) main_ = new GameObject("Main Camera").AddComponent<Camera>(); return main_; } }
		public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
		public Vector3 WorldToScreenPoint(Vector3 position) { return position; }
	}

	/// <summary>The device bridge: Settings.Secure android_id is the setting ANDROID_ID.</summary>
	public class AndroidJavaObject
	{
		public AndroidJavaObject(string className) { }
		public T Call<T>(string method, params object[] args) { return (T)(object)new AndroidJavaObject(method); }
		public T GetStatic<T>(string field) { return (T)(object)new AndroidJavaObject(field); }
		public T CallStatic<T>(string method, params object[] args)
		{
			if (typeof(T) == typeof(string)) return (T)(object)(Array.IndexOf(args, "android_id") >= 0 ? AndroidJavaClass.AndroidId : "");
			return (T)(object)new AndroidJavaObject(method);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		internal static string AndroidId { get { return Environment.GetEnvironmentVariable("ANDROID_ID") ?? "stand-in-android-id"; } }
		public AndroidJavaClass(string className) : base(className) { }
	}
}
