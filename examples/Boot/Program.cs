// The start: does Unity's part and nothing more. It makes the root object GameCore with the
// children that GameCore's own properties look up by name, adds the GameCore script, and runs the
// Unity stand-in's frame loop for a few seconds; the log shows how far the start goes. The scene's
// and the prefabs' content is not here: where the start needs it, the log names it.
using System;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        float seconds = args.Length > 0 ? float.Parse(args[0]) : 5f;
        Debug.Log("Boot: API " + GameDefine.ApiUrl + ", data in " + Application.persistentDataPath);

        var root = new GameObject("GameCore");
        foreach (var name in new[] { "Main", "Fix", "Front", "ACamera", "Managers", "Controllers", "Objects", "PanelObjects" })
            new GameObject(name).transform.parent = root.transform;
        root.AddComponent<GameCore>();

        EngineLoop.Run(seconds);
        // The scene objects that GameCore.Init reads; the scene is an engine asset, not written here.
        var core = root.GetComponent<GameCore>();
        foreach (var path in new[] { "Fix/NowLoad", "Fix/FrontView" })
            if (root.transform.Find(path) == null) Debug.Log("Boot: the scene object " + path + " is not in this repository");
        if (core.Controllers.GetComponent<MainController>() == null) Debug.Log("Boot: the start stopped before MainController.Confirm");
        Debug.Log("Boot: ran " + Time.frameCount + " frames, " + Time.time.ToString("0.0") + " s");
    }
}
