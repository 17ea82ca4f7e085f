// Host example: starts the first scene, runs frames, delivers the taps named on the command line, prints the log.
using System;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        int frames = 300;
        Scenes.Register();
        Application.LoadLevel("Login");
        EngineHost.RunUntil(() => false, frames);
        foreach (string tap in args)
        {
            Debug.Log("tap: " + tap);
            Scenes.Tap(tap);
            EngineHost.RunUntil(() => false, frames);
        }
        Debug.Log("scene: " + Application.loadedLevelName);
        return 0;
    }
}
