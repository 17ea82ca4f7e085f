using System;
using System.IO;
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
        // Closes the last test's client, so its connection does not reach into this one.
        if (Env.TheU3DClient != null)
        {
            Env.TheU3DClient.Close();
            Env.TheU3DClient = null;
        }
        // A new folder for every engine, so files saved by an earlier test are not read back.
        EngineHost.PersistentDataPath = Directory.CreateTempSubdirectory("client-").FullName;
        Scenes.Register();
        // These statics outlive a scene load, so they are cleared by hand.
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
        // The login URL and the SDK account reach the client through these variables.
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
        // Sign-in counts as done only once the server list is in and the uid is saved under the
        // same user.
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
        // Waits for the name field to be filled before the tap, as a player would.
        Assert.True(EngineHost.RunUntil(() => select.InputName.text != string.Empty));
        select.SendMessage("OnClickButton", new GameObject("BtnDefineSex"));
        // After the tap the old controller is destroyed and compares equal to null; the new one is
        // looked up after that.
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
    /// The text the ShowMessage toast of the loaded scene shows.
    /// </summary>
    public static string Message()
    {
        Assert.True(SceneControl.ShowMessage != null);
        return SceneControl.ShowMessage.GetComponent<ShowMessage>().label.text;
    }

    /// <summary>
    /// The fight a screen sent to the Battle scene, played to its result panel.
    /// </summary>
    public static BattleControl PlayBattle()
    {
        Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "Battle"));
        BattleControl battle = (BattleControl)UnityEngine.Object.FindObjectOfType(typeof(BattleControl));
        Assert.True(EngineHost.RunUntil(() => battle.bonus.activeSelf, 6000));
        return battle;
    }

    /// <summary>
    /// Whether the result panel shows the win (its part "1") rather than the loss (its part "-1").
    /// </summary>
    public static bool ShowsWin(BattleControl battle)
    {
        Transform centre = battle.bonus.transform.Find("Centre");
        // Exactly one of the two parts is shown; equal states fail here.
        Assert.NotEqual(centre.Find("1").gameObject.activeSelf, centre.Find("-1").gameObject.activeSelf);
        return centre.Find("1").gameObject.activeSelf;
    }

    /// <summary>
    /// Back from a battle in Home, its first frame run (the panels are found), before the role data is in.
    /// </summary>
    public static void BackHome()
    {
        Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "Home"));
        // One frame, so the panels exist while the role data is still on its way.
        EngineHost.RunFrame();
    }
}
