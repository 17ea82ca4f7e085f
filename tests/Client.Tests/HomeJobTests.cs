using System.Linq;
using Client;
using GameServer.Model;
using GameServer.ShareModel;
using UnityEngine;
using Xunit;

public class HomeJobTests
{
    /// <summary>
    /// The pop-up controller on the shared pop-up panel; it is read fresh each time, so it follows
    /// a scene reload.
    /// </summary>
    private static PopUpController PopUp
    {
        get { return SceneControl.PopUpPanel.GetComponent<PopUpController>(); }
    }

    /// <summary>
    /// Text of the first UILabel under the pop-up's boxes, which is the pop-up's current message;
    /// each OnClickOK sent to the pop-up can swap it for the next one.
    /// </summary>
    private static string PopUpText
    {
        get { return PopUp.PopUpBoxes.GetComponentInChildren<UILabel>().text; }
    }

    // a child that is there already (Find would make a missing one)
    private static Transform Child(Transform parent, string name)
    {
        // Only direct children are searched, and the first one whose name matches is returned;
        // grandchildren are never matched. It returns null when none matches, which lets a
        // RunUntil predicate poll for a child that appears later.
        foreach (Transform child in parent)
        {
            if (child.name == name)
            {
                return child;
            }
        }
        return null;
    }

    [Fact]
    public void HomeShowsTheRoleOpensMenusAndBuysStamina()
    {
        // Harness.Home starts the role at 60 of 100 stamina, which the following asserts and later
        // tests build on.
        Servers.StandIns servers = Harness.Home();
        HomeUIController home = HomeUIController.mInstance;
        Assert.Equal("测试玩家", home.PalyerName.text);
        Assert.Equal("60/100", home.PalyerPhysical.text);
        // Hidden first so that the activeSelf check after the tap shows the Set button opened it.
        SceneControl.SettingPanel.SetActive(false);
        Scenes.Tap("HomeUI.Set");
        Assert.True(SceneControl.SettingPanel.activeSelf);

        Scenes.Tap("HomeUI.PhysicalButton");
        // The buy first asks for confirmation; only OnClickOK sends the purchase.
        Assert.StartsWith("确定花费10", PopUpText);
        PopUp.SendMessage("OnClickOK");
        // Buying raises stamina by 20 here, 60 to 80, once the reply has been applied to the
        // label.
        Assert.True(EngineHost.RunUntil(() => home.PalyerPhysical.text == "80/100"));
        // The server counts one purchase and takes the cost from the role's gold ingots, leaving
        // 990.
        Assert.Equal(1, servers.GameService.Account.role_info_other.role_buyforce_count);
        Assert.Equal(990, servers.GameService.Account.role_info.role_gold_ingot);

        // the union menu opens at level 20: a task's exp past level 19's need raises the level and opens it live
        Scenes.Tap("HomeUI/BottomRight/MenuBottom/BangPai");
        Assert.Equal("20级开放此功能", Harness.Message());
        servers.GameService.Account.role_info.role_level = 19;
        servers.GameService.Account.role_info.role_exp = 1800;
        Scenes.Tap("HomeUI.Task");
        TaskScript tasks = SceneControl.TaskPanel.GetComponent<TaskScript>();
        // TaskButton takes the button object of the list row named 91001, which is a finished task
        // whose reward is claimable.
        SceneControl.TaskPanel.SendMessage("TaskButton", Child(tasks.TaskList, "91001").FindChild("Button").gameObject);
        Assert.True(EngineHost.RunUntil(() => home.PalyerLevel.text == "20"));
        Assert.True(EngineHost.RunUntil(() => Harness.Message() == "公会功能已开启"));
        // Hidden again so the second tap's result is not confused with the first tap's rejection.
        SceneControl.BangPai.SetActive(false);
        Scenes.Tap("HomeUI/BottomRight/MenuBottom/BangPai");
        Assert.True(SceneControl.BangPai.activeSelf);
        Assert.Equal(100, servers.GameService.Account.role_info.role_exp);
        Assert.Contains(servers.GameService.Account.role_system_opens, c => c.base_system_open_id == 33);
    }

    // The VIP level caps the daily purchases
    [Fact]
    public void BuyingStaminaOverTheVipCapOffersTheVipPanel()
    {
        Servers.StandIns servers = Harness.Home();
        // The loop index is read inside the predicate, which runs before the next iteration, so
        // each wait checks the count reached by that purchase.
        for (int i = 1; i <= 2; i++)
        {
            Scenes.Tap("HomeUI.PhysicalButton");
            PopUp.SendMessage("OnClickOK");
            Assert.True(EngineHost.RunUntil(() => GameRoleData.RoleData.roleInfoOther.role_buyforce_count == i));
        }
        SceneControl.VIPPanel.SetActive(false);
        Scenes.Tap("HomeUI.PhysicalButton");
        // After two purchases the client refuses locally; the first OnClickOK leads to a second
        // pop-up and the second one opens the VIP panel.
        Assert.StartsWith("今日购买次数已用完", PopUpText);
        PopUp.SendMessage("OnClickOK");
        Assert.Equal("升级VIP可增加购买次数哦！", PopUpText);
        PopUp.SendMessage("OnClickOK");
        Assert.True(SceneControl.VIPPanel.activeSelf);
        // The refused attempt reaches no server, so the count stays at 2.
        Assert.Equal(2, servers.GameService.Account.role_info_other.role_buyforce_count);
    }

    [Fact]
    public void HouseBuildingOpensItsBoxAndGivesStamina()
    {
        Servers.StandIns servers = Harness.Home();
        // The box is built inactive so that tapping the house is what shows it.
        GameObject box = new GameObject("BuildingBox");
        box.SetActive(false);
        BuildingController boxControl = box.AddComponent<BuildingController>();
        GameObject houseObject = new GameObject("House");
        // The house stays inactive while its fields are set, so the components see the building
        // type, name and box when it becomes active.
        houseObject.SetActive(false);
        houseObject.AddComponent<UIImageButton>();
        BuildingObject house = houseObject.AddComponent<BuildingObject>();
        house.buildingType = BuildingController.BuildingType.Home;
        house.buildingName = "家园";
        house.BuildingBox = box;
        houseObject.SetActive(true);
        // Activating the house has already chosen its sprite from the Home building type.
        Assert.Equal("item35001", house.buildingSprite.spriteName);

        Scenes.Tap("House");
        Assert.True(box.activeSelf);
        // The box text is filled from a reply, hence the wait; OnCliclUse then claims the stamina.
        Assert.True(EngineHost.RunUntil(() => boxControl.buildingDesc.text == "可领取30点体力点"));
        box.SendMessage("OnCliclUse");
        // 60 plus the 30 on offer gives 90 of 100, and the box closes after the claim.
        Assert.True(EngineHost.RunUntil(() => HomeUIController.mInstance.PalyerPhysical.text == "90/100"));
        Assert.False(box.activeSelf);
        Assert.Equal(90, servers.GameService.Account.role_info.role_boby_force);
    }

    [Fact]
    public void HomeMapShowsThePlayersAndOpensAnotherPlayersCard()
    {
        Servers.StandIns servers = Harness.Home();
        PKHallControllerNew hall = SceneControl.SceneControlSelf.GetComponent<PKHallControllerNew>();
        // The hall map fills in asynchronously; four players, including 20001 and 20003, are
        // expected.
        Assert.True(EngineHost.RunUntil(() => hall.HallPlayersDictionary.Count == 4));
        GameObject other = hall.HallPlayersDictionary[20001].PlayerPrefab;
        Assert.EndsWith("\n李逍遥", other.transform.FindChild("Name").GetComponent<UILabel>().text);
        // the card's five buttons; its OtherPlayer is set when a player is tapped
        Transform card = SceneControl.LookOtherPanel.transform.FindChild("LookOther");
        // The card's OtherPlayer object is taken off its parent before the test clicks anyone.
        card.GetComponent<LookOtherController>().OtherPlayer.transform.parent = null;
        for (int i = 0; i < 5; i++)
        {
            card.FindChild(i.ToString());
        }
        SceneControl.LookOtherPanel.SetActive(false);
        SceneControl.CharacterPanel.SetActive(false);
        // A LookOtherPlayerController is added to the window camera so the card's buttons have a
        // receiver; look is also the object the card messages are sent to.
        LookOtherPlayerController look = SceneControl.WindowCamera.AddComponent<LookOtherPlayerController>();
        // The player object's UIButtonMessage is pointed at OnClickOtherPlayer so that a click
        // opens the card.
        other.GetComponent<UIButtonMessage>().functionName = "OnClickOtherPlayer";
        // One frame runs so the newly added component and the changed button message take effect
        // before the click.
        EngineHost.RunFrame();

        EngineHost.Click(other);
        Assert.True(SceneControl.LookOtherPanel.activeSelf);
        // Viewing a player asks the server for that player's role, opens the character panel and
        // closes the card.
        look.SendMessage("OnClickOtherPlayerTOSee");
        Assert.True(EngineHost.RunUntil(() => SceneControl.CharacterPanel.activeSelf));
        Assert.Equal("李逍遥", GameRoleData.RoleData.otherRoleInfo.role_name);
        Assert.False(SceneControl.LookOtherPanel.activeSelf);

        // 林月如's card: a friend request, kept on her
        GameObject third = hall.HallPlayersDictionary[20003].PlayerPrefab;
        third.GetComponent<UIButtonMessage>().functionName = "OnClickOtherPlayer";
        EngineHost.Click(third);
        look.SendMessage("OnClickOtherPlayerTOBeFriend");
        Assert.True(EngineHost.RunUntil(() => Harness.Message() == "好友申请已发送"));
        // The friend request is stored under the receiving player 20003 and holds the sender's
        // login id 10001; Single fails on a duplicate.
        Assert.Equal(10001, Assert.Single(servers.GameService.PlayerApplies[20003]).nLoginID);
    }

    [Fact]
    public void CheckPanelShowsTheSignInDaysAndSignsInOncePerDay()
    {
        Servers.StandIns servers = Harness.Home();
        GameObject panel = SceneControl.CheckPanel;
        SignInController sign = panel.GetComponent<SignInController>();
        panel.SetActive(false);
        for (int i = 0; i < 3; i++)
        {
            sign.LeftList.FindChild("Sign" + i.ToString("00"));
        }
        Scenes.Tap("HomeUI.Check");
        // The sign-in total comes from a reply, so the test waits for "0"; with nothing signed,
        // Sign00 is marked as the next day.
        Assert.True(EngineHost.RunUntil(() => sign.TotalSignNum.text == "0"));
        Assert.True(sign.LeftList.FindChild("Sign00/Next").gameObject.activeSelf);

        // The first sign-in marks Sign00 taken, shows today as signed and brings the gold to
        // 51000.
        panel.SendMessage("OnClickSign");
        Assert.True(EngineHost.RunUntil(() => sign.TotalSignNum.text == "1"));
        Assert.True(sign.LeftList.FindChild("Sign00/IsGet").gameObject.activeSelf);
        Assert.True(sign.TodayIsSign.activeSelf);
        Assert.Equal(51000, servers.GameService.Account.role_info.role_gold);
        // A second sign-in the same day is rejected by the client with a message, and the server
        // count stays at 1.
        panel.SendMessage("OnClickSign");
        Assert.Equal("今日已签到.", Harness.Message());
        Assert.Equal(1, servers.GameService.Account.role_info_other.role_signin_count);
    }

    [Fact]
    public void TaskPanelListsTheTasksAndClaimsAFinishedOnesReward()
    {
        Servers.StandIns servers = Harness.Home();
        GameObject panel = SceneControl.TaskPanel;
        TaskScript tasks = panel.GetComponent<TaskScript>();
        PopUpController popUp = PopUp;
        panel.SetActive(false);
        Scenes.Tap("HomeUI.Task");
        Assert.True(panel.activeSelf);
        // Row 91001 is finished and offers its reward; row 81002 is not finished and offers to go
        // to the task.
        Transform done = Child(tasks.TaskList, "91001");
        Assert.Equal("领取奖励", done.FindChild("Button/Fonts").GetComponent<UILabel>().text);
        Assert.Equal("前往任务", Child(tasks.TaskList, "81002").FindChild("Button/Fonts").GetComponent<UILabel>().text);

        panel.SendMessage("TaskButton", done.FindChild("Button").gameObject);
        // Child is checked first because FindChild on a missing Reward would not tell that it is
        // absent; both the child and its active state are polled.
        Assert.True(EngineHost.RunUntil(() => Child(popUp.transform, "Reward") != null && popUp.transform.FindChild("Reward").gameObject.activeSelf));
        Assert.Equal("1000", popUp.transform.FindChild("Reward/List/Item0/Label").GetComponent<UILabel>().text);
        Assert.Equal(51000, servers.GameService.Account.role_info.role_gold);
        // The client marks task 1001 as received, matching the server's gold of 51000.
        Assert.Equal(1, GameRoleData.RoleData.roleTasks.Find(c => c.task_id == 1001).task_reward_receive);

        // a new role takes its first task: the open list shows it taken
        servers = Harness.Login("newbie1", "SelectRole");
        Harness.CreateRole();
        Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "Home" && HomeUIController.mInstance != null));
        // The scene was reloaded, so the panel and its TaskScript are fetched again.
        panel = SceneControl.TaskPanel;
        tasks = panel.GetComponent<TaskScript>();
        panel.SetActive(false);
        Scenes.Tap("HomeUI.Task");
        Transform first = Child(tasks.TaskList, "61001");
        Assert.Equal("接受任务", first.FindChild("Button/Fonts").GetComponent<UILabel>().text);
        panel.SendMessage("TaskButton", first.FindChild("Button").gameObject);
        // Accepting the task renames row 61001 to 81001 in place; first still refers to that same
        // transform, so its label is polled.
        Assert.True(EngineHost.RunUntil(() => first.FindChild("Button/Fonts").GetComponent<UILabel>().text == "前往任务"));
        Assert.Equal("81001", first.name);
        Assert.Contains(servers.GameService.Account.role_tasks, c => c.task_id == 1001);
    }

    [Fact]
    public void DailyTasksPanelShowsTheDaysTasksAndTheLiveness()
    {
        Harness.Home();
        GameObject panel = SceneControl.DailyTasksPanel;
        panel.SetActive(false);
        // A DailyTasksControl is added here to drive the panel before the Teach button opens it.
        DailyTasksControl daily = panel.AddComponent<DailyTasksControl>();
        Scenes.Tap("HomeUI.Teach");
        Transform arena = Child(daily.TaskList, "25001");
        Assert.Equal("挑战竞技场", arena.Find("Name").GetComponent<UILabel>().text);
        // A completed task's count is prefixed with a colour tag; an incomplete one such as
        // 05002's 2 of 5 has none.
        Assert.Equal("[81fb45](3/3)", arena.Find("RewardNum").GetComponent<UILabel>().text);
        Assert.Equal("(2/5)", Child(daily.TaskList, "05002").Find("RewardNum").GetComponent<UILabel>().text);
        // With 25 liveness, the first level sprite shows D013 and the second D012.
        Assert.Equal("25", panel.transform.Find("Down/ActiveNum").GetComponent<UILabel>().text);
        Assert.Equal("D013", panel.transform.Find("Down/Level0").GetComponent<UISprite>().spriteName);
        Assert.Equal("D012", panel.transform.Find("Down/Level1").GetComponent<UISprite>().spriteName);
        panel.SendMessage("Close");
        Assert.False(panel.activeSelf);
    }

    [Fact]
    public void RankingPanelShowsTheServerRankings()
    {
        Harness.Home();
        GameObject panel = SceneControl.Ranking;
        panel.SetActive(false);
        // The panel gets its RankingScript here before the menu opens it.
        panel.AddComponent<RankingScript>();
        Scenes.Tap("HomeUI.Ranking");
        // Ranking0's top slot holds 李逍遥 at 5200, slot 1 holds this role and an empty slot shows
        // "--"; Ranking1 shows levels as "LV30".
        Transform power = panel.transform.Find("Ranking/Ranking0/Ten");
        Assert.Equal("李逍遥", power.Find("0/Label1").GetComponent<UILabel>().text);
        Assert.Equal("5200", power.Find("0/Label2").GetComponent<UILabel>().text);
        Assert.Equal("测试玩家", power.Find("1/Label1").GetComponent<UILabel>().text);
        Assert.Equal("--", power.Find("2/Label1").GetComponent<UILabel>().text);
        Assert.Equal("LV30", panel.transform.Find("Ranking/Ranking1/Ten/0/Label2").GetComponent<UILabel>().text);
        Assert.Equal("--", panel.transform.Find("Ranking/Ranking2/Ten/0/Label1").GetComponent<UILabel>().text);
    }

    [Fact]
    public void SettingsTurnTheMusicOffAndLogOutToLogin()
    {
        Harness.Home();
        GameObject panel = SceneControl.SettingPanel;
        panel.SetActive(false);
        // A SettingController is added before the Set button opens the panel.
        panel.AddComponent<SettingController>();
        Scenes.Tap("HomeUI.Set");
        GameObject music = panel.transform.Find("Panel/Gou2").gameObject;
        Assert.True(music.activeSelf);
        // Turning music off hides the tick, saves 0 under MusicVolume and mutes the scene's
        // AudioSource at once.
        panel.SendMessage("OnMusicChange");
        Assert.False(music.activeSelf);
        Assert.Equal(0f, PlayerPrefs.GetFloat("MusicVolume"));
        Assert.Equal(0f, SceneControl.SceneControlSelf.GetComponent<AudioSource>().volume);

        // The client object is kept so the test can show that logging out replaces it.
        object client = Env.TheU3DClient;
        panel.SendMessage("LogOut");
        // Logging out loads the Login scene; the wait ends when a LoginScript exists.
        Assert.True(EngineHost.RunUntil(() => Object.FindObjectOfType(typeof(LoginScript)) != null));
        Assert.Equal("Login", Application.loadedLevelName);
        Assert.NotSame(client, Env.TheU3DClient);
    }

    [Fact]
    public void GuestBindsAUserNameToTheAccount()
    {
        // no channel sign-in: the Login screen's guest play (TryPlay) makes an account for this device
        Servers.StandIns servers = Harness.StartServers(string.Empty);
        Application.LoadLevel("Login");
        // Login waits for both the last server and the base data before TryPlay can be used.
        Assert.True(EngineHost.RunUntil(() => LoginScript.lastServer != null && GameFileData.baseData != null));
        Scenes.Tap("Login.TryPlay");
        Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "SelectRole"));
        // A guest's saved user name is the device's unique identifier.
        Assert.Equal(SystemInfo.deviceUniqueIdentifier, PlayerPrefs.GetString("username_cy"));
        Harness.CreateRole();
        Assert.True(EngineHost.RunUntil(() => HomeUIController.mInstance != null));
        // A guest role shows the Bind button on Home.
        Assert.True(HomeUIController.mInstance.BtnBind.activeSelf);

        GameObject panel = SceneControl.BindPanel;
        panel.SetActive(false);
        BindController bind = panel.AddComponent<BindController>();
        Scenes.Tap("HomeUI.Bind");
        bind.UserName.text = "player88";
        bind.PassWord.text = "abc123";
        bind.DefinePwd.text = "abc123";
        // With matching password and confirmation, binding closes the panel, shows a success
        // pop-up, saves the new user name and hides the Bind button.
        panel.SendMessage("OnClickDefine");
        Assert.True(EngineHost.RunUntil(() => !panel.activeSelf));
        Assert.StartsWith("绑定成功", PopUpText);
        Assert.Equal("player88", PlayerPrefs.GetString("username_cy"));
        Assert.False(HomeUIController.mInstance.BtnBind.activeSelf);
        Assert.Equal(10003, servers.LoginServer.Users.Find(u => u.UserName == "player88").LoginID);
    }

    [Fact]
    public void NewbieGuideOnANewRolesFirstHomePointsAtItsButtonIsSavedAndEndsInItsStoryDialog()
    {
        Servers.StandIns servers = Harness.Login("newbie1", "SelectRole");
        Harness.CreateRole();
        Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "Home"));
        // the sign-in button of the scene
        GameObject check = GameObject.Find("UI Root (2D)").transform.Find("HomeUICamera/Anchor/Panel/HomeUI/TopRight/MenuTop/Check").gameObject;

        // the guide of the shipped files points at it; its start is saved, its story dialog waits for its end
        Assert.True(EngineHost.RunUntil(() => check.GetComponent<TriggerNewbieGuide>() != null));
        GameObject panel = SceneControl.NewbieGuideCamera.transform.Find("Anchor/NewbieGuidePanel").gameObject;
        // The guide panel is open and the label under the button's first child shows the guide's
        // hint.
        Assert.True(panel.activeSelf);
        Assert.Equal("点这里签到", check.transform.GetChild(0).Find("Label").GetComponent<UILabel>().text);
        // The client records guide 1 as unfinished as soon as it starts.
        Assert.True(EngineHost.RunUntil(() => GameRoleData.RoleData.roleGuide.Exists(c => c.guide_id == 1 && c.guide_type == (int)GuideType.GuideUnfinished)));
        GameObject dialogPanel = SceneControl.DialogGuide;
        UILabel sentence = dialogPanel.transform.Find("Label").GetComponent<UILabel>();
        // Thirty frames pass to show that the story dialog does not speak, and the server holds no
        // Dialog record, before the guided button is tapped.
        EngineHost.RunFrames(30);
        Assert.NotEqual("欢迎来到江湖", sentence.text);
        Assert.DoesNotContain(servers.GameService.Account.role_guides, c => c.guide_type == (int)GuideType.Dialog);

        // Tapping Check closes the guide, saves it on the server as Guide type and starts the
        // dialog.
        Scenes.Tap("Check");
        Assert.True(EngineHost.RunUntil(() => !panel.activeSelf));
        Assert.True(EngineHost.RunUntil(() => sentence.text == "欢迎来到江湖"));
        Assert.Contains(servers.GameService.Account.role_guides, c => c.guide_id == 1 && c.guide_type == (int)GuideType.Guide);
        // Clicking the dialog closes it and saves a Dialog record for guide 1.
        dialogPanel.SendMessage("OnClick");
        Assert.True(EngineHost.RunUntil(() => !dialogPanel.activeSelf));
        Assert.Contains(servers.GameService.Account.role_guides, c => c.guide_id == 1 && c.guide_type == (int)GuideType.Dialog);

        // Home again: the finished guide and its dialog stay closed
        Application.LoadLevel("Home");
        Assert.True(EngineHost.RunUntil(() => SceneControl.NewbieGuideCamera != null && SceneControl.NewbieGuideCamera.activeInHierarchy));
        EngineHost.RunFrames(30);
        Assert.False(SceneControl.NewbieGuideCamera.transform.Find("Anchor/NewbieGuidePanel").gameObject.activeSelf);
        // The reload adds no record: the Guide and Dialog entries are the only two.
        Assert.Equal(2, servers.GameService.Account.role_guides.Length);
    }

    // Panels with no controller in src (team copy, antique, recharge and VIP, online reward, lucky cat, fashion,
    // pets): the menu opens the panel.
    [Theory]
    [InlineData("Fashion", "ShiZhuang")]
    [InlineData("Pet", "PetPanel")]
    [InlineData("Antique", "AntiqueShopPanel")]
    [InlineData("Recharge", "ChongZhi")]
    [InlineData("OnVIPBtn", "VIPPanel")]
    [InlineData("Reward", "OnLine")]
    [InlineData("LuckyCat", "LuckyCatPanel")]
    [InlineData("MultipleCopy", "MultipleCopy")]
    public void MenuOpensAPanelThatHasNoControllerInSrc(string menu, string panelName)
    {
        Harness.Home();
        // The panel is read by reflection from the SceneControl static property named by
        // panelName; a name with no such property makes GetProperty return null and the test
        // fails.
        GameObject panel = (GameObject)typeof(SceneControl).GetProperty(panelName).GetValue(null);
        panel.SetActive(false);
        Scenes.Tap("HomeUI." + menu);
        Assert.True(panel.activeSelf);
    }

    // At the row's first meal hour HomeUI asks (208) and the panel shows that the meal is served.
    [Fact]
    public void DinnerPanelShowsTheMealTimeTheServerAnswers()
    {
        Servers.StandIns standIns = Harness.Home();
        // from the hour the client checks (a minute ago) to two hours on
        System.TimeSpan start = System.TimeSpan.FromHours(System.DateTime.Now.AddSeconds(-60).Hour);
        string mealTimes = start.ToString(@"hh\:mm") + "-" + (start + System.TimeSpan.FromHours(2)) + "/18:00-20:00";
        standIns.GameService.BaseDataRow(35010).base_value = mealTimes;
        GameFileData.BaseData.baseDatas.First(c => c.base_id == 35010).base_value = mealTimes;
        GameObject panel = SceneControl.DinnerPanel;
        panel.SetActive(false);
        // SetDinner makes HomeUI check the meal times again; the icon is hidden first so its
        // reappearance shows the answer arrived.
        HomeUIController.mInstance.SendMessage("SetDinner");
        GameObject icon = SceneControl.HomeUICamera.transform.Find("Anchor/Panel/HomeUI/TopRight/MenuTop/Dinner/Sprite").gameObject;
        icon.SetActive(false);
        Assert.True(EngineHost.RunUntil(() => icon.activeSelf));

        Scenes.Tap("HomeUI.Dinner");
        Assert.True(panel.activeSelf);
        // The panel text shows that the meal is served and stamina can be claimed.
        Assert.Equal("用餐时间到了，可领取体力", panel.transform.Find("Label").GetComponent<UILabel>().text);
    }
}
