/*
 * Drives the home screen's head-up display: on Start it fills in the player's name, portrait,
 * currencies, stamina and experience bar. It registers server reply handlers by method name,
 * requests mail, friend and event state, and sets the small "G" badge children on menu buttons.
 * The private, mostly parameterless methods open one SceneControl panel each. The ones that take
 * the clicked GameObject also clear that button's badge through SetColon. Shared state lives in
 * static SceneControl and GameRoleData members. mInstance must be assigned before the static
 * CheckBind runs, and OnDisable clears it again.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using GameServer;
using GameServer.Model;
using GameServer.ServerScript;
using Client;
using System.Linq;
using System.Xml.Serialization;
using GameLib.GameService;
using GameServer.ShareModel;

///<summary>
/// ?
/// :???
/// :UIController
///<summary>
public class HomeUIController : MonoBehaviour
{
    /// <summary>
    /// Set in Start and cleared in OnDisable, so it is non-null only while this HUD is enabled;
    /// CheckBind relies on that to do nothing otherwise.
    /// </summary>
    public static HomeUIController mInstance;
    /// <summary>
    /// ??
    /// </summary>
    public UILabel PalyerName;
    /// <summary>
    /// ??
    /// </summary>
    public UISprite PalyerHead;
    /// <summary>
    /// ?
    /// </summary>
    public UILabel PalyerGold;
    /// <summary>
    /// ?
    /// </summary>
    public UILabel PalyerIngot;
    /// <summary>
    /// ??
    /// </summary>
    public UILabel PalyerReputation;
    /// <summary>
    /// ??
    /// </summary>
    public UILabel PalyerPhysical;
    /// <summary>
    /// ??
    /// </summary>
    public Transform PalyerExperience;
    /// <summary>
    /// ??
    /// </summary>
    public UILabel PalyerLevel;
    // ?
    public GameObject BtnBind;
    /// <summary>
    /// Set by Mail when no mail list is cached yet; GetEMail then opens the mail panel once when
    /// the reply arrives and resets it.
    /// </summary>
    private bool SendGetEmail = false;
    /// <summary>
    /// Full x-scale of the experience bar; SetExpAndUpgrade multiplies the clamped exp ratio by
    /// this value.
    /// </summary>
    private const int PalyerExperienceMax = 237;
    // ???
    public static bool canEquip = false;

    /// <summary>
    /// HomeUI?
    /// </summary>
    private string[] strTime;
    /// <summary>
    /// strTime holds the split value of base data row 35010; send1 and send2 each let
    /// SetDinnerInvoke send its request at most once per SetDinner call, and only SetDinner resets
    /// them.
    /// </summary>
    private bool send1;
    private bool send2;

    // UI?
    void Start()
    {
        // The portrait and labels are filled before any server request is sent, so the HUD shows
        // cached role data immediately.
        SetRoleInfoHead();
        DisplayPnformation();
        // Each registration binds a server reply to the named public method on this instance, with
        // the listed parameter types; the reply methods below carry matching CommandID attributes.
        Client.Env.TheU3DClient.RegisterInvokeInstance(null, this, "GetEMail", new Type[] { typeof(List<EMail>) });
        Client.Env.TheU3DClient.RegisterInvokeInstance(null, this, "GetBujinkanLog", new Type[] { typeof(List<Role_Bujinkan_Log>) });
        Client.Env.TheU3DClient.RegisterInvokeInstance(null, this, "BuyForce", new Type[] { typeof(int) });
        Client.Env.TheU3DClient.RegisterInvokeInstance(null, this, "FriendApply", new Type[] { });

        // Must come before CheckBind, which returns early while mInstance is null.
        mInstance = this;
        // When canEquip is true, the Backpack button gets its badge; Backpack resets the flag when
        // clicked.
        if (canEquip == true)
        {
            transform.FindChild("BottomRight/MenuBottom").FindChild("Backpack").FindChild("G").gameObject.SetActive(true);
        }
        setBook();

        CheckBind();
        GetTask();

        // The friend controller's Start is invoked directly so it is set up even if its panel has
        // never been activated, and then the request goes out with the single argument 1.
        if (SceneControl.FriendPanel != null && SystemOpen.IsSystemOpen(GameFunctionValue.FRIEND))
        {
            SceneControl.FriendPanel.GetComponent<FriendController>().Start();
            Client.Env.TheU3DClient.BeginInvokeServiceService(Function_List.Func_fri_ask_apply_list, new object[] { 1 });
        }

        Client.Env.TheU3DClient.BeginInvokeServiceService(Function_List.Func_ema_all, new object[] { });
        SceneControl.HolidayActivity.GetComponent<HolidayActivityController>().SendHolidayIsOpen();
        // The sign-in reply is routed to the SignInController on CheckPanel, not to this class.
        Client.Env.TheU3DClient.RegisterInvokeInstance(null, SceneControl.CheckPanel.GetComponent<SignInController>(), "RequstRoleSignIn", new Type[] { typeof(bool) });
        if (SystemOpen.IsSystemOpen(GameFunctionValue.BIGFAMILY))
        {
            Client.Env.TheU3DClient.BeginInvokeServiceService(Function_List.Func_bigfamily_state, new object[] { });
        }
        // EmailController.NewEmail is the value at this moment; GetEMail refreshes the badge again
        // once the mail request above returns.
        SetMailIcon(EmailController.NewEmail);
        ActivityController.CheckCanGetReward();
        AchieveController.CheckCanGetReward();
        SetDinner();
    }
    /// <summary>
    /// Polls once a second, first after 0.1 s, for as long as this component's InvokeRepeating
    /// stays active.
    /// </summary>
    private void SetDinner()
    {
        Client.Env.TheU3DClient.RegisterInvokeInstance(null, SceneControl.DinnerPanel.GetComponent<DinnerController>(), "ForceInTime", new Type[] { typeof(int) });
        // Assumes row 35010 exists. Its value is split on both '/' and '-', and SetDinnerInvoke
        // reads elements 0 and 2, so the split needs at least three parts that Convert.ToDateTime
        // can parse.
        strTime = Client.GameFileData.BaseData.baseDatas.FirstOrDefault(c => c.base_id == 35010).base_value.Split(new char[] { '/', '-' });
        send1 = false;
        send2 = false;
        InvokeRepeating("SetDinnerInvoke", 0.1f, 1f);
    }
    private void SetDinnerInvoke()
    {
        // The clock is the local time shifted by the server offset and then pulled back 60 s. With
        // an offset of 0 at 12:00:30 the shifted time is 11:59:30, so the hour compared is 11; the
        // first minute of each hour still counts as the previous hour.
        if (DateTime.Now.AddSeconds(Client.GameRoleData.RoleData.timeDifferenceSeconds - 60).Hour == Convert.ToDateTime(strTime[0]).Hour)
        {
            if (!send1 && SystemOpen.IsSystemOpen(GameFunctionValue.DINNER))
            {
                // The reply is handled by DinnerController.ForceInTime, registered in SetDinner.
                Client.Env.TheU3DClient.BeginInvokeServiceService(Function_List.Func_ask_dinner_time, new object[] { });
                send1 = true;
            }
        }
        else if (DateTime.Now.AddSeconds(Client.GameRoleData.RoleData.timeDifferenceSeconds - 60).Hour == Convert.ToDateTime(strTime[2]).Hour)
        {
            if (!send2 && SystemOpen.IsSystemOpen(GameFunctionValue.DINNER))
            {
                Client.Env.TheU3DClient.BeginInvokeServiceService(Function_List.Func_ask_dinner_time, new object[] { });
                send2 = true;
            }
        }
        else
        {
            // Outside both hours the dinner button's Sprite child is hidden on every tick.
            SceneControl.HomeUICamera.transform.FindChild("Anchor/Panel/HomeUI/TopRight/MenuTop/Dinner").FindChild("Sprite").gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// ??
    /// </summary>
    public void SetRoleInfoHead()
    {
        // ??
        Debug.Log(Client.GameRoleData.RoleData);
        Debug.Log(Client.GameRoleData.RoleData.roleInfo);
        Debug.Log(Client.GameRoleData.RoleData.roleInfo.role_equip_fashion);
        // A value above zero is treated as the id of the equipped fashion item. The lookups below
        // assume that the item, its base equipment and the base role info for this profession and
        // sex all exist.
        if (GameRoleData.RoleData.roleInfo.role_equip_fashion > 0)
        {
            int fashionTypeId = Client.GameRoleData.RoleData.roleEquipments.FirstOrDefault(c => c.role_equip_id == GameRoleData.RoleData.roleInfo.role_equip_fashion).equip_type_id;
            Base_Equipment equipment = Client.GameFileData.BaseData.baseEquipments.FirstOrDefault(c => c.equip_type_id == fashionTypeId);
            Base_Role_Info role = Client.GameFileData.BaseData.baseRoleInfos.FirstOrDefault(c => c.role_profession == Client.GameRoleData.RoleData.roleInfo.role_profession && c.role_sex == Client.GameRoleData.RoleData.roleInfo.role_sex);
            // The atlas always comes from the profession and sex record; only the sprite name
            // depends on the fashion item.
            PalyerHead.GetComponent<UISprite>().atlas = Resources.Load<UIAtlas>("Common/Atlases/" + role.role_altas);
            // The name is built as sex + item sprite + "D". For example sex 1 and item sprite
            // "Robe" give "1RobeD".
            PalyerHead.GetComponent<UISprite>().spriteName = Client.GameRoleData.RoleData.roleInfo.role_sex + equipment.item_sprite + "D";
        }
        else
        {
            Base_Role_Info role = Client.GameFileData.BaseData.baseRoleInfos.FirstOrDefault(c => c.role_profession == Client.GameRoleData.RoleData.roleInfo.role_profession && c.role_sex == Client.GameRoleData.RoleData.roleInfo.role_sex);
            PalyerHead.GetComponent<UISprite>().atlas = Resources.Load<UIAtlas>("Common/Atlases/" + role.role_altas);
            PalyerHead.GetComponent<UISprite>().spriteName = role.role_sprite + "D";
        }
        // Resizes the sprite to its native pixel size after the atlas or sprite has changed.
        PalyerHead.GetComponent<UISprite>().MakePixelPerfect();
    }

    private void setBook()
    {
        // One unclaimed book (is_reward == 0) is enough to show the badge, so the loop stops at
        // the first one. The badge is never hidden here.
        foreach (Role_Book book in Client.GameRoleData.RoleData.roleBook)
        {
            if (book.is_reward == 0)
            {
                transform.FindChild("BottomRight/MenuBottom").FindChild("Book").FindChild("G").gameObject.SetActive(true);
                break;
            }
        }
    }

    void OnDisable()
    {
        mInstance = null;
    }

    /// <summary>
    /// Reply to command 92 with no payload; it only lights the friend button's badge and leaves
    /// clearing it to other code.
    /// </summary>
    [MethodType(MethodTypeEnum.Switch)]
    [CommandID(92)]
    public void FriendApply()
    {
        SceneControl.HomeUICamera.transform.FindChild("Anchor/Panel/HomeUI/BottomRight/MenuBottom/Friend/G").gameObject.SetActive(true);
    }

    [MethodType(MethodTypeEnum.Normal)]
    [CommandID(Function_List.Func_coin_role_physi_for_inget)]
    public void BuyForce(int retValue)
    {
        // A negative value means the purchase failed. Any other value is stored as the new
        // purchase count, which PhysicalButton and BuyPhysical use to pick the next price and
        // check the limit.
        if (retValue < 0)
        {
            SceneControl.ShowMessage.GetComponent<ShowMessage>().Show(ChineseScript.ModernBuyNoOK);
        }
        else
        {
            GameRoleData.RoleData.roleInfoOther.role_buyforce_count = retValue;
            SceneControl.ShowMessage.GetComponent<ShowMessage>().Show(ChineseScript.ModernBuyOK);
        }
    }

    void Update()
    {
        // The level-up flag is left set until the home UI camera is enabled, so the upgrade popup
        // waits until the HUD is visible instead of being lost.
        if (SceneControl.upLevel)
        {
            if (SceneControl.HomeUICamera.camera.enabled == true)
            {
                SceneControl.upLevel = false;
                SetUpLevel();
            }
        }
    }

    [CommandID(Function_List.Func_ema_all)]
    [MethodType(MethodTypeEnum.Normal)]
    public void GetEMail(List<GameServer.Model.EMail> data)
    {
        // Unity's overloaded bool conversion is false for a destroyed object, so a reply arriving
        // after the HUD was destroyed is dropped.
        if (!gameObject)
            return;
        if (data == null)
            return;
        // The received list replaces the cached mail list, so Mail opens the panel directly on
        // later clicks.
        GameRoleData.RoleData.roleMails = data;
        if (SendGetEmail)
        {
            SceneControl.EmailPanel.SetActive(true);
            SendGetEmail = false;
        }
        SetMailIcon(EmailController.NewEmail);
    }

    [MethodType(MethodTypeEnum.Normal)]
    [CommandID(Function_List.Func_get_role_bujinkan_log)]
    public void GetBujinkanLog(List<Role_Bujinkan_Log> data)
    {
        // Paired with BudoField, which only requests the log when none is cached. The reply caches
        // it and opens the dojo panel.
        if (data == null)
            return;
        GameRoleData.RoleData.roleBujinkan = data;
        SceneControl.WuDojo.SetActive(true);
    }
    // ???
    private void DisplayPnformation()
    {
        PalyerName.text = GameRoleData.RoleData.roleInfo.role_name;
        SetMoney();
        SetForce();
        SetExpAndUpgrade();
        // The three refresh methods are handed to SceneControl so later money, stamina or level
        // changes update these labels without polling.
        SceneControl.SceneControlSelf.GetComponent<SceneControl>().AddMoneyDelegate(SetMoney);
        SceneControl.SceneControlSelf.GetComponent<SceneControl>().AddForceDelegate(SetForce);
        SceneControl.SceneControlSelf.GetComponent<SceneControl>().AddUpgradeDelegate(SetExpAndUpgrade);
    }
    private void SetMoney()
    {
        // The raw amounts are formatted by CommonMethod.SwapNum before display.
        PalyerGold.text = Client.CommonMethod.SwapNum(GameRoleData.RoleData.roleInfo.role_gold);
        PalyerIngot.text = Client.CommonMethod.SwapNum(GameRoleData.RoleData.roleInfo.role_gold_ingot);
        PalyerReputation.text = Client.CommonMethod.SwapNum(GameRoleData.RoleData.roleInfo.role_reputation);
    }
    private void SetForce()
    {
        // Shown as "current/max", for example "80/120".
        PalyerPhysical.text = GameRoleData.RoleData.roleInfo.role_boby_force + "/" + GameRoleData.RoleData.roleInfo.role_boby_max_force;
    }
    public void SetExpAndUpgrade()
    {
        PalyerLevel.text = GameRoleData.RoleData.roleInfo.role_level.ToString();
        // When no experience row exists for the current level, the bar is collapsed to zero width
        // and its text is cleared.
        if (GeneralFunction.GetBaseRoleExp(GameRoleData.RoleData.roleInfo.role_level) == null)
        {
            PalyerExperience.localScale = new Vector3(0, PalyerExperience.localScale.y, PalyerExperience.localScale.y);
            PalyerExperience.parent.FindChild("Text").GetComponent<UILabel>().text = string.Empty;
        }
        else
        {
            // The ratio is clamped to 1 and then scaled by PalyerExperienceMax. For example 500 of
            // 1000 exp gives 0.5, and 0.5 × 237 = 118.5. With 1200 of 1000 the ratio is clamped to
            // 1, so the bar is full while the text still reads 1200/1000.
            float experiencePercentage = (float)GameRoleData.RoleData.roleInfo.role_exp / (float)GeneralFunction.GetBaseRoleExp(GameRoleData.RoleData.roleInfo.role_level).level_exp;
            if (experiencePercentage > 1) experiencePercentage = 1;
            PalyerExperience.localScale = new Vector3(experiencePercentage * PalyerExperienceMax, PalyerExperience.localScale.y, PalyerExperience.localScale.y);
            PalyerExperience.parent.FindChild("Text").GetComponent<UILabel>().text = GameRoleData.RoleData.roleInfo.role_exp + "/" + GeneralFunction.GetBaseRoleExp(GameRoleData.RoleData.roleInfo.role_level).level_exp;
        }
    }
    private void SetUpLevel()
    {
        SceneControl.PopUpPanel.transform.FindChild("Upgrade").gameObject.SetActive(true);
    }
    // ? Left;
    //  ??
    private void Animal()// ?
    {
        SceneControl.AnimalPanel.SetActive(true);
    }
    private void Activities()//???
    {
        SceneControl.HuoDong.SetActive(true);
    }
    private void Backpack(GameObject go)
    {
        // Opening the backpack consumes the equip hint that made Start show this button's badge.
        canEquip = false;
        SetColon(go);
        SceneControl.BackpackPanel.SetActive(true);
        SceneControl.CharacterPanel.SetActive(true);
    }
    private void Book(GameObject gameobject)
    {
        SetColon(gameobject);
        SceneControl.BookPanel.SetActive(true);
    }
    private void Friend()
    {
        SceneControl.FriendPanel.SetActive(true);
    }
    private void Mail(GameObject gameobject)//??
    {
        SetColon(gameobject);
        // With no cached mail list, the panel is not opened now: the list is requested and
        // SendGetEmail makes GetEMail open the panel when the reply arrives.
        if (Client.GameRoleData.RoleData.roleMails == null)
        {
            Client.Env.TheU3DClient.BeginInvokeServiceService(Function_List.Func_ema_all, new object[] { });
            //??
            //?
            SendGetEmail = true;
        }
        else
        {
            SceneControl.EmailPanel.SetActive(true);
        }
    }
    private void Recruit(GameObject gameobject)//??
    {
        SetColon(gameobject);
        SceneControl.EnlistPanel.SetActive(true);
    }
    private void Set()//??
    {
        SceneControl.SettingPanel.SetActive(true);
    }
    private void Tactics()
    {
        SceneControl.TacticsPanel.SetActive(true);
    }
    private void Pet()
    {
        SceneControl.PetPanel.SetActive(true);
    }
    private void Practice()
    {
        SceneControl.BabyCulturePanel.SetActive(true);
    }
    private void Achieve()
    {
        SceneControl.AchievePanel.SetActive(true);
    }
    private void ChainSoul()
    {
        SceneControl.ChainSoul.SetActive(true);
    }
    private void Fashion()
    {
        SceneControl.ShiZhuang.SetActive(true);
    }
    private void Gossip()
    {
        SceneControl.GossipPanel.SetActive(true);
    }
    private void Wanted() //??
    {
        SceneControl.Wanted.SetActive(true);
    }

    /** Ranking : ?? **/
    private void Ranking()
    {
        SceneControl.Ranking.SetActive(true);
    }
    private void Mall()
    {
        SceneControl.VipStore.SetActive(true);
    }
    private void HeroWork()
    {
        SceneControl.BabyWorkPanel.SetActive(true);
    }
    private void LuckyCat()
    {
        SceneControl.LuckyCatPanel.SetActive(true);
    }
    private void Lucky()
    {
        SceneControl.LuckyPanel.SetActive(true);
    }
    private void Check()
    {
        SceneControl.CheckPanel.SetActive(true);
    }
    private void GiftPackage()
    {
        SceneControl.GiftPanel.SetActive(true);
    }
    private void MoneyTree()
    {
        SceneControl.MoneyTreePanel.SetActive(true);
        SceneControl.MoneyTreePanel.GetComponent<MoneyTreeController>().SetUp(false);
    }
    private void Recharge()
    {
        SceneControl.ChongZhi.SetActive(true);
    }
    private void Reward()//????????
    {
        SceneControl.OnLine.SetActive(true);
    }
    private void World()
    {
        SceneControl.CopyPanel.SetActive(true);
    }
    private void Camp()
    {
        SceneControl.CampPanel.SetActive(true);
    }
    private void Moon()
    {
        SceneControl.HolidayActivity.SetActive(true);
    }
    private void Dinner()
    {
        SceneControl.DinnerPanel.SetActive(true);
    }
    private void Exchange()
    {
        SceneControl.GiftCardPanel.SetActive(true);
    }
    private void BigBattle()
    {
        SceneControl.BigBattlePanel.SetActive(true);
    }
    private void Complicity()
    {
        SceneControl.BpPK.SetActive(true);
    }
    private void Bind()
    {
        SceneControl.BindPanel.SetActive(true);
    }
    /***
     * ?
     */
    private void PKRank()
    {
        SceneControl.PKRank.SetActive(true);
    }
    private void Task()
    {
        SceneControl.TaskPanel.SetActive(true);
    }
    private void Teach()
    {
        SceneControl.DailyTasksPanel.SetActive(true);
    }
    private void TheFirst()
    {
        SceneControl.ShouChong.SetActive(true);
    }
    private void Formation()//??
    {
        SceneControl.FormationPanel.SetActive(true);
    }
    
    /// <summary>
    /// ??
    /// </summary>
    /// <param name="gameobject"></param>
    private void Equipment(GameObject gameobject)
    {
        SceneControl.BlacksmithPanel.SetActive(true);
        SceneControl.CharacterPanel.SetActive(true);
    }
    /// <summary>
    /// ?
    /// </summary>
    /// <param name="gameobject"></param>
    private void Jewel(GameObject gameobject)
    {
        // The gem sub-panel replaces the character panel only when the jewel panel exists and the
        // compound panel is already active; otherwise the character panel is shown and the gem
        // panel hidden. The jewel panel is activated in both cases.
        if (SceneControl.jewelPanel != null && SceneControl.CompoundPanel.activeSelf)
        {
            SceneControl.GemPanel.SetActive(true);
            SceneControl.CharacterPanel.SetActive(false);
        }
        else
        {
            SceneControl.CharacterPanel.SetActive(true);
            SceneControl.GemPanel.SetActive(false);
        }
        SceneControl.jewelPanel.SetActive(true);
    }
    private void TrailTower()
    {
        SceneControl.TrailTowerPanel.SetActive(true); //??
    }
    private void BangPai()
    {
        SceneControl.BangPai.SetActive(true);
    }
    private void Skill(GameObject gameobject)
    {
        SetColon(gameobject);
        SceneControl.SkillPanel.SetActive(true);
    }
    private void Arena()
    {
        // Leaves the HUD through GeneralFunction.GoTo with fixed arguments instead of opening a
        // panel.
        GeneralFunction.GoTo(2001, 1, 1, false);
    }

    /// <summary>
    /// ???
    /// </summary>
    private void MultipleCopy()
    {
        SceneControl.MultipleCopy.SetActive(true);
    }
    /// <summary>
    /// ????
    /// </summary>
    private void BudoField()
    {
        if (Client.GameRoleData.RoleData.roleBujinkan == null)
        {
            Client.Env.TheU3DClient.BeginInvokeServiceService(Function_List.Func_get_role_bujinkan_log, new object[] {//??
            });
        }
        else
        {
            SceneControl.WuDojo.SetActive(true);
        }


    }

    private void Ladder()
    {
        SceneControl.ArenaPanel.SetActive(true);
    }


    private void OnVIPBtn()
    {
        SceneControl.VIPPanel.SetActive(true);
    }



    /// <summary>
    /// ?????
    /// </summary>
    private void ReputationShop()
    {
        // The shop type is written before the store is activated, so the store already has this
        // type when it turns on. OriginalShop uses 0 in the same way.
        SceneControl.ItemStore.GetComponent<ItemStoreController>().currShop_Type = 5;
        SceneControl.ItemStore.SetActive(true);
        SceneControl.BackpackPanel.SetActive(true);
    }

    private void OriginalShop()
    {
        SceneControl.ItemStore.GetComponent<ItemStoreController>().currShop_Type = 0;
        SceneControl.ItemStore.SetActive(true);
        SceneControl.BackpackPanel.SetActive(true);
    }

    private void Antique()
    {
        SceneControl.AntiqueShopPanel.SetActive(true);
    }

    private void Forge()
    {
        SceneControl.ForgePanel.SetActive(true);
        SceneControl.CharacterPanel.SetActive(true);
    }

    private void Mingge()
    {
        SceneControl.MinggePanel.SetActive(true);
    }

    private void BlackShop()
    {
        SceneControl.BlackShopPanel.SetActive(true);
    }

    /// <summary>
    /// ?
    /// </summary>
    public void PhysicalButton()
    {
        // The purchase limit is total_count from the VIP reward row with base_type 29016 and the
        // player's VIP level. For example, with a limit of 5 and 5 purchases made, 5 + 1 > 5, so
        // the limit popup is shown, offering a VIP upgrade through BuyPhysicalNull.
        if (Client.GameRoleData.RoleData.roleInfoOther.role_buyforce_count + 1 > GameFileData.BaseData.baseVipExtraReward.FirstOrDefault(c => c.base_type == 29016 && c.vip_level == GameRoleData.RoleData.roleInfo.role_vip).total_count)
        {
            SceneControl.PopUpPanel.GetComponent<PopUpController>().Open(ChineseScript.BuyPKCountNull + System.Environment.NewLine + "(" + Client.GameRoleData.RoleData.roleInfoOther.role_buyforce_count + "/" + GameFileData.BaseData.baseVipExtraReward.FirstOrDefault(c => c.base_type == 29016 && c.vip_level == GameRoleData.RoleData.roleInfo.role_vip).total_count + ")", BuyPhysicalNull, true);
        }
        else
        {
            // The price row is the one for the next purchase (count + 1) with cost_type 3. The
            // message shows its cost, the amount from base row 35001 and the count against the
            // limit, and confirming calls BuyPhysical.
            Base_Cost baseCost = GameFileData.BaseData.baseCost.FirstOrDefault(c => c.buy_count == (Client.GameRoleData.RoleData.roleInfoOther.role_buyforce_count + 1) && c.cost_type == 3);
            string moneyName = GeneralFunction.GetMoneySpriteName(baseCost.money_type, false);
            SceneControl.PopUpPanel.GetComponent<PopUpController>().Open(ChineseScript.YouDetermineCost + baseCost.money_cost + moneyName + System.Environment.NewLine + "购买" + GameFileData.BaseData.baseDatas.FirstOrDefault(c => c.base_id == 35001).base_value + "体力?(" + Client.GameRoleData.RoleData.roleInfoOther.role_buyforce_count + "/" + GameFileData.BaseData.baseVipExtraReward.FirstOrDefault(c => c.base_type == 29016 && c.vip_level == GameRoleData.RoleData.roleInfo.role_vip).total_count + ")", BuyPhysical, true);
        }
    }
    private void BuyPhysical()
    {
        // The price row is looked up again at confirm time, using the count as it is then. The
        // request is sent only when doYouHaveMoney returns an empty string, and its reply goes to
        // BuyForce.
        Base_Cost baseCost = GameFileData.BaseData.baseCost.FirstOrDefault(c => c.buy_count == (Client.GameRoleData.RoleData.roleInfoOther.role_buyforce_count + 1) && c.cost_type == 3);
        string moneyName = GeneralFunction.doYouHaveMoney(baseCost.money_type, baseCost.money_cost);
        if (moneyName == string.Empty)
        {
            Env.TheU3DClient.BeginInvokeServiceService(Function_List.Func_coin_role_physi_for_inget, new object[] { });
        }
    }
    private void BuyPhysicalNull()
    {
        // Confirming this popup opens the VIP panel through OnVIPBtn.
        SceneControl.PopUpPanel.GetComponent<PopUpController>().Open("升级VIP可增加购买次数哦！", OnVIPBtn, true);
    }



    /// <summary>
    /// ???
    /// </summary>
    public static void CheckBind()
    {
        if (mInstance == null)
        {
            return;
        }
        // The bind button is shown only when the stored "username_cy" preference equals this
        // device's unique identifier.
        if (PlayerPrefs.GetString("username_cy") == SystemInfo.deviceUniqueIdentifier)
        {
            mInstance.BtnBind.SetActive(true);
        }
        else
        {
            mInstance.BtnBind.SetActive(false);
        }
    }
    /// <summary>
    ///  ??UI?
    /// </summary>
    /// <param name="colon"></param>
    private void SetColon(GameObject colon)
    {
        // Needs a child named "G" under the clicked button, which is hidden if it is currently
        // shown.
        if (colon.transform.FindChild("G").gameObject.activeSelf)
        {
            colon.transform.FindChild("G").gameObject.SetActive(false);
        }
    }

    public void SetMailIcon(bool value)
    {
        transform.FindChild("TopLeft/MenuLeft").FindChild("Mail").FindChild("G").gameObject.SetActive(value);
    }

    public void GetTask()
    {
        // GetTheTask's first element is above zero when a type has anything to show. Any of the
        // three types lights the Task button badge, and each type also drives its own page badge
        // below. GetTheTask is evaluated again for every check.
        if ((GetTheTask(TaskType.MAIN_TASK)[0] + GetTheTask(TaskType.BRANCH_TASK)[0] + GetTheTask(TaskType.Dekaron_TASK)[0]) > 0)
        {
            SceneControl.HomeUICamera.transform.FindChild("Anchor/Panel/HomeUI/TopLeft/MenuLeft/Task").FindChild("G").gameObject.SetActive(true);
        }
        else
        {
            SceneControl.HomeUICamera.transform.FindChild("Anchor/Panel/HomeUI/TopLeft/MenuLeft/Task").FindChild("G").gameObject.SetActive(false);
        }

        if (GetTheTask(TaskType.MAIN_TASK)[0] > 0)
        {
            SceneControl.TaskPanel.GetComponent<TaskScript>().Page.FindChild("Page1/G").gameObject.SetActive(true);
        }
        else
        {
            SceneControl.TaskPanel.GetComponent<TaskScript>().Page.FindChild("Page1/G").gameObject.SetActive(false);
        }

        if (GetTheTask(TaskType.BRANCH_TASK)[0] > 0)
        {
            SceneControl.TaskPanel.GetComponent<TaskScript>().Page.FindChild("Page2/G").gameObject.SetActive(true);
        }
        else
        {
            SceneControl.TaskPanel.GetComponent<TaskScript>().Page.FindChild("Page2/G").gameObject.SetActive(false);
        }

        if (GetTheTask(TaskType.Dekaron_TASK)[0] > 0)
        {
            SceneControl.TaskPanel.GetComponent<TaskScript>().Page.FindChild("Page3/G").gameObject.SetActive(true);
        }
        else
        {
            SceneControl.TaskPanel.GetComponent<TaskScript>().Page.FindChild("Page3/G").gameObject.SetActive(false);
        }

        // Index 1 is set only when a main task is complete but unclaimed; in that case the task
        // panel is opened automatically.
        if (GetTheTask(TaskType.MAIN_TASK)[1] > 0)
        {
            StartCoroutine(OpenTaskPanel());
        }
    }

    /// <summary>
    /// Waits frame by frame until no window is open and the home camera is no longer closed. It
    /// then selects page 1, unchecks page 3 and shows the task panel.
    /// </summary>
    private IEnumerator OpenTaskPanel()
    {
        //??????
        while (WindowAnchorChildCount())
        {
            yield return new WaitForEndOfFrame();
        }
        //??????
        while (SceneControl.SceneControlSelf.GetComponent<HomeController>().CameraClose)
        {
            yield return new WaitForEndOfFrame();
        }
        SceneControl.TaskPanel.transform.FindChild("BG/Page").FindChild("Page1").GetComponent<UICheckbox>().isChecked = true;
        SceneControl.TaskPanel.transform.FindChild("BG/Page").FindChild("Page3").GetComponent<UICheckbox>().isChecked = false;
        SceneControl.TaskPanel.SetActive(true);
    }

    /// <summary>
    /// ??Window????????
    /// </summary>
    /// <returns>??? ??</returns>
    private bool WindowAnchorChildCount()
    {
        int num = 0;
        // Counts active direct children of the window camera's Anchor; any active child makes the
        // method return true, meaning a window is still open.
        for (int i = 0; i < SceneControl.WindowCamera.transform.FindChild("Anchor").childCount; i++)
        {
            if (SceneControl.WindowCamera.transform.FindChild("Anchor").GetChild(i).gameObject.activeSelf)
            {
                num++;
            }
        }
        if (num > 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// ????
    /// </summary>
    /// <param name="taskType">??</param>
    /// <returns>[0]:0,==0; 1,>0
    /// [1]:0,==0; 1,>0
    /// </returns>
    private List<int> GetTheTask(TaskType taskType)
    {
        // i1 grows by one for each of three cases: a completed unclaimed task, an unfinished
        // unclaimed task, and a new task that can be accepted, so its range is 0 to 3. i2 becomes
        // 1 only in the first case.
        int i1 = 0, i2 = 0;
        List<Role_Task> MainTaskFormerData = GameRoleData.RoleData.roleTasks.Where(c => c.task_type == (int)taskType).ToList();
        List<Role_Task> MainTaskNowData = MainTaskFormerData.Where(c => c.task_type == (int)taskType && c.task_is_over == (int)TaskIsOver.COMPLETE && c.task_reward_receive == (int)TaskRewardReceive.NotReceive).ToList();
        if (MainTaskNowData.Count > 0)
        {
            i1++;
            i2++;
        }
        List<Role_Task> MainTaskNowDataNow = MainTaskFormerData.Where(c => c.task_type == (int)taskType && c.task_is_over == (int)TaskIsOver.UNFINISHED && c.task_reward_receive == (int)TaskRewardReceive.NotReceive).ToList();
        if (MainTaskNowDataNow.Count > 0)
        {
            i1++;
        }
        List<Role_Task> MainTaskAlreadyReceive = MainTaskFormerData.Where(c => c.task_type == (int)taskType && c.task_is_over == (int)TaskIsOver.COMPLETE && c.task_reward_receive == (int)TaskRewardReceive.Already).ToList(); ;
        // New tasks start from the base tasks of this type whose level range contains the role's
        // level, for this profession or with profession 0 or below.
        List<Base_Task> MainTaskBaseData = GameFileData.BaseData.baseTasks.Where(c => c.task_type == (int)taskType && GameRoleData.RoleData.roleInfo.role_level >= c.task_level_low && GameRoleData.RoleData.roleInfo.role_level <= c.task_level_top && (c.task_profession == GameRoleData.RoleData.roleInfo.role_profession || c.task_profession <= 0)).ToList();
        //?????????????????
        for (int i = 0; i < MainTaskBaseData.Count; i++)
        {
            // After Remove, later items shift left, so i-- makes the next pass check the item that
            // moved into this index.
            if (MainTaskAlreadyReceive.FirstOrDefault(c => c.task_id == MainTaskBaseData[i].task_id) != null)
            {
                MainTaskBaseData.Remove(MainTaskBaseData[i]);
                i--;
            }
        }
        if (MainTaskBaseData.Count > 0)
        {
            //???????
            for (int i = 0; i < MainTaskBaseData.Count; i++)
            {
                // Any task the role already holds, whatever its state, is removed, so only tasks
                // not yet taken remain.
                if (MainTaskFormerData.FirstOrDefault(c => c.task_id == (int)MainTaskBaseData[i].task_id) != null)
                {
                    MainTaskBaseData.Remove(MainTaskBaseData[i]);
                    i--;
                }
            }
            for (int i = 0; i < MainTaskBaseData.Count; i++)
            {
                // A task with a prerequisite (task_prepose > 0) stays only if the prerequisite is
                // completed and claimed. For example, a task with prerequisite 101 is removed
                // while task 101 is unclaimed.
                if (MainTaskBaseData[i].task_prepose > 0 && MainTaskAlreadyReceive.FirstOrDefault(c => c.task_id == MainTaskBaseData[i].task_prepose) == null)
                {
                    MainTaskBaseData.Remove(MainTaskBaseData[i]);
                    i--;
                }
            }
            if (MainTaskBaseData.Count > 0)
            {
                i1++;
            }
        }
        // Returned as [i1, i2]; GetTask only checks whether each element is above zero.
        List<int> taskInt = new List<int>();
        taskInt.Add(i1);
        taskInt.Add(i2);
        return taskInt;
    }

}
