using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One game as the start runs it: the engine stand-in reset, fresh PlayerPrefs, the scenes of
/// player/ registered and, unless told otherwise, its own score server stand-in on loopback.
/// </summary>
public sealed class TestGame : IDisposable
{
	public readonly List<string> Log = new List<string>();
	public readonly string Prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");
	public int Port;
	Process server;

	public TestGame(string seedJson = null, bool withServer = true)
	{
		EngineHost.Reset();
		EngineHost.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		UnityEngine.Random.seed = 7;
		// Static state a new process would start without.
		foreach (var (type, field) in new[] { (typeof(SkinSelector), "_Skins"), (typeof(BeesManager), "Bees"),
			(typeof(Configuration), "_unlockedThemes"), (typeof(TapJoy), "_instance") })
			type.GetField(field, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).SetValue(null, null);
		BeesManager.beesLoaded = false;
		BeesManager.stopClusteringPoints();
		GameManager.GameMode = PigrushMode.Normal;
		GameManager.IsReplayingTutorial = false;
		Configuration.isDebugging = false;
		Port = FreePort();
		if (withServer)
			StartServer(seedJson);
		Scenes.Register(Prefs, "http://127.0.0.1:" + Port + "/");
		EngineHost.Output = line => Log.Add(line);
		EngineHost.LoadScene(ViewManager.SPLASH);
	}

	static int FreePort()
	{
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}

	public void StartServer(string seedJson)
	{
		string seed = Path.GetTempFileName();
		File.WriteAllText(seed, seedJson ?? "[]");
		ProcessStartInfo info = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, UseShellExecute = false };
		info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "GameServer.dll"));
		info.ArgumentList.Add(Port.ToString());
		info.ArgumentList.Add(seed);
		server = Process.Start(info);
		server.StandardOutput.ReadLine();
		System.Threading.Tasks.Task.Run(() => server.StandardOutput.ReadToEnd());
	}

	public void StopServer()
	{
		if (server != null && !server.HasExited) { server.Kill(); server.WaitForExit(); }
		server = null;
	}

	public void Dispose()
	{
		StopServer();
		EngineHost.Reset();
		File.Delete(Prefs);
	}

	public void Run(int frames = 1) { EngineHost.Run(frames); }

	public void Wait(float seconds) { EngineHost.Run((int)Math.Ceiling(seconds / 0.02f)); }

	public string Scene => EngineHost.CurrentScene;

	public IEnumerable<GuiRecord> Gui => EngineHost.Gui;

	/// <summary>Whether the last frame drew an element with this texture or text.</summary>
	public bool Shows(string textureOrText) => Gui.Any(r => r.Texture == textureOrText || r.Text == textureOrText);

	public GuiRecord Find(string textureOrText) => Gui.LastOrDefault(r => r.Texture == textureOrText || r.Text == textureOrText);

	/// <summary>Clicks the middle of the control drawn with this texture or text, then runs two frames.</summary>
	public void Click(string textureOrText)
	{
		GuiRecord r = Find(textureOrText);
		Assert.True(r != null, "nothing drawn as " + textureOrText + " in " + Scene + ": " + string.Join(", ", Gui));
		Click(r.Rect.x + r.Rect.width / 2, r.Rect.y + r.Rect.height / 2);
	}

	public void Click(float x, float y) { EngineHost.Click(x, y); Run(2); }

	public void Key(KeyCode key) { EngineHost.Key(key); Run(1); }

	/// <summary>Runs frames until the scene is loaded and has drawn.</summary>
	public void WaitFor(string scene, float seconds = 10)
	{
		for (int i = 0; i < seconds / 0.02f && Scene != scene; i++) Run();
		Assert.Equal(scene, Scene);
		Run(3);
	}

	public T Component<T>(string objectName) where T : class
	{
		return GameObject.Find(objectName).GetComponent(typeof(T)) as T;
	}

	public GameManager Manager => Component<GameManager>("ManagerObject");

	public MainCharacter Pig => Component<MainCharacter>("pig");

	/// <summary>From the splash through the menu and the skin selector into a game of the given skin.</summary>
	public void StartGame(int skinPage = 0, bool tutorial = false)
	{
		PlayerPrefs.SetInt(Configuration.PrefsShowTutorial, tutorial ? 1 : 0);
		PlayerPrefs.SetInt(Configuration.PrefsShowInstructions, 0);
		WaitFor(ViewManager.MAIN_MENU);
		Click("bt_play");
		WaitFor(ViewManager.SKIN_SELECTOR);
		for (int i = 0; i < skinPage; i++) { Click("skinSelectorButtonNext"); Wait(1); }
		Click("skinSelectorButtonPlay");
		WaitFor(ViewManager.MAIN_VIEW);
		for (int i = 0; i < 200 && GameManager.GameState != State.Playing; i++) Run();
		Assert.Equal(State.Playing, GameManager.GameState);
	}

	public static ArrayList Scores(params int[] values)
	{
		ArrayList list = new ArrayList();
		foreach (int v in values) list.Add(Configuration.getScoreItem(v));
		return list;
	}
}
