// Each test: its own PlayerPrefs file, a clean engine, the game booted into the Village; no parallel runs.
using System;
using System.IO;
using Play;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	/// <summary>
	/// Each test gets its own prefs file, so saved values never carry over between tests.
	/// </summary>
	readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");
	GameServer server;

	protected GameTest()
	{
		Environment.SetEnvironmentVariable("PLAYER_PREFS", prefs);
		// GAME_SERVER is cleared, so a test runs without a server unless it calls StartServer.
		Environment.SetEnvironmentVariable("GAME_SERVER", null);
		ResetSingletons();
	}

	/// <summary>The statics a fresh process starts with (the game's singletons survive a scene, not a process).</summary>
	protected static void ResetSingletons()
	{
		StatController.instance = null;
		CoinManager.Instance = null;
		CsvLoader.Instance = null;
		BgmManager.Instance = null;
		SoundManager.Instance = null;
		SoulManager.Instance = null;
		NinjaInfoManager.Instance = null;
		// A test may leave the time scale changed, so it is reset to 1.
		Time.timeScale = 1f;
	}

	protected static void Boot() { Game.Boot(); }

	/// <summary>A new run of the program on the same prefs file: saved, fresh singletons, booted again.</summary>
	protected static void Restart()
	{
		// Prefs are saved before the singletons are dropped, so the next boot reads what this run
		// wrote.
		PlayerPrefs.Save();
		ResetSingletons();
		Boot();
	}

	/// <summary>The game server stand-in, in-process on a free port, with GAME_SERVER pointing the game at it.</summary>
	protected void StartServer()
	{
		// Port 0 lets the system pick a free port. The probe is stopped so the server can bind
		// that port.
		System.Net.Sockets.TcpListener probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
		probe.Start();
		int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		server = new GameServer(port);
		server.Start();
		Environment.SetEnvironmentVariable("GAME_SERVER", "http://127.0.0.1:" + port);
	}
	/// <summary>The scene's pending Starts send their requests, answered; then the server stops answering.</summary>
	protected static void ServerStopsAnswering()
	{
		Engine.StartPending();
		Environment.SetEnvironmentVariable("GAME_SERVER", "http://127.0.0.1:1");
	}
	protected static string Do(string command) { return Commands.Execute(command); }
	protected static void Wait(float seconds) { Engine.Run(seconds); }
	protected static T Find<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }
	protected static int Pref(string key) { return StatController.instance.GetPrefsInt(key); }
	protected static void SetPref(string key, int value) { StatController.instance.SetPrefs(key, value); }

	public void Dispose()
	{
		// The engine is reset before the prefs file is deleted.
		Engine.Reset();
		server?.Stop();
		Environment.SetEnvironmentVariable("GAME_SERVER", null);
		File.Delete(prefs);
	}
}
