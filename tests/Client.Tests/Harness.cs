using System.IO;
using UnityEngine;
using Xunit;

// The scripts keep their state in statics (Env, GameRoleData, SceneControl), as in Unity: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Harness
{
    /// <summary>
    /// A fresh engine with the host's scenes, and PlayerPrefs/files in a new folder.
    /// </summary>
    public static void NewEngine()
    {
        EngineHost.Reset();
        EngineHost.PersistentDataPath = Directory.CreateTempSubdirectory("client-").FullName;
        Scenes.Register();
    }

    /// <summary>
    /// The art a screen's animation plays: a placeholder atlas given frames named prefix+n for each prefix.
    /// </summary>
    public static void GiveFrames(string atlasPath, params string[] prefixes)
    {
        UIAtlas atlas = Resources.Load<UIAtlas>(atlasPath);
        foreach (string prefix in prefixes)
        {
            for (int i = 1; i <= 2; i++)
            {
                UIAtlas.Sprite sprite = new UIAtlas.Sprite();
                sprite.name = prefix + i;
                atlas.spriteList.Add(sprite);
            }
        }
    }
}
