using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Client;
using UnityEngine;
using Xunit;

// The scripts keep their state in statics (Env, GameRoleData, SceneControl), as in Unity: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Harness
{
    private static Servers.StandIns servers;

    /// <summary>
    /// A fresh engine with the host's scenes, and PlayerPrefs/files in a new folder.
    /// </summary>
    public static void NewEngine()
    {
        EngineHost.Reset();
        if (Env.TheU3DClient != null)
        {
            Env.TheU3DClient.Close();
            Env.TheU3DClient = null;
        }
        EngineHost.PersistentDataPath = Directory.CreateTempSubdirectory("client-").FullName;
        Scenes.Register();
        LoginScript.lastServer = null;
        GameFileData.baseData = null;
        BattleControl.ListPkData.Clear();
    }

    /// <summary>
    /// Fresh login and game stand-ins on free ports, the client pointed at them, the SDK signed in as user.
    /// </summary>
    public static Servers.StandIns StartServers(string user, string password = "123456")
    {
        if (servers != null)
        {
            servers.Stop();
        }
        servers = Servers.Program.Start();
        Environment.SetEnvironmentVariable("CLIENT_LOGIN_URL", servers.LoginUrl);
        Environment.SetEnvironmentVariable("CLIENT_SDK_USER", user);
        Environment.SetEnvironmentVariable("CLIENT_SDK_PASSWORD", password);
        NewEngine();
        return servers;
    }

    /// <summary>
    /// The program's start as Player joins it: Login, the SDK sign-in, the tap on "enter game", until the next scene is up.
    /// </summary>
    public static Servers.StandIns Login(string user, string nextScene)
    {
        Servers.StandIns standIns = StartServers(user);
        Application.LoadLevel("Login");
        Assert.True(EngineHost.RunUntil(() => LoginScript.lastServer != null && PlayerPrefs.GetString("uid_cy") == user));
        Scenes.Tap("Login.OnEnterGame");
        Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == nextScene));
        return standIns;
    }

    /// <summary>
    /// In SelectRole: names a modern role, then begins with the chosen profession, as the player's taps do.
    /// </summary>
    public static void CreateRole()
    {
        SelectRoleController select = (SelectRoleController)UnityEngine.Object.FindObjectOfType(typeof(SelectRoleController));
        Assert.True(EngineHost.RunUntil(() => select.InputName.text != string.Empty));
        select.SendMessage("OnClickButton", new GameObject("BtnDefineSex"));
        Assert.True(EngineHost.RunUntil(() => GameRoleData.RoleData.roleInfo != null && select == null));
        select = (SelectRoleController)UnityEngine.Object.FindObjectOfType(typeof(SelectRoleController));
        Assert.True(EngineHost.RunUntil(() => select.InputName.text != string.Empty));
        select.SendMessage("OnClickButton", new GameObject("BtnBegin"));
    }

    /// <summary>
    /// Logged in as the account with a role, in Home, with the role data filled.
    /// </summary>
    public static Servers.StandIns Home()
    {
        Servers.StandIns standIns = Login("tester1", "Home");
        Assert.True(EngineHost.RunUntil(() => GameRoleData.RoleData.roleInfo != null && HomeUIController.mInstance != null));
        EngineHost.RunFrames(10);
        return standIns;
    }

    /// <summary>
    /// The text the ShowMessage toast shows.
    /// </summary>
    public static string Message()
    {
        return SceneControl.ShowMessage.GetComponent<ShowMessage>().label.text;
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

    /// <summary>
    /// The fight a screen sent to the Battle scene, played to its result panel. The art the scene's prefabs hold: each
    /// model of the config rows with its four actions, the hit effect, and the seats' hit effect playing once.
    /// </summary>
    public static BattleControl PlayBattle()
    {
        Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "Battle"));
        List<string> atlases = new List<string> { "SkillEffect/SingleSkill/gongji" };
        atlases.AddRange(GameFileData.BaseData.baseRoleInfos.Select(c => "Animation/Player/" + c.role_animation));
        atlases.AddRange(GameFileData.BaseData.baseBabys.Select(c => "Animation/Baby/" + c.baby_type_id));
        atlases.AddRange(GameFileData.BaseData.baseMonsters.Select(c => "Animation/Monster/" + c.monster_animation));
        foreach (string atlas in atlases.Distinct().Where(c => Resources.Load<UIAtlas>(c).spriteList.Count == 0))
        {
            GiveFrames(atlas, atlas == atlases[0] ? new string[] { "" } : new string[] { "daiji", "gongji", "shoushang", "siwang" });
        }
        BattleControl battle = (BattleControl)UnityEngine.Object.FindObjectOfType(typeof(BattleControl));
        EngineHost.RunFrame();
        foreach (BattleItemControl seat in battle.GetComponentsInChildren<BattleItemControl>())
        {
            seat.transform.Find("SkillEffect/Animation").GetComponent<UISpriteAnimation>().loop = false;
        }
        Assert.True(EngineHost.RunUntil(() => battle.bonus.activeSelf, 6000));
        return battle;
    }

    /// <summary>
    /// Back from a battle in Home, its first frame run (the panels are found), before the role data is in.
    /// </summary>
    public static void BackHome()
    {
        Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "Home"));
        EngineHost.RunFrame();
    }
}
