using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The tracking endpoint on this machine: WISETRACK_URL points WiseTrack here before it is loaded.
static class Tracking
{
	public static readonly int Port = FreePort();
	public static readonly ConcurrentQueue<string> Hits = new ConcurrentQueue<string>();
	static HttpListener listener;

	[ModuleInitializer]
	internal static void Init()
	{
		Environment.SetEnvironmentVariable("WISETRACK_URL", "http://127.0.0.1:" + Port + "/");
		Start();
	}

	static int FreePort()
	{
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return port;
	}

	public static void Start()
	{
		var l = listener = new HttpListener();
		l.Prefixes.Add("http://127.0.0.1:" + Port + "/");
		l.Start();
		Task.Run(async () =>
		{
			while (true)
			{
				HttpListenerContext c;
				try { c = await l.GetContextAsync(); } catch { return; }
				Hits.Enqueue(Uri.UnescapeDataString(c.Request.Url.PathAndQuery));
				c.Response.Close();
			}
		});
	}

	public static void Stop() => listener.Close();
}

// Each test starts from the game's first scene in a data folder of its own, with what the game
// prints captured.
public abstract class GameTest : IDisposable
{
	static readonly TextWriter console = Console.Out;
	protected readonly StringWriter output = new StringWriter();

	protected GameTest()
	{
		EngineHost.Reset();
		Application.persistentDataPath = Directory.CreateTempSubdirectory("game").FullName;
		Console.SetOut(output);
		GameManager.userSelectedCharacter = GameCharacter.CATBOY;
		EngineHost.Build(Program.Persistent);
	}

	public void Dispose()
	{
		EngineHost.Reset();
		Console.SetOut(console);
		Directory.Delete(Application.persistentDataPath, true);
	}

	protected static void Frames(int count)
	{
		for (int i = 0; i < count; i++) EngineHost.Step();
	}

	protected static void Seconds(float seconds) => Frames((int)Math.Round(seconds / EngineHost.FrameTime));

	// Runs frames (with real time for the network) until the condition holds.
	protected static void Until(Func<bool> condition, int maxFrames = 3000)
	{
		for (int i = 0; !condition(); i++)
		{
			Assert.True(i < maxFrames, "the condition never held");
			EngineHost.Step();
			if (i > 100) Thread.Sleep(1);
		}
	}

	protected static void Tap(TouchPhase phase = TouchPhase.Began) => Input.SetTouches(new Touch { phase = phase });

	protected static SoundManager Sound => SoundManager.instance;

	// A stage of the level's hero up to a stage end at x end, as the host builds it.
	protected static T Stage<T>(string levelId, float end, Action more = null) where T : HeroController
	{
		GameManager.instance.LM = new Assets.scripts.controllers.LevelManager(levelId);
		HeroController hero = null;
		EngineHost.Build(() =>
		{
			hero = Program.Stage(levelId.Substring(levelId.Length - 1), end);
			more?.Invoke();
		});
		return (T)hero;
	}

	protected static T Find<T>() where T : Component => (T)UnityEngine.Object.FindObjectsOfType(typeof(T)).First();
}
