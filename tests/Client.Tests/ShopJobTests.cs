/*
 * Drives the home scene's gift, gift-card, achievement, title, event, first-recharge, holiday,
 * item-store, VIP-mall, black-market and monster-book panels through taps and SendMessage calls.
 * Each test then checks both the client's GameRoleData.RoleData and the account records on the
 * servers object that Harness.Home returns. Most tests take a panel from SceneControl, deactivate
 * it, attach or fetch its controller and fill any slot arrays before a home-menu tap shows it, so
 * the controller starts with those fields set. Replies are awaited with EngineHost.RunUntil, while
 * refusals are checked after a fixed RunFrames count. The money checks count from 50000 gold and
 * 1000 ingots.
 */
using System.Linq;
using Client;
using UnityEngine;
using Xunit;

public class ShopJobTests
{
    [Fact]
    public void GiftPacksListTheGiftsAndClaimALevelGiftByMail()
    {
        Servers.StandIns servers = Harness.Home();
        GameObject panel = SceneControl.GiftPanel;
        // Unity runs Awake on a component added to an inactive object only when the object is
        // activated, so the controller first starts on the tap.
        panel.SetActive(false);
        GiftController gifts = panel.AddComponent<GiftController>();
        Scenes.Tap("HomeUI.GiftPackage");
        // The gift rows appear only after the gift data arrives, hence the wait; two rows are
        // expected, and the level gift is Gift01.
        Assert.True(EngineHost.RunUntil(() => gifts.GiftList.childCount == 2));
        GiftObject levelGift = gifts.GiftList.FindChild("Gift01").GetComponent<GiftObject>();
        Assert.Equal("5级礼包", levelGift.GiftIntrodece.text);

        // GetReward goes to the gift row itself. A successful claim adds one roleGifts record,
        // shows the success message, relabels the row's button and leaves a server mail whose
        // content is the gift's name.
        levelGift.SendMessage("GetReward");
        Assert.True(EngineHost.RunUntil(() => GameRoleData.RoleData.roleGifts.Count == 1));
        Assert.Equal("领取成功，请前往邮箱查看", Harness.Message());
        Assert.Equal("已领取", levelGift.BtnGetReward.GetComponentInChildren<UILabel>().text);
        Assert.Contains(servers.GameService.EMails, c => c.email_content == "5级礼包");
    }

    [Fact]
    public void RechargeGiftWithoutRechargeOpensRechargeAndIsNotSent()
    {
        Harness.Home();
        GameObject panel = SceneControl.GiftPanel;
        panel.SetActive(false);
        GiftController gifts = panel.AddComponent<GiftController>();
        Scenes.Tap("HomeUI.GiftPackage");
        Assert.True(EngineHost.RunUntil(() => gifts.GiftList.childCount == 2));
        // ChongZhi is deactivated first, so its activeSelf afterwards shows that the refused claim
        // activated it.
        SceneControl.ChongZhi.SetActive(false);

        // Gift00 needs a recorded recharge, and none exists. A refusal has no state to wait for,
        // so ten frames are run and then the message, the opened ChongZhi and the still empty
        // roleGifts list are checked.
        gifts.GiftList.FindChild("Gift00").SendMessage("GetReward");
        EngineHost.RunFrames(10);
        Assert.Equal("没有充值记录", Harness.Message());
        Assert.True(SceneControl.ChongZhi.activeSelf);
        Assert.Empty(GameRoleData.RoleData.roleGifts);
    }

    [Fact]
    public void GiftCardIsRedeemedOverHttpForIngots()
    {
        Servers.StandIns servers = Harness.Home();
        GameObject panel = SceneControl.GiftCardPanel;
        panel.SetActive(false);
        GiftCardController card = panel.AddComponent<GiftCardController>();
        Scenes.Tap("HomeUI.Exchange");
        Assert.True(panel.activeSelf);
        // The ingot balance is read from the server account before redeeming, so the +100 check
        // works whatever the starting amount.
        int ingot = servers.GameService.Account.role_info.role_gold_ingot;

        card.input.text = "CYQZ2014";
        card.SendMessage("OnClickDefine");
        // The reply is awaited by the message turning non-empty; then its wording and the
        // account's rise of 100 ingots are checked.
        Assert.True(EngineHost.RunUntil(() => Harness.Message() != string.Empty));
        Assert.Equal("兑换成功,获得元宝100", Harness.Message());
        Assert.Equal(ingot + 100, servers.GameService.Account.role_info.role_gold_ingot);
    }

    [Fact]
    public void AchievementsShowProgressAndClaimAFinishedReward()
    {
        Servers.StandIns servers = Harness.Home();
        GameObject panel = SceneControl.AchievePanel;
        panel.SetActive(false);
        AchieveController achieve = panel.AddComponent<AchieveController>();
        Scenes.Tap("HomeUI.Achieve");
        // One frame lets the controller fill its labels after the tap.
        EngineHost.RunFrame();
        Assert.Equal("0/3", achieve.AchieveProgress.text);
        Assert.Equal("成长之路", achieve.AchieveList.Find("Achieve00").GetComponent<AchieveObject>().AchieveName.text);
        AchieveRewardObject finished = achieve.achieveInfo.RewardList.Find("AchieveReward00").GetComponent<AchieveRewardObject>();
        Assert.Equal("10/10", finished.AchieveProgress.text);

        // AchieveReward01 is clicked first although it is not finished. The server afterwards
        // holds {1, 0}, so that click claims nothing, and only AchieveReward00 at 10/10 is
        // rewarded.
        achieve.achieveInfo.RewardList.Find("AchieveReward01").SendMessage("OnClickGetReward");
        finished.SendMessage("OnClickGetReward");
        Assert.True(EngineHost.RunUntil(() => GameRoleData.RoleData.roleAchievements.Count(c => c.is_get_reward == 1) == 1));
        Assert.Equal(new int[] { 1, 0 }, servers.GameService.Account.role_achievement.Select(c => c.is_get_reward).ToArray());
        // Closing and tapping again rebuilds the panel, whose counter must now read 1/3 instead of
        // 0/3.
        achieve.SendMessage("OnClickClose");
        Scenes.Tap("HomeUI.Achieve");
        Assert.Equal("1/3", achieve.AchieveProgress.text);
    }

    [Fact]
    public void TitlesListTheRolesTitlesAndWearTheCheckedOne()
    {
        Servers.StandIns servers = Harness.Home();
        GameObject panel = SceneControl.AchievePanel;
        panel.SetActive(false);
        AchieveController achieve = panel.AddComponent<AchieveController>();
        // The title sub-panel is also inactive when TitleController is added, so the controller
        // first starts when OnClickTitle shows it.
        achieve.TitlePanel.SetActive(false);
        TitleController title = achieve.TitlePanel.AddComponent<TitleController>();
        Scenes.Tap("HomeUI.Achieve");
        achieve.SendMessage("OnClickTitle");
        TitleObject first = title.TitleList.FindChild("Title00").GetComponent<TitleObject>();
        // startsChecked is cleared before the frame that initialises the toggle, so the later
        // click turns it on rather than off.
        first.check.startsChecked = false;
        EngineHost.RunFrame();
        Assert.Equal("初出茅庐", first.TitleName.text);

        // The click flips the toggle, and OnClickCheck then reads it; the panel's own name and
        // attribute labels take the chosen title.
        EngineHost.Click(first.check.gameObject);
        first.SendMessage("OnClickCheck");
        Assert.Equal("初出茅庐", title.TitleName.text);
        Assert.StartsWith("攻击+10", title.TitleAttribute.text);
        // The worn title is checked on the role and on the server account only after closing, as
        // role_title 1.
        title.SendMessage("OnClickClose");
        Assert.True(EngineHost.RunUntil(() => !title.gameObject.activeSelf));
        Assert.Equal(1, GameRoleData.RoleData.roleInfo.role_title);
        Assert.Equal(1, servers.GameService.Account.role_info.role_title);
    }

    [Fact]
    public void EventsListTheActivitiesAndClaimAFinishedReward()
    {
        Servers.StandIns servers = Harness.Home();
        // This Sprite under the GiftPackage menu button is expected to be shown while an event
        // reward is unclaimed and hidden once the panel closes after the claim.
        GameObject badge = SceneControl.HomeUICamera.transform.FindChild("Anchor/Panel/HomeUI/TopRight/MenuTop/GiftPackage/Sprite").gameObject;
        Assert.True(badge.activeSelf);
        // no opener in src: the events page is a tab of the gift panel
        GameObject page = new GameObject("ActivityPanel");
        page.transform.parent = SceneControl.GiftPanel.transform;
        // Adding the controller while inactive and then activating the page starts it only after
        // the page is parented under the gift panel.
        page.SetActive(false);
        ActivityController events = page.AddComponent<ActivityController>();
        page.SetActive(true);
        EngineHost.RunFrame();
        Assert.Equal("等级奖励", events.ActivityList.Find("Activity00").GetComponent<ActivityObject>().ActivityName.text);
        Assert.Equal(1, events.ActivityList.childCount);
        ActivityRewardObject reward = events.activityInfo.RewardList.Find("ActivityReward00").GetComponent<ActivityRewardObject>();
        Assert.Equal("10级奖励", reward.Introdece.text);
        // Gold is read before the claim; this reward is expected to add 2000.
        long gold = GameRoleData.RoleData.roleInfo.role_gold;

        reward.SendMessage("OnClickGetReward");
        // The claimed mark on activity 1 and the gold rise are awaited separately, each by its own
        // condition.
        Assert.True(EngineHost.RunUntil(() => GameRoleData.RoleData.roleActivity.Exists(c => c.id == 1 && c.is_get_reward == 1)));
        Assert.True(EngineHost.RunUntil(() => GameRoleData.RoleData.roleInfo.role_gold == gold + 2000));
        Assert.Equal(1, servers.GameService.Account.role_activitys[0].is_get_reward);
        events.SendMessage("OnClickClose");
        Assert.False(badge.activeSelf);
    }

    /// <summary>
    /// Attaches ShouChong to the inactive panel and gives it the reward slots Item0 and Item1 as
    /// EmailRewardObjects before the TheFirst tap starts it, so the controller writes into those
    /// two slots.
    /// </summary>
    private static ShouChong OpenFirstRecharge()
    {
        GameObject panel = SceneControl.ShouChong;
        panel.SetActive(false);
        ShouChong first = panel.AddComponent<ShouChong>();
        first.items = new EmailRewardObject[] { first.transform.Find("Item0").GetComponent<EmailRewardObject>(), first.transform.Find("Item1").GetComponent<EmailRewardObject>() };
        Scenes.Tap("HomeUI.TheFirst");
        return first;
    }

    [Fact]
    public void FirstRechargeRewardBeforeARechargeIsRefusedAndOpensRecharge()
    {
        Servers.StandIns servers = Harness.Home();
        // openShouChong is a static flag. It is true while the first-recharge reward is unclaimed,
        // and the claiming test expects it to turn false.
        Assert.True(ShouChong.openShouChong);
        ShouChong first = OpenFirstRecharge();
        Assert.Equal("[ffcc52]100", first.items[0].label.text);
        int ingot = GameRoleData.RoleData.roleInfo.role_gold_ingot;

        // ClickBtn2 asks for the reward. With no recorded recharge, activity index 1 on the server
        // is still unclaimed after twenty frames.
        first.SendMessage("ClickBtn2");
        EngineHost.RunFrames(20);
        Assert.Equal(0, servers.GameService.Account.role_activitys[1].is_get_reward);
        SceneControl.ChongZhi.SetActive(false);
        // ClickBtn1 is expected to activate ChongZhi at once, and neither click changes the role's
        // ingots.
        first.SendMessage("ClickBtn1");
        Assert.True(SceneControl.ChongZhi.activeSelf);
        EngineHost.RunFrames(20);
        Assert.Equal(ingot, GameRoleData.RoleData.roleInfo.role_gold_ingot);
    }

    [Fact]
    public void FirstRechargeRewardIsClaimedOnceTheServerRecordsARecharge()
    {
        Servers.StandIns servers = Harness.Home();
        // the server's record of a first recharge (the payment itself is not made here)
        GameServer.Model.Role_Activity recharge = servers.GameService.Account.role_activitys[1];
        // Setting is_over and pushing UpdateRoleActivity tells the client that the activity is
        // done; the wait checks the client's copy, id 2, before the panel opens.
        recharge.is_over = 1;
        servers.GameService.Push("UpdateRoleActivity", recharge);
        Assert.True(EngineHost.RunUntil(() => GameRoleData.RoleData.roleActivity.Exists(c => c.id == 2 && c.is_over == 1)));
        Assert.True(ShouChong.openShouChong);
        ShouChong first = OpenFirstRecharge();
        int ingot = GameRoleData.RoleData.roleInfo.role_gold_ingot;

        first.SendMessage("ClickBtn2");
        // The claim adds 100 ingots, clears the static flag, marks server activity index 1 claimed
        // and leaves six of item 30001 in the server's pack list.
        Assert.True(EngineHost.RunUntil(() => GameRoleData.RoleData.roleInfo.role_gold_ingot == ingot + 100));
        Assert.True(EngineHost.RunUntil(() => !ShouChong.openShouChong));
        Assert.Equal(1, servers.GameService.Account.role_activitys[1].is_get_reward);
        Assert.Contains(servers.GameService.Account.role_packs, c => c.item_id == 30001 && c.item_num == 6);
    }

    private static HolidayActivityController OpenHoliday()
    {
        // The holiday panel already carries its controller, so GetComponent is used instead of
        // AddComponent, and the Moon tap shows the panel.
        GameObject panel = SceneControl.HolidayActivity;
        panel.SetActive(false);
        HolidayActivityController holiday = panel.GetComponent<HolidayActivityController>();
        // the recharge rewards' slot that the panel holds
        holiday.ItemList.Find("Item0");
        Scenes.Tap("HomeUI.Moon");
        return holiday;
    }

    [Fact]
    public void HolidayEventShowsItsRewardsAndGivesTheLoginReward()
    {
        Servers.StandIns servers = Harness.Home();
        HolidayActivityController holiday = OpenHoliday();
        HolidayActivityObject login = holiday.LoginItem.GetComponent<HolidayActivityObject>();
        HolidayActivityObject recharge = holiday.ItemList.Find("Item0").GetComponent<HolidayActivityObject>();
        // BaseData on the recharge row is set once the holiday data has arrived, so its labels are
        // read only after that.
        Assert.True(EngineHost.RunUntil(() => recharge.BaseData != null));
        Assert.Equal("活动期间登录可领取月饼", holiday.Introduce1.text);
        Assert.Equal("充值100", recharge.GoldIngot.text);
        Assert.Equal("领取奖励", login.BtnGet.GetComponentInChildren<UILabel>().text);

        // The login reward needs no recharge. It shows the success message, relabels the button
        // and leaves seven of item 30001 on the server.
        login.SendMessage("OnClickGet");
        Assert.True(EngineHost.RunUntil(() => Harness.Message() == "领取成功."));
        Assert.Equal("已领取", login.BtnGet.GetComponentInChildren<UILabel>().text);
        Assert.Contains(servers.GameService.Account.role_packs, c => c.item_id == 30001 && c.item_num == 7);
    }

    [Fact]
    public void HolidayRechargeRewardNeedsARechargeAndPayOpensRecharge()
    {
        Servers.StandIns servers = Harness.Home();
        HolidayActivityController holiday = OpenHoliday();
        HolidayActivityObject recharge = holiday.ItemList.Find("Item0").GetComponent<HolidayActivityObject>();
        Assert.True(EngineHost.RunUntil(() => recharge.BaseData != null));

        // Without a recharge the recharge row's claim is refused: no holiday record appears and
        // the server's gold stays at 50000 after twenty frames.
        recharge.SendMessage("OnClickGet");
        EngineHost.RunFrames(20);
        Assert.Empty(GameRoleData.RoleData.roleHolidayRecord);
        Assert.Equal(50000, servers.GameService.Account.role_info.role_gold);
        SceneControl.ChongZhi.SetActive(false);
        // OnClickPay is expected to activate ChongZhi and hide the holiday panel in the same call.
        holiday.SendMessage("OnClickPay");
        Assert.True(SceneControl.ChongZhi.activeSelf);
        Assert.False(holiday.gameObject.activeSelf);
    }

    /// <summary>
    /// Attaches the store controller to the inactive ItemStore panel, hands it the two slots
    /// Items/Item0 and Items/Item1, and opens it from the OriginalShop menu button.
    /// </summary>
    private static ItemStoreController OpenItemStore()
    {
        GameObject panel = SceneControl.ItemStore;
        panel.SetActive(false);
        ItemStoreController store = panel.AddComponent<ItemStoreController>();
        store.ItemObject = new GameObject[] { store.transform.Find("Items/Item0").gameObject, store.transform.Find("Items/Item1").gameObject };
        Scenes.Tap("HomeUI.OriginalShop");
        return store;
    }

    [Fact]
    public void ItemShopShowsTheRolesStoreAndBuysAnItem()
    {
        Servers.StandIns servers = Harness.Home();
        ItemStoreController store = OpenItemStore();
        ItemObject pill = store.ItemObject[0].GetComponent<ItemObject>();
        Assert.Equal("经验丹", pill.itemName.text);
        Assert.Equal("[fffffb]金币:100", pill.itemPrice.text);
        // Slot 1 sells only to VIP1; for this role, which has role_vip 0, it shows the VIP
        // requirement instead.
        Assert.Equal("VIP1可购买", store.ItemObject[1].GetComponent<ItemObject>().VIPNotEnough.GetComponentInChildren<UILabel>().text);
        Assert.Equal("1/1", store.labelPage.text);

        // The first item costs 100 gold, so 50000 becomes 49900, first on the store's gold label
        // and then on the account; six of item 30001 are then in the server's packs.
        pill.OnClickBuy();
        Assert.True(EngineHost.RunUntil(() => store.labelGold.text == "49900"));
        Assert.Equal(49900, servers.GameService.Account.role_info.role_gold);
        Assert.Contains(servers.GameService.Account.role_packs, c => c.item_id == 30001 && c.item_num == 6);

        // the house tab: the house bought stands on the map as the role's house
        GameObject home = SceneControl.BackCamera.transform.Find("Anchor/MainPanel/MyBuildings/BuildingHome").gameObject;
        // Buying the house updates the map's BuildingHome, so BuildingObject and the UIImageButton
        // added with it are attached before the purchase.
        home.AddComponent<UIImageButton>();
        BuildingObject building = home.AddComponent<BuildingObject>();
        // OnSelectVIP with true switches to the tab where slot 1 holds the house, whose limit
        // label is empty.
        store.SendMessage("OnSelectVIP", true);
        ItemObject house = store.ItemObject[1].GetComponent<ItemObject>();
        Assert.Equal("青瓦房", house.itemName.text);
        Assert.Equal(string.Empty, house.limitCount.text);
        house.OnClickBuy();
        // The house purchase waits on the popup; OnClickOK confirms it.
        SceneControl.PopUpPanel.SendMessage("OnClickOK");
        Assert.True(EngineHost.RunUntil(() => building.buildingSprite.spriteName == "item35002"));
        Assert.Equal(ChineseScript.ModernBuyOK, Harness.Message());
        Assert.Equal(35002, GameRoleData.RoleData.roleInfoOther.role_house);
        Assert.Equal(35002, servers.GameService.Account.role_info_other.role_house);
        // 49900 less the house's 20000 leaves 29900 gold, and role_house becomes 35002 on both
        // client and server.
        Assert.Equal(29900, servers.GameService.Account.role_info.role_gold);
    }

    [Fact]
    public void ItemShopVipItemAsksToBecomeVipAndOpensRecharge()
    {
        Servers.StandIns servers = Harness.Home();
        ItemStoreController store = OpenItemStore();
        SceneControl.ChongZhi.SetActive(false);

        // Buying the VIP1 slot without VIP raises a popup that offers to become VIP1.
        store.ItemObject[1].GetComponent<ItemObject>().OnClickBuy();
        PopUpController popUp = SceneControl.PopUpPanel.GetComponent<PopUpController>();
        Assert.Equal("该商品只对vip1出售，是否立即成为vip1?", popUp.PopUpBoxes.GetComponentInChildren<UILabel>().text);
        // Confirming only activates ChongZhi and hides the store. After twenty frames the ingots
        // are still 1000 and role_vip is still 0, so nothing was bought or charged.
        popUp.SendMessage("OnClickOK");
        Assert.True(SceneControl.ChongZhi.activeSelf);
        Assert.False(store.gameObject.activeSelf);
        EngineHost.RunFrames(20);
        Assert.Equal(1000, servers.GameService.Account.role_info.role_gold_ingot);
        Assert.Equal(0, GameRoleData.RoleData.roleInfo.role_vip);
    }

    [Fact]
    public void RechargeOpensWhenIngotsRunShort()
    {
        Servers.StandIns servers = Harness.Home();
        SceneControl.ChongZhi.SetActive(false);
        // The server's ingots are cut to 5 and sent with PushMoney. The wait confirms the client
        // holds the new balance before the store opens.
        servers.GameService.Account.role_info.role_gold_ingot = 5;
        servers.GameService.PushMoney();
        Assert.True(EngineHost.RunUntil(() => GameRoleData.RoleData.roleInfo.role_gold_ingot == 5));

        ItemStoreController store = OpenItemStore();
        // OnClickRefresh with 5 ingots brings up the shortage popup. Its OK activates ChongZhi and
        // leaves the server's balance at 5.
        store.SendMessage("OnClickRefresh");
        PopUpController popUp = SceneControl.PopUpPanel.GetComponent<PopUpController>();
        Assert.Equal(ChineseScript.NotEnoughIngot + ",请充值.", popUp.PopUpBoxes.GetComponentInChildren<UILabel>().text);
        popUp.SendMessage("OnClickOK");
        Assert.True(SceneControl.ChongZhi.activeSelf);
        EngineHost.RunFrames(20);
        Assert.Equal(5, servers.GameService.Account.role_info.role_gold_ingot);
    }

    [Fact]
    public void VipMallListsItsItemsAndBuysOne()
    {
        Servers.StandIns servers = Harness.Home();
        SceneControl.ItemStore.SetActive(false);
        GameObject panel = SceneControl.VipStore;
        panel.SetActive(false);
        VIPStoreController mall = panel.AddComponent<VIPStoreController>();
        Scenes.Tap("HomeUI.Mall");
        // Three rows are expected, VIPItem00 to VIPItem02.
        Assert.Equal(3, mall.ItemList.childCount);
        Assert.Equal("青铜剑", mall.ItemList.FindChild("VIPItem02").GetComponent<ItemObject>().itemName.text);
        ItemObject gem = mall.ItemList.FindChild("VIPItem01").GetComponent<ItemObject>();
        Assert.Equal("一级攻击宝石", gem.itemName.text);

        // The gem costs 500 gold, so 50000 becomes 49500 on both the label and the account, and
        // five of item 31001 end up in the server's packs.
        gem.OnClickBuy();
        Assert.True(EngineHost.RunUntil(() => Harness.Message() == "购买成功"));
        Assert.Equal("49500", mall.labelGold.text);
        Assert.Equal(49500, servers.GameService.Account.role_info.role_gold);
        Assert.Contains(servers.GameService.Account.role_packs, c => c.item_id == 31001 && c.item_num == 5);
    }

    [Fact]
    public void BlackMarketShowsThePetsAndBuysOne()
    {
        Servers.StandIns servers = Harness.Home();
        GameObject panel = SceneControl.BlackShopPanel;
        panel.SetActive(false);
        BlackShopController shop = panel.AddComponent<BlackShopController>();
        Scenes.Tap("HomeUI.BlackShop");
        EngineHost.RunFrame();
        Transform arms = shop.transform.FindChild("ArmsPanel/Arms0");
        Assert.Equal("旺财", arms.FindChild("Name").GetComponent<UILabel>().text);
        Assert.Equal("100", arms.FindChild("Buy/Money").GetComponent<UILabel>().text);

        // OnClickBuy takes the row's BtnBuy object as its argument, which identifies the chosen
        // pet row; the purchase then waits on the popup.
        shop.SendMessage("OnClickBuy", arms.FindChild("Buy/BtnBuy").gameObject);
        PopUpController popUp = SceneControl.PopUpPanel.GetComponent<PopUpController>();
        Assert.Equal(ChineseScript.ModernClickBuy, popUp.PopUpBoxes.GetComponentInChildren<UILabel>().text);
        popUp.SendMessage("OnClickOK");
        // roleDogz stays null until the purchase lands; afterwards it holds dogz_id 1, and the
        // server's ingots are 1000 less 100.
        Assert.True(EngineHost.RunUntil(() => GameRoleData.RoleData.roleDogz != null));
        Assert.Equal(ChineseScript.ModernBuyOK, Harness.Message());
        Assert.Equal(1, GameRoleData.RoleData.roleDogz.dogz_id);
        Assert.Equal(900, servers.GameService.Account.role_info.role_gold_ingot);
    }

    [Fact]
    public void MonsterBookShowsAMonsterAndGivesItsRewardOnce()
    {
        Servers.StandIns servers = Harness.Home();
        GameObject panel = SceneControl.BookPanel;
        panel.SetActive(false);
        BookController book = panel.AddComponent<BookController>();
        // rewardPanel starts hidden, so its later activeSelf shows that the chapter reward was
        // paid.
        book.rewardPanel.SetActive(false);
        GameObject monsterPrefab = Resources.Load<GameObject>("Book/Monster");
        // The Monster prefab from Resources gets a BoxCollider and MonsterBookController, so the
        // monster copies the book builds from it can be clicked.
        monsterPrefab.AddComponent<BoxCollider>();
        monsterPrefab.AddComponent<MonsterBookController>();
        GameObject button = HomeUIController.mInstance.transform.Find("BottomRight/MenuBottom/Book").gameObject;
        // The G child on the Book menu button is expected to disappear once Book is sent to
        // HomeUIController with that button.
        Assert.True(button.transform.Find("G").gameObject.activeSelf);
        HomeUIController.mInstance.SendMessage("Book", button);
        Assert.False(button.transform.Find("G").gameObject.activeSelf);
        GameObject monster = book.transform.Find("MissionLine/1/Panel/1001").gameObject;
        EngineHost.RunFrame();

        // Clicking monster 1001 on chapter 1's page fills the info panel with its name and a
        // reward of 500.
        EngineHost.Click(monster);
        Assert.Equal("山贼", book.transform.Find("MonsterInfoPanel/AttributeL/Name").GetComponent<UILabel>().text);
        Assert.Equal("500", book.transform.Find("MonsterInfoPanel/RewardNum").GetComponent<UILabel>().text);
        // the doubled reward, for the 10 ingots of baseDatas 32001
        book.SendMessage("RewardChange");
        Assert.True(EngineHost.RunUntil(() => Harness.Message() == "恭喜你获得了1000金币"));
        // Doubling pays 1000 gold, taking 50000 to 51000, for 10 ingots, taking 1000 to 990, and
        // marks the first book record rewarded.
        Assert.Equal(51000, servers.GameService.Account.role_info.role_gold);
        Assert.Equal(990, servers.GameService.Account.role_info.role_gold_ingot);
        Assert.Equal(1, servers.GameService.Account.role_books[0].is_reward);
        // the chapter marks refreshed: page 2's monster, lit and not rewarded, keeps its mark
        Assert.Equal("可领取奖励", book.transform.Find("MissionLine/2/RewardL").GetComponent<UILabel>().text);
        // Rewards on the already rewarded monster only reports that the reward was taken.
        book.SendMessage("Rewards");
        Assert.Equal("奖励已经领取", Harness.Message());

        // the chapter's monsters all rewarded: its reward (the chapter row's 20 ingots) is paid once
        GameObject chapter = book.transform.Find("MissionLine/1/RewardIcon").gameObject;
        Assert.False(chapter.transform.Find("Lock").gameObject.activeSelf);
        // OnBtnGetReward gets the chapter's reward icon, which must be unlocked. Afterwards the
        // icon is hidden, the panel shows 20, ingots go from 990 to 1010, and book 1000 is
        // recorded on both sides.
        book.SendMessage("OnBtnGetReward", chapter);
        Assert.True(EngineHost.RunUntil(() => book.rewardPanel.activeSelf));
        Assert.Equal("20元宝", book.num.text);
        Assert.False(chapter.activeSelf);
        Assert.Equal(1010, servers.GameService.Account.role_info.role_gold_ingot);
        Assert.Contains(servers.GameService.Account.role_books, c => c.book_id == 1000);
        Assert.Contains(GameRoleData.RoleData.roleBook, c => c.book_id == 1000 && c.is_reward == 1);
    }
}
