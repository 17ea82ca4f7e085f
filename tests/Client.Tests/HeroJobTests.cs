using System.Collections.Generic;
using System.Linq;
using Client;
using GameServer.ShareModel;
using UnityEngine;
using Xunit;

public class HeroJobTests
{
    // what a menu button's UIButtonMessage sends to HomeUI: the button itself
    private static void Menu(string method)
    {
        // Looks the button up under BottomRight/MenuBottom by the same name as the method, so the
        // name must match both the HomeUI handler and the child object.
        HomeUIController.mInstance.SendMessage(method, HomeUIController.mInstance.transform.Find("BottomRight/MenuBottom/" + method).gameObject);
    }

    private static void Forward(GameObject button, MonoBehaviour target, string functionName)
    {
        // After this, clicking the button sends functionName to the target's object, the same way
        // scene buttons reach their scripts.
        UIButtonMessage message = button.AddComponent<UIButtonMessage>();
        message.target = target.gameObject;
        message.functionName = functionName;
    }

    // the recruit panel as the scene has it: the hero page, its hidden tier-button template
    private static EnlistHeroScript EnlistPanel()
    {
        GameObject panel = SceneControl.EnlistPanel;
        // Inactive while scripts are added, so the scripts first run when the Recruit menu opens
        // the panel.
        panel.SetActive(false);
        panel.AddComponent<EnlistScript>();
        EnlistHeroScript hero = panel.transform.Find("EnlistHero").gameObject.AddComponent<EnlistHeroScript>();
        hero.Prestiges.Find("Checkbox").localScale = Vector3.zero;
        Forward(hero.Prestiges.Find("Checkbox").gameObject, hero, "Checkbox");
        return hero;
    }

    [Fact]
    public void RecruitShowsTheTierHeroesAndExchangesSoulsForOne()
    {
        Servers.StandIns servers = Harness.Home();
        EnlistHeroScript hero = EnlistPanel();

        Menu("Recruit");
        EngineHost.RunFrames(2);
        // The violet count starts at 5; the exchange below spends them all, leaving the role 0
        // purple souls.
        Assert.Equal("5", SceneControl.EnlistPanel.transform.Find("BG/Down/Violet/Label").GetComponent<UILabel>().text);
        Transform poker = hero.Mid.Find("Poker0");
        // [e157ff] is NGUI colour markup in front of the hero's name.
        Assert.Equal("[e157ff]唐钰", poker.Find("Poker/Name").GetComponent<UILabel>().text);
        Assert.True(poker.Find("GetPoker").gameObject.activeSelf);

        hero.SendMessage("GetPoker", poker.Find("GetPoker").gameObject);
        // The GetPoker button hides once the server has granted the hero, so the checks after it
        // see the finished exchange.
        Assert.True(EngineHost.RunUntil(() => !poker.Find("GetPoker").gameObject.activeSelf));
        Assert.Contains(servers.GameService.Account.role_babys, c => c.baby_type_id == 50003);
        Assert.Equal(0, GameRoleData.RoleData.roleSoul.purple_soul);
    }

    [Fact]
    public void SoulDrawIsFreeOnceADayThenCostsGold()
    {
        Servers.StandIns servers = Harness.Home();
        GameObject panel = SceneControl.EnlistPanel;
        panel.SetActive(false);
        panel.AddComponent<EnlistScript>();
        GetSoulScript souls = panel.transform.Find("GetSoul").gameObject.AddComponent<GetSoulScript>();
        Menu("Recruit");
        EngineHost.RunFrames(2);
        UILabel price = souls.transform.Find("Mid/Ordinary1/Box/Money").GetComponent<UILabel>();
        // The first draw of the day is free; the label reads 免费 until that draw is used.
        Assert.True(EngineHost.RunUntil(() => price.text == "免费"));

        GameObject draw = souls.transform.Find("Mid/Ordinary1/Box").gameObject;
        souls.SendMessage("GetSoul", draw);
        Assert.True(EngineHost.RunUntil(() => GameRoleData.RoleData.receiveReward.Exists(c => c.nItemID == (int)ItemType.ITEM_BULE_SOUL)));
        // A draw adds one blue soul: 21 after the free draw and 22 after the paid one.
        Assert.Equal(21, GameRoleData.RoleData.roleSoul.blue_soul);
        // Still 50000 on the server: the free draw cost no gold.
        Assert.Equal(50000, servers.GameService.Account.role_info.role_gold);
        Assert.True(EngineHost.RunUntil(() => price.text == "1000"));

        souls.SendMessage("GetSoul", draw);
        Assert.True(EngineHost.RunUntil(() => GameRoleData.RoleData.roleSoul.blue_soul == 22));
        // The second draw costs the 1000 the label showed, so 50000 - 1000 = 49000.
        Assert.Equal(49000, GameRoleData.RoleData.roleInfo.role_gold);
    }

    [Fact]
    public void FamousGeneralsListAGradeAndChallengeAnOwnedHero()
    {
        Servers.StandIns servers = Harness.Home();
        EnlistHeroScript enlist = EnlistPanel();
        GameObject panel = SceneControl.MingJiangPanel;
        panel.SetActive(false);
        MingJiangController mingJiang = panel.AddComponent<MingJiangController>();
        mingJiang.Info.SetActive(false);
        MingJiangHeroPanelController list = mingJiang.Info.transform.Find("Heroes").gameObject.AddComponent<MingJiangHeroPanelController>();
        list.heroObjects = new List<HeroObject>();
        list.Checks = new UICheckbox[4];
        string[] grades = { "First", "Second", "Third", "Fourth" };
        // Four grade check boxes, each sending its own OnClickGradation handler, grouped as radio
        // buttons under the list and all unchecked, so no grade is chosen before the test clicks.
        for (int i = 0; i < 4; i++)
        {
            list.heroObjects.Add(list.transform.Find("Hero" + i).gameObject.AddComponent<HeroObject>());
            list.Checks[i] = list.transform.Find("Check" + i).gameObject.AddComponent<UICheckbox>();
            list.Checks[i].eventReceiver = list.gameObject;
            list.Checks[i].functionName = "OnClickGradation" + grades[i];
            list.Checks[i].radioButtonRoot = list.transform;
            list.Checks[i].startsChecked = false;
        }

        Menu("Recruit");
        EngineHost.RunFrame();
        enlist.SendMessage("GoBook");
        // "1/1" means the first grade fits on one page; only the first hero slot is filled and the
        // second stays hidden.
        Assert.True(EngineHost.RunUntil(() => list.labelPage.text == "1/1"));
        Assert.Equal("酒剑仙", list.heroObjects[0].HeroName.text);
        Assert.True(list.heroObjects[0].BtnGet.activeSelf);
        Assert.False(list.heroObjects[1].gameObject.activeSelf);

        // Index 2 is the third grade, whose first hero is 小虎.
        EngineHost.Click(list.Checks[2].gameObject);
        Assert.Equal("小虎", list.heroObjects[0].HeroName.text);
        Assert.Equal("weijihuo", list.heroObjects[0].State.spriteName);
        list.heroObjects[0].SendMessage("OnClickFight");
        BattleControl battle = Harness.PlayBattle();
        // The challenged hero sits in the last seat of the fight data, and the role's login id is
        // recorded as the winner.
        Assert.Equal("小虎", BattleControl.ListPkData[0].listSeatData.Last().name);
        Assert.Equal(servers.GameService.LoginID, BattleControl.ListPkData[0].nWinID);
        Assert.True(Harness.ShowsWin(battle));
        // Winning adds general 1 to the account on the server.
        Assert.Contains(servers.GameService.Account.role_Mingjiangs, c => c.mingjiang_id == 1);
        battle.SendMessage("OnClickBack");
        Harness.BackHome();
        // Hidden by the test, then expected to reappear: coming back from the battle reopens the
        // panel.
        SceneControl.MingJiangPanel.SetActive(false);
        Assert.True(EngineHost.RunUntil(() => SceneControl.MingJiangPanel.activeSelf));
    }

    [Fact]
    public void SoulMeltingTempersAPickedHeroWithBlueSouls()
    {
        Servers.StandIns servers = Harness.Home();
        GameObject panel = SceneControl.ChainSoul;
        panel.SetActive(false);
        ChainSoulScript chain = panel.AddComponent<ChainSoulScript>();
        for (int i = 0; i < 4; i++)
        {
            panel.transform.Find("Buttons/Babys/Baby" + i);
        }
        panel.transform.Find("Buttons/Babys/Other");
        UILabel exp = panel.transform.Find("Content/ProgressBar/Label").GetComponent<UILabel>();
        UILabel souls = panel.transform.Find("Content/Need/Label1").GetComponent<UILabel>();

        Menu("ChainSoul");
        EngineHost.RunFrame();
        Transform baby = panel.transform.Find("Buttons/Babys").GetChild(0);
        // The first hero button is named after the hero's id, 1.
        Assert.Equal("1", baby.name);
        chain.SendMessage("OnCheckClick", baby.gameObject);
        // The picked hero has 0 of 100 melting exp, and one temper needs 20 blue souls.
        Assert.Equal("0/100", exp.text);
        Assert.Equal("20蓝魂", souls.text);

        chain.SendMessage("Temper");
        Assert.True(EngineHost.RunUntil(() => exp.text == "20/100"));
        Assert.Equal("18蓝魂", souls.text);
        // One temper adds 20 exp, which the server stores on the first hero.
        Assert.Equal(20, servers.GameService.Account.role_babys[0].melting_soul_exp);
    }

    // the training panel beside the character panel (four hero buttons), the growth check boxes unchecked
    private static BabyCultureController BabyCulturePanel()
    {
        GameObject character = SceneControl.CharacterPanel;
        character.SetActive(false);
        character.AddComponent<CharacterControl>();
        for (int i = 0; i < 4; i++)
        {
            character.transform.Find("Buttons/Babys/Baby" + i);
        }
        GameObject panel = SceneControl.BabyCulturePanel;
        panel.SetActive(false);
        BabyCultureController culture = panel.AddComponent<BabyCultureController>();
        // All four growth choices start unchecked and are grouped under the panel as radio
        // buttons.
        foreach (UICheckbox check in new UICheckbox[] { culture.CheckATK, culture.CheckHP, culture.CheckDEF, culture.CheckSPD })
        {
            check.startsChecked = false;
            check.radioButtonRoot = panel.transform;
        }
        return culture;
    }

    [Fact]
    public void HeroTrainingRaisesTheChosenGrowthForGoldAndAnItem()
    {
        Servers.StandIns servers = Harness.Home();
        BabyCultureController culture = BabyCulturePanel();

        Menu("Practice");
        // HP_Value reads 10 once the panel has loaded the hero, so the checks below run after the
        // data is in.
        Assert.True(EngineHost.RunUntil(() => culture.HP_Value.text == "10"));
        Assert.Equal("5", culture.GrowthCount.text);
        // One training costs 1000 gold and one item.
        Assert.Equal("1000", culture.MoneyNum.text);
        Assert.Equal("1", culture.GoodsNum.text);

        culture.SendMessage("OnClickCulture");
        Assert.True(EngineHost.RunUntil(() => culture.HP_Value.text == "20"));
        Assert.Equal("4", culture.GrowthCount.text);
        Assert.Equal(49000, servers.GameService.Account.role_info.role_gold);
        // The item stack goes to 4, one below its count before training.
        Assert.Equal(4, servers.GameService.FindPack(30001, 15003, 16001).item_num);
    }

    [Fact]
    public void HeroTrainingWithoutTheItemCostsIngots()
    {
        Servers.StandIns servers = Harness.Home();
        BabyCultureController culture = BabyCulturePanel();
        // Both calls remove item 30001, one stack each, so the role holds none and training must
        // fall back to ingots.
        servers.GameService.AddPackItem(30001, 15003, -5);
        servers.GameService.AddPackItem(30001, 15003, -2, 16003);
        // Waits until the client's pack no longer has the item, otherwise the panel would still
        // show it as available.
        Assert.True(EngineHost.RunUntil(() => !GameRoleData.RoleData.rolePacks.Exists(c => c.item_id == 30001)));

        Menu("Practice");
        Assert.True(EngineHost.RunUntil(() => culture.HP_Value.text == "10"));
        // Without the item the panel asks for 10 ingots in its place.
        Assert.Equal("10", culture.GoodsNum.text);
        culture.SendMessage("OnClickCulture");
        Assert.True(EngineHost.RunUntil(() => culture.HP_Value.text == "20"));
        // 1000 - 10 = 990 ingots, and the 1000 gold is still charged.
        Assert.Equal(990, servers.GameService.Account.role_info.role_gold_ingot);
        Assert.Equal(49000, servers.GameService.Account.role_info.role_gold);
    }

    [Fact]
    public void HeroWorkUnlocksAPlaceSendsAHeroAndCollectsThePay()
    {
        Servers.StandIns servers = Harness.Home();
        GameObject panel = SceneControl.BabyWorkPanel;
        panel.SetActive(false);
        BabyWorkController work = panel.AddComponent<BabyWorkController>();
        WorkObject place = work.WorkingPanel.transform.Find("WorkList/Work01").gameObject.AddComponent<WorkObject>();
        work.BabyListPanel.transform.Find("BabyList/Hero00").gameObject.AddComponent<BabyObject>();

        Menu("HeroWork");
        // Place 1 starts locked.
        Assert.True(EngineHost.RunUntil(() => place.Locked.activeSelf));
        EngineHost.Click(place.gameObject);
        // Clicking a locked place asks for 10 ingots to unlock it; OK pays them, 1000 - 10 = 990.
        Assert.Equal("是否花费10元宝来解锁1个格子?", SceneControl.PopUpPanel.GetComponent<PopUpController>().PopUpBoxes.GetComponentInChildren<UILabel>().text);
        SceneControl.PopUpPanel.SendMessage("OnClickOK");
        Assert.True(EngineHost.RunUntil(() => !place.Locked.activeSelf));
        Assert.True(place.Empty.activeSelf);
        Assert.Equal(990, servers.GameService.Account.role_info.role_gold_ingot);

        EngineHost.Click(place.gameObject);
        Assert.True(work.BabyListPanel.activeSelf);
        EngineHost.Click(work.BabyListPanel.transform.Find("BabyList/Hero00").gameObject);
        Assert.True(EngineHost.RunUntil(() => place.Working.activeSelf));
        // Either reading is accepted because the countdown may tick one second before the label is
        // read.
        Assert.Contains(place.labelTime.text, new string[] { "01:00:00", "00:59:59" });
        // Hero 1 is now working at position 1 on the server.
        Assert.Equal(1, servers.GameService.Account2.BabyWorks.Single(c => c.nPos == 1).nRoleBabyID);

        // an hour later
        servers.GameService.Account2.BabyWorkEnds[1] = System.DateTime.Now.AddSeconds(-1);
        // Hidden and reopened so the panel reloads the work list with the shortened end time.
        panel.SetActive(false);
        Menu("HeroWork");
        Assert.True(EngineHost.RunUntil(() => place.labelTime.text == "领取薪水"));
        EngineHost.Click(place.gameObject);
        Assert.True(EngineHost.RunUntil(() => !place.Working.activeSelf));
        Assert.True(place.Empty.activeSelf);
        // Collecting pays 2000 gold: 50000 + 2000 = 52000.
        Assert.Equal(52000, servers.GameService.Account.role_info.role_gold);
    }

    // the beast panel as the scene has it: the beast picture shows an atlas
    private static AnimalScript AnimalPanel()
    {
        GameObject panel = SceneControl.AnimalPanel;
        panel.SetActive(false);
        // The beast picture is given its atlas before AnimalScript is added.
        panel.transform.Find("Animal/Animal").GetComponent<UISprite>().atlas = Resources.Load<UIAtlas>("Animal/Default");
        return panel.AddComponent<AnimalScript>();
    }

    [Fact]
    public void BeastTrainingWithGoldAddsExpAndUsesADailyCount()
    {
        Servers.StandIns servers = Harness.Home();
        AnimalScript animal = AnimalPanel();
        UILabel exp = animal.transform.Find("Culture/Middle/ExpLabel").GetComponent<UILabel>();
        UILabel gold = animal.transform.Find("Culture/Left/Label").GetComponent<UILabel>();

        Menu("Animal");
        EngineHost.RunFrame();
        Assert.Equal("0/100", exp.text);
        // Gold training can be used 3 times a day; one use drops the count to 2.
        Assert.EndsWith("今日剩余3次", gold.text);
        Assert.Equal("白虎", animal.transform.Find("Animal/Name").GetComponent<UILabel>().text);

        animal.SendMessage("GoldCulture");
        // One gold training adds 10 of the 100 exp and costs 1000 gold.
        Assert.True(EngineHost.RunUntil(() => exp.text == "10/100"));
        Assert.EndsWith("今日剩余2次", gold.text);
        Assert.Equal(49000, servers.GameService.Account.role_info.role_gold);
    }

    [Fact]
    public void BeastTrainingWithIngotsStopsAtTheVipDailyCount()
    {
        Servers.StandIns servers = Harness.Home();
        AnimalScript animal = AnimalPanel();
        UILabel ingot = animal.transform.Find("Culture/Right/Label").GetComponent<UILabel>();
        Menu("Animal");
        EngineHost.RunFrame();
        // Ingot training can be used only once a day at this account's VIP level.
        Assert.EndsWith("今日剩余1次", ingot.text);

        animal.SendMessage("IngotCulture");
        Assert.True(EngineHost.RunUntil(() => ingot.text.EndsWith("今日剩余0次")));
        animal.SendMessage("IngotCulture");
        EngineHost.RunFrames(5);
        // The second try is refused, so only one 10-ingot charge was made: 1000 - 10 = 990.
        Assert.Equal("今日次数不足！", Harness.Message());
        Assert.Equal(990, servers.GameService.Account.role_info.role_gold_ingot);
    }

    // the fate-star panel as the scene has it: five hunters, the new-find list, the bag and the worn slots
    private static MinggeController MinggePanel()
    {
        GameObject panel = SceneControl.MinggePanel;
        panel.SetActive(false);
        MinggeController mingge = panel.AddComponent<MinggeController>();
        mingge.Liemingshi = new GameObject[5];
        mingge.LiemingNeedLabel = new GameObject[5];
        // Five hunters and their cost labels, taken in order from the lottery panel.
        for (int i = 0; i < 5; i++)
        {
            mingge.Liemingshi[i] = mingge.LotteryPanel.transform.Find("Hunters/" + i).gameObject;
            mingge.LiemingNeedLabel[i] = mingge.LotteryPanel.transform.Find("Needs/" + i).gameObject;
        }
        // Each of the three lists gets eight slots, Mingge1 to Mingge8, which MinggeLabel reads by
        // index.
        foreach (GameObject list in new GameObject[] { mingge.LotteryMinggeListPanel, mingge.MinggeBagPanel, mingge.EquipMinggePanel })
        {
            for (int i = 1; i <= 8; i++)
            {
                list.transform.Find("Mingge" + i).gameObject.AddComponent<MinggeObject>();
            }
        }
        return mingge;
    }

    private static string MinggeLabel(GameObject list, int index)
    {
        return list.transform.Find("Mingge" + index + "/Item/MinggeLabel").GetComponent<UILabel>().text;
    }

    [Fact]
    public void FateStarHuntFindsAStarForGoldAndPicksItIntoTheBag()
    {
        Servers.StandIns servers = Harness.Home();
        MinggeController mingge = MinggePanel();

        Menu("Mingge");
        EngineHost.RunFrame();
        mingge.SendMessage("OnClickButton", mingge.transform.Find("BtnEnterLottery").gameObject);
        Assert.True(mingge.LotteryPanel.activeSelf);
        // Only the first hunter is available at the start; a successful hunt unlocks the next one.
        Assert.True(mingge.Liemingshi[0].activeSelf);
        Assert.False(mingge.Liemingshi[1].activeSelf);

        mingge.SendMessage("OnClickButton", mingge.Liemingshi[0]);
        Assert.True(EngineHost.RunUntil(() => MinggeLabel(mingge.LotteryMinggeListPanel, 1) == "白虎  Lv 1"));
        // One hunt costs 1000 gold: 50000 - 1000 = 49000.
        Assert.Equal("49000", mingge.lotteryPanelGold.text);
        Assert.True(EngineHost.RunUntil(() => mingge.Liemingshi[1].activeSelf));

        mingge.SendMessage("OnClickButton", mingge.transform.Find("BtnGet").gameObject);
        Assert.True(EngineHost.RunUntil(() => MinggeLabel(mingge.MinggeBagPanel, 1) == "白虎  Lv 1"));
        // Picking moves the star into the bag, so its slot in the find list is emptied.
        Assert.Equal(string.Empty, MinggeLabel(mingge.LotteryMinggeListPanel, 1));
        Assert.Equal((short)MinggeState.InPack, servers.GameService.Account.role_mingges.Single().mingge_state);

        // worn by the role: the worn slot and the bonus show it at once
        mingge.SendMessage("OnClickButton", mingge.transform.Find("BtnBack").gameObject);
        // Dropping bag slot 1 onto worn slot 1, as a drag in the UI would.
        mingge.EquipMinggePanel.transform.Find("Mingge1").SendMessage("OnDrop", mingge.MinggeBagPanel.transform.Find("Mingge1").gameObject);
        Assert.True(EngineHost.RunUntil(() => MinggeLabel(mingge.EquipMinggePanel, 1) == "白虎  Lv 1"));
        // The worn star adds 50 HP, and the bag slot it came from is emptied.
        Assert.Equal("+50", mingge.mainPanelHP.text);
        Assert.Equal(string.Empty, MinggeLabel(mingge.MinggeBagPanel, 1));
        Assert.Equal((short)MinggeState.ByEquip, servers.GameService.Account.role_mingges.Single().mingge_state);
    }

    [Fact]
    public void FateStarAutoHuntNeedsVipAndHuntingWithoutGoldOpensTheMoneyTree()
    {
        Servers.StandIns servers = Harness.Home();
        MinggeController mingge = MinggePanel();
        Menu("Mingge");
        EngineHost.RunFrame();
        mingge.SendMessage("OnClickButton", mingge.transform.Find("BtnEnterLottery").gameObject);

        mingge.SendMessage("OnClickButton", mingge.transform.Find("BtnAuto").gameObject);
        // The account lacks the VIP level that auto hunting needs, so only a message appears.
        Assert.Equal("一键猎命所需VIP", Harness.Message());

        // 500 gold is below the 1000 a hunt costs; PushMoney sends the new amount to the client,
        // which the test waits for.
        servers.GameService.Account.role_info.role_gold = 500;
        servers.GameService.PushMoney();
        Assert.True(EngineHost.RunUntil(() => GameRoleData.RoleData.roleInfo.role_gold == 500));
        // Hidden so the assert below can see the hunt open it.
        SceneControl.MoneyTreePanel.SetActive(false);
        mingge.SendMessage("OnClickButton", mingge.Liemingshi[0]);
        Assert.Equal("金币或元宝不足.", Harness.Message());
        Assert.True(SceneControl.MoneyTreePanel.activeSelf);
        EngineHost.RunFrames(5);
        // No star is created on the server when the hunt is refused for lack of gold.
        Assert.Empty(servers.GameService.Account.role_mingges);
    }

    [Fact]
    public void MoneyTreeShakesGoldForIngotsAndShowsTheCountLeft()
    {
        Servers.StandIns servers = Harness.Home();
        GameObject panel = SceneControl.MoneyTreePanel;
        panel.SetActive(false);
        MoneyTreeController tree = panel.AddComponent<MoneyTreeController>();
        UILabel text = panel.transform.Find("Text").GetComponent<UILabel>();

        Menu("MoneyTree");
        EngineHost.RunFrame();
        // The first shake costs 10 ingots with 3 left today.
        Assert.Equal("[fac503]花费10元宝[-]  剩余次数:3  ([d87d41]VIP1[-]可多获得1次机会)", text.text);
        Assert.Equal("获得:[ffffff]1000金币", panel.transform.Find("Label").GetComponent<UILabel>().text);

        tree.SendMessage("GetMoney");
        // After one shake the price goes from 10 to 20 ingots and the count left drops to 2.
        Assert.True(EngineHost.RunUntil(() => text.text.StartsWith("[fac503]花费20元宝[-]  剩余次数:2")));
        Assert.Equal("得到1000金币", Harness.Message());
        Assert.Equal(990, servers.GameService.Account.role_info.role_gold_ingot);
        // The shake pays 1000 gold for 10 ingots: 50000 + 1000 and 1000 - 10.
        Assert.Equal(51000, servers.GameService.Account.role_info.role_gold);
    }

    [Fact]
    public void MoneyTreeWithoutCountsLeftOffersTheVipPanel()
    {
        Servers.StandIns servers = Harness.Home();
        GameObject panel = SceneControl.MoneyTreePanel;
        panel.SetActive(false);
        MoneyTreeController tree = panel.AddComponent<MoneyTreeController>();
        // Three uses already recorded on the server are pushed to the client, so the panel opens
        // with no shakes left.
        servers.GameService.MoneyTree.daily_count = 3;
        servers.GameService.Push("GetRoleMoneyTree", servers.GameService.MoneyTree);
        Assert.True(EngineHost.RunUntil(() => GameRoleData.RoleData.roleMoneyTree.daily_count == 3));

        Menu("MoneyTree");
        EngineHost.RunFrame();
        tree.SendMessage("GetMoney");
        Assert.Equal("剩余次数不足", Harness.Message());
        SceneControl.VIPPanel.SetActive(false);
        // Confirming the popup opens the VIP panel and closes the money tree.
        SceneControl.PopUpPanel.SendMessage("OnClickOK");
        Assert.True(SceneControl.VIPPanel.activeSelf);
        Assert.False(panel.activeSelf);
        // Ingots are unchanged at 1000: the refused shake charged nothing.
        Assert.Equal(1000, servers.GameService.Account.role_info.role_gold_ingot);
    }

    [Fact]
    public void LuckySlotDrawsOnceForIngotsAndRecordsTheWin()
    {
        Servers.StandIns servers = Harness.Home();
        GameObject panel = SceneControl.LuckyPanel;
        panel.SetActive(false);
        LuckyController lucky = panel.transform.Find("Lucky").gameObject.AddComponent<LuckyController>();
        lucky.Luckys = new List<LuckyItemObject>();
        for (int i = 0; i < 4; i++)
        {
            LuckyItemObject item = lucky.transform.Find("Items/Lucky" + i).gameObject.AddComponent<LuckyItemObject>();
            // Each item needs its controller, and Luckys holds the four in slot order.
            item.luckyController = lucky;
            lucky.Luckys.Add(item);
        }

        Menu("Lucky");
        Assert.True(EngineHost.RunUntil(() => lucky.labelCostOne.text == "花费20元宝"));
        // One draw costs 20 ingots; ten cost 180.
        Assert.Equal("花费180元宝", lucky.labelCostTen.text);
        Assert.Equal("500", lucky.Luckys[0].Num.transform.Find("Label").GetComponent<UILabel>().text);

        lucky.SendMessage("OnClickLottery", lucky.transform.Find("BtnLottery1").gameObject);
        Assert.True(EngineHost.RunUntil(() => lucky.labelMyRecord.text != string.Empty));
        Assert.Equal("[f8e8d4]恭喜你获得了[-] [f8e8d4]500金币[-]\n", lucky.labelMyRecord.text);
        Assert.True(lucky.Luckys[0].Select.activeSelf);
        // The single draw won the first item's 500 gold: ingots 1000 - 20 and gold 50000 + 500.
        Assert.Equal(980, servers.GameService.Account.role_info.role_gold_ingot);
        Assert.Equal(50500, servers.GameService.Account.role_info.role_gold);
    }

    [Fact]
    public void TreasureDigFindsAGossipThatTheRoleThenWears()
    {
        Servers.StandIns servers = Harness.Home();
        GameObject panel = SceneControl.GossipPanel;
        panel.SetActive(false);
        GossipController gossip = panel.AddComponent<GossipController>();
        GameObject chest = panel.transform.Find("Treasure").gameObject;
        // Hidden so that the dig button's opening of the chest can be awaited.
        chest.SetActive(false);
        gossip.treasureController = chest.AddComponent<TreasureController>();
        GossipObject found = gossip.GossipList.Find("Gossip00").gameObject.AddComponent<GossipObject>();
        // Marks this slot as part of the found list rather than a worn slot.
        found.IsEquip = false;
        for (int i = 1; i <= 4; i++)
        {
            // The worn slots are named 1 to 4.
            gossip.EquipGossipList.Find(i.ToString()).gameObject.AddComponent<GossipObject>();
        }
        GossipObject worn = gossip.EquipGossipList.Find("1").GetComponent<GossipObject>();

        Menu("Gossip");
        EngineHost.RunFrame();
        Assert.False(found.Icon.gameObject.activeSelf);
        gossip.SendMessage("OnClickTreasure");
        Assert.True(EngineHost.RunUntil(() => chest.activeSelf));
        // 10 digs are left at the start; one dig leaves 9.
        Assert.Equal("10", gossip.treasureController.TresureCount.text);

        chest.SendMessage("OnClickGet");
        Assert.True(EngineHost.RunUntil(() => found.Icon.gameObject.activeSelf));
        Assert.Equal("9", gossip.treasureController.TresureCount.text);
        Assert.True(gossip.treasureController.IsGet.activeSelf);

        // the item card's "携带" button
        EngineHost.Click(found.gameObject);
        // Uses the gossip selected by the click on the found slot.
        GossipController.mInstance.CurrGossip.UseGossip();
        Assert.True(EngineHost.RunUntil(() => worn.Icon.gameObject.activeSelf));
        Assert.False(found.Icon.gameObject.activeSelf);
        Assert.Equal("生命+50       攻击+5       ", gossip.BaseArrtibute.text);
        // Once worn, the server holds the role's single gossip with state 0.
        Assert.Equal(0, servers.GameService.Account.role_Gossips.Single().gossip_state);
    }

    [Fact]
    public void SleepWithAHeroNotOwnedCostsGoldOncePerDay()
    {
        Servers.StandIns servers = Harness.Home();
        // the Home scene's root is NGUI's "UI Root (2D)", where the cards look for the panel
        SceneControl.SceneControlSelf.name = "UI Root (2D)";
        GameObject panel = SceneControl.WindowCamera.transform.Find("Anchor/SleepPanel").gameObject;
        panel.SetActive(false);
        SleepController sleep = panel.AddComponent<SleepController>();
        // Two clip slots, left empty.
        sleep.music = new AudioClip[2];

        // the card prefab's script and collider
        GameObject cardPrefab = Resources.Load<GameObject>("Sleep/SleepPic");
        // Cards are made from this prefab, so the script and collider added here let the cards
        // take clicks.
        cardPrefab.AddComponent<SleepClickController>();
        cardPrefab.AddComponent<BoxCollider>();

        panel.SetActive(true);
        EngineHost.RunFrames(2);
        Transform card = panel.transform.Find("Panel/Panel/1");
        Assert.Equal("唐钰", card.Find("Label").GetComponent<UILabel>().text);

        // The click selects the card, and Sleep then asks for the 1000 gold price through the
        // popup.
        EngineHost.Click(card.gameObject);
        card.SendMessage("Sleep");
        Assert.Equal("侍寝一次需要花费1000金钱", SceneControl.PopUpPanel.GetComponent<PopUpController>().PopUpBoxes.GetComponentInChildren<UILabel>().text);
        SceneControl.PopUpPanel.SendMessage("OnClickOK");
        // One record is kept for today's sleep, and the card's picture starts its tween.
        Assert.True(EngineHost.RunUntil(() => GameRoleData.RoleData.roleSleepRecord.Count == 1));
        Assert.True(card.Find("Pic").GetComponent<TweenPosition>().enabled);
        Assert.Equal(49000, servers.GameService.Account.role_info.role_gold);

        EngineHost.Click(card.gameObject);
        // A second click on the same card is refused for the rest of the day.
        Assert.Equal("该角色今天已侍寝，请明日再来", Harness.Message());
    }

    [Fact]
    public void CompanyWorkListsTheJobsAndTakesOneUntilTheSlotsAreFull()
    {
        Servers.StandIns servers = Harness.Home();
        GameObject panel = SceneControl.GongzuoPanel;
        panel.SetActive(false);
        WorkController work = panel.AddComponent<WorkController>();
        // the panel's work tab
        GameObject tab = panel.transform.Find("Buttons/Work").gameObject;
        Forward(tab, work, "StartWork");
        // Job cards are made from this prefab; the added button message sends OnClickAWork when a
        // card is clicked.
        Resources.Load<GameObject>("Modern/aWork").AddComponent<UIButtonMessage>().functionName = "OnClickAWork";

        // 2011 opens the company work panel.
        GeneralFunction.GoTo(2011);
        Assert.True(panel.activeSelf);
        EngineHost.Click(tab);
        Transform job = SceneControl.NeedDoWorksPanel.transform.Find("2001");
        Assert.Equal("搬砖", job.Find("Name").GetComponent<UILabel>().text);
        Assert.Equal("10M", job.Find("Time").GetComponent<UILabel>().text);

        EngineHost.Click(job.gameObject);
        Assert.True(EngineHost.RunUntil(() => GameRoleData.RoleData.roleTasks.Exists(c => c.task_id == 2001)));
        // Taking job 2001 leaves 50 body force on both the client and the server.
        Assert.Equal(50, GameRoleData.RoleData.roleInfo.role_boby_force);
        Assert.Equal(50, servers.GameService.Account.role_info.role_boby_force);

        EngineHost.Click(job.gameObject);
        // One job fills the slots, so a second take of the same card is refused.
        Assert.Equal("可接的工作已满", Harness.Message());

        // the tab reopened: the taken card is gone, not made again as a blank one
        work.SendMessage("Close");
        GeneralFunction.GoTo(2011);
        EngineHost.Click(tab);
        EngineHost.RunFrames(5);
        Assert.Null(SceneControl.NeedDoWorksPanel.transform.Find("2001"));
        // The reopened work tab lists no jobs at all.
        Assert.Equal(0, SceneControl.NeedDoWorksPanel.transform.childCount);
    }
}
