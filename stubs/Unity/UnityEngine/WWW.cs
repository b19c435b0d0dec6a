// Stand-in for UnityEngine.WWW and WWWForm: real HTTP. The setting GAME_SERVER (e.g. http://127.0.0.1:8085)
// replaces scheme and host of every http(s) URL, keeping path and query; without it nothing is reachable.
// The request completes when it is made (the frame loop runs on simulated time).
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		public string text { get; private set; } = "";

		public WWW(string url) : this(url, (WWWForm)null) { }
		public WWW(string url, WWWForm form)
		{
			string server = Environment.GetEnvironmentVariable("GAME_SERVER");
			if (string.IsNullOrEmpty(server)) return;
			try
			{
				Uri original = new Uri(url);
				string target = server.TrimEnd('/') + original.PathAndQuery;
				HttpResponseMessage response = form == null
					? client.GetAsync(target).GetAwaiter().GetResult()
					: client.PostAsync(target, new FormUrlEncodedContent(form.fields)).GetAwaiter().GetResult();
				text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
			}
			catch (Exception) { }
		}

		public static string EscapeURL(string s) { return Uri.EscapeDataString(s ?? "").Replace("%20", "+"); }
		public void Dispose() { }
	}

	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
	}
}

namespace UnityEngine.SceneManagement
{
	/// <summary>Loads a scene at the end of the frame through the host's scene builders.</summary>
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName); }
	}
}

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	/// <summary>Unity Ads stand-in: shows nothing and reports the video watched to the end.</summary>
	public static class Advertisement
	{
		public static bool isSupported { get { return true; } }
		public static bool isInitialized { get; private set; }
		public static void Initialize(string gameId, bool testMode) { isInitialized = true; }
		public static bool IsReady(string placementId) { return isInitialized; }
		public static void Show(string placementId, ShowOptions options) { options?.resultCallback?.Invoke(ShowResult.Finished); }
	}
}
