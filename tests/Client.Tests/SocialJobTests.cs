/*
 * Exercises the union, union-siege, mail, friend, flower and chat screens of the home scene
 * against the servers object from Harness.Home, checking the client's panels and the account
 * records on the servers. The helpers rebuild the wiring each controller reads: Prefab makes
 * holder objects under one inactive root, Widgets and Objects collect numbered children into
 * arrays, and UnionPanel fits out the BangPai panel with its no-union and union pages. JoinUnion
 * seeds the tester into the first union before the panel opens. Shown finds whichever copy of a
 * script is active, because the pages shown are copies of the inactive holders. Replies are
 * awaited with EngineHost.RunUntil.
 */
using System.Linq;
using Client;
using GameServer.Model;
using GameServer.Service;
using GameServer.ShareModel;
using UnityEngine;
using Xunit;

public class SocialJobTests
{
    /// <summary>
    /// This is the root of all holders, created on first use and kept inactive. xUnit makes a new
    /// class instance for each test, so each test gets its own root.
    /// </summary>
    private GameObject prefabs;

    // A prefab: kept outside the scene's live tree, copied by Instantiate.
    private GameObject Prefab(string name)
    {
        // The root is made lazily, so tests that need no holders create none.
        if (prefabs == null)
        {
            prefabs = new GameObject("Prefabs");
            prefabs.SetActive(false);
        }
        // Each call adds a new child; asking for the same name twice gives two holders.
        GameObject prefab = new GameObject(name);
        prefab.transform.parent = prefabs.transform;
        return prefab;
    }

    // The widgets a prefab's array field holds: children name0..nameN-1 with the component.
    private static T[] Widgets<T>(GameObject owner, string name, int count) where T : Component
    {
        // For example, name "label" with count 2 reads label0 and label1. Transform.Find returns
        // null for a missing child, so a wrong count throws here, and a child without T leaves a
        // null entry.
        T[] widgets = new T[count];
        for (int i = 0; i < count; i++)
        {
            widgets[i] = owner.transform.Find(name + i).GetComponent<T>();
        }
        return widgets;
    }

    private static GameObject[] Objects(GameObject owner, int count)
    {
        // Reads the children go0 to go(count-1) and keeps their GameObjects instead of a
        // component.
        return Widgets<Transform>(owner, "go", count).Select(c => c.gameObject).ToArray();
    }

    // The BangPai panel as the scene holds it: the no-union page (Bp1: create, join) and the union page (Bp2: MyBpInfo).
    private MyBpInfo UnionPanel()
    {
        // Both fields are static, so without this reset a previous test's union or escort state
        // would carry over; OpenedUnion waits for roleUnion to be loaded again.
        MyBpInfo.roleUnion = null;
        MyBpInfo.openEscort = false;
        GameObject panel = SceneControl.BangPai;
        panel.SetActive(false);
        BpInfoHandler handler = panel.AddComponent<BpInfoHandler>();
        handler.Bp1 = Prefab("Bp1");
        CreatBpScript create = handler.Bp1.transform.Find("Create").gameObject.AddComponent<CreatBpScript>();
        create.labels = Widgets<UILabel>(create.gameObject, "label", 2);
        create.sprites = Widgets<UISprite>(create.gameObject, "sprite", 1);
        JoinBpScript join = handler.Bp1.transform.Find("Join").gameObject.AddComponent<JoinBpScript>();
        join.itemTemplet.labels = Widgets<UILabel>(join.itemTemplet.gameObject, "label", 5);
        handler.Bp2 = Prefab("Bp2");
        MyBpInfo info = handler.Bp2.AddComponent<MyBpInfo>();
        info.labels = Widgets<UILabel>(info.gameObject, "label", 8);
        info.sprites = Widgets<UISprite>(info.gameObject, "sprite", 1);
        info.gos = Objects(info.gameObject, 11);
        // These indices become inactive holders because the tests attach the admin (1), donation
        // (3), transfer (4), incense (5), skill (6), store (7), escort (8) and copy (10) scripts
        // to them; indices 0, 2 and 9 stay as the go children.
        foreach (int i in new int[] { 1, 3, 4, 5, 6, 7, 8, 10 })
        {
            info.gos[i] = Prefab("go" + i);
        }
        info.itemTemplet.labels = Widgets<UILabel>(info.itemTemplet.gameObject, "label", 3);
        info.itemTemplet.sprites = Widgets<UISprite>(info.itemTemplet.gameObject, "sprite", 1);
        info.itemTemplet.gos = Objects(info.itemTemplet.gameObject, 2);
        return info;
    }

    // The tester as a member of the seeded union 逍遥派, or as its leader.
    private static UnionMember JoinUnion(Servers.StandIns servers, bool leader)
    {
        // Adds the tester to Account2.Unions[0] as member id 3 with 1000 member wealth and three
        // escort and banditry turns. It also raises the union's member count, which the list shows
        // as 2/20 before this call.
        Role_Info role = servers.GameService.Account.role_info;
        Role_Union union = servers.GameService.Account2.Unions[0];
        UnionMember me = new UnionMember();
        me.role_name = role.role_name;
        me.role_level = role.role_level;
        me.role_profession = role.role_profession;
        me.role_sex = role.role_sex;
        me.role_union_member = new Role_Union_Member();
        me.role_union_member.union_member_id = 3;
        me.role_union_member.union_id = union.union_id;
        me.role_union_member.union_login_id = role.login_id;
        me.role_union_member.union_member_weath = 1000;
        me.role_union_member.union_member_weath_max = 1000;
        me.role_union_member.union_escort_times = 3;
        me.role_union_member.union_bandit_times = 3;
        servers.GameService.Account2.UnionMembers.Add(me);
        union.union_member++;
        // With leader set, the union's leader id and name become the tester's, and the page then
        // shows the leader's buttons.
        if (leader)
        {
            union.union_leader_id = role.login_id;
            union.union_leader_name = role.role_name;
        }
        return me;
    }

    // The scene's active instance of a script (null when none is shown).
    private static T Shown<T>() where T : Object
    {
        // FindObjectOfType skips inactive objects, so holders under the inactive root are never
        // returned, only a shown copy.
        return (T)Object.FindObjectOfType(typeof(T));
    }

    private static MyBpInfo OpenedUnion()
    {
        // The union page must be active and the static roleUnion loaded before the page's labels
        // can be read.
        Assert.True(EngineHost.RunUntil(() => Shown<MyBpInfo>() != null && MyBpInfo.roleUnion != null));
        return Shown<MyBpInfo>();
    }

    [Fact]
    public void UnionPageListsUnionsAppliesToOneThenCreatesAUnionAndShowsIt()
    {
        Servers.StandIns servers = Harness.Home();
        UnionPanel();
        Scenes.Tap("HomeUI.BangPai");
        Assert.True(EngineHost.RunUntil(() => Shown<JoinBpScript>() != null));
        JoinBpScript join = Shown<JoinBpScript>();
        // One union can be joined: the seeded one, with two of twenty places taken.
        Assert.True(EngineHost.RunUntil(() => join.itemGrid.transform.childCount == 1));
        JoinItemScript item = join.itemGrid.GetComponentInChildren<JoinItemScript>();
        Assert.Equal("逍遥派", item.labels[0].text);
        Assert.Equal("2/20", item.labels[3].text);

        // ClickBtn on the row applies; the row then reads as applied, and the server holds one
        // application.
        item.SendMessage("ClickBtn");
        Assert.True(EngineHost.RunUntil(() => item.labels[4].text == "已申请"));
        Assert.Single(servers.GameService.Account2.UnionApplies);

        CreatBpScript create = Shown<CreatBpScript>();
        // OnSubmit sets the name, and ClickBtn creates the union. The tester leads a one-member
        // union, the create page is gone and gold drops from 50000 to 49000.
        create.SendMessage("OnSubmit", "新帮派");
        create.SendMessage("ClickBtn");
        MyBpInfo info = OpenedUnion();
        Assert.Equal("新帮派", info.labels[0].text);
        Assert.Equal(GameRoleData.RoleData.roleInfo.role_name, info.labels[1].text);
        Assert.Equal("1/20", info.labels[2].text);
        // A leader alone in the union sees this label on button 6; with other members the same
        // button reads differently, as the transfer test shows.
        Assert.Equal("解散", info.labels[6].text);
        Assert.Equal(GameRoleData.RoleData.roleInfo.role_name, info.itemGrid.GetComponentInChildren<MemberItemScript>().labels[0].text);
        Assert.Null(Shown<CreatBpScript>());
        Assert.Equal(49000, servers.GameService.Account.role_info.role_gold);
    }

    [Fact]
    public void UnionLeaderTransfersTheUnionThenLeavesIt()
    {
        Servers.StandIns servers = Harness.Home();
        JoinUnion(servers, true);
        MyBpInfo bp2 = UnionPanel();
        // The transfer script is attached to holder 4 with its template labels before the tap, so
        // the copy the page makes carries them.
        TransferBpScript transferPrefab = bp2.gos[4].AddComponent<TransferBpScript>();
        transferPrefab.itemTemplet.labels = Widgets<UILabel>(transferPrefab.itemTemplet.gameObject, "label", 3);
        Scenes.Tap("HomeUI.BangPai");
        MyBpInfo info = OpenedUnion();
        Assert.Equal("转让", info.labels[6].text);
        // The three rows are the two seeded members and the tester.
        Assert.Equal(3, info.itemGrid.transform.childCount);

        info.SendMessage("ClickBtnTransfer");
        TransferBpScript transfer = info.GetComponentInChildren<TransferBpScript>();
        TransferItemScirpt[] others = transfer.itemGrid.GetComponentsInChildren<TransferItemScirpt>();
        // The transfer list names only the other two members.
        Assert.Equal(new string[] { "林月如", "李逍遥" }, others.Select(c => c.labels[0].text).ToArray());
        others[0].SendMessage("ClickBtnTransfer");
        // After the hand-over the leader label changes, button 6 turns into leave, and the
        // transfer page closes.
        Assert.True(EngineHost.RunUntil(() => info.labels[1].text == "林月如"));
        Assert.Equal("退出", info.labels[6].text);
        Assert.False(transfer.gameObject.activeSelf);

        // The same message now leaves the union after the popup is confirmed. BangPai closes, and
        // the server union drops from 3 members to 2 without login 10001.
        info.SendMessage("ClickBtnTransfer");
        SceneControl.PopUpPanel.SendMessage("OnClickOK");
        Assert.False(SceneControl.BangPai.activeSelf);
        Assert.True(EngineHost.RunUntil(() => servers.GameService.Account2.Unions[0].union_member == 2));
        Assert.DoesNotContain(servers.GameService.Account2.UnionMembers, c => c.role_union_member.union_login_id == 10001);
    }

    [Fact]
    public void UnionLeaderTakesAnApplicantIn()
    {
        Servers.StandIns servers = Harness.Home();
        UnionMember me = JoinUnion(servers, true);
        // An application from login 20002 to the tester's union is put on the server before the
        // page opens.
        ApplyUnionMember apply = new ApplyUnionMember();
        apply.role_name = "赵灵儿";
        apply.role_level = 9;
        apply.role_union_apply = new Role_Union_Apply();
        apply.role_union_apply.union_apply_id = 5;
        apply.role_union_apply.union_login_id = 20002;
        apply.role_union_apply.union_id = me.role_union_member.union_id;
        servers.GameService.Account2.UnionApplies.Add(apply);
        MyBpInfo bp2 = UnionPanel();
        bp2.gos[1].AddComponent<AdminBpScript>();
        Scenes.Tap("HomeUI.BangPai");
        MyBpInfo info = OpenedUnion();

        info.SendMessage("ClickBtnAdmin");
        AdminBpScript admin = info.GetComponentInChildren<AdminBpScript>();
        Assert.True(EngineHost.RunUntil(() => admin.roleUnionApplys != null && admin.roleUnionApplys.Count == 1));
        Transform row = admin.itemGrid.transform.Find("0");
        Assert.Equal("赵灵儿", row.Find("Name").GetComponent<UILabel>().text);
        // ClickAgree takes the row's Agree button. The row hides, the applicant becomes a member
        // and the server's applications empty.
        admin.SendMessage("ClickAgree", row.Find("Agree").gameObject);
        Assert.True(EngineHost.RunUntil(() => admin.roleUnionApplys.Count == 0));
        Assert.False(row.gameObject.activeSelf);
        Assert.Contains(servers.GameService.Account2.UnionMembers, c => c.role_union_member.union_login_id == 20002);
        Assert.Empty(servers.GameService.Account2.UnionApplies);
    }

    // The union page's donation prefab.
    private static void DonationPrefab(MyBpInfo bp2)
    {
        // Inputs and labels at index 0 serve gold and those at index 1 serve ingots, as the
        // donation tests read them.
        DonateBpScript prefab = bp2.gos[3].AddComponent<DonateBpScript>();
        prefab.inputs = Widgets<UIInput>(bp2.gos[3], "input", 2);
        prefab.labels = Widgets<UILabel>(bp2.gos[3], "label", 2);
    }

    private DonateBpScript OpenDonation(Servers.StandIns servers)
    {
        // The tester joins as a plain member, and the donation page opens through ClickDonate on
        // the shown union page.
        JoinUnion(servers, false);
        DonationPrefab(UnionPanel());
        Scenes.Tap("HomeUI.BangPai");
        OpenedUnion().SendMessage("ClickDonate");
        return Shown<DonateBpScript>();
    }

    // From the union page: 5000 gold given, past level 1's need of 1000, and the donation closed; the page shows level 2.
    private static MyBpInfo DonateToLevelTwo()
    {
        // This works on the union page that is already shown, so it is called after a sub-page of
        // that page has been closed.
        MyBpInfo info = OpenedUnion();
        info.SendMessage("ClickDonate");
        DonateBpScript donate = Shown<DonateBpScript>();
        donate.SendMessage("OnSubmit0", "5000");
        donate.SendMessage("ClickBtn0");
        Assert.True(EngineHost.RunUntil(() => donate.labels[0].text == "今日还能捐献95000金币"));
        donate.SendMessage("ClickClose");
        Assert.True(EngineHost.RunUntil(() => info.labels[3].text == "2"));
        return info;
    }

    [Fact]
    public void UnionDonationGivesGoldToTheUnion()
    {
        Servers.StandIns servers = Harness.Home();
        DonateBpScript donate = OpenDonation(servers);
        // The daily allowances start at 100000 gold and 100 ingots.
        Assert.Equal("今日还能捐献100000金币", donate.labels[0].text);
        Assert.Equal("今日还能捐献100元宝", donate.labels[1].text);

        // 5432 is expected to be rewritten to 5000 in the gold input before anything is sent.
        donate.SendMessage("OnSubmit0", "5432");
        Assert.Equal("5000", donate.inputs[0].text);
        donate.SendMessage("ClickBtn0");
        Assert.True(EngineHost.RunUntil(() => donate.labels[0].text == "今日还能捐献95000金币"));
        // 50000 less the 5000 donated leaves 45000 gold.
        Assert.Equal(45000, servers.GameService.Account.role_info.role_gold);
        // 500 + 5000 passes level 1's need of 1000: level 2, the rest kept
        Assert.Equal(2, servers.GameService.Account2.Unions[0].union_level_id);
        Assert.Equal(4500, servers.GameService.Account2.Unions[0].union_weath);
        donate.SendMessage("ClickClose");
        MyBpInfo info = Shown<MyBpInfo>();
        Assert.True(EngineHost.RunUntil(() => info.labels[3].text == "2"));
        // The label shows the wealth against the need of level 2: 4500 of 5000.
        Assert.Equal("4500/5000", info.labels[4].text);
    }

    // Rule: the union rises while its wealth reaches its level's need, and stays at the last level past it
    [Fact]
    public void UnionWealthPastTheLastLevelsNeedKeepsTheLastLevel()
    {
        Servers.StandIns servers = Harness.Home();
        DonateBpScript donate = OpenDonation(servers);
        // The union's wealth is set directly on the server before donating.
        servers.GameService.Account2.Unions[0].union_weath = 6000;
        donate.SendMessage("OnSubmit1", "100");
        donate.SendMessage("ClickBtn1");
        // 100 ingots use up the whole daily ingot allowance.
        Assert.True(EngineHost.RunUntil(() => donate.labels[1].text == "今日还能捐献0元宝"));
        donate.SendMessage("ClickClose");
        MyBpInfo info = Shown<MyBpInfo>();
        Assert.True(EngineHost.RunUntil(() => info.labels[3].text == "2"));
        // 6000 plus the 100 donated is 6100. Level 1's need of 1000 lifts the union to level 2
        // with 5100, which passes level 2's need of 5000 without a further rise.
        Assert.Equal("5100/5000", info.labels[4].text);
        Assert.Equal(5100, servers.GameService.Account2.Unions[0].union_weath);
    }

    [Fact]
    public void UnionDonationOverTheDailyLimitIsRefused()
    {
        Servers.StandIns servers = Harness.Home();
        DonateBpScript donate = OpenDonation(servers);
        // 150 ingots exceed the daily 100 and are refused at the button. 900 gold is refused on
        // submit for being under 1000, and the input is cleared.
        donate.SendMessage("OnSubmit1", "150");
        donate.SendMessage("ClickBtn1");
        Assert.Equal("今日捐献元宝总金额不能超过上限", Harness.Message());
        donate.SendMessage("OnSubmit0", "900");
        Assert.Equal("捐献金币不能低于1000", Harness.Message());
        Assert.Equal(string.Empty, donate.inputs[0].text);
        EngineHost.RunFrames(10);
        // After ten frames nothing has changed: ingots are still 1000 and union wealth is still
        // 500.
        Assert.Equal(1000, servers.GameService.Account.role_info.role_gold_ingot);
        Assert.Equal(500, servers.GameService.Account2.Unions[0].union_weath);
    }

    [Fact]
    public void UnionIncenseOncePerDayGivesReputationAndShowsTheLog()
    {
        Servers.StandIns servers = Harness.Home();
        JoinUnion(servers, false);
        MyBpInfo bp2 = UnionPanel();
        IncenseBpScript prefab = bp2.gos[5].AddComponent<IncenseBpScript>();
        prefab.labels = Widgets<UILabel>(bp2.gos[5], "label", 16);
        prefab.sprites = Widgets<UISprite>(bp2.gos[5], "sprite", 4);
        prefab.colliders = Widgets<BoxCollider>(bp2.gos[5], "collider", 3);
        Scenes.Tap("HomeUI.BangPai");
        OpenedUnion().SendMessage("ClickIncense");
        IncenseBpScript incense = Shown<IncenseBpScript>();
        Assert.Equal("高级香", incense.labels[4].text);
        Assert.Equal("消耗20元宝", incense.labels[6].text);
        // Collider 0 becomes enabled once the day's incense state arrives, and one offering
        // disables it again, which keeps the offering to once a day.
        Assert.True(EngineHost.RunUntil(() => incense.colliders[0].enabled));

        incense.SendMessage("ClickItem0");
        Assert.True(EngineHost.RunUntil(() => incense.labels[12].text != string.Empty));
        // The log line names the tester and the 10 reputation gained.
        Assert.Equal("1分钟前[fecb65]测试玩家[-]上了普通香，获得10声望和帮贡\n", incense.labels[12].text);
        Assert.False(incense.colliders[0].enabled);
        // Reputation goes from 500 to 510 and gold from 50000 to 49000.
        Assert.Equal(510, servers.GameService.Account.role_info.role_reputation);
        Assert.Equal(49000, servers.GameService.Account.role_info.role_gold);
    }

    [Fact]
    public void UnionSkillIsStudiedWithTheMembersWealth()
    {
        Servers.StandIns servers = Harness.Home();
        UnionMember me = JoinUnion(servers, false);
        MyBpInfo bp2 = UnionPanel();
        // The donation script is fitted too, because DonateToLevelTwo opens the donation page
        // later in this test.
        DonationPrefab(bp2);
        BpSkillScript prefab = bp2.gos[6].AddComponent<BpSkillScript>();
        prefab.labels = Widgets<UILabel>(bp2.gos[6], "label", 2);
        prefab.skillItems = Widgets<BpSkillItemScript>(bp2.gos[6], "skill", 2);
        foreach (BpSkillItemScript item in prefab.skillItems)
        {
            // Each skill row gets three labels and one sprite from its own label and sprite
            // children.
            item.lables = Widgets<UILabel>(item.gameObject, "label", 3);
            item.sprites = Widgets<UISprite>(item.gameObject, "sprite", 1);
        }
        Scenes.Tap("HomeUI.BangPai");
        OpenedUnion().SendMessage("ClickBtnSkill");
        BpSkillScript skill = Shown<BpSkillScript>();
        Assert.Equal("我的帮贡：1000", skill.labels[1].text);
        Assert.Equal("强身术 LV0", skill.skillItems[0].lables[0].text);
        Assert.Equal("帮贡：300", skill.skillItems[0].lables[2].text);
        // The second skill stays hidden while the union is at level 1.
        Assert.False(skill.skillItems[1].gameObject.activeSelf);

        // Studying costs 300 of the member's wealth, from 1000 to 700, and skill 601 reaches level
        // 1 on the server.
        skill.skillItems[0].SendMessage("ClickStudySkill");
        Assert.True(EngineHost.RunUntil(() => skill.labels[1].text == "我的帮贡：700"));
        Assert.Equal("强身术 LV1", skill.skillItems[0].lables[0].text);
        Assert.Equal(1, servers.GameService.Account.role_union_skills.Single(c => c.union_skill_id == 601).union_skill_level);
        Assert.Equal(700, me.role_union_member.union_member_weath);

        // at union level 2 its skill is shown and studied
        skill.SendMessage("ClickClose");
        // At level 2 the second skill shows. The member's wealth is 700 plus the 5000 donated,
        // 5700, so the expected 5200 means studying 602 took 500.
        DonateToLevelTwo().SendMessage("ClickBtnSkill");
        Assert.True(skill.skillItems[1].gameObject.activeSelf);
        Assert.Equal("铁壁术 LV0", skill.skillItems[1].lables[0].text);
        skill.skillItems[1].SendMessage("ClickStudySkill");
        Assert.True(EngineHost.RunUntil(() => skill.skillItems[1].lables[0].text == "铁壁术 LV1"));
        Assert.Equal("我的帮贡：5200", skill.labels[1].text);
        Assert.Equal(1, servers.GameService.Account.role_union_skills.Single(c => c.union_skill_id == 602).union_skill_level);
    }

    [Fact]
    public void UnionStoreSellsForWealthUpToTheBuyCount()
    {
        Servers.StandIns servers = Harness.Home();
        UnionMember me = JoinUnion(servers, false);
        MyBpInfo bp2 = UnionPanel();
        // UnionStore goes on holder 7, and the donation script is added for the level-2 part of
        // the test.
        bp2.gos[7].AddComponent<UnionStore>();
        DonationPrefab(bp2);
        Scenes.Tap("HomeUI.BangPai");
        OpenedUnion().SendMessage("ClickBtnStore");
        UnionStore store = Shown<UnionStore>();
        Assert.Equal("[f9e291]帮派个人贡献:[-][f6f0d7]1000[-]", store.contribution.text);
        Assert.Equal(2, store.itemsPanel.transform.childCount);
        // Store rows are named by their ids, 71 and 72.
        Transform potion = store.itemsPanel.transform.Find("71");
        Assert.Equal("体力药水", potion.Find("Label").GetComponent<UILabel>().text);
        Assert.Equal("(0/1)", potion.Find("Count").GetComponent<UILabel>().text);
        Assert.Equal("贡献:200", potion.Find("Need").GetComponent<UILabel>().text);
        Transform locked = store.itemsPanel.transform.Find("72");
        Assert.Equal("帮派Lv2", locked.Find("LV/Label").GetComponent<UILabel>().text);
        // Row 72 needs union level 2, so its buy button's collider is disabled.
        Assert.False(locked.Find("Button").GetComponent<BoxCollider>().enabled);

        // The potions are summed over all pack rows of item 33001, so the check holds however the
        // items are split.
        int potions = servers.GameService.Account.role_packs.Where(c => c.item_id == 33001).Sum(c => c.item_num);
        store.SendMessage("OnClickBuy", potion.Find("Button").gameObject);
        // 1000 less the 200 price leaves 800; the count reads 1/1 and the button is disabled.
        Assert.True(EngineHost.RunUntil(() => store.contribution.text == "[f9e291]帮派个人贡献:[-][f6f0d7]800[-]"));
        Assert.Equal("(1/1)", potion.Find("Count").GetComponent<UILabel>().text);
        Assert.False(potion.Find("Button").GetComponent<BoxCollider>().enabled);
        Assert.Equal(800, me.role_union_member.union_member_weath);
        Assert.Equal(potions + 1, servers.GameService.Account.role_packs.Where(c => c.item_id == 33001).Sum(c => c.item_num));

        // at union level 2 its store item is sold
        store.SendMessage("OnClickClose");
        // After donating 5000 the contribution is 5800 and row 72 unlocks; buying it leaves 5700.
        DonateToLevelTwo().SendMessage("ClickBtnStore");
        locked = store.itemsPanel.transform.Find("72");
        Assert.True(locked.Find("Button").GetComponent<BoxCollider>().enabled);
        int pills = servers.GameService.Account.role_packs.Where(c => c.item_id == 30001 && c.item_state == 16001).Sum(c => c.item_num);
        store.SendMessage("OnClickBuy", locked.Find("Button").gameObject);
        Assert.True(EngineHost.RunUntil(() => store.contribution.text == "[f9e291]帮派个人贡献:[-][f6f0d7]5700[-]"));
        Assert.Equal(pills + 1, servers.GameService.Account.role_packs.Where(c => c.item_id == 30001 && c.item_state == 16001).Sum(c => c.item_num));
    }

    private BpEscortScript OpenEscort(Servers.StandIns servers)
    {
        JoinUnion(servers, false);
        GameObject prefab = UnionPanel().gos[8];
        BpEscortScript escort = prefab.AddComponent<BpEscortScript>();
        escort.labels = Widgets<UILabel>(prefab, "label", 14);
        escort.sprites = Widgets<UISprite>(prefab, "sprite", 4);
        escort.gos = Objects(prefab, 3);
        escort.itemEscorts = Widgets<BpEscortItemScript>(prefab, "cart", 5);
        escort.itemLabels = Widgets<UILabel>(prefab, "itemLabel", 15);
        escort.itemSprites = Widgets<UISprite>(prefab, "itemSprite", 5);
        // checkPos gets five zero vectors, one for each cart slot.
        escort.checkPos = new Vector3[5];
        Scenes.Tap("HomeUI.BangPai");
        OpenedUnion().SendMessage("ClickBtnEscort");
        escort = Shown<BpEscortScript>();
        // Returns once slot 0 names the seeded member's cart.
        Assert.True(EngineHost.RunUntil(() => escort.itemEscorts[0].transform.Find("Label").GetComponent<UILabel>().text == "李逍遥"));
        return escort;
    }

    [Fact]
    public void UnionEscortDrawsACartAndSetsOff()
    {
        Servers.StandIns servers = Harness.Home();
        BpEscortScript escort = OpenEscort(servers);
        Assert.Equal("今日还可运镖 3 次", escort.labels[2].text);
        Assert.False(escort.itemEscorts[1].gameObject.activeSelf);

        escort.SendMessage("ClickStartEscort");
        Assert.True(EngineHost.RunUntil(() => escort.labels[8].text == "随机镖车"));
        // the draw by the rows' odds, only the silver cart's above 0
        foreach (Base_Union_Escort row in servers.GameService.BaseData.baseUnionEscorts.Where(c => c.escort_name != "银车"))
        {
            row.odds = 0;
        }
        // The first ClickStart0 draws the cart, and the second sets it off.
        escort.SendMessage("ClickStart0");
        Assert.True(EngineHost.RunUntil(() => escort.labels[8].text == "押送银车"));
        escort.SendMessage("ClickStart0");
        Assert.True(EngineHost.RunUntil(() => escort.itemEscorts[1].gameObject.activeSelf));
        Assert.False(escort.gos[1].activeSelf);
        // Turns drop from 3 to 2, the tester's cart appears in slot 1, and the server records
        // escort id 3.
        Assert.Equal("今日还可运镖 2 次", escort.labels[2].text);
        Assert.Equal("测试玩家", escort.itemEscorts[1].transform.Find("Label").GetComponent<UILabel>().text);
        Assert.Equal(2, servers.GameService.Account2.UnionMembers.Last().role_union_member.union_escort_times);
        Assert.Equal(3, servers.GameService.Account2.Escorts.Last().escort_id);
    }

    [Fact]
    public void UnionBanditryRobsAnotherMembersCartInAFight()
    {
        Servers.StandIns servers = Harness.Home();
        BpEscortScript escort = OpenEscort(servers);
        // OnClick on slot 0 selects another member's cart; the expected take is 2 wealth.
        escort.itemEscorts[0].SendMessage("OnClick");
        Assert.True(EngineHost.RunUntil(() => escort.labels[6].text == "劫镖所得：2帮贡"));
        Assert.Equal("劫 镖", escort.labels[11].text);

        escort.SendMessage("ClickBandit");
        // The robbery loads the Battle scene with one fight record, cuts banditry turns from 3 to
        // 2 and sets the static openEscort.
        Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "Battle"));
        Assert.Single(BattleControl.ListPkData);
        Assert.Equal(2, servers.GameService.Account2.UnionMembers.Last().role_union_member.union_bandit_times);
        Assert.True(MyBpInfo.openEscort);
    }

    [Fact]
    public void UnionSiegeShowsTheContestAndPutsAMemberInTheTeam()
    {
        Servers.StandIns servers = Harness.Home();
        JoinUnion(servers, true);
        GameObject panel = SceneControl.BpPK;
        panel.SetActive(false);
        BpPkMgr pk = panel.AddComponent<BpPkMgr>();
        // pk.gos reads go0 to go13, and indices 8 to 13 are then replaced by inactive holders
        // named row8 to row13.
        pk.gos = Objects(panel, 14);
        for (int i = 8; i < 14; i++)
        {
            pk.gos[i] = Prefab("row" + i);
        }
        pk.win = Objects(panel, 12);
        pk.grids = Widgets<UIGrid>(panel, "grid", 6);
        pk.labels = Widgets<UILabel>(panel, "label", 3);
        pk.emnUnion = Widgets<UILabel>(panel, "union", 9);
        pk.members = Widgets<Transform>(panel, "member", 5);
        Scenes.Tap("HomeUI.Complicity");
        // The contest grid lists two unions once the siege data arrives.
        Assert.True(EngineHost.RunUntil(() => pk.grids[0].transform.childCount == 2));
        Transform first = pk.grids[0].transform.GetChild(0);
        Assert.Equal("逍遥派", first.Find("Label1").GetComponent<UILabel>().text);
        Assert.Equal("积分：6", first.Find("Label2").GetComponent<UILabel>().text);
        Assert.Equal("比赛进程：周一", pk.labels[2].text);
        Assert.Equal("未开赛", pk.grids[2].transform.Find("1/Label2").GetComponent<UILabel>().text);

        pk.SendMessage("ClickBtnSet");
        // the caller's union's members, the caller too
        Assert.True(EngineHost.RunUntil(() => pk.grids[5].transform.childCount == 3 && pk.gos[7].activeSelf));
        Assert.Equal("测试玩家", pk.grids[5].transform.Find("10001/Label0").GetComponent<UILabel>().text);
        Transform member = pk.grids[5].transform.Find("20001");
        Assert.Equal("李逍遥", member.Find("Label0").GetComponent<UILabel>().text);
        // ClickBtnAdd gets member 20001's Btn1. The member fills team slot 0, its row moves first
        // with Btn2 shown in place of Btn1, and the server's WarfareMembers becomes exactly
        // {20001}.
        pk.SendMessage("ClickBtnAdd", member.Find("Btn1").gameObject);
        Assert.True(EngineHost.RunUntil(() => pk.members[0].Find("Label0").GetComponent<UILabel>().text == "李逍遥"));
        member = pk.grids[5].transform.GetChild(0);
        Assert.Equal("20001", member.name);
        Assert.True(member.Find("Btn2").gameObject.activeSelf);
        Assert.False(member.Find("Btn1").gameObject.activeSelf);
        Assert.Equal(new long[] { 20001 }, servers.GameService.Account2.WarfareMembers.ToArray());
    }

    [Fact]
    public void UnionBossCopyInspiresThenFightsTheBoss()
    {
        Servers.StandIns servers = Harness.Home();
        JoinUnion(servers, false);
        MyBpInfo bp2 = UnionPanel();
        // The labels are read as boss name, hp and inspire count.
        bp2.gos[10].AddComponent<BpCopyHandler>().labels = Widgets<UILabel>(bp2.gos[10], "label", 3);
        Scenes.Tap("HomeUI.BangPai");
        OpenedUnion().SendMessage("ClickBtnCopy");
        BpCopyHandler copy = Shown<BpCopyHandler>();
        Assert.True(EngineHost.RunUntil(() => copy.labels[1].text == "300/300"));
        Assert.Equal("山贼", copy.labels[0].text);
        Assert.Equal("鼓舞：0", copy.labels[2].text);

        // One inspire raises the count from 0 to 1; ClickFight then loads the Battle scene.
        copy.SendMessage("ClickInspire");
        Assert.True(EngineHost.RunUntil(() => copy.labels[2].text == "鼓舞：1"));
        copy.SendMessage("ClickFight");
        Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "Battle"));
        // the boss keeps the hp the rounds left it
        ReactionData last = BattleControl.ListPkData.Single().listActionData.SelectMany(c => c.listReaction).Last(c => c.reaTeam == 1);
        Assert.Equal(last.hp, servers.GameService.Account2.UnionBoss.hp);
    }

    // The mail panel with its eight list rows (Email00-Email07), opened from the Home menu.
    private static EmailController OpenMail()
    {
        GameObject panel = SceneControl.EmailPanel;
        panel.SetActive(false);
        EmailController mail = panel.AddComponent<EmailController>();
        // EmailObjects gets rows Email00 to Email07 before the panel starts, so the controller
        // writes into those rows.
        for (int i = 0; i < 8; i++)
        {
            mail.EmailObjects.Add(mail.EmailListParent.Find("Email0" + i).GetComponent<EmailObject>());
        }
        HomeUIController.mInstance.SendMessage("Mail", HomeUIController.mInstance.transform.Find("TopLeft/MenuLeft/Mail").gameObject);
        Assert.True(EngineHost.RunUntil(() => panel.activeSelf));
        return mail;
    }

    [Fact]
    public void MailboxReadsASystemMailAndTakesItsAttachment()
    {
        Servers.StandIns servers = Harness.Home();
        EmailController mail = OpenMail();
        Assert.Equal("新手礼包", mail.EmailObjects[0].Theme.text);
        // With a single system mail, row 1 is hidden. The first mail shows in emailInfo straight
        // away, and the server then marks it read.
        Assert.False(mail.EmailObjects[1].gameObject.activeSelf);
        Assert.StartsWith("邮件主题:新手礼包", mail.emailInfo.label.text);
        Assert.True(mail.emailInfo.BtnGetReward.activeSelf);
        Assert.True(EngineHost.RunUntil(() => servers.GameService.EMails[0].email_is_read == 1));

        // Taking the attachment adds 1000 gold, from 50000 to 51000.
        mail.emailInfo.SendMessage("OnClickGetReward");
        Assert.True(EngineHost.RunUntil(() => Harness.Message() == "领取成功"));
        Assert.Equal(1, servers.GameService.EMails[0].email_is_get_reward);
        Assert.Equal(51000, servers.GameService.Account.role_info.role_gold);
    }

    [Fact]
    public void MailboxRepliesToAPrivateMailThenDeletesIt()
    {
        Servers.StandIns servers = Harness.Home();
        EmailController mail = OpenMail();
        // The check-box argument is a new GameObject whose name, CheckPrivate, selects the
        // private-mail list.
        mail.SendMessage("OnClickCheckBox", new GameObject("CheckPrivate"));
        Assert.Equal("李逍遥的私信", mail.EmailObjects[0].Theme.text);
        Assert.True(mail.emailInfo.BtnReply.activeSelf);

        mail.emailInfo.SendMessage("OnClickReply");
        Assert.True(mail.WriteEmail.gameObject.activeSelf);
        Assert.Equal("李逍遥", mail.WriteEmail.ReceivePlayerName.text);
        mail.WriteEmail.Content.text = "好的";
        // The reply is sent to login 20001 with the tester's name in the theme.
        mail.WriteEmail.SendMessage("OnClickSend");
        Assert.True(EngineHost.RunUntil(() => SceneControl.PopUpPanel.GetComponent<PopUpController>().PopUpBoxes.GetComponentInChildren<UILabel>().text == "发送成功"));
        EMail sent = servers.GameService.EMails.Last();
        Assert.Equal(20001, sent.login_id);
        Assert.Equal("测试玩家的私信", sent.email_theme);

        // Deleting the shown mail clears the reading pane, hides row 0 and flags the server's
        // second mail as deleted.
        mail.emailInfo.SendMessage("OnClickDelete");
        Assert.True(EngineHost.RunUntil(() => mail.emailInfo.label.text == "无"));
        Assert.False(mail.EmailObjects[0].gameObject.activeSelf);
        Assert.Equal(1, servers.GameService.EMails[1].email_is_delete);
    }

    // The friend panel (Home gives it its controller) with its eight list rows, opened from the Home menu
    // until it shows the friend list (Home's own friend and apply requests may still be answered).
    internal static FriendController OpenFriends()
    {
        GameObject panel = SceneControl.FriendPanel;
        panel.SetActive(false);
        // GetComponent is used because the panel already carries its controller.
        FriendController friends = panel.GetComponent<FriendController>();
        for (int i = 0; i < 8; i++)
        {
            panel.transform.Find("FriendList/" + i);
        }
        Scenes.Tap("HomeUI.Friend");
        Assert.True(EngineHost.RunUntil(() => Row(friends, "0/Is/Name") == "[f9e492]李逍遥" && friends.transform.Find("FriendList/0/Is").gameObject.activeSelf));
        return friends;
    }

    private static string Row(FriendController friends, string path)
    {
        // Reads a label under FriendList by relative path, such as 0/Is/Name for the friend name
        // in row 0.
        return friends.transform.Find("FriendList/" + path).GetComponent<UILabel>().text;
    }

    [Fact]
    public void FriendsListAcceptsAnApplicationAndDeletesAFriend()
    {
        Servers.StandIns servers = Harness.Home();
        FriendController friends = OpenFriends();
        Assert.Equal("[f9e492]赵灵儿", Row(friends, "1/Is/Name"));
        // Two friends, so row 2 is hidden and there is one page.
        Assert.False(friends.transform.Find("FriendList/2").gameObject.activeSelf);
        Assert.Equal("1/1", friends.transform.Find("Pages/PageLabel").GetComponent<UILabel>().text);

        // BeFriend switches to the applications: row 0 shows the applicant in its ToBe part with a
        // different colour tag.
        friends.BeFriend();
        Assert.True(EngineHost.RunUntil(() => Row(friends, "0/ToBe/Name") == "[ddb883]林月如" && !friends.transform.Find("FriendList/0/Is").gameObject.activeSelf));
        // Pass takes the row's Pass button. The applicant becomes a friend on the server, and the
        // applications empty.
        friends.SendMessage("Pass", friends.transform.Find("FriendList/0/ToBe/Pass").gameObject);
        Assert.True(EngineHost.RunUntil(() => !friends.transform.Find("FriendList/0").gameObject.activeSelf));
        Assert.Contains(servers.GameService.Friends, c => c.strName == "林月如");
        Assert.Empty(servers.GameService.Applies);

        friends.SendMessage("IsFriend");
        // Back on the friend list, the new friend is in row 2.
        Assert.True(EngineHost.RunUntil(() => Row(friends, "2/Is/Name") == "[f9e492]林月如"));
        friends.SendMessage("OpenLookFriend", friends.transform.Find("FriendList/0/Is").gameObject);
        // OnClickRefuse on the card opened for row 0 removes that friend: rows move up, row 2 is
        // hidden again and the server no longer lists the friend.
        friends.SendMessage("OnClickRefuse");
        Assert.True(EngineHost.RunUntil(() => !friends.transform.Find("FriendList/2").gameObject.activeSelf));
        Assert.Equal("[f9e492]赵灵儿", Row(friends, "0/Is/Name"));
        Assert.DoesNotContain(servers.GameService.Friends, c => c.strName == "李逍遥");

        // a request by name is kept on that player
        friends.SendMessage("Find");
        friends.transform.Find("FindFriend/Input").GetComponent<UIInput>().text = "李逍遥";
        friends.SendMessage("OnClickFindOK");
        Assert.True(EngineHost.RunUntil(() => Harness.Message() == "好友申请已发送"));
        // The request is stored under the target's login, 20001, with the tester's name.
        Assert.Equal("测试玩家", servers.GameService.PlayerApplies[20001].Single().strName);
    }

    // From the friend list: the card of the first friend (李逍遥), then "send flowers".
    private static SendFlowersScript OpenSendFlowers()
    {
        FriendController friends = OpenFriends();
        SceneControl.SendFlowersPanel.SetActive(false);
        // The card is opened for row 0, the first friend, before flowers are chosen from it; the
        // friend panel is expected to close.
        friends.SendMessage("OpenLookFriend", friends.transform.Find("FriendList/0/Is").gameObject);
        friends.SendMessage("OnClickSendFlowers");
        Assert.False(friends.gameObject.activeSelf);
        return SceneControl.SendFlowersPanel.GetComponent<SendFlowersScript>();
    }

    private static string Flowers(string path)
    {
        // All paths lie under the flower panel's Object child.
        return SceneControl.SendFlowersPanel.transform.Find("Object/" + path).GetComponent<UILabel>().text;
    }

    [Fact]
    public void SendFlowersToAFriendOnceADay()
    {
        Servers.StandIns servers = Harness.Home();
        SendFlowersScript flowers = OpenSendFlowers();
        Assert.True(EngineHost.RunUntil(() => Flowers("Game/Label0") == "Lv.12 李逍遥"));
        Assert.Equal("鲜花总数：0", Flowers("Game/Label1"));
        Assert.Equal("9朵鲜花", Flowers("Send1/Name"));

        // Send takes a tier's Send button. Tier 0 raises the total to 1, logs the tester's gift,
        // disables tier 1's button, costs 1000 gold and adds 10 reputation.
        flowers.SendMessage("Send", flowers.transform.Find("Object/Send0/Send").gameObject);
        Assert.True(EngineHost.RunUntil(() => Flowers("Game/Label1") == "鲜花总数：1"));
        Assert.Equal("送花成功", Harness.Message());
        Assert.Equal("测试玩家:[f9e492]赠送", Flowers("object0/Text/Label0"));
        Assert.False(flowers.transform.Find("Object/Send1/Send").GetComponent<BoxCollider>().enabled);
        Assert.Equal(49000, servers.GameService.Account.role_info.role_gold);
        Assert.Equal(510, servers.GameService.Account.role_info.role_reputation);
    }

    [Fact]
    public void SendingTheThirdFlowerTierNeedsVipOne()
    {
        Servers.StandIns servers = Harness.Home();
        SendFlowersScript flowers = OpenSendFlowers();
        Assert.True(EngineHost.RunUntil(() => Flowers("Game/Label0") == "Lv.12 李逍遥"));
        // Tier 2 is refused on the spot for a role without VIP1. After ten frames the ingots are
        // still 1000 and there is no flower record.
        flowers.SendMessage("Send", flowers.transform.Find("Object/Send2/Send").gameObject);
        Assert.Equal("VIP1才可赠送", Harness.Message());
        EngineHost.RunFrames(10);
        Assert.Equal(1000, servers.GameService.Account.role_info.role_gold_ingot);
        Assert.Empty(servers.GameService.Account2.Flowers);
    }

    [Fact]
    public void ChatTalksToAFriendAndOnTheWorldChannel()
    {
        Servers.StandIns servers = Harness.Home();
        FriendController friends = OpenFriends();
        SceneControl.ChatPanel.SetActive(false);
        // ChatRoot sits on the ChatRoot child of the inactive chat panel and starts when
        // OnClickChat opens it for the chosen friend.
        ChatRoot chat = SceneControl.ChatPanel.transform.Find("ChatRoot").gameObject.AddComponent<ChatRoot>();
        friends.SendMessage("OpenLookFriend", friends.transform.Find("FriendList/0/Is").gameObject);
        friends.SendMessage("OnClickChat");
        Assert.True(EngineHost.RunUntil(() => chat.target.text == "李逍遥"));
        Assert.False(friends.gameObject.activeSelf);

        chat.input.text = "在吗";
        chat.SendMessage("OnClickSend");
        // The sent private line is echoed at once, and the input is cleared.
        Assert.Equal("[私聊]对李逍遥说：在吗", chat.messages.text);
        Assert.Equal(string.Empty, chat.input.text);
        // Push passes the sender's login as a long, then the name and the text; the line is
        // appended after a newline.
        servers.GameService.Push("ReceiveTalkToPlayer", 20001L, "李逍遥", "在");
        Assert.True(EngineHost.RunUntil(() => chat.messages.text.EndsWith("\n[私聊]李逍遥：在")));

        // A GameObject named World selects the world channel; its line is awaited instead of being
        // checked at once.
        chat.SendMessage("OnChannelClick", new GameObject("World"));
        chat.input.text = "大家好";
        chat.SendMessage("OnClickSend");
        Assert.True(EngineHost.RunUntil(() => chat.messages.text.EndsWith("\n[世界]测试玩家：大家好")));
    }
}
