/*
 * Drives the client's fight entry points (world map dungeons and sweeps, arena, PK hall, dojo,
 * trial, tower, wanted, big battle, camp and group war) and checks both the screens and the server
 * store behind Servers.StandIns. Each test starts with Harness.Home(), seeds the store through
 * GameService.Account, Account2 or Players where it needs to, and then opens a panel. Helpers such
 * as WorldMap, ArenaPanel and Tower take that panel from SceneControl, switch it off and add the
 * controller under test before it is tapped open. AssertBattle checks the hand-off to the Battle
 * scene and works out the winner again from the rounds, and WinAndBackToDungeon and DungeonScene
 * carry a dungeon run across scene loads. Statics that outlive a test are reset in Dispose or at
 * the start of a helper or test.
 */
using System.Collections.Generic;
using System.Linq;
using Client;
using GameServer.Model;
using GameServer.Service;
using GameServer.ShareModel;
using UnityEngine;
using Xunit;

public class FightJobTests : System.IDisposable
{
    // Tests that stop at the hand-off leave the fight unplayed: reset as the battle's end would.
    public void Dispose()
    {
        // xUnit disposes the class instance after each test, but these fields are static and
        // outlive it, so without this reset the next test would start with the previous test's
        // bonus and close-button flag.
        BattleControl.battleBonus = null;
        BattleControl.showBtnClose = true;
    }

    // The hand-off to the battle scene and who won as the rounds played: the side they leave standing.
    private static bool AssertBattle(string backScene)
    {
        // Waits up to RunUntil's default 3000 frames for the Battle scene; Single then requires
        // exactly one fight in the static ListPkData.
        Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "Battle"));
        PkData fight = BattleControl.ListPkData.Single();
        Assert.Equal(backScene, BattleControl.backSceneName);
        // Seats are keyed team * 100 + seat: team 1 seat 3 gives 103 and team 0 seat 3 gives 3, so
        // seat numbers must stay below 100, and a repeated team and seat makes ToDictionary throw.
        Dictionary<int, int> hp = fight.listSeatData.ToDictionary(c => c.fightTeam * 100 + c.fightSeat, c => c.startHp);
        foreach (ReactionData reaction in fight.listActionData.SelectMany(c => c.listReaction))
        {
            // Reactions are applied in play order, so each seat ends with the hp of its last
            // reaction; a seat that is never hit keeps its startHp.
            hp[reaction.reaTeam * 100 + reaction.reaSeat] = reaction.hp;
        }
        // Keys from 100 up are the enemy side, so the role won only if their hp sums to 0: enemies
        // left at {0, 0} count as a win, {0, 40} do not.
        bool won = hp.Where(c => c.Key >= 100).Sum(c => c.Value) == 0;
        // A finished fight must have wiped out one side; if both sides still have hp, the
        // assertion fails.
        Assert.True(won || hp.Where(c => c.Key < 100).Sum(c => c.Value) == 0);
        // nWinID must name the role exactly when the replayed hp says it won, so the server's
        // verdict agrees with its own rounds.
        Assert.Equal(won, fight.nWinID == GameRoleData.RoleData.roleInfo.login_id);
        return won;
    }

    // The world map panel as the scene holds it: city 1 on the map, and city 1 (its prefab, loaded) with the buildings of copies 1 and 2.
    private static CitysControl WorldMap(out CopyControl copy)
    {
        GameObject panel = SceneControl.CopyPanel;
        // The panel is off before its controller is added, and the city and both sweep panels are
        // switched off below, so the tests can see each of them being opened by the screens.
        panel.SetActive(false);
        panel.transform.Find("WorldMap/Citys/1");
        copy = panel.AddComponent<CopyControl>();
        // The city control comes with CopyControl, read right after AddComponent, and is set up in
        // place rather than created.
        CitysControl city = copy.city;
        city.name = "Citys";
        city.audios = new AudioClip[] { new AudioClip() };
        // EnterDungeon and the tests click these Build children by building number, so only
        // buildings 1 and 2 can be entered.
        city.transform.Find("1/Building/1/Build").gameObject.AddComponent<UISprite>();
        city.transform.Find("1/Building/2/Build").gameObject.AddComponent<UISprite>();
        city.transform.Find("1/Sprite/0").gameObject.AddComponent<UISprite>();
        foreach (string player in new string[] { "Player1", "Player2", "Player3" })
        {
            city.transform.Find("Effect/" + player).gameObject.AddComponent<UITexture>();
        }
        city.gameObject.SetActive(false);
        city.saoDang.gameObject.SetActive(false);
        city.saoDangJiangLi.gameObject.SetActive(false);
        return city;
    }

    [Fact]
    public void WorldMapEntersTheCityAndItsDungeon()
    {
        Harness.Home();
        CopyControl copy;
        CitysControl city = WorldMap(out copy);
        Scenes.Tap("HomeUI.World");
        // One frame after the tap is run before the city's name label is read.
        EngineHost.RunFrame();
        Assert.Equal("新手村", copy.transform.Find("WorldMap/Citys/1/Name").GetComponent<UILabel>().text);

        // EnterCity takes the city's map node as its argument; one frame later the city view is
        // active.
        copy.SendMessage("EnterCity", copy.transform.Find("WorldMap/Citys/1").gameObject);
        EngineHost.RunFrame();
        Assert.True(city.gameObject.activeSelf);
        Assert.Equal("村口", city.transform.Find("1/Building/1/Name").GetComponent<UILabel>().text);

        // Building 1 leads to the Copy scene for copy 1, and the role's only stage log is at sort
        // 0.
        city.SendMessage("OnBuildClick", city.transform.Find("1/Building/1/Build").gameObject);
        Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "Copy"));
        Assert.Equal(1, CopyGridControl.baseCopy.copy_id);
        Assert.Equal(0, GameRoleData.RoleData.roleSortLogs.Single().sort_id);
    }

    // Copy 1 passed, swept sweepCount times: the store's pass record, pushed as the server does.
    private static void PassCopy1(Servers.StandIns standIns, int sweepCount)
    {
        // The store's copy logs are replaced by this one record, and the same object is pushed to
        // the client, so tests wait for roleCopyLogs to reach 1 before relying on it; sweep_count
        // is later read back through the store array.
        Role_Copy_Log log = new Role_Copy_Log();
        log.login_id = standIns.GameService.LoginID;
        log.group_id = 1;
        log.copy_id = 1;
        log.sweep_count = sweepCount;
        standIns.GameService.Account.role_copy_logs = new Role_Copy_Log[] { log };
        standIns.GameService.Push("ServerSendRoleCopyLog", log);
    }

    [Fact]
    public void SweepIsFreeUpToTheVipCountThenCostsIngots()
    {
        Servers.StandIns standIns = Harness.Home();
        // Copy 1 is passed with two sweeps already used.
        PassCopy1(standIns, 2);
        CopyControl copy;
        CitysControl city = WorldMap(out copy);
        Scenes.Tap("HomeUI.World");
        copy.SendMessage("EnterCity", copy.transform.Find("WorldMap/Citys/1").gameObject);
        Assert.True(EngineHost.RunUntil(() => GameRoleData.RoleData.roleCopyLogs.Count == 1));
        // Ingots are read once the pass record has arrived and before any sweep; both checks below
        // compare against this value.
        int ingots = standIns.GameService.Account.role_info.role_gold_ingot;

        city.SendMessage("OnBuildClick", city.transform.Find("1/Building/1/Build").gameObject);
        // Num2 reads 1 at sweep_count 2 and 0 after one more sweep, so one free sweep is left
        // here.
        Assert.Equal("1", city.saoDang.transform.Find("Others/Num2").GetComponent<UILabel>().text);
        // A GameObject named Btn1 selects the sweep button; the reward panel opening with ingots
        // unchanged shows that the free sweep went through.
        city.saoDang.SendMessage("OnBtnClick", new GameObject("Btn1"));
        Assert.True(EngineHost.RunUntil(() => city.saoDangJiangLi.gameObject.activeSelf));
        Assert.Equal(ingots, standIns.GameService.Account.role_info.role_gold_ingot);

        city.SendMessage("OnBuildClick", city.transform.Find("1/Building/1/Build").gameObject);
        Assert.Equal("0", city.saoDang.transform.Find("Others/Num2").GetComponent<UILabel>().text);
        city.saoDang.SendMessage("OnBtnClick", new GameObject("Btn1"));
        PopUpController popUp = SceneControl.PopUpPanel.GetComponent<PopUpController>();
        // With no free sweep left, the same button asks for 5 ingots, and after OK the store drops
        // by exactly 5.
        Assert.Equal("次数不足，是否花费5元宝扫荡", popUp.PopUpBoxes.GetComponentInChildren<UILabel>().text);
        popUp.SendMessage("OnClickOK");
        Assert.True(EngineHost.RunUntil(() => standIns.GameService.Account.role_info.role_gold_ingot == ingots - 5));
        // Each sweep adds one to the pass record: 2 at the start, 3 after the free sweep, 4 after
        // the paid one.
        Assert.Equal(4, standIns.GameService.Account.role_copy_logs[0].sweep_count);
    }

    // The dungeon scene as Player holds it, its first frame run.
    private static CopyGridControl DungeonScene()
    {
        // The grid is looked up again after each load of the Copy scene, because a load builds a
        // new grid; callers replace any grid they held with this one.
        CopyGridControl grid = (CopyGridControl)Object.FindObjectOfType(typeof(CopyGridControl));
        EngineHost.RunFrame();
        return grid;
    }

    // A copy of city 1 entered from the world map by its building, at the stage the role stands on.
    private static CopyGridControl EnterDungeon(string building = "1")
    {
        CopyControl copy;
        CitysControl city = WorldMap(out copy);
        Scenes.Tap("HomeUI.World");
        copy.SendMessage("EnterCity", copy.transform.Find("WorldMap/Citys/1").gameObject);
        // A frame runs between entering the city and clicking a building, as in
        // WorldMapEntersTheCityAndItsDungeon, where the city is active only after one.
        EngineHost.RunFrame();
        city.SendMessage("OnBuildClick", city.transform.Find("1/Building/" + building + "/Build").gameObject);
        Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "Copy"));
        return DungeonScene();
    }

    // The fight won as its rounds decided, shown on the result panel, and back to the dungeon.
    private static CopyGridControl WinAndBackToDungeon(Servers.StandIns standIns)
    {
        BattleControl battle = Harness.PlayBattle();
        // The last action's single reaction leaves its target at 0 hp; then the role must be the
        // recorded winner and the result panel must show a win.
        Assert.Equal(0, BattleControl.ListPkData[0].listActionData.Last().listReaction.Single().hp);
        Assert.Equal(standIns.GameService.LoginID, BattleControl.ListPkData[0].nWinID);
        Assert.True(Harness.ShowsWin(battle));
        // OnClickBack from a dungeon fight returns to the Copy scene, where a fresh grid is
        // fetched.
        battle.SendMessage("OnClickBack");
        Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "Copy"));
        return DungeonScene();
    }

    [Fact]
    public void DungeonFromTheWorldMapWalksToTheNextStageAndFightsItsMonster()
    {
        Servers.StandIns standIns = Harness.Home();
        CopyGridControl grid = EnterDungeon();
        // Stage 1 is the next stage and is shown, while no stage 2 exists yet; it appears only
        // after this stage is won.
        Transform stage = grid.gridItem.parent.Find("1");
        Assert.True(stage.gameObject.activeSelf);
        Assert.DoesNotContain(grid.gridItem.parent.Cast<Transform>(), c => c.name == "2");

        EngineHost.Click(stage.gameObject);
        AssertBattle("Copy");
        // The player marker has moved onto the clicked stage before the fight starts.
        Assert.Equal(stage.localPosition, grid.player.localPosition);
        Assert.Equal("山贼", BattleControl.ListPkData[0].listSeatData.Last().name);
        // Sort 0 comes from the start and sort 1 from the stage just entered, on both the client
        // and the store, and the new store log is marked as the current position.
        Assert.Equal(new int[] { 0, 1 }, GameRoleData.RoleData.roleSortLogs.Select(c => c.sort_id));
        Assert.Equal(new int[] { 0, 1 }, standIns.GameService.Account2.CopySortLogs.Select(c => c.sort_id));
        Assert.Equal(1, standIns.GameService.Account2.CopySortLogs[1].sort_is_cur_pos);

        grid = WinAndBackToDungeon(standIns);
        Assert.Equal(new Vector3(120, 0, 0), grid.player.localPosition);
        // After the win, stage 2 is shown.
        Assert.Contains(grid.gridItem.parent.Cast<Transform>(), c => c.name == "2" && c.gameObject.activeSelf);
        // There is no copy log yet: winning one stage does not pass the dungeon.
        Assert.Empty(standIns.GameService.Account.role_copy_logs);
    }

    [Fact]
    public void LastStagePassesTheDungeonAndItsFourthRewardCardIsForVipPlayersOnly()
    {
        Servers.StandIns standIns = Harness.Home();
        // Store logs for sorts 0 to 2 put the role on stage 2, so stage 3 is the stage clicked
        // below.
        for (int sort = 0; sort <= 2; sort++)
        {
            Role_Copy_Sort_Log log = new Role_Copy_Sort_Log();
            log.login_id = standIns.GameService.LoginID;
            log.group_id = 1;
            log.copy_id = 1;
            log.sort_id = sort;
            standIns.GameService.Account2.CopySortLogs.Add(log);
        }
        // Gold is read before the dungeon so that the last stage's drop can be checked as a
        // difference.
        long gold = standIns.GameService.Account.role_info.role_gold;
        CopyGridControl grid = EnterDungeon();
        EngineHost.Click(grid.gridItem.parent.Find("3").gameObject);
        grid = WinAndBackToDungeon(standIns);
        Assert.True(EngineHost.RunUntil(() => grid.boxPanel.activeSelf));
        // Winning this stage adds copy 1's pass record to both the store and the client.
        Assert.Equal(1, standIns.GameService.Account.role_copy_logs.Single().copy_id);
        Assert.Equal(1, GameRoleData.RoleData.roleCopyLogs.Single().group_id);
        // the last stage's drop (100 gold and 2 精铁) and the first card (2 精铁)
        Assert.Equal(gold + 100, standIns.GameService.Account.role_info.role_gold);

        CopyBoxControl box = grid.boxPanel.GetComponent<CopyBoxControl>();
        // gos[4] is refused with the VIP message and its Name label stays empty, so no reward was
        // revealed for it.
        EngineHost.Click(box.gos[4]);
        Assert.Equal("VIP玩家才能领取", Harness.Message());
        Assert.Equal(string.Empty, box.gos[4].transform.Find("Name").GetComponent<UILabel>().text);
        EngineHost.Click(box.gos[0]);
        Assert.Equal("精铁 X2", box.gos[0].transform.Find("Name").GetComponent<UILabel>().text);
        // Taking a card ends the visit: the client goes back to the Home scene.
        Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "Home"));
    }

    // Chooses an answer of the quiz, as tapped, and confirms it.
    private static void Answer(CopyQuestionControl question, string answer)
    {
        // Single finds the one check whose Label reads the answer and throws if none or several
        // match; the confirm button must be enabled after the choice, and clicking it closes the
        // quiz.
        EngineHost.Click(question.checks.Single(c => c.transform.Find("Label").GetComponent<UILabel>().text == answer).gameObject);
        Assert.True(question.btn.isEnabled);
        EngineHost.Click(question.btn.gameObject);
        Assert.False(question.gameObject.activeSelf);
    }

    [Fact]
    public void DungeonQuizPaysTheRightAnswerAndItsChallengeFightsThePlayerItNames()
    {
        Servers.StandIns standIns = Harness.Home();
        // copy 1 passed opens copy 2: its quiz, its challenge, its boss
        PassCopy1(standIns, 0);
        // The wait for the pass record comes before the gold base is read and copy 2 is entered.
        Assert.True(EngineHost.RunUntil(() => GameRoleData.RoleData.roleCopyLogs.Count == 1));
        long gold = standIns.GameService.Account.role_info.role_gold;
        CopyGridControl grid = EnterDungeon("2");
        CopyQuestionControl question = grid.questionPanel.GetComponent<CopyQuestionControl>();

        EngineHost.Click(grid.gridItem.parent.Find("1").gameObject);
        Assert.True(EngineHost.RunUntil(() => grid.questionPanel.activeSelf));
        Assert.Equal("三国中谁的武艺最高?", question.question.text);
        Answer(question, "吕布");
        // A right answer pays 100 gold into the store.
        Assert.True(EngineHost.RunUntil(() => standIns.GameService.Account.role_info.role_gold == gold + 100));
        // asked again, a wrong answer pays nothing
        standIns.GameService.Push("ReceiveCopyPassReward", 1);
        Assert.True(EngineHost.RunUntil(() => grid.questionPanel.activeSelf));
        Answer(question, "关羽");
        // Ten frames give any payment time to arrive before the check that gold is still only 100
        // up.
        EngineHost.RunFrames(10);
        Assert.Equal(gold + 100, standIns.GameService.Account.role_info.role_gold);

        // the challenge names the next player in turn, with its PK counts, profession-sex and hero; taken up, they fight
        CopyChallengeControl challenge = grid.challengePanel.GetComponent<CopyChallengeControl>();
        EngineHost.Click(grid.gridItem.parent.Find("2").gameObject);
        Assert.True(EngineHost.RunUntil(() => grid.challengePanel.activeSelf));
        Assert.Equal("李逍遥", challenge.nameLable.text);
        // The challenger's sprite is 13003-1, and only the first hero slot shows its Profession
        // mark.
        Assert.Equal("13003-1", challenge.player.spriteName);
        Assert.True(challenge.babys[0].Find("Profession").gameObject.activeSelf);
        Assert.False(challenge.babys[1].Find("Profession").gameObject.activeSelf);
        // The challenger's name and message are kept so the same challenge can be pushed again
        // after the fight.
        string name = challenge.playerName;
        int[] msg = challenge.otherMsg;
        EngineHost.Click(challenge.transform.Find("BtnPK").gameObject);
        AssertBattle("Copy");
        Assert.Equal(20001, BattleControl.ListPkData[0].listSeatData.First(c => c.fightTeam == 1).playerId);
        Harness.PlayBattle().SendMessage("OnClickBack");
        Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "Copy"));
        // The Copy scene was loaded again after the fight, so the grid is fetched again before the
        // challenge is repeated.
        grid = DungeonScene();
        // declined, the walk goes on with no fight
        standIns.GameService.Push("ReceiveChallengeMsgInCopy", name, msg);
        Assert.True(EngineHost.RunUntil(() => grid.challengePanel.activeSelf));
        // Closing declines the challenge: the panel hides at once and grid.isInvoking is false.
        EngineHost.Click(grid.challengePanel.transform.Find("BtnClose").gameObject);
        Assert.False(grid.challengePanel.activeSelf);
        Assert.False(grid.isInvoking);
        // Ten frames later the scene is still Copy, so a declined challenge loads no battle.
        EngineHost.RunFrames(10);
        Assert.Equal("Copy", Application.loadedLevelName);
    }

    // The activities panel: its four tab check boxes send ClickBtn to it.
    internal static HuoDongHandler ActivitiesHub()
    {
        GameObject panel = SceneControl.HuoDong;
        panel.SetActive(false);
        HuoDongHandler hub = panel.AddComponent<HuoDongHandler>();
        // CheckBox0 to CheckBox3 each get a UIButtonMessage aimed at the panel; BattleTests calls
        // this helper too, so a change here reaches both classes.
        for (int i = 0; i < 4; i++)
        {
            UIButtonMessage message = panel.transform.Find("Btns/CheckBox" + i).gameObject.AddComponent<UIButtonMessage>();
            message.target = panel;
            message.functionName = "ClickBtn";
        }
        return hub;
    }

    [Fact]
    public void ActivitiesHubOpensOnWuDojoAndSwitchesTabs()
    {
        Harness.Home();
        HuoDongHandler hub = ActivitiesHub();
        // WuDojo is switched off first, so its being active after the tap shows that the hub
        // opened on it.
        SceneControl.WuDojo.SetActive(false);
        Scenes.Tap("HomeUI.Activities");
        // The wait on roleBujinkan makes sure the dojo's data has arrived before its panel is
        // checked.
        Assert.True(EngineHost.RunUntil(() => GameRoleData.RoleData.roleBujinkan != null));
        Assert.True(SceneControl.WuDojo.activeSelf);

        // CheckBox3 opens the trial panel and CheckBox1 opens the arena panel.
        Scenes.Tap("CheckBox3");
        Assert.True(SceneControl.TrialPanel.activeSelf);
        Scenes.Tap("CheckBox1");
        Assert.True(SceneControl.ArenaPanel.activeSelf);
        Assert.Equal("竞技场", hub.transform.Find("UI/Label0").GetComponent<UILabel>().text);
        // A GameObject named Close makes ClickBtn close the hub, and the title label goes back
        // from the arena's name to the hub's own.
        hub.SendMessage("ClickBtn", new GameObject("Close"));
        Assert.False(hub.gameObject.activeSelf);
        Assert.Equal("活动", hub.transform.Find("UI/Label0").GetComponent<UILabel>().text);
    }

    // The arena panel with its three fighter cards.
    internal static ArenaController ArenaPanel()
    {
        GameObject panel = SceneControl.ArenaPanel;
        panel.SetActive(false);
        ArenaController arena = panel.AddComponent<ArenaController>();
        // Three slots, Fighter0 to Fighter2, each get a FighterObject; a slot with no opponent is
        // left inactive.
        arena.ArenaFighters = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            arena.ArenaFighters[i] = panel.transform.Find("Fighters/Fighter" + i).gameObject;
            arena.ArenaFighters[i].AddComponent<FighterObject>();
        }
        return arena;
    }

    [Fact]
    public void ArenaShowsTheFightersAboveAndAChallengeGoesToBattle()
    {
        Servers.StandIns standIns = Harness.Home();
        ArenaController arena = ArenaPanel();
        Scenes.Tap("HomeUI.Ladder");
        FighterObject first = arena.ArenaFighters[0].GetComponent<FighterObject>();
        Assert.True(EngineHost.RunUntil(() => first.FighterName.text == "李逍遥"));
        // The role's rank reads 5 and FightCount reads 10; only two opponents fill cards, so the
        // third card is hidden.
        Assert.Equal("5", arena.PlayerRank.text);
        Assert.Equal("10", arena.FightCount.text);
        Assert.Equal("赵灵儿", arena.ArenaFighters[1].GetComponent<FighterObject>().FighterName.text);
        Assert.False(arena.ArenaFighters[2].activeSelf);

        EngineHost.Click(first.gameObject);
        bool won = AssertBattle("Home");
        // A win moves the store's arena rank from 5 to 3, and a loss leaves it at 5.
        Assert.Equal(won ? 3 : 5, standIns.GameService.Account.role_info_other.role_arena_rank);
        // Whatever the result, 4 free challenges remain in the store.
        Assert.Equal(4, standIns.GameService.Account.role_info_other.role_arena_free_count);
    }

    [Fact]
    public void ArenaCooldownBlocksAChallengeUntilPaidToClear()
    {
        Servers.StandIns standIns = Harness.Home();
        // The cooling time is 10 minutes ahead, so the countdown reads just under ten minutes; the
        // wait accepts any text starting with 09: and also needs a loaded first fighter for the
        // click below to reach.
        standIns.GameService.Account.role_info_other.role_arena_cooling_time = System.DateTime.Now.AddMinutes(10);
        int ingots = standIns.GameService.Account.role_info.role_gold_ingot;
        ArenaController arena = ArenaPanel();
        Scenes.Tap("HomeUI.Ladder");
        Assert.True(EngineHost.RunUntil(() => arena.CDTime.text.StartsWith("09:") && arena.ArenaFighters[0].GetComponent<FighterObject>().FighterInfo != null));
        EngineHost.Click(arena.ArenaFighters[0]);
        Assert.Equal("正在冷却时间中...", Harness.Message());

        // A GameObject named BtnClearCD selects the clear-cooldown button; the pop-up prices it at
        // 10 ingots, which are taken after OK, and the countdown drops to 00:00.
        arena.SendMessage("OnClickButton", new GameObject("BtnClearCD"));
        PopUpController popUp = SceneControl.PopUpPanel.GetComponent<PopUpController>();
        Assert.Equal("清除CD需要10元宝,是否确定?", popUp.PopUpBoxes.GetComponentInChildren<UILabel>().text);
        popUp.SendMessage("OnClickOK");
        Assert.True(EngineHost.RunUntil(() => arena.CDTime.text == "00:00"));
        Assert.Equal(ingots - 10, standIns.GameService.Account.role_info.role_gold_ingot);
        EngineHost.Click(arena.ArenaFighters[0]);
        // With the cooldown cleared, the same click queues one fight.
        Assert.True(EngineHost.RunUntil(() => BattleControl.ListPkData.Count == 1));
    }

    // The PK-hall scene (its name from the scripts' checks): the root, the window camera's matching and revenge scripts.
    private static MatchingController PkHall(Servers.StandIns standIns)
    {
        foreach (RoleData role in standIns.GameService.Players.Concat(new RoleData[] { standIns.GameService.Account }))
        {
            // Every store player and the account get role_title 1 before the hall loads.
            role.role_info.role_title = 1;
        }
        // RegisterScene adds the name once and replaces its loader, so each test that calls PkHall
        // builds the scene anew from this lambda when LoadLevel runs.
        EngineHost.RegisterScene("PKHall", () =>
        {
            GameObject root = new GameObject("PKHall");
            root.AddComponent<PKHallRoot>();
            root.AddComponent<PKHallController>();
            root.transform.Find("HomeUICamera/Anchor/PalyerInfo"); // found by name
            // Both window panels start off, so the tests can wait for MatchingPanel to become
            // active.
            root.transform.Find("WindowCamera/Anchor/MatchingPanel").gameObject.SetActive(false);
            root.transform.Find("WindowCamera/Anchor/RevengePanel").gameObject.SetActive(false);
            root.transform.Find("WindowCamera").gameObject.AddComponent<MatchingController>();
            root.transform.Find("WindowCamera").gameObject.AddComponent<RevengeController>();
        });
        Application.LoadLevel("PKHall");
        MatchingController matching = (MatchingController)Object.FindObjectOfType(typeof(MatchingController));
        // The hall's player dictionary must reach 4 entries before the tests act on it.
        Assert.True(EngineHost.RunUntil(() => matching.transform.root.GetComponent<PKHallController>().HallPlayersDictionary.Count == 4));
        return matching;
    }

    [Fact]
    public void PkHallMatchesAPlayerAndTheChallengeGoesToBattle()
    {
        Servers.StandIns standIns = Harness.Home();
        MatchingController matching = PkHall(standIns);
        matching.SendMessage("OnClickMatching");
        Assert.True(EngineHost.RunUntil(() => SceneControl.SceneControlSelf.GetComponent<PKHallRoot>().MatchingPanel.activeSelf));
        Assert.Equal("李逍遥", matching.Interface.Find("Information/Name").GetComponent<UILabel>().text);
        Assert.Equal("10", matching.Interface.Find("Time").GetComponent<UILabel>().text);

        // another opponent, for the 5 ingots the pop-up names
        matching.SendMessage("OnClickChangeButton");
        PopUpController popUp = SceneControl.PopUpPanel.GetComponent<PopUpController>();
        Assert.Equal("确定花费5元宝?", popUp.PopUpBoxes.GetComponentInChildren<UILabel>().text);
        popUp.SendMessage("OnClickOK");
        Assert.True(EngineHost.RunUntil(() => matching.Interface.Find("Information/Name").GetComponent<UILabel>().text == "赵灵儿"));
        // Holding 995 ingots after one 5-ingot change means the account had 1000 before it.
        Assert.Equal(995, standIns.GameService.Account.role_info.role_gold_ingot);

        matching.SendMessage("OnClickInheritButton");
        AssertBattle("PKHall");
        // One challenge taken leaves 9 PK counts in the store.
        Assert.Equal(9, standIns.GameService.Account.role_info_other.role_pk_last_count);
    }

    [Fact]
    public void PkCountsCanBeBoughtUpToTheVipCap()
    {
        Servers.StandIns standIns = Harness.Home();
        MatchingController matching = PkHall(standIns);
        matching.SendMessage("OnClickMatching");
        Assert.True(EngineHost.RunUntil(() => SceneControl.SceneControlSelf.GetComponent<PKHallRoot>().MatchingPanel.activeSelf));
        PopUpController popUp = SceneControl.PopUpPanel.GetComponent<PopUpController>();
        // Purchase i costs i * 10 ingots, so the five cost 10 to 50 and 150 in all; the wait's
        // lambda reads i within the same iteration, so it checks the count just bought.
        for (int i = 1; i <= 5; i++)
        {
            matching.SendMessage("OnClickBuyButton");
            Assert.StartsWith("确定花费" + i * 10, popUp.PopUpBoxes.GetComponentInChildren<UILabel>().text);
            popUp.SendMessage("OnClickOK");
            Assert.True(EngineHost.RunUntil(() => GameRoleData.RoleData.roleInfoOther.role_pk_buycount == i));
        }
        // Five purchases leave 15 PK counts in the store.
        Assert.Equal(15, standIns.GameService.Account.role_info_other.role_pk_last_count);
        matching.SendMessage("OnClickBuyButton");
        // A sixth purchase is refused; the message's two lines are joined with Environment.NewLine
        // and show 5 of 5 used.
        Assert.Equal("今日购买次数已用完" + System.Environment.NewLine + "(5/5)", popUp.PopUpBoxes.GetComponentInChildren<UILabel>().text);

        // the PK rank lists the store's players by win rate: 林月如 12/14, the role 3/4, 李逍遥 10/14, 赵灵儿 6/12
        SceneControl.PKRank.SetActive(false);
        // RankPrefab gets a RankObject before the list is built, so each row can be read through
        // GetComponent<RankObject>.
        PkRankController rank = SceneControl.PKRank.AddComponent<PkRankController>();
        rank.RankPrefab.AddComponent<RankObject>();
        matching.transform.root.SendMessage("PKRank");
        // The top place goes to rank.First, so RankList holds the other three, named No.01 to
        // No.03.
        Assert.True(EngineHost.RunUntil(() => rank.RankList.childCount == 3));
        Assert.Equal("林月如", rank.First.Name.text);
        RankObject second = rank.RankList.Find("No.01").GetComponent<RankObject>();
        Assert.Equal("[fecb85]测试玩家", second.Name.text);
        // The role's 3 wins in 4 games give 75%; rows No.01 and No.02 carry the [fecb85] colour
        // tag and No.03 carries [ffffff].
        Assert.Equal("[fecb85]75%", second.WinRate.text);
        Assert.Equal("[fecb85]李逍遥", rank.RankList.Find("No.02").GetComponent<RankObject>().Name.text);
        Assert.Equal("[ffffff]赵灵儿", rank.RankList.Find("No.03").GetComponent<RankObject>().Name.text);
    }

    [Fact]
    public void WuDojoShowsTheBossAndAFightGoesToBattle()
    {
        Servers.StandIns standIns = Harness.Home();
        GameObject panel = SceneControl.WuDojo;
        panel.SetActive(false);
        WuDojoController dojo = panel.AddComponent<WuDojoController>();
        // Three drag positions, 0, -900 and -1800 on x, go with the three Boss children found
        // below.
        dojo.draggablePanel.pos = new List<Vector3> { Vector3.zero, new Vector3(-900, 0, 0), new Vector3(-1800, 0, 0) };
        for (int i = 0; i < 3; i++)
        {
            dojo.draggablePanel.Target.Find("Boss" + i).gameObject.AddComponent<BossObject>();
        }
        Scenes.Tap("HomeUI.BudoField");
        Assert.True(EngineHost.RunUntil(() => panel.activeSelf));
        BossObject boss = dojo.draggablePanel.Target.Find("Boss0").GetComponent<BossObject>();
        Assert.Equal("山贼", boss.BossName.text);
        Assert.Equal(BossState.normal, boss.State);
        // Boss0 is shown in the normal state while Boss1 stays hidden.
        Assert.False(dojo.draggablePanel.Target.Find("Boss1").gameObject.activeSelf);

        EngineHost.Click(boss.gameObject);
        PopUpController popUp = SceneControl.PopUpPanel.GetComponent<PopUpController>();
        Assert.Equal("挑战该Boss需要5点体力,是否确定?", popUp.PopUpBoxes.GetComponentInChildren<UILabel>().text);
        popUp.SendMessage("OnClickOK");
        AssertBattle("Home");
        Assert.Equal(1, standIns.GameService.Account2.Bujinkan.Single().isFight);
        // The fight's cost comes off role_boby_force, which reads 55 in both the store and the
        // client.
        Assert.Equal(55, standIns.GameService.Account.role_info.role_boby_force);
        Assert.Equal(55, GameRoleData.RoleData.roleInfo.role_boby_force);
    }

    [Fact]
    public void TrialShowsItsCountsAndAFightGoesToBattle()
    {
        Servers.StandIns standIns = Harness.Home();
        ActivitiesHub();
        GameObject panel = SceneControl.TrialPanel;
        panel.SetActive(false);
        TrialController trial = panel.AddComponent<TrialController>();
        // One trial and one difficulty are set up, the only ones the test touches.
        trial.Trials = new Transform[] { panel.transform.Find("Trials/0") };
        trial.Diffcults = new Transform[] { trial.SelectDiffcult.Find("Diffcult0") };
        trial.SelectDiffcult.gameObject.SetActive(false);
        Scenes.Tap("HomeUI.Activities");
        Scenes.Tap("CheckBox3");
        Assert.True(EngineHost.RunUntil(() => trial.Trials[0].Find("Num").GetComponent<UILabel>().text == "剩余挑战次数：3"));

        trial.SendMessage("OnClickTrial", trial.Trials[0].gameObject);
        Assert.True(trial.SelectDiffcult.gameObject.activeSelf);
        Assert.Equal("消耗体力：5", trial.Diffcults[0].Find("Num").GetComponent<UILabel>().text);
        trial.SendMessage("OnClickDiffcult", trial.Diffcults[0].gameObject);
        AssertBattle("Home");
        // One fight takes a challenge (3 down to 2) and 5 of role_boby_force, leaving 55.
        Assert.Equal(2, standIns.GameService.Account2.Trials.Single().sut_last_num);
        Assert.Equal(55, standIns.GameService.Account.role_info.role_boby_force);
    }

    // The trial tower panel: the first tower on the main page, the tower page with two floors.
    private static TrailTowerController Tower()
    {
        // These statics outlive a test, so they are cleared before each tower panel is built.
        TrailTowerController.TrailTowerID = 0;
        TowerInfoController.currCopyID = 0;
        TowerInfoController.sLog.Clear();
        GameObject panel = SceneControl.TrailTowerPanel;
        panel.SetActive(false);
        TrailTowerController tower = panel.AddComponent<TrailTowerController>();
        tower.MainPanel.Find("Towers/0").gameObject.AddComponent<TowerObject>();
        // The tower page stays off until the first tower is clicked, and only Node1 and Node2 get
        // a TowerNode.
        tower.TowerPanel.gameObject.SetActive(false);
        TowerInfoController info = tower.TowerPanel.gameObject.AddComponent<TowerInfoController>();
        for (int i = 1; i <= 2; i++)
        {
            info.NodesPanel.Find("Node" + i).gameObject.AddComponent<TowerNode>();
        }
        return tower;
    }

    [Fact]
    public void TrialTowerOpensATowerAndTheFloorFightGoesToBattle()
    {
        Servers.StandIns standIns = Harness.Home();
        TrailTowerController tower = Tower();
        Scenes.Tap("HomeUI.TrailTower");
        Transform first = tower.MainPanel.Find("Towers/0");
        Assert.Equal("试炼塔", first.Find("Label").GetComponent<UILabel>().text);
        // The role's tower record must arrive before the tower is clicked.
        Assert.True(EngineHost.RunUntil(() => GameRoleData.RoleData.roleTrailCopy.Count == 1));

        EngineHost.Click(first.gameObject);
        TowerInfoController info = tower.TowerPanel.GetComponent<TowerInfoController>();
        Assert.True(info.gameObject.activeSelf);
        Assert.Equal("第2层", info.NodesPanel.Find("Node2").GetComponent<TowerNode>().Label.text);
        Assert.True(info.BtnFight.activeSelf);
        // OnClickFight is sent only after the opening animation, tracked in the static
        // isAnimation, has finished.
        Assert.True(EngineHost.RunUntil(() => !TowerInfoController.isAnimation));
        info.SendMessage("OnClickFight");
        bool won = AssertBattle("Home");
        // A win moves the store's now_copy_id to floor 1, and a loss leaves it at 0.
        Assert.Equal(won ? 1 : 0, standIns.GameService.Account2.TrailCopies.Single().now_copy_id);
    }

    [Fact]
    public void TowerResetsPastTheFreeOneNeedAVipLevel()
    {
        Servers.StandIns standIns = Harness.Home();
        // A tower record climbed to floor 1 of group 40 is added to the store; the same object is
        // read at the end of the test.
        Role_Trail_Copy climbed = new Role_Trail_Copy();
        climbed.id = 1;
        climbed.login_id = standIns.GameService.LoginID;
        climbed.group_id = 40;
        climbed.now_copy_id = 1;
        climbed.max_copy_id = 1;
        standIns.GameService.Account2.TrailCopies.Add(climbed);
        TrailTowerController tower = Tower();
        Scenes.Tap("HomeUI.TrailTower");
        Assert.True(EngineHost.RunUntil(() => GameRoleData.RoleData.roleTrailCopy.Count == 1));
        Assert.Equal("今日元宝重置次数:", tower.label.text);
        Assert.Equal("0", tower.count.text);

        EngineHost.Click(tower.MainPanel.Find("Towers/0").gameObject);
        Assert.True(EngineHost.RunUntil(() => !TowerInfoController.isAnimation));
        // The reset is refused with a message, and five frames later the record is still at floor
        // 1, so no reset reached the store.
        tower.TowerPanel.SendMessage("OnClickReset");
        Assert.Equal("今日重置次数已用完", Harness.Message());
        EngineHost.RunFrames(5);
        Assert.Equal(1, climbed.now_copy_id);
    }

    [Fact]
    public void WantedShowsTheCopiesAndAChallengeGoesToBattle()
    {
        Servers.StandIns standIns = Harness.Home();
        // The static FirstKillsBool is cleared because it outlives earlier tests.
        WantedScript.FirstKillsBool = false;
        GameObject panel = SceneControl.Wanted;
        panel.SetActive(false);
        WantedScript wanted = panel.AddComponent<WantedScript>();
        Scenes.Tap("HomeUI.Wanted");
        Transform list = panel.transform.Find("WantedList");
        Assert.True(EngineHost.RunUntil(() => list.Find("0/Before/Name").GetComponent<UILabel>().text == "悬赏一"));
        Assert.Equal("5", list.Find("0/Before/KillReward/Item/Movable/Label").GetComponent<UILabel>().text);

        wanted.SendMessage("GoAWanted", list.Find("1").gameObject);
        // The second copy stays locked until the first is passed.
        Assert.Equal("通关悬赏一后开放", Harness.Message());
        wanted.SendMessage("GoAWanted", list.Find("0").gameObject);
        bool won = AssertBattle("Home");
        // A win records one first kill under the name 测试玩家, and a loss records none.
        Assert.Equal(won ? new string[] { "测试玩家" } : new string[0], standIns.GameService.Account2.FirstKills.Select(c => c.killer_name));
    }

    [Fact]
    public void BigBattleListsTheCopiesAndAFightGoesToBattle()
    {
        Servers.StandIns standIns = Harness.Home();
        // The prefab is loaded and given a UIButtonMessage before the panel opens; the list is
        // then read right after the tap, with no frames run.
        Resources.Load<GameObject>("BigBattle/aBattle").AddComponent<UIButtonMessage>();
        GameObject panel = SceneControl.BigBattlePanel;
        panel.SetActive(false);
        BigBattleScript battle = panel.AddComponent<BigBattleScript>();
        Scenes.Tap("HomeUI.BigBattle");
        Transform list = panel.transform.Find("BattleList");
        Assert.Equal("黄巾之乱", list.Find("01/Before/Name").GetComponent<UILabel>().text);
        Assert.Equal("2", list.Find("01/Before/Item/Movable/Label").GetComponent<UILabel>().text);

        battle.SendMessage("GoABattle", list.Find("02").gameObject);
        // Entry 02 stays locked until 01 is passed.
        Assert.Equal("通关黄巾之乱后开放", Harness.Message());
        battle.SendMessage("GoABattle", list.Find("01").gameObject);
        bool won = AssertBattle("Home");
        // A win adds one war copy record to the store, and a loss adds none.
        Assert.Equal(won ? 1 : 0, standIns.GameService.Account.role_War_Copy.Length);
    }

    [Fact]
    public void CampWarEntersInspiresAndAFightGoesToBattle()
    {
        Servers.StandIns standIns = Harness.Home();
        // The static IsEnterCampBool is cleared because it outlives earlier tests; all four camp
        // scripts share the one panel.
        CampReadyScript.IsEnterCampBool = false;
        GameObject panel = SceneControl.CampPanel;
        panel.SetActive(false);
        CampReadyScript ready = panel.AddComponent<CampReadyScript>();
        CampScript camp = panel.AddComponent<CampScript>();
        CampWar war = panel.AddComponent<CampWar>();
        panel.AddComponent<CampGetServerResponse>();
        panel.transform.Find("Ready").gameObject.SetActive(false);
        Scenes.Tap("HomeUI.Camp");
        Assert.True(EngineHost.RunUntil(() => panel.transform.Find("Ready").gameObject.activeSelf));

        ready.SendMessage("OnClickEnterCampFight");
        UILabel inspire = panel.transform.Find("Mid/Inspire").GetComponent<UILabel>();
        // Inspire starts at +0%; one inspire raises it to +10% and costs 1000 gold.
        Assert.True(EngineHost.RunUntil(() => inspire.text == "鼓舞：战力+0%"));
        long gold = standIns.GameService.Account.role_info.role_gold;
        camp.SendMessage("OnClickInspire");
        Assert.True(EngineHost.RunUntil(() => inspire.text == "鼓舞：战力+10%"));
        Assert.Equal(gold - 1000, standIns.GameService.Account.role_info.role_gold);

        war.SendMessage("OnClickWar");
        bool won = AssertBattle("Home");
        // A win counts one in now_win_count, and a loss leaves it at 0.
        Assert.Equal(won ? 1 : 0, standIns.GameService.Account2.CampFight.now_win_count);
    }

    // Nothing in src fills the bracket (WarController.groupFight) or serves 58, so the panel opens empty; the
    // look panel's Close goes back to it.
    [Fact]
    public void GroupWarBracketOpensEmptyAndTheLookPanelGoesBackToIt()
    {
        Harness.Home();
        GameObject warPanel = SceneControl.WarPanel;
        warPanel.SetActive(false);
        warPanel.AddComponent<WarController>();
        GameObject lookPanel = SceneControl.WarLookPanel;
        WarLookController look = lookPanel.AddComponent<WarLookController>();
        // The look panel starts active and the war panel inactive, so Close can be seen swapping
        // them.
        lookPanel.SetActive(true);

        look.SendMessage("Close");
        EngineHost.RunFrame();
        Assert.True(warPanel.activeSelf);
        Assert.False(lookPanel.activeSelf);
        Assert.Equal(string.Empty, warPanel.transform.Find("Companys/0/Name").GetComponent<UILabel>().text);
        Assert.True(warPanel.transform.Find("BG/3").gameObject.activeSelf);
    }
}
