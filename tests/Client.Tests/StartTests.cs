using Client;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void LoginDownloadsTablesConnectsAndLoadsHomeWithRoleData()
    {
        Servers.StandIns servers = Harness.Home();
        Assert.NotEmpty(GameFileData.BaseData.baseItems);
        Assert.Equal(servers.GameService.Account.role_info.role_name, GameRoleData.RoleData.roleInfo.role_name);
        Assert.Equal(servers.GameService.Account.role_packs.Length, GameRoleData.RoleData.rolePacks.Count);
    }

    [Fact]
    public void ServerListShowsTheServersAndPickingOneEntersTheGame()
    {
        Harness.StartServers("tester1");
        Application.LoadLevel("Login");
        LoginScript login = (LoginScript)Object.FindObjectOfType(typeof(LoginScript));
        // Auto-login is done once a last server is chosen and the uid pref holds the name passed
        // to StartServers.
        Assert.True(EngineHost.RunUntil(() => LoginScript.lastServer != null && PlayerPrefs.GetString("uid_cy") == "tester1"));
        LoginScript.lastServer = null;
        Scenes.Tap("Login.OnEnterGame");
        Transform servers = login.ServerListPanel.transform.Find("AllServers/Servers");
        // The server list fills in over later frames, so the test waits for exactly one entry
        // before reading it.
        Assert.True(EngineHost.RunUntil(() => servers.childCount == 1));
        ServerPrefab server = servers.GetChild(0).GetComponent<ServerPrefab>();
        EngineHost.RunFrame();
        Assert.Equal("1区", server.ServerID.text);
        EngineHost.Click(server.gameObject);
        Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "Home" && GameRoleData.RoleData.roleInfo != null));
    }

    [Fact]
    public void WrongPasswordShowsTheServersAnswerAndGoesNoFurther()
    {
        Harness.StartServers("nobody");
        Application.LoadLevel("Login");
        LoginScript login = (LoginScript)Object.FindObjectOfType(typeof(LoginScript));
        // Waits for base data to load so the credentials are typed and submitted only after the
        // tables exist.
        EngineHost.RunUntil(() => GameFileData.baseData != null);
        login.loginName.text = "tester1";
        login.loginPwd.text = "wrong1";
        Scenes.Tap("Login.OnClickLogin");
        Assert.True(EngineHost.RunUntil(() => login.showMessage.label.text != string.Empty));
        Assert.Equal("用户名或密码错误", login.showMessage.label.text);
        // After 30 more frames, no client exists and the scene is still Login, showing the failed
        // login went no further.
        EngineHost.RunFrames(30);
        Assert.Null(Env.TheU3DClient);
        Assert.Equal("Login", Application.loadedLevelName);
    }

    [Fact]
    public void GameServerDownShowsTheFailureOnEveryTryAndEndsTheWait()
    {
        Servers.StandIns servers = Harness.StartServers("tester1");
        servers.GameHost.Stop();
        Application.LoadLevel("Login");
        LoginScript login = (LoginScript)Object.FindObjectOfType(typeof(LoginScript));
        Assert.True(EngineHost.RunUntil(() => LoginScript.lastServer != null && PlayerPrefs.GetString("uid_cy") == "tester1"));
        GameObject popUp = login.TipPanel.GetComponent<PopUpController>().PopUpBoxes;
        // Hiding the pop-up first means each RunUntil below sees a fresh activation, not the
        // previous one.
        popUp.SetActive(false);
        for (int i = 0; i < 2; i++)
        {
            Scenes.Tap("Login.OnEnterGame");
            Assert.True(EngineHost.RunUntil(() => popUp.activeSelf));
            login.TipPanel.SendMessage("OnClickOK");
        }
        // After 200 frames, the wait panel must be inactive, so the failed tries also close the
        // wait.
        EngineHost.RunFrames(200);
        Assert.False(login.waitData.WaitPanel.activeSelf);
    }

    [Fact]
    public void AccountWithoutRoleCreatesOneInSelectRoleThenLoadsHome()
    {
        Servers.StandIns servers = Harness.Login("newbie1", "SelectRole");
        Harness.CreateRole();
        // A profession above zero shows the created role, not an empty one, reached Home.
        Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "Home" && GameRoleData.RoleData.roleInfo.role_profession > 0));
        Assert.Equal(servers.GameService.Account.role_info.role_name, GameRoleData.RoleData.roleInfo.role_name);
    }
}
