/*
 * Base for scene roots. It holds static references to cameras and shared UI objects, finds windows
 * under WindowCamera by name and caches them, and keeps delegates that UI parts subscribe to for
 * money, force and level changes. It also handles server messages shared by all scenes. Those
 * handlers write GameRoleData.RoleData first and then invoke the matching delegate, so subscribers
 * read values that are already updated. Panel getters search on first read, so WindowCamera must
 * be set first; a setter replaces the lookup. OnClickEquipment routes an equipment selection to
 * whichever editing panel is open.
 */
using System.Collections.Generic;
using System.Linq;
using Client;
using GameLib.GameService;
using GameServer.IService;
using GameServer.Model;
using UnityEngine;

/// <summary>
/// 场景根(HomeController, PKHallRoot)的基类: 各界面的静态引用, 委托, 以及场景共用的服务器消息处理
/// </summary>
public class SceneControl : MonoBehaviour
{
    /// <summary>
    /// Signature shared by every delegate field. Subscribers take no arguments and read the new
    /// values from GameRoleData.
    /// </summary>
    public delegate void NoParameterDelegate();

    // 场景根与摄像机, 由子类在 Start 里赋值
    public static GameObject SceneControlSelf;
    public static GameObject BackCamera;
    public static GameObject BackOfBackCamera;
    /// <summary>
    /// UpdateRoleTask reaches HomeUI through this camera, so it must be set in the Home scene.
    /// </summary>
    public static GameObject HomeUICamera;
    public static GameObject NewbieGuideCamera;
    public static GameObject WindowCamera;
    public static GameObject WaitDataCamera;
    /// <summary>
    /// Must carry a PopUpController, because ServerSendOpenPopUp calls it directly.
    /// </summary>
    public static GameObject PopUpPanel;
    /// <summary>
    /// Must carry a ShowMessage component; ServerSendShowMessage and SendApply use it, and so do
    /// other scripts such as AdminBpScript.
    /// </summary>
    public static GameObject ShowMessage;

    /// <summary>
    /// 回到主场景(Home)时要执行的委托, 如回到进入战斗前的界面
    /// </summary>
    public static NoParameterDelegate StartDelegate;

    /// <summary>
    /// 场景加载完成后要卸载的资源
    /// </summary>
    public static List<Object> unLoadAssets = new List<Object>();

    /// <summary>
    /// 角色升级了, 主界面显示升级效果后置回 false
    /// </summary>
    public static bool upLevel;

    /// <summary>
    /// Private, so subscribers can only be added through AddMoneyDelegate, AddForceDelegate and
    /// AddUpgradeDelegate and only dropped together by ClearDelegate. Unlike StartDelegate, there
    /// is no way to remove a single subscriber.
    /// </summary>
    private static NoParameterDelegate moneyDelegate;
    private static NoParameterDelegate forceDelegate;
    private static NoParameterDelegate upgradeDelegate;

    // 人物面板中选中的装备和角色(-1 没有)
    public int characterEquipmentID = -1;
    /// <summary>
    /// Owner of the selected equipment. It is passed with the equipment id to the forge and
    /// strengthen panels.
    /// </summary>
    public int characterBabyID = -1;

    #region 界面: WindowCamera 下按名字找到的面板(子类也可直接赋值)

    /// <summary>
    /// Cache from property name to panel. A failed search stores null, and that null is searched
    /// again on the next read because Panel searches whenever the cached value is null. Unity's ==
    /// also treats a destroyed panel as null, so it gets re-found.
    /// </summary>
    private static Dictionary<string, GameObject> panels = new Dictionary<string, GameObject>();

    /// <summary>
    /// Each property reads through Panel with its own name as both cache key and child name. The
    /// setter writes the cache directly, so no search happens for a panel assigned this way.
    /// </summary>
    public static GameObject AchievePanel { get { return Panel("AchievePanel"); } set { panels["AchievePanel"] = value; } }
    public static GameObject AnimalPanel { get { return Panel("AnimalPanel"); } set { panels["AnimalPanel"] = value; } }
    public static GameObject AnswerPanel { get { return Panel("AnswerPanel"); } set { panels["AnswerPanel"] = value; } }
    public static GameObject AntiqueShopPanel { get { return Panel("AntiqueShopPanel"); } set { panels["AntiqueShopPanel"] = value; } }
    public static GameObject ArenaPanel { get { return Panel("ArenaPanel"); } set { panels["ArenaPanel"] = value; } }
    public static GameObject BabyCulturePanel { get { return Panel("BabyCulturePanel"); } set { panels["BabyCulturePanel"] = value; } }
    public static GameObject BabyWorkPanel { get { return Panel("BabyWorkPanel"); } set { panels["BabyWorkPanel"] = value; } }
    /// <summary>
    /// Cached under BackpackPanel but found in the scene as a child named Backpack; CharacterPanel
    /// works the same way with Character.
    /// </summary>
    public static GameObject BackpackPanel { get { return Panel("BackpackPanel", "Backpack"); } set { panels["BackpackPanel"] = value; } }
    public static GameObject BangPai { get { return Panel("BangPai"); } set { panels["BangPai"] = value; } }
    public static GameObject BigBattlePanel { get { return Panel("BigBattlePanel"); } set { panels["BigBattlePanel"] = value; } }
    public static GameObject BindPanel { get { return Panel("BindPanel"); } set { panels["BindPanel"] = value; } }
    public static GameObject BlackShopPanel { get { return Panel("BlackShopPanel"); } set { panels["BlackShopPanel"] = value; } }
    public static GameObject BlacksmithPanel { get { return Panel("BlacksmithPanel"); } set { panels["BlacksmithPanel"] = value; } }
    public static GameObject BookPanel { get { return Panel("BookPanel"); } set { panels["BookPanel"] = value; } }
    public static GameObject BpPK { get { return Panel("BpPK"); } set { panels["BpPK"] = value; } }
    public static GameObject CampPanel { get { return Panel("CampPanel"); } set { panels["CampPanel"] = value; } }
    public static GameObject CampValue { get { return Panel("CampValue"); } set { panels["CampValue"] = value; } }
    public static GameObject ChainSoul { get { return Panel("ChainSoul"); } set { panels["ChainSoul"] = value; } }
    public static GameObject CharacterPanel { get { return Panel("CharacterPanel", "Character"); } set { panels["CharacterPanel"] = value; } }
    public static GameObject ChatPanel { get { return Panel("ChatPanel"); } set { panels["ChatPanel"] = value; } }
    public static GameObject CheckPanel { get { return Panel("CheckPanel"); } set { panels["CheckPanel"] = value; } }
    public static GameObject ChongZhi { get { return Panel("ChongZhi"); } set { panels["ChongZhi"] = value; } }
    public static GameObject CompoundPanel { get { return Panel("CompoundPanel"); } set { panels["CompoundPanel"] = value; } }
    public static GameObject CopyPanel { get { return Panel("CopyPanel"); } set { panels["CopyPanel"] = value; } }
    public static GameObject DailyTasksPanel { get { return Panel("DailyTasksPanel"); } set { panels["DailyTasksPanel"] = value; } }
    public static GameObject DialogGuide { get { return Panel("DialogGuide"); } set { panels["DialogGuide"] = value; } }
    public static GameObject DinnerPanel { get { return Panel("DinnerPanel"); } set { panels["DinnerPanel"] = value; } }
    public static GameObject ElementPanel { get { return Panel("ElementPanel"); } set { panels["ElementPanel"] = value; } }
    public static GameObject EmailPanel { get { return Panel("EmailPanel"); } set { panels["EmailPanel"] = value; } }
    public static GameObject EnlistPanel { get { return Panel("EnlistPanel"); } set { panels["EnlistPanel"] = value; } }
    public static GameObject EsotericUp { get { return Panel("EsotericUp"); } set { panels["EsotericUp"] = value; } }
    public static GameObject ForgePanel { get { return Panel("ForgePanel"); } set { panels["ForgePanel"] = value; } }
    public static GameObject FormationPanel { get { return Panel("FormationPanel"); } set { panels["FormationPanel"] = value; } }
    public static GameObject FriendPanel { get { return Panel("FriendPanel"); } set { panels["FriendPanel"] = value; } }
    public static GameObject GemPanel { get { return Panel("GemPanel"); } set { panels["GemPanel"] = value; } }
    public static GameObject GiftCardPanel { get { return Panel("GiftCardPanel"); } set { panels["GiftCardPanel"] = value; } }
    public static GameObject GiftPanel { get { return Panel("GiftPanel"); } set { panels["GiftPanel"] = value; } }
    public static GameObject GongzuoPanel { get { return Panel("GongzuoPanel"); } set { panels["GongzuoPanel"] = value; } }
    public static GameObject GossipPanel { get { return Panel("GossipPanel"); } set { panels["GossipPanel"] = value; } }
    public static GameObject HolidayActivity { get { return Panel("HolidayActivity"); } set { panels["HolidayActivity"] = value; } }
    public static GameObject HorcruxBackpack { get { return Panel("HorcruxBackpack"); } set { panels["HorcruxBackpack"] = value; } }
    public static GameObject HuoDong { get { return Panel("HuoDong"); } set { panels["HuoDong"] = value; } }
    public static GameObject InlayPanel { get { return Panel("InlayPanel"); } set { panels["InlayPanel"] = value; } }
    public static GameObject Introduction { get { return Panel("Introduction"); } set { panels["Introduction"] = value; } }
    public static GameObject ItemStore { get { return Panel("ItemStore"); } set { panels["ItemStore"] = value; } }
    public static GameObject LookOtherPanel { get { return Panel("LookOtherPanel"); } set { panels["LookOtherPanel"] = value; } }
    public static GameObject LuckyCatPanel { get { return Panel("LuckyCatPanel"); } set { panels["LuckyCatPanel"] = value; } }
    public static GameObject LuckyPanel { get { return Panel("LuckyPanel"); } set { panels["LuckyPanel"] = value; } }
    public static GameObject MingJiangPanel { get { return Panel("MingJiangPanel"); } set { panels["MingJiangPanel"] = value; } }
    public static GameObject MinggePanel { get { return Panel("MinggePanel"); } set { panels["MinggePanel"] = value; } }
    public static GameObject MoneyTreePanel { get { return Panel("MoneyTreePanel"); } set { panels["MoneyTreePanel"] = value; } }
    public static GameObject MultipleCopy { get { return Panel("MultipleCopy"); } set { panels["MultipleCopy"] = value; } }
    public static GameObject NeedDoWorksPanel { get { return Panel("NeedDoWorksPanel"); } set { panels["NeedDoWorksPanel"] = value; } }
    public static GameObject OnLine { get { return Panel("OnLine"); } set { panels["OnLine"] = value; } }
    public static GameObject PKRank { get { return Panel("PKRank"); } set { panels["PKRank"] = value; } }
    public static GameObject PetPanel { get { return Panel("PetPanel"); } set { panels["PetPanel"] = value; } }
    public static GameObject Ranking { get { return Panel("Ranking"); } set { panels["Ranking"] = value; } }
    public static GameObject RevengePanel { get { return Panel("RevengePanel"); } set { panels["RevengePanel"] = value; } }
    public static GameObject SendFlowersPanel { get { return Panel("SendFlowersPanel"); } set { panels["SendFlowersPanel"] = value; } }
    public static GameObject SettingPanel { get { return Panel("SettingPanel"); } set { panels["SettingPanel"] = value; } }
    public static GameObject ShiZhuang { get { return Panel("ShiZhuang"); } set { panels["ShiZhuang"] = value; } }
    public static GameObject ShouChong { get { return Panel("ShouChong"); } set { panels["ShouChong"] = value; } }
    public static GameObject SkillPanel { get { return Panel("SkillPanel"); } set { panels["SkillPanel"] = value; } }
    public static GameObject StrengthenPanel { get { return Panel("StrengthenPanel"); } set { panels["StrengthenPanel"] = value; } }
    public static GameObject TacticsPanel { get { return Panel("TacticsPanel"); } set { panels["TacticsPanel"] = value; } }
    public static GameObject TaskPanel { get { return Panel("TaskPanel"); } set { panels["TaskPanel"] = value; } }
    public static GameObject TrailTowerPanel { get { return Panel("TrailTowerPanel"); } set { panels["TrailTowerPanel"] = value; } }
    public static GameObject TrialPanel { get { return Panel("TrialPanel"); } set { panels["TrialPanel"] = value; } }
    public static GameObject VIPPanel { get { return Panel("VIPPanel"); } set { panels["VIPPanel"] = value; } }
    public static GameObject VipStore { get { return Panel("VipStore"); } set { panels["VipStore"] = value; } }
    public static GameObject Wanted { get { return Panel("Wanted"); } set { panels["Wanted"] = value; } }
    public static GameObject WarLookPanel { get { return Panel("WarLookPanel"); } set { panels["WarLookPanel"] = value; } }
    public static GameObject WarPanel { get { return Panel("WarPanel"); } set { panels["WarPanel"] = value; } }
    public static GameObject WarehousePanel { get { return Panel("WarehousePanel"); } set { panels["WarehousePanel"] = value; } }
    public static GameObject WuDojo { get { return Panel("WuDojo"); } set { panels["WuDojo"] = value; } }
    public static GameObject jewelPanel { get { return Panel("jewelPanel"); } set { panels["jewelPanel"] = value; } }

    private static GameObject Panel(string name)
    {
        // Most panels use the same string for the cache key and the scene object's name.
        return Panel(name, name);
    }

    private static GameObject Panel(string name, string childName)
    {
        GameObject panel;
        panels.TryGetValue(name, out panel);
        // Without WindowCamera nothing is searched or cached and the getter returns null, so
        // panels read before the camera is set come back null.
        if (panel == null && WindowCamera != null)
        {
            // Searches the whole window tree, so a panel can sit at any depth under WindowCamera.
            panel = FindPanel(WindowCamera.transform, childName);
            if (panel == null)
            {
                Transform anchored = WindowCamera.transform.FindChild("Anchor/" + childName);
                panel = anchored != null ? anchored.gameObject : null;
            }
            // Caches the result whether or not a panel was found.
            panels[name] = panel;
        }
        return panel;
    }

    // 逐层查找, 先找到的是最上层的同名物体; 没有时面板在 WindowCamera/Anchor 下
    private static GameObject FindPanel(Transform root, string childName)
    {
        // The queue gives a level-by-level search: first all children of root, then all
        // grandchildren, and so on. If both Anchor/X and Anchor/Panel/X exist, Anchor/X is found
        // first; within one level, the lower sibling index wins.
        Queue<Transform> queue = new Queue<Transform>();
        queue.Enqueue(root);
        while (queue.Count > 0)
        {
            Transform parent = queue.Dequeue();
            for (int i = 0; i < parent.childCount; i++)
            {
                Transform child = parent.GetChild(i);
                // Only descendants are compared; root itself is never matched.
                if (child.name == childName)
                {
                    return child.gameObject;
                }
                queue.Enqueue(child);
            }
        }
        // Null when no descendant has the name.
        return null;
    }

    #endregion

    #region 委托

    public static void AddStartDelegate(NoParameterDelegate mDelegate)
    {
        // C# delegate combining: adding the same method twice makes it run twice, and -= removes
        // one occurrence.
        StartDelegate += mDelegate;
    }

    public static void DelStartDelegate(NoParameterDelegate mDelegate)
    {
        StartDelegate -= mDelegate;
    }

    /// <summary>
    /// 清空金钱、体力、升级委托(离开场景时, 注册它们的界面随场景销毁)
    /// </summary>
    public static void ClearDelegate()
    {
        // StartDelegate is not cleared here, so it survives a scene change.
        moneyDelegate = null;
        forceDelegate = null;
        upgradeDelegate = null;
    }

    /// <summary>
    /// These are instance methods but they write static fields, so a subscription made through any
    /// SceneControl is shared by all of them.
    /// </summary>
    public void AddMoneyDelegate(NoParameterDelegate mDelegate)
    {
        moneyDelegate += mDelegate;
    }

    public void AddForceDelegate(NoParameterDelegate mDelegate)
    {
        forceDelegate += mDelegate;
    }

    public void AddUpgradeDelegate(NoParameterDelegate mDelegate)
    {
        upgradeDelegate += mDelegate;
    }

    #endregion

    #region 人物面板

    /// <summary>
    /// 回到人物: 取消选中的装备
    /// </summary>
    public void OnClickCharacter()
    {
        // Both fields are set back to -1, meaning nothing is selected.
        characterEquipmentID = -1;
        characterBabyID = -1;
    }

    /// <summary>
    /// 选中一件装备, 交给打开着的锻造、强化、镶嵌或洗练面板
    /// </summary>
    public void OnClickEquipment(int equipmentID, int babyID)
    {
        characterEquipmentID = equipmentID;
        characterBabyID = babyID;
        // Only the first open target in this order receives the selection: forge, strengthen,
        // inlay, then the baptize instance. Each getter may search the window tree the first time
        // it is read.
        if (ForgePanel != null && ForgePanel.activeSelf)
        {
            ForgePanel.GetComponent<ForgeController>().ChooseMyForgeEquipment(equipmentID, babyID);
        }
        else if (StrengthenPanel != null && StrengthenPanel.activeSelf)
        {
            StrengthenPanel.GetComponent<StrengthenController>().ChooseMyStrengthenEquipment(equipmentID, babyID);
        }
        else if (InlayPanel != null && InlayPanel.activeSelf)
        {
            // Inlay receives only the equipment id, not the baby id.
            InlayPanel.GetComponent<InlayController>().ChooseMyInlayEquipment(equipmentID);
        }
        else if (BaptizeController.mInstance != null)
        {
            // Baptize receives the equipment record itself, found by role_equip_id; if no record
            // matches, it receives null.
            BaptizeController.mInstance.Equipment = GameRoleData.RoleData.roleEquipments.FirstOrDefault(c => c.role_equip_id == equipmentID);
        }
    }

    #endregion

    #region 服务器消息(子类在 Start 里注册)

    [CommandID((int)ClientCommand.UpdateMoney)]
    public void ServerSendUpdateMoney(long roleGold, int roleGoldIngot, int roleReputation, int roleCash)
    {
        // All four values are written before moneyDelegate runs, so subscribers see a consistent
        // set.
        GameRoleData.RoleData.roleInfo.role_gold = roleGold;
        GameRoleData.RoleData.roleInfo.role_gold_ingot = roleGoldIngot;
        GameRoleData.RoleData.roleInfo.role_reputation = roleReputation;
        GameRoleData.RoleData.roleInfo.role_cash = roleCash;
        if (moneyDelegate != null)
        {
            moneyDelegate();
        }
    }

    [CommandID((int)ClientCommand.ShowMessage)]
    public void ServerSendShowMessage(string str)
    {
        // Shows the server's text unchanged.
        ShowMessage.GetComponent<ShowMessage>().Show(str);
    }

    [CommandID((int)ClientCommand.OpenPopUp)]
    public void ServerSendOpenPopUp(string str)
    {
        // Opens the popup with the server's text.
        PopUpPanel.GetComponent<PopUpController>().Open(str);
    }

    [CommandID((int)ClientCommand.Force)]
    public void ServerSendForce(int roleBobyForce)
    {
        // The value is stored before forceDelegate runs, so subscribers read the new force.
        GameRoleData.RoleData.roleInfo.role_boby_force = roleBobyForce;
        if (forceDelegate != null)
        {
            forceDelegate();
        }
    }

    /// <summary>
    /// 资质继承: 该类型的宝宝的继承值
    /// </summary>
    [CommandID((int)ClientCommand.BabyInherit)]
    public void ServerSendUpdateBabyInherit(short babyInherit, int babyTypeId)
    {
        // Every baby of that type gets the same value and babies of other types are untouched. No
        // delegate runs, so open panels are not refreshed here.
        foreach (Role_Baby baby in GameRoleData.RoleData.roleBabys.Where(c => c.baby_type_id == babyTypeId))
        {
            baby.baby_inherit = babyInherit;
        }
    }

    [CommandID((int)ClientCommand.RoleUpgrade)]
    public void RoleUpgrade(int roleLevel, int roleExp)
    {
        // upLevel is only set here, never cleared. Going from level 10 to 11 sets it, while a
        // repeat of 11 leaves it unchanged, so a pending level-up effect is not lost.
        if (roleLevel > GameRoleData.RoleData.roleInfo.role_level)
        {
            upLevel = true;
        }
        GameRoleData.RoleData.roleInfo.role_level = roleLevel;
        GameRoleData.RoleData.roleInfo.role_exp = roleExp;
        if (upgradeDelegate != null)
        {
            // Runs even when the level is unchanged, because the experience value may have
            // changed.
            upgradeDelegate();
        }
    }

    /// <summary>
    /// 添加好友申请的返回(服务器方法75), 小于0为失败
    /// </summary>
    [CommandID(75)]
    public void SendApply(int retValue)
    {
        // A value of 0 or more means the request was sent, and a negative value means it failed.
        ShowMessage.GetComponent<ShowMessage>().Show(retValue >= 0 ? "好友申请已发送" : "好友申请发送失败");
    }

    /// <summary>
    /// 任务变了: 刷新主界面的任务提示
    /// </summary>
    [CommandID((int)ClientCommand.UpdateRoleTask)]
    public void UpdateRoleTask()
    {
        // Only in the Home scene is the HomeUI path looked up and the task prompt refreshed; in
        // other scenes the change is not shown here.
        if (Application.loadedLevelName == "Home")
        {
            HomeUICamera.transform.FindChild("Anchor/Panel/HomeUI").GetComponent<HomeUIController>().GetTask();
        }
    }

    #endregion
}
