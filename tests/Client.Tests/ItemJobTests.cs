/*
 * Drives the client's bag, warehouse, equipment, skill, tactics and formation screens through
 * Unity messages, then checks both what the UI shows and what the server's account record holds
 * afterwards. Each test starts from Harness.Home() and attaches controllers to panels taken from
 * SceneControl. It opens a screen by sending a menu message to HomeUIController.mInstance, then
 * sends the taps and drops a player would make. Server requests finish over later frames, so those
 * results are awaited with EngineHost.RunUntil, whose result is asserted true. Values the client
 * changes on its own are asserted at once. The helpers all work on SceneControl's shared panels,
 * so a panel's controller and cells must be attached before the menu opens it and before any
 * message reaches its cells.
 */
using System.Linq;
using Client;
using GameServer.ShareModel;
using UnityEngine;
using Xunit;

/// <summary>
/// The class keeps no fields. Each test rebuilds its panels through Harness.Home() and the helpers
/// below.
/// </summary>
public class ItemJobTests
{
    // the menu button's tap, as its UIButtonMessage forwards it (with the button)
    private static void Menu(string name)
    {
        // SendMessage calls the HomeUIController method named after the button and passes a new,
        // parentless GameObject of the same name as the sender. For example, Menu("Forge") calls
        // Forge with an object named "Forge".
        HomeUIController.mInstance.SendMessage(name, new GameObject(name));
    }

    // the cells a panel's prefab holds under parent
    private static T[] Cells<T>(GameObject panel, string parent, int count) where T : Component
    {
        T[] cells = new T[count];
        for (int i = 0; i < count; i++)
        {
            // Children are looked up by two-digit names, so a count of 16 finds parent/00 through
            // parent/15. If a child is missing, Find returns null and the .gameObject access
            // throws, so count must not exceed the cells the prefab holds.
            cells[i] = panel.transform.Find(parent + "/" + i.ToString("00")).gameObject.AddComponent<T>();
        }
        return cells;
    }

    // the panel's controller as the scene holds it, the panel hidden until a menu opens it
    private static T Attach<T>(GameObject panel) where T : Component
    {
        // The panel is deactivated before the controller is added, so Unity holds back the
        // controller's Awake and OnEnable until something activates the panel, usually the menu
        // message. The controller therefore starts up as it would after a real tap.
        panel.SetActive(false);
        return panel.AddComponent<T>();
    }

    // the pop-up box of the PopUpPanel prefab, with its text label
    private static PopUpController PopUp()
    {
        // The controller is already on the PopUpPanel prefab, so it is fetched, not attached. The
        // UILabel added on the next line is what later GetComponentInChildren<UILabel> calls on
        // PopUpBoxes find when the tests read the pop-up text.
        PopUpController popUp = SceneControl.PopUpPanel.GetComponent<PopUpController>();
        popUp.PopUpBoxes.transform.Find("Label").gameObject.AddComponent<UILabel>();
        return popUp;
    }

    // the pages that take equipment from the character sheet are closed at start
    private static void ClosePages()
    {
        // Each page is made inactive so that any controller added to it later waits for its screen
        // to open before starting.
        SceneControl.ForgePanel.SetActive(false);
        SceneControl.StrengthenPanel.SetActive(false);
        SceneControl.InlayPanel.SetActive(false);
        SceneControl.CompoundPanel.SetActive(false);
    }

    // the jewel panel with its inlay page (shown first), the weapon dropped on the page's equipment slot
    private static InlayController InlayTheWeapon()
    {
        ClosePages();
        Attach<JewelScript>(SceneControl.jewelPanel);
        // The field is pointed at the page inside the jewel panel before the controller is added,
        // so SceneControl.InlayPanel and the returned InlayController sit on the same object.
        SceneControl.InlayPanel = SceneControl.jewelPanel.transform.Find("InlayPanel").gameObject;
        InlayController inlay = SceneControl.InlayPanel.AddComponent<InlayController>();
        // The slot needs EquipUpItemControl to handle the OnDrop sent below.
        inlay.Item.AddComponent<EquipUpItemControl>();
        CharacterControl character = Attach<CharacterControl>(SceneControl.CharacterPanel);
        Menu("Jewel");
        // Two frames pass after the menu tap, so the opened panels have run their updates before
        // the drop arrives.
        EngineHost.RunFrames(2);
        // The character sheet's Weapon slot is passed as the dragged object; every equipment
        // helper picks the worn weapon this way.
        inlay.Item.SendMessage("OnDrop", character.transform.Find("Equipments/Weapon").gameObject);
        return inlay;
    }

    // the tactics panel opened from the menu, on its first page (inner power) with the prefab's labels and the level-up item
    private static EsotericUpControl OpenTactics()
    {
        Attach<TacticsHandler>(SceneControl.TacticsPanel);
        EsotericUpControl esoteric = Attach<EsotericUpControl>(SceneControl.EsotericUp);
        // The tactics tests read labels[0] as the inner-power amount and labels[1] as the
        // meditations left.
        esoteric.labels = Cells<UILabel>(SceneControl.EsotericUp, "Middle/Labels", 7);
        esoteric.sprites = Cells<UISprite>(SceneControl.EsotericUp, "Middle/Sprites", 2);
        // the "to max" checkbox starts unchecked
        esoteric.transform.Find("Items/Item1/Max").gameObject.AddComponent<UICheckbox>().startsChecked = false;
        Menu("Tactics");
        EngineHost.RunFrames(2);
        return esoteric;
    }

    // the skill panel: four slots (positions 0-3), the skill library, the skill message, opened from the menu
    private static ActiveSkillItemControl[] OpenSkills()
    {
        Attach<SkillControl>(SceneControl.SkillPanel);
        SceneControl.SkillPanel.transform.Find("Message").gameObject.AddComponent<SkillMessageControl>();
        ActiveSkillItemControl[] slots = Cells<ActiveSkillItemControl>(SceneControl.SkillPanel, "Slots", 4);
        for (int i = 0; i < slots.Length; i++)
        {
            // Slot positions 0-3 follow the array index, the same index SkillSlots reads from
            // SkillArray.SkillID.
            slots[i].itemPos = i;
        }
        // The library cells only need to exist on the prefab, so the returned array is dropped.
        Cells<ActiveSkillItemControl>(SceneControl.SkillPanel, "Library", 4);
        // No frames run after this tap; the skill tests read the slots right away.
        Menu("Skill");
        return slots;
    }

    private static SkillArray SkillSlots(Servers.StandIns servers)
    {
        // Reads the server's stored skill layout, not the client's. SkillID[i] is the skill in
        // slot i, and the skill tests assert 0 for an open empty slot and -1 for a locked one.
        return Servers.GameService.Deserialize<SkillArray>(servers.GameService.Account.role_info_other.role_skill);
    }

    // the forge opened from the menu with the weapon dropped on it, after the server took some of the iron and gave
    // the next weapon's drawing (pushed in that order)
    private static ForgeController ForgeTheWeapon(Servers.StandIns servers, int ironTaken)
    {
        // A negative count takes iron away. With ironTaken 0 the forge shows 10/5; with 8 it shows
        // 2/5, in red.
        servers.GameService.AddPackItem(32001, 15009, -ironTaken);
        servers.GameService.AddPackItem(34001, 15010, 1);
        // Only the drawing's arrival is awaited, because it was pushed second.
        Assert.True(EngineHost.RunUntil(() => GameRoleData.RoleData.rolePacks.Exists(c => c.item_id == 34001)));
        ForgeController forge = Attach<ForgeController>(SceneControl.ForgePanel);
        // the "materials lacking" box is hidden
        forge.Lack.SetActive(false);
        // Item0 is the forge's equipment slot; the drop below puts the worn weapon on it.
        GameObject equipmentSlot = forge.Item.transform.Find("Item0").gameObject;
        equipmentSlot.AddComponent<EquipUpItemControl>();
        CharacterControl character = Attach<CharacterControl>(SceneControl.CharacterPanel);
        Menu("Forge");
        EngineHost.RunFrames(2);
        equipmentSlot.SendMessage("OnDrop", character.transform.Find("Equipments/Weapon").gameObject);
        return forge;
    }

    private static string Label(Component panel, string path)
    {
        // Find is relative to the component's own transform, so paths such as "Info/Name" start
        // under that panel.
        return panel.transform.Find(path).GetComponent<UILabel>().text;
    }

    [Fact]
    public void CharacterSheetShowsTheRoleAndTheItemPopupPutsOnClothes()
    {
        // The returned server objects are where the asserts read the account: equipment, gold and
        // ingots.
        Servers.StandIns servers = Harness.Home();
        Attach<BackpackControl>(SceneControl.BackpackPanel);
        PackItemControl[] cells = Cells<PackItemControl>(SceneControl.BackpackPanel, "Items", 16);
        CharacterControl character = Attach<CharacterControl>(SceneControl.CharacterPanel);
        IntroductionControl introduction = Attach<IntroductionControl>(SceneControl.Introduction);

        Menu("Backpack");
        EngineHost.RunFrames(2);
        Assert.Equal("测试玩家", Label(character, "Info/Name"));
        // The worn weapon is equipment 1, the same role_equip_id that the forge, strengthen and
        // inlay tests change.
        Assert.Equal(1, character.transform.Find("Equipments/Weapon").GetComponent<EquipItemControl>().ItemData.ItemID);

        // The first bag cell holds equipment 2. Tapping it opens the introduction pop-up, whose
        // first button equips it.
        cells[0].SendMessage("OnClick");
        Assert.True(SceneControl.Introduction.activeSelf);
        Assert.Equal("皮甲", Label(introduction, "Item/Labe_Name"));
        Assert.Equal("装备", Label(introduction, "Buttons/Btn1/Label"));
        introduction.SendMessage("OnBtn", introduction.transform.Find("Buttons/Btn1").gameObject);
        EquipItemControl clothes = character.transform.Find("Equipments/Clothes").GetComponent<EquipItemControl>();
        // The clothes slot is awaited on the client; then the server record, the emptied bag cell
        // (type Null) and the closed pop-up are checked.
        Assert.True(EngineHost.RunUntil(() => clothes.ItemData.ItemID == 2));
        Assert.Equal(2, servers.GameService.Account.role_info.role_equip_clothes);
        Assert.Equal(GameDataType.Null, cells[0].ItemData.ItemType);
        Assert.False(SceneControl.Introduction.activeSelf);
    }

    // Rule: exp past a level's need raises the level, the rest carried on to the next levels, up to the last row
    [Fact]
    public void ExpPillPastTheLevelsNeedRaisesTheLevelUpToTheLastRow()
    {
        Servers.StandIns servers = Harness.Home();
        Attach<BackpackControl>(SceneControl.BackpackPanel);
        PackItemControl[] cells = Cells<PackItemControl>(SceneControl.BackpackPanel, "Items", 16);
        Attach<CharacterControl>(SceneControl.CharacterPanel);
        IntroductionControl introduction = Attach<IntroductionControl>(SceneControl.Introduction);
        HomeUIController home = HomeUIController.mInstance;
        Menu("Backpack");
        EngineHost.RunFrames(2);

        // The server's account is edited before each use, so that is where the starting level and
        // exp for the pill come from.
        servers.GameService.Account.role_info.role_exp = 2000;
        cells.First(c => c.ItemData.ItemID == 30001).SendMessage("OnClick");
        Assert.Equal("使用", Label(introduction, "Buttons/Btn1/Label"));
        introduction.SendMessage("OnBtn", introduction.transform.Find("Buttons/Btn1").gameObject);
        Assert.True(EngineHost.RunUntil(() => home.PalyerLevel.text == "12"));
        Assert.Equal("0/1200", home.PalyerExperience.parent.FindChild("Text").GetComponent<UILabel>().text);

        servers.GameService.Account.role_info.role_level = 20;
        servers.GameService.Account.role_info.role_exp = 1950;
        cells.First(c => c.ItemData.ItemID == 30001).SendMessage("OnClick");
        introduction.SendMessage("OnBtn", introduction.transform.Find("Buttons/Btn1").gameObject);
        Assert.True(EngineHost.RunUntil(() => home.PalyerLevel.text == "20"));
        // Level 20 is the last row, so the surplus is not turned into levels. The pill's 100 exp
        // takes 1950 to 2050, shown over the row's 2000, and the level stays 20.
        Assert.Equal("2050/2000", home.PalyerExperience.parent.FindChild("Text").GetComponent<UILabel>().text);
        // Two pills came from the stack of 5 that the bag's second cell shows, leaving 3 on the
        // server.
        Assert.Equal(3, servers.GameService.FindPack(30001, 15003, 16001).item_num);
    }

    [Fact]
    public void FashionFromTheItemPopupIsWornAsTheRolesFashion()
    {
        Servers.StandIns servers = Harness.Home();
        Attach<BackpackControl>(SceneControl.BackpackPanel);
        PackItemControl[] cells = Cells<PackItemControl>(SceneControl.BackpackPanel, "Items", 16);
        Attach<CharacterControl>(SceneControl.CharacterPanel);
        IntroductionControl introduction = Attach<IntroductionControl>(SceneControl.Introduction);
        // a fashion arrives in the bag
        GameServer.Model.Role_Equipment fashion = new GameServer.Model.Role_Equipment();
        // The equipment's role_equip_id and the bag entry's item_id are both 9, which ties the bag
        // cell to this equipment record.
        fashion.role_equip_id = 9;
        fashion.login_id = 10001;
        fashion.equip_type_id = 411;
        fashion.equip_name = "锦衣";
        fashion.equip_position = (int)GameDataType.EquipThings;
        servers.GameService.Account.role_equipments = servers.GameService.Account.role_equipments.Append(fashion).ToArray();
        GameServer.Model.Role_Pack pack = new GameServer.Model.Role_Pack();
        pack.item_id = 9;
        pack.login_id = 10001;
        pack.item_type_id = (short)GameDataType.ITEM_EQUIP;
        pack.item_num = 1;
        pack.item_state = (short)ItemState.ITEM_PACK;
        pack.item_pos = (int)PackType.PACK_ITEM;
        // The equipment is pushed before the bag entry that points at it, and the wait is on the
        // bag entry.
        servers.GameService.Push("ServerSendRoleEquipment", fashion);
        servers.GameService.Push("ServerSendRolePack", pack);
        Assert.True(EngineHost.RunUntil(() => GameRoleData.RoleData.rolePacks.Exists(c => c.item_id == 9)));

        Menu("Backpack");
        EngineHost.RunFrames(2);
        cells.First(c => c.ItemData.ItemID == 9).SendMessage("OnClick");
        Assert.Equal("装备", Label(introduction, "Buttons/Btn1/Label"));
        introduction.SendMessage("OnBtn", introduction.transform.Find("Buttons/Btn1").gameObject);
        // The fashion slot is awaited on the client, then checked on the server's role_info.
        Assert.True(EngineHost.RunUntil(() => GameRoleData.RoleData.roleInfo.role_equip_fashion == 9));
        Assert.Equal(9, servers.GameService.Account.role_info.role_equip_fashion);
    }

    // the bag opened from the menu, its cells and the (hidden) warehouse's cells as the prefabs hold them
    private static Servers.StandIns OpenBackpack(out PackItemControl[] cells, out WareItemControl[] wares)
    {
        Servers.StandIns servers = Harness.Home();
        Attach<BackpackControl>(SceneControl.BackpackPanel);
        cells = Cells<PackItemControl>(SceneControl.BackpackPanel, "Items", 16);
        // The warehouse gets its controller and cells while hidden, so they are ready when
        // OpenWare shows it.
        Attach<WarehouseControl>(SceneControl.WarehousePanel);
        wares = Cells<WareItemControl>(SceneControl.WarehousePanel, "Items", 16);
        Menu("Backpack");
        EngineHost.RunFrames(2);
        return servers;
    }

    [Fact]
    public void BackpackShowsThePackAndMovesAStackToTheWarehouse()
    {
        PackItemControl[] cells;
        WareItemControl[] wares;
        Servers.StandIns servers = OpenBackpack(out cells, out wares);
        GameObject panel = SceneControl.BackpackPanel;
        // Opening the bag also shows the character sheet; the page label reads page 1 of 4.
        Assert.True(SceneControl.CharacterPanel.activeSelf);
        Assert.Equal("1/4", panel.transform.Find("Buttons/PageLabel").GetComponent<UILabel>().text);
        Assert.Equal(GameDataType.ITEM_EQUIP, cells[0].ItemData.ItemType);
        Assert.Equal("5", cells[1].ItemData.itemLabel.text);

        // the Warehouse button: OpenWare, and the button's own activation of the warehouse beside the bag
        panel.SendMessage("OpenWare");
        SceneControl.WarehousePanel.SetActive(true);
        Assert.Equal(2, wares[0].ItemData.ItemNum);
        // Showing the warehouse hides the character sheet, since the two share the space beside
        // the bag.
        Assert.False(SceneControl.CharacterPanel.activeSelf);
        // The bag's stack of 5 of item 30001 is dropped on the warehouse, whose stack of 2 of the
        // same item is in wares[0]. The stacks merge to 7 under the warehouse state.
        wares[1].SendMessage("OnDrop", cells[1].gameObject);
        // The client's own record changes at once, so no wait is needed here; the server record
        // and the emptied cell are awaited after it.
        Assert.Equal(7, GameRoleData.RoleData.rolePacks.First(c => c.item_id == 30001 && c.item_state == 16003).item_num);
        Assert.True(EngineHost.RunUntil(() => servers.GameService.FindPack(30001, 15003, 16003).item_num == 7));
        // The bag record of the item is gone from the server, not left with a count of 0.
        Assert.Null(servers.GameService.FindPack(30001, 15003, 16001));
        Assert.True(EngineHost.RunUntil(() => cells[1].ItemData.ItemType == GameDataType.Null));

        // the 10th warehouse cell, locked: two cells for 10 ingots each, shown when the warehouse opens again
        PopUpController popUp = PopUp();
        wares[9].SendMessage("OnClick");
        Assert.Equal("解锁2格" + System.Environment.NewLine + "需要20元宝", popUp.PopUpBoxes.GetComponentInChildren<UILabel>().text);
        popUp.SendMessage("OnClickOK");
        // Paying opens two cells, raising the open count to 10, so indexes 0-9 are usable.
        Assert.True(EngineHost.RunUntil(() => GameRoleData.RoleData.roleInfoOther.role_warehouse_count_all == 10));
        SceneControl.WarehousePanel.SetActive(false);
        // Toggling the panel off and on makes the warehouse redraw its cells before they are read.
        SceneControl.WarehousePanel.SetActive(true);
        Assert.Equal(0, wares[9].ItemData.ItemID);
        // 0 marks an open empty cell and -1 a locked one, the same convention as the bag and skill
        // slots.
        Assert.Equal(-1, wares[10].ItemData.ItemID);
        // 20 ingots were paid, leaving 980. The account starts at 1000, which the other ingot
        // checks also fit: 970 after a 30-ingot quick forge, 950 after a 50-ingot slot, 990 after
        // a 10-ingot baptize.
        Assert.Equal(980, servers.GameService.Account.role_info.role_gold_ingot);

        // the bag's third page starts at its 33rd cell, locked: the 34th opens two cells, by row 18002
        panel.SendMessage("NextPageNum");
        // Two page turns reach page 3. With 16 cells a page, cells[0] now stands for the 33rd bag
        // cell.
        panel.SendMessage("NextPageNum");
        Assert.Equal(-1, cells[0].ItemData.ItemID);
        cells[1].SendMessage("OnClick");
        Assert.Equal("解锁2格" + System.Environment.NewLine + "需要20元宝", popUp.PopUpBoxes.GetComponentInChildren<UILabel>().text);
        popUp.SendMessage("OnClickOK");
        // cells[1] becomes open (0) while cells[2] stays locked (-1). The server's count is 34, so
        // the 33rd and 34th cells are the two opened.
        Assert.True(EngineHost.RunUntil(() => cells[1].ItemData.ItemID == 0));
        Assert.Equal(-1, cells[2].ItemData.ItemID);
        Assert.Equal(34, servers.GameService.Account.role_info_other.role_pack_item_count_all);
        // A second 20-ingot unlock: 980 - 20 = 960.
        Assert.Equal(960, servers.GameService.Account.role_info.role_gold_ingot);
    }

    [Fact]
    public void WarehouseStackTakenOutJoinsTheBagsStackOfTheSameItem()
    {
        PackItemControl[] cells;
        WareItemControl[] wares;
        Servers.StandIns servers = OpenBackpack(out cells, out wares);
        SceneControl.BackpackPanel.SendMessage("OpenWare");
        SceneControl.WarehousePanel.SetActive(true);
        // This is the reverse direction: the warehouse's 2 dropped onto the bag's 5 gives 7. The
        // label updates at once; the server is awaited.
        cells[1].SendMessage("OnDrop", wares[0].gameObject);
        Assert.Equal("7", cells[1].ItemData.itemLabel.text);
        Assert.True(EngineHost.RunUntil(() => servers.GameService.FindPack(30001, 15003, 16001).item_num == 7));
    }

    [Fact]
    public void BlacksmithStrengthensTheWeaponChosenOnTheCharacterSheet()
    {
        Servers.StandIns servers = Harness.Home();
        // the strengthen page (Page1, shown first) sits inside the Blacksmith panel
        Attach<BlacksmithController>(SceneControl.BlacksmithPanel);
        // As with the inlay page, the field is pointed at the page inside the Blacksmith panel
        // before its controller is added.
        SceneControl.StrengthenPanel = SceneControl.BlacksmithPanel.transform.Find("StrengthenPanel").gameObject;
        StrengthenController strengthen = SceneControl.StrengthenPanel.AddComponent<StrengthenController>();
        CharacterControl character = Attach<CharacterControl>(SceneControl.CharacterPanel);
        IntroductionControl introduction = Attach<IntroductionControl>(SceneControl.Introduction);

        Menu("Equipment");
        EngineHost.RunFrames(2);
        // Tapping the worn weapon opens the introduction pop-up; its second button sends that
        // weapon to the strengthen page.
        character.transform.Find("Equipments/Weapon").SendMessage("OnClick");
        Assert.Equal("强化", Label(introduction, "Buttons/Btn2/Label"));
        introduction.SendMessage("OnBtn", introduction.transform.Find("Buttons/Btn2").gameObject);
        Assert.Equal("青铜剑", Label(strengthen, "Item/Name"));
        Assert.Equal("强化到+1", Label(strengthen, "Item/Next"));
        strengthen.SendMessage("OnClickStrengthen");
        // The weapon's name gains the "+1" suffix once the server's reply arrives; the server's
        // equip_up_number becomes 1.
        Assert.True(EngineHost.RunUntil(() => Label(strengthen, "Item/Name") == "青铜剑+1"));
        Assert.Equal(1, servers.GameService.Account.role_equipments.First(c => c.role_equip_id == 1).equip_up_number);
    }

    [Fact]
    public void ForgeTurnsTheWeaponDroppedOnItIntoTheNextOne()
    {
        Servers.StandIns servers = Harness.Home();
        ForgeController forge = ForgeTheWeapon(servers, 0);
        // The forge shows a price of 1000 gold and 10 iron held against 5 needed.
        Assert.Equal("1000", Label(forge.Check.transform, "Checkbox0/Money"));
        Assert.Equal("10/5", Label(forge.Item.transform, "Item2/Label"));
        forge.SendMessage("OnClickForgeButton");
        // Forging replaces the weapon's type with 402 in the client's equipment list.
        Assert.True(EngineHost.RunUntil(() => GameRoleData.RoleData.roleEquipments.First(c => c.role_equip_id == 1).equip_type_id == 402));
        // 50000 - 1000 = 49000 gold.
        Assert.Equal(49000, servers.GameService.Account.role_info.role_gold);
        Assert.Null(servers.GameService.FindPack(32001, 15009, 16001));
        Assert.Equal(ChineseScript.EquipForge, Harness.Message());

        // the enchant page of 魔血 (type 1) asks iron and gold by its rows; the weapon then shows the enchant
        IntroductionControl introduction = Attach<IntroductionControl>(SceneControl.Introduction);
        // The first forge used the earlier iron, so 6 more are added for the enchant.
        servers.GameService.AddPackItem(32001, 15009, 6);
        Assert.True(EngineHost.RunUntil(() => GameRoleData.RoleData.rolePacks.Exists(c => c.item_id == 32001)));
        // The page is chosen by the sender's name, so a new object named "Page2" is enough.
        forge.SendMessage("PageButton", new GameObject("Page2"));
        Assert.Equal("2000", Label(forge.Check.transform, "Checkbox0/Money"));
        Assert.Equal("6/2", Label(forge.Item.transform, "Item3/Label"));
        forge.SendMessage("OnClickForgeButton");
        Assert.True(EngineHost.RunUntil(() => Harness.Message() == ChineseScript.EquipEnchants));
        GameServer.Model.Role_Equipment weapon = servers.GameService.Account.role_equipments.First(c => c.role_equip_id == 1);
        Assert.Equal(1, weapon.equip_enchants_type);
        Assert.Equal(1, weapon.equip_enchants_level);
        // The enchant page asks 2000 gold and 2 of the 6 iron: 49000 - 2000 = 47000.
        Assert.Equal(47000, servers.GameService.Account.role_info.role_gold);
        Assert.Null(servers.GameService.FindPack(32001, 15009, 16001));
        // Tapping the weapon on the character sheet reopens the introduction pop-up, whose text
        // now includes the enchant.
        SceneControl.CharacterPanel.transform.Find("Equipments/Weapon").SendMessage("OnClick");
        Assert.Contains("附魔：[-]魔血", Label(introduction, "Text/Panel/Label"));
    }

    [Fact]
    public void ForgeShortOfIronOffersTheQuickForgeForIngots()
    {
        Servers.StandIns servers = Harness.Home();
        ForgeController forge = ForgeTheWeapon(servers, 8);
        // With 10 - 8 = 2 iron against 5 needed, the count is wrapped in a red colour tag.
        Assert.Equal("[ce4439]2/5[-]", Label(forge.Item.transform, "Item2/Label"));
        forge.SendMessage("OnClickForgeButton");
        // The short forge shows the Lack box instead of sending a request.
        Assert.True(forge.Lack.activeSelf);
        Assert.Equal("您的材料不足，您可以使用快速锻造，快速锻造消耗30元宝", Label(forge.Lack.transform, "Label"));
        forge.SendMessage("LackOK");
        // After LackOK the next forge goes through as the quick forge. It takes 30 ingots (970
        // left), and the 1000 gold is still taken (49000).
        forge.SendMessage("OnClickForgeButton");
        Assert.True(EngineHost.RunUntil(() => GameRoleData.RoleData.roleEquipments.First(c => c.role_equip_id == 1).equip_type_id == 402));
        Assert.Equal(970, servers.GameService.Account.role_info.role_gold_ingot);
        Assert.Equal(49000, servers.GameService.Account.role_info.role_gold);
    }

    [Fact]
    public void InlayPutsAGemFromTheGemPanelInTheWeaponsOpenHole()
    {
        Servers.StandIns servers = Harness.Home();
        // The gem panel's controller is attached hidden before the inlay page opens, so tapping
        // the open hole can show it.
        GemController gems = Attach<GemController>(SceneControl.GemPanel);
        InlayController inlay = InlayTheWeapon();

        // Gem0 is the weapon's open hole, so tapping it opens the gem panel, which lists 4 of the
        // first gem.
        inlay.SendMessage("OnClickGem", inlay.Gem.transform.Find("Gem0").gameObject);
        Assert.True(SceneControl.GemPanel.activeSelf);
        Assert.Equal("4", Label(gems.Gems.transform, "Gem0/Label"));
        gems.SendMessage("OnClickGem", gems.Gems.transform.Find("Gem0").gameObject);
        inlay.SendMessage("OnClickInlayButton");
        // Inlaying uses one gem, so the count drops to 3 once the server answers; the gem panel
        // then closes.
        Assert.True(EngineHost.RunUntil(() => Label(gems.Gems.transform, "Gem0/Label") == "3"));
        Assert.Equal(ChineseScript.EquipSetJewel1, Harness.Message());
        Assert.False(SceneControl.GemPanel.activeSelf);
        // The first hole now holds gem 31001, and the other two holes are still closed (-1).
        Assert.Equal(new int[] { 31001, -1, -1 }, GeneralFunction.GetMetagems(servers.GameService.Account.role_equipments[0]));
    }

    [Fact]
    public void OpeningAnotherHoleAsksItsPriceAndPaysIt()
    {
        Servers.StandIns servers = Harness.Home();
        PopUpController popUp = PopUp();
        InlayController inlay = InlayTheWeapon();

        // Gem1 is a closed hole, so tapping it asks for its 1000-gold price in the pop-up instead
        // of opening the gem panel.
        inlay.SendMessage("OnClickGem", inlay.Gem.transform.Find("Gem1").gameObject);
        Assert.Equal(ChineseScript.YouDetermineCost + "1000" + System.Environment.NewLine + "金币打开这个孔吗", popUp.PopUpBoxes.GetComponentInChildren<UILabel>().text);
        popUp.SendMessage("OnClickOK");
        // After OK the hole becomes open and empty (0), and 50000 - 1000 = 49000 gold.
        Assert.True(EngineHost.RunUntil(() => inlay.myMetagems[1] == 0));
        Assert.Equal(49000, servers.GameService.Account.role_info.role_gold);
        Assert.Equal(ChineseScript.OpenEquipHole, Harness.Message());
    }

    [Fact]
    public void BaptizePutsAHorcruxOnTheChosenWeaponAndBaptizesIt()
    {
        Servers.StandIns servers = Harness.Home();
        ClosePages();
        CharacterControl character = Attach<CharacterControl>(SceneControl.CharacterPanel);
        // the baptize page: its horcrux slot is a worn one, the equipment slot takes equipment from the character sheet
        GameObject page = GameObject.Find("WindowCamera").transform.Find("BaptizePanel").gameObject;
        BaptizeController baptize = page.AddComponent<BaptizeController>();
        baptize.currHorcrux.state = ItemState.ITEM_WEAR;
        GameObject equipmentSlot = page.transform.Find("Equipment").gameObject;
        equipmentSlot.AddComponent<EquipUpItemControl>();
        Attach<HorcruxBackpack>(SceneControl.HorcruxBackpack);
        HorcruxObject[] horcruxes = Cells<HorcruxObject>(SceneControl.HorcruxBackpack, "HorcruxList", 2);

        // The character sheet is activated directly, with no menu tap, so its controller starts
        // before the weapon is dragged from it.
        SceneControl.CharacterPanel.SetActive(true);
        equipmentSlot.SendMessage("OnDrop", character.transform.Find("Equipments/Weapon").gameObject);
        Assert.EndsWith("青铜剑", baptize.LabelEquipment.text);
        // The baptize price shown is 10; after baptizing, the ingots read 990.
        Assert.Equal("10", baptize.Money.text);
        baptize.currHorcrux.SendMessage("OnClick");
        Assert.True(SceneControl.HorcruxBackpack.activeSelf);
        Assert.Equal(1, horcruxes[0].HorcruxData.role_horcrux_id);

        // The horcrux moves from bag cell 0 into the worn slot, leaving the bag cell's data null.
        baptize.currHorcrux.SendMessage("OnDrop", horcruxes[0].gameObject);
        Assert.True(EngineHost.RunUntil(() => baptize.currHorcrux.HorcruxData != null));
        Assert.Null(horcruxes[0].HorcruxData);
        Assert.Equal("+10", Label(baptize.currHorcrux, "Property0/Value"));
        // The data reference is kept so that the wait below ends only when the server's reply
        // gives the slot a new object.
        GameServer.Model.Role_Horcrux before = baptize.currHorcrux.HorcruxData;
        baptize.SendMessage("OnClickBaptize");
        // the attribute drawn between the row's bounds (5-20) is shown
        Assert.True(EngineHost.RunUntil(() => baptize.currHorcrux.HorcruxData != before));
        int value = servers.GameService.Account.role_horcruxs[0].horcrux_attribute_1;
        Assert.InRange(value, 5, 20);
        Assert.Equal("+" + value, Label(baptize.currHorcrux, "Property0/Value"));
        Assert.Equal(990, servers.GameService.Account.role_info.role_gold_ingot);
        // The weapon's equip_horcrux now names horcrux 1.
        Assert.Equal(1, servers.GameService.Account.role_equipments[0].equip_horcrux);

        // taken off, then sold: its bag cell is empty at once
        SellHorcruxController sell = SceneControl.HorcruxBackpack.transform.Find("Sell").gameObject.AddComponent<SellHorcruxController>();
        // Dropping the worn slot on the bag cell takes the horcrux off. The sell box then takes it
        // by drop, and OnClickDefine confirms.
        horcruxes[0].SendMessage("OnDrop", baptize.currHorcrux.gameObject);
        Assert.True(EngineHost.RunUntil(() => horcruxes[0].HorcruxData != null));
        sell.SendMessage("OnDrop", horcruxes[0].gameObject);
        sell.SendMessage("OnClickDefine");
        Assert.True(EngineHost.RunUntil(() => horcruxes[0].HorcruxData == null));
        Assert.Empty(servers.GameService.Account.role_horcruxs);
    }

    [Fact]
    public void TacticsOpensInnerPowerWhichLevelsUpAndMeditates()
    {
        Servers.StandIns servers = Harness.Home();
        EsotericUpControl esoteric = OpenTactics();
        Assert.True(SceneControl.EsotericUp.activeSelf);
        Transform item = esoteric.transform.Find("Items/Item1");
        // At LV1 the page shows 200 inner power and 3 meditations left.
        Assert.Equal("LV1", Label(item, "Label_Level"));
        Assert.Equal("200", esoteric.labels[0].text);
        Assert.Equal("3", esoteric.labels[1].text);

        // One level costs 20 inner (200 to 180) and 1000 gold (49000).
        item.SendMessage("OnUpgradeBtnClick", item.Find("Btn_UP").gameObject);
        Assert.True(EngineHost.RunUntil(() => Label(item, "Label_Level") == "LV2"));
        Assert.Equal("180", esoteric.labels[0].text);
        Assert.Equal(49000, servers.GameService.Account.role_info.role_gold);
        // A meditation gives 20 inner back (180 to 200) and uses one of the 3 counts.
        esoteric.SendMessage("ClickBtn0");
        Assert.True(EngineHost.RunUntil(() => esoteric.labels[1].text == "2"));
        Assert.Equal("200", esoteric.labels[0].text);
        Assert.Equal(200, servers.GameService.Account.role_info.role_inner);

        // "to max": the price shown, of each level from LV2 to the top, is what the server takes
        UICheckbox max = item.Find("Max").GetComponent<UICheckbox>();
        // NGUI's checkbox sends functionName to eventReceiver when toggled, so the click lands in
        // the item's SetUpgradeMoney, which reprices for "to max".
        max.eventReceiver = item.gameObject;
        max.functionName = "SetUpgradeMoney";
        max.SendMessage("OnClick");
        Assert.Equal("180内力", Label(item, "Label_Price1"));
        Assert.Equal("9000金币", Label(item, "Label_Price2"));
        item.SendMessage("OnUpgradeBtnClick", item.Find("Btn_UP").gameObject);
        // LV2 to LV5 takes exactly the shown price: 200 - 180 = 20 inner and 49000 - 9000 = 40000
        // gold.
        Assert.True(EngineHost.RunUntil(() => Label(item, "Label_Level") == "LV5"));
        Assert.Equal(20, servers.GameService.Account.role_info.role_inner);
        Assert.Equal(40000, servers.GameService.Account.role_info.role_gold);
    }

    [Fact]
    public void MeditationStopsWhenTheVipLevelsDailyCountIsUsed()
    {
        Servers.StandIns servers = Harness.Home();
        PopUpController popUp = PopUp();
        EsotericUpControl esoteric = OpenTactics();
        for (int i = 2; i >= 0; i--)
        {
            esoteric.SendMessage("ClickBtn0");
            // RunUntil runs inside each pass, so the lambda reads i before the loop changes it.
            // The count label goes 2, 1, 0.
            Assert.True(EngineHost.RunUntil(() => esoteric.labels[1].text == i.ToString()));
        }
        esoteric.SendMessage("ClickBtn0");
        // The fourth meditation is refused with a pop-up.
        Assert.Equal("打坐次数不足，请明天再来", popUp.PopUpBoxes.GetComponentInChildren<UILabel>().text);
        // Thirty frames pass so that any request sent could reach the server. The count stays 3,
        // and inner is 200 + 3 × 20 = 260.
        EngineHost.RunFrames(30);
        Assert.Equal(3, servers.GameService.Account.role_info_other.role_inner_normal_count);
        Assert.Equal(260, servers.GameService.Account.role_info.role_inner);
    }

    [Fact]
    public void TacticsElementPageOpensItsPanel()
    {
        Harness.Home();
        // The panel is hidden first, so the assert shows that the Page3 button opened it.
        SceneControl.ElementPanel.SetActive(false);
        TacticsHandler tactics = Attach<TacticsHandler>(SceneControl.TacticsPanel);
        Menu("Tactics");
        tactics.SendMessage("ClickBtn", tactics.transform.Find("Page3").gameObject);
        Assert.True(SceneControl.ElementPanel.activeSelf);
    }

    [Fact]
    public void SkillPanelLevelsUpASlottedSkillAndMovesItToAnotherSlot()
    {
        Servers.StandIns servers = Harness.Home();
        ActiveSkillItemControl[] slots = OpenSkills();
        // Slot 0 holds skill 1 at LV1; tapping it fills the message panel with its name and its
        // 1000-gold price.
        Assert.Equal("LV1", slots[0].ItemData.itemLabel.text);
        Transform message = SceneControl.SkillPanel.transform.Find("Message");
        slots[0].SendMessage("OnClick");
        Assert.Equal("横扫", Label(message, "Name"));
        Assert.Equal("1000", Label(message, "Condition/PriceValue"));

        // Upgrading costs 1000 gold. LV2 has no next level, so the message shows none.
        message.SendMessage("OnUpgradeBtnClick", message.Find("Btn_UP").gameObject);
        Assert.True(EngineHost.RunUntil(() => slots[0].ItemData.itemLabel.text == "LV2"));
        Assert.Equal(49000, servers.GameService.Account.role_info.role_gold);
        Assert.Equal("下一等级：无", Label(message, "Effect2/LevelValue"));

        // Dropping slot 0 onto slot 1 moves the skill. The server's SkillID becomes 1 in slot 1
        // and 0 in slot 0, and the LV2 label moves with it.
        slots[1].SendMessage("OnDrop", slots[0].gameObject);
        Assert.True(EngineHost.RunUntil(() => SkillSlots(servers).SkillID[1] == 1));
        Assert.Equal(0, SkillSlots(servers).SkillID[0]);
        Assert.Equal("LV2", slots[1].ItemData.itemLabel.text);
        Assert.Equal(string.Empty, slots[0].ItemData.itemLabel.text);
    }

    [Fact]
    public void LockedSkillSlotsOpenForTheirPriceButNotBelowTheirVipLevel()
    {
        Servers.StandIns servers = Harness.Home();
        PopUpController popUp = PopUp();
        ActiveSkillItemControl[] slots = OpenSkills();
        slots[2].SendMessage("OnClick");
        // Slot 2 is locked and priced at 50 ingots; after OK it is open and empty (0), leaving
        // 950.
        Assert.Equal("解锁此格" + System.Environment.NewLine + "需要50元宝", popUp.PopUpBoxes.GetComponentInChildren<UILabel>().text);
        popUp.SendMessage("OnClickOK");
        Assert.True(EngineHost.RunUntil(() => slots[2].ItemData.ItemID == 0));
        Assert.Equal(950, servers.GameService.Account.role_info.role_gold_ingot);

        slots[3].SendMessage("OnClick");
        // Slot 3 needs VIP1. Even after OK, 30 frames later the server still has it locked (-1)
        // and the ingots stay at 950.
        Assert.Contains("需要VIP1", popUp.PopUpBoxes.GetComponentInChildren<UILabel>().text);
        popUp.SendMessage("OnClickOK");
        EngineHost.RunFrames(30);
        Assert.Equal(-1, SkillSlots(servers).SkillID[3]);
        Assert.Equal(950, servers.GameService.Account.role_info.role_gold_ingot);
    }

    [Fact]
    public void FormationSwapsTheRoleWithAHeroAndLevelsUpACell()
    {
        Servers.StandIns servers = Harness.Home();
        FormationHandler formation = Attach<FormationHandler>(SceneControl.FormationPanel);
        formation.members = Cells<FormationMember>(SceneControl.FormationPanel, "Members", 6);
        for (int i = 0; i < 6; i++)
        {
            // Formation positions run 1-6, unlike the skill slots' 0-3, so members[i] is position
            // i + 1.
            formation.members[i].pos = i + 1;
            formation.members[i].sprites = Cells<UISprite>(formation.members[i].gameObject, "Sprites", 4);
        }
        formation.playerItem.sprites = Cells<UISprite>(formation.playerItem.gameObject, "Sprites", 2);
        formation.message.labels = Cells<UILabel>(formation.message.gameObject, "Labels", 9);
        formation.message.sprites = Cells<UISprite>(formation.message.gameObject, "Sprites", 1);
        // The message panel starts on the first member, whose level and price are read from
        // labels[1] and labels[5].
        formation.message.member = formation.members[0];

        Menu("Formation");
        EngineHost.RunFrames(2);
        // The player stands in the first cell and hero 1 in the second.
        Assert.True(formation.members[0].isPlayer);
        Assert.Equal(1, formation.members[1].roleBaby.role_baby_id);
        Assert.Equal("1级", formation.message.labels[1].text);
        Assert.Equal("1000", formation.message.labels[5].text);

        // Dropping the second member on the first swaps them, so the player's team position
        // becomes 2, members[1]'s pos.
        formation.members[0].SendMessage("OnDrop", formation.members[1].gameObject);
        Assert.True(EngineHost.RunUntil(() => GameRoleData.RoleData.roleInfoOther.role_team_pos == 2));
        Assert.Equal(1, formation.members[0].roleBaby.role_baby_id);
        Assert.True(formation.members[1].isPlayer);
        Assert.Equal(2, servers.GameService.Account.role_info_other.role_team_pos);

        // Levelling the formation costs 1000 gold (49000) and raises the first formation row to
        // level 2.
        formation.message.SendMessage("ClickBtn0");
        Assert.True(EngineHost.RunUntil(() => formation.message.labels[1].text == "2级"));
        Assert.Equal(49000, servers.GameService.Account.role_info.role_gold);
        Assert.Equal(2, servers.GameService.Account.role_formations[0].formation_level);
    }
}
