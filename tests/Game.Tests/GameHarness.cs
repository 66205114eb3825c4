// Test helper: a fresh run of the game as the start example makes it, with the API server
// stand-in on loopback answering from replies that the test writes.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class GameHarness : IDisposable
{
    public readonly StubServer Server;
    readonly string folder;
    readonly StringWriter log = new StringWriter();
    readonly TextWriter console = Console.Out;

    public GameHarness()
    {
        folder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(folder, "data"));
        Server = new StubServer(0, Path.Combine(folder, "replies"));
        Server.Start();
        Environment.SetEnvironmentVariable("GAME_API_URL", Server.Url);
        Console.SetOut(log);
        EngineLoop.Reset();

        var root = new GameObject("GameCore");
        foreach (var name in new[] { "Main", "Fix", "Front", "ACamera", "Managers", "Controllers", "Objects", "PanelObjects" })
            new GameObject(name).transform.parent = root.transform;
        root.AddComponent<GameCore>();
        EngineLoop.Step();
        // GameCore.Init stops at the scene's Fix/FrontView; what it sets after it is set here.
        GameApi.url = GameDefine.ApiUrl;
        Time.timeScale = 1f;
    }

    public string Log { get { return log.ToString(); } }

    public void Reply(string scene, string text)
    {
        string path = Path.Combine(Server.ReplyFolder, scene + ".txt");
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, text);
    }

    // A reply as the scenes that decrypt their reply expect it.
    public void ReplyEncrypted(string scene, string json) { Reply(scene, CustomString.EncryptString(json)); }

    // The job stopped at the prefab that the caller loads, which is not in this repository.
    public void StoppedAt(string prefab, string caller)
    {
        Assert.Contains("Resources.Load: 'UI/" + prefab + "'", Log);
        Assert.Contains("at " + caller + " (", Log);
    }

    public StubRequest Posted(string scene) { return Server.Requests.LastOrDefault(r => r.Scene == scene); }

    public string[] Scenes { get { return Server.Requests.Select(r => r.Scene).ToArray(); } }

    // Starts the routine on GameCore, as the game does, and runs frames until no coroutine is left.
    public void Run(IEnumerator routine, float maxSeconds = 30f)
    {
        GameCore.instance.StartCoroutine(routine);
        Assert.True(EngineLoop.RunUntil(() => !EngineLoop.Busy, maxSeconds), "the coroutines did not end:\n" + Log);
    }

    public static T C<T>() { return GameCore.instance.LoadC<T>(); }

    public void Dispose()
    {
        Console.SetOut(console);
        EngineLoop.Reset();
        Server.Dispose();
        try { Directory.Delete(folder, true); } catch (IOException) { }
    }
}
