/*
 * Drives the mingge screen. It shows the equipped slots of the player or a chosen baby, with their
 * summed stat bonuses. It also shows a bag of slots, a lottery panel with five liemingshi hunters,
 * and an exchange panel. Button clicks send requests through Client.Env.TheU3DClient, and the
 * replies come back to the handlers registered in Start, which update GameRoleData and redraw.
 * UpdateMingge is the full redraw, and RefreshMinggeList fills each slot panel from
 * GameRoleData.RoleData.roleMingges filtered by state. Auto hunting chains requests: each
 * UpdateLiemingShi reply fires the next ClickMaxLiemingButton until the lottery slots are full,
 * money runs short, or three seconds pass without a reply.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Collections.Generic;
using UnityEngine;
using GameServer.Model;
using Client;
using GameLib.GameService;
using GameLib.Process;
using GameLib;
using Debug = UnityEngine.Debug;
using Client.Extends;
using Client.MsgSys;
using GameLib.BetterSerialize;
using GameServer.ShareModel;

public class MinggeController : MonoBehaviour
{
    /// <summary>
    /// Points at the enabled instance. OnEnable sets it and OnDisable clears it to null, and the
    /// static MinggeEffect dereferences it, so MinggeEffect only works while this panel is enabled.
    /// </summary>
    public static MinggeController minggeController;
    /// <summary>
    /// Written by the baby and player check handlers, reset in OnEnable, and read by UpdateMingge
    /// when it redraws the equip panel.
    /// </summary>
    public static int RoleBabyID = -1;//当前装备命格界面中宝宝的id（-1代表人）
    /// <summary>
    /// Index into Liemingshi of the hunter whose request was just sent. It is set by the "0" to "4"
    /// buttons, by BtnCall3 and by ClickMaxLiemingButton. LiemingAnimation reads it for the start
    /// position and then resets it to -1, so it must hold a valid index before that call.
    /// </summary>
    public static int AnimationIndex = -1;
    /// <summary>
    /// Parses base_value of the config row with base_id 26020. If no such row exists,
    /// FirstOrDefault yields null and the read throws; a non-numeric value makes int.Parse throw.
    /// </summary>
    public static int OpenMinggeNeed { get { return int.Parse((Client.GameFileData.BaseData.baseDatas.FirstOrDefault(c => c.base_id == 26020)).base_value); } }
    public static int OpenMinggeNeedType { get { return (Client.GameFileData.BaseData.baseDatas.FirstOrDefault(c => c.base_id == 26020)).base_type; } }
    /// <summary>
    /// Builds a new five-element list on every read from rows 26021 to 26025. Index n lines up with
    /// BtnCalln and SendCallMessagen, so CallNeed[0] is row 26021 and CallNeed[4] is row 26025.
    /// </summary>
    public static List<int> CallNeed
    {
        get
        {
            List<int> calls = new List<int>();
            for (int i = 26021; i < 26026; i++)
            {
                calls.Add(int.Parse((Client.GameFileData.BaseData.baseDatas.FirstOrDefault(c => c.base_id == i)).base_value));
            }
            return calls;
        }
    }
    /// <summary>
    /// A single cost type, taken from row 26021, is applied to all five calls. Value 14001 selects
    /// role_gold and is shown as gold; any other value selects role_gold_ingot.
    /// </summary>
    public static int CallNeedType { get { return (Client.GameFileData.BaseData.baseDatas.FirstOrDefault(c => c.base_id == 26021)).base_type; } }
    /// <summary>
    /// Returns rows 26001 to 26005 in order, so element i is the hunt cost for Liemingshi[i]. An
    /// entry is null when its row is missing, and the code that reads it then throws.
    /// </summary>
    public static Base_Data[] LiemingNeed
    {
        get
        {
            Base_Data[] bdArr = new Base_Data[] { Client.GameFileData.BaseData.baseDatas.FirstOrDefault(c => c.base_id == 26001), Client.GameFileData.BaseData.baseDatas.FirstOrDefault(c => c.base_id == 26002), Client.GameFileData.BaseData.baseDatas.FirstOrDefault(c => c.base_id == 26003), Client.GameFileData.BaseData.baseDatas.FirstOrDefault(c => c.base_id == 26004), Client.GameFileData.BaseData.baseDatas.FirstOrDefault(c => c.base_id == 26005) };
            return bdArr;
        }
    }
    public GameObject MinggeBaby;
    private MinggeObject currMingge;
    /// <summary>
    /// The setter redraws the name and description labels, so assigning the current value again (as
    /// UpdateLabel does) serves as a refresh.
    /// </summary>
    public MinggeObject CurrMingge
    {
        get
        {
            return currMingge;
        }
        set
        {
            currMingge = value;
            // With no selection, or a selected slot that holds no mingge, the placeholder title is
            // shown and the description is cleared.
            if (currMingge == null || currMingge.MinggeInfo == null)
            {
                mainPanelMinggeName.text = "命格介绍";
                mainPanelMinggeDesc.text = string.Empty;
            }
            else
            {
                currMingge.Refresh();
                // Looks up the base definition by base_mingge_id to get the level-up exp and the
                // intro text. For example, level 3 with exp 40 and mingge_up_exp 100 gives "等级:3",
                // then "经验:40/100", then the intro on separate lines.
                Base_Mingge bInfo = Client.GameFileData.BaseData.baseMingge.FirstOrDefault(c => c.mingge_id == currMingge.MinggeInfo.base_mingge_id);
                mainPanelMinggeName.text = currMingge.mingge_name;
                mainPanelMinggeDesc.text = ("等级:" + currMingge.mingge_level + "\n经验:" + currMingge.MinggeInfo.mingge_exp + "/" + bInfo.mingge_up_exp + "\n" + bInfo.introducetion);
            }
        }
    }

    /// <summary>
    /// Registers the server reply handlers by method name and parameter type, so each string must
    /// match a public method below with the same parameter type. Unity runs Start once, after the
    /// first OnEnable.
    /// </summary>
    void Start()
    {
        Client.Env.TheU3DClient.RegisterInvokeInstance(null, this, "MinggeCompose", typeof(int));
        Client.Env.TheU3DClient.RegisterInvokeInstance(null, this, "MinggeMove", typeof(bool));
        Client.Env.TheU3DClient.RegisterInvokeInstance(null, this, "EquipMingge", typeof(bool));
        Client.Env.TheU3DClient.RegisterInvokeInstance(null, this, "MinggeConvert", typeof(bool));
        Client.Env.TheU3DClient.RegisterInvokeInstance(null, this, "OpenMinggePack", typeof(int));
        Client.Env.TheU3DClient.RegisterInvokeInstance(null, this, "UpdateLiemingShi", typeof(Int32));
    }

    /// <summary>
    /// Watchdog for auto hunting. timeCount is refreshed when the chain starts and on every
    /// UpdateLiemingShi reply; if more than 3 seconds pass in auto mode, the mode is switched off
    /// and a timeout message is shown.
    /// </summary>
    void Update()
    {
        if (AutoLieming && Time.time - timeCount > 3f)
        {
            AutoLieming = false;
            SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("一键猎命超时，关闭一键猎命");
        }
    }

    public GameObject MainPanel;
    public GameObject LotteryPanel;
    public GameObject ExchangePanel;

    public UILabel titelLabel;

    public UISprite mainPanelPlayerAvatar;
    public UILabel mainPanelPlayerName;
    public UILabel mainPanelChipNum;
    public UILabel mainPanelMingli;
    public UILabel mainPanelHP;
    public UILabel mainPanelATK;
    public UILabel mainPanelDEF;
    public UILabel mainPanelSPD;
    public UILabel mainPanelCRI;
    public UILabel mainPanelAGL;
    public UILabel mainPanelHIT;
    public UILabel mainPanelTGN;
    public UILabel mainPanelMinggeName;
    public UILabel mainPanelMinggeDesc;
    public GameObject MinggeBagPanel;
    public GameObject EquipMinggePanel;

    public UILabel lotteryPanelChipNum;
    public UILabel lotteryPanelGold;
    public UILabel lotteryPanelGold_Ingot;
    public GameObject[] Liemingshi;
    public GameObject[] LiemingNeedLabel;
    public GameObject BtnCall;
    public GameObject LotteryMinggeListPanel;

    public UILabel exchangePanelChipNum;

    public GameObject effect;

    /// <summary>
    /// Quality atlases loaded lazily by MinggeEffect, one per quality case, and then reused for the
    /// life of this component.
    /// </summary>
    UIAtlas RedEffect;
    UIAtlas PurpleEffect;
    UIAtlas WhiteEffect;
    UIAtlas BlueEffect;
    UIAtlas GreenEffect;

    /// <summary>
    /// True while an auto-hunt chain is running. OnClickButton refuses every click while it is set,
    /// and Update, UpdateLiemingShi and ClickMaxLiemingButton can each clear it.
    /// </summary>
    bool AutoLieming = false;
    /// <summary>
    /// Time.time of the last auto-hunt start or reply, compared in Update against the three-second
    /// limit.
    /// </summary>
    float timeCount;
    /// <summary>
    /// The order here matters. CurrMingge is cleared first so the description labels reset.
    /// babyformation is captured before UpdateRoleBabys reads it, and minggeController is set
    /// before the redraws so MinggeEffect can find this instance.
    /// </summary>
    void OnEnable()
    {
        CurrMingge = null;
        babyformation = GameRoleData.RoleData.babyFormation;
        // Iterates by Liemingshi.Length, so LiemingNeedLabel needs at least that many entries, and
        // LiemingNeed has exactly five.
        for (int i = 0; i < Liemingshi.Length; i++){
            LiemingNeedLabel[i].transform.FindChild("Label").GetComponent<UILabel>().text = LiemingNeed[i].base_value.ToString();
        }
        minggeController = this;
        UpdateMingge();
        // Reuses the reply handler to apply the hunter state already stored on the role.
        UpdateLiemingShi(GameRoleData.RoleData.roleInfoOther.role_lieming_state);
        UpdateRoleBabys();
        // UpdateMingge above drew the equip panel with the previous RoleBabyID. It is reset here
        // and the player checkbox is ticked so the character panel starts on the player.
        RoleBabyID = -1;
        MainPanel.transform.FindChild("CharacterPanel/Player").GetComponent<UICheckbox>().Set(true);
    }
    /// <summary>
    /// Restores the main and lottery panel visibility for the next opening and destroys every baby
    /// entry so UpdateRoleBabys rebuilds them. Destroy is deferred to the end of the frame, so
    /// childCount stays the same during the loop and every child is visited.
    /// </summary>
    void OnDisable()
    {
        minggeController = null;
        MainPanel.SetActive(true);
        LotteryPanel.SetActive(false);
        Transform babys = MainPanel.transform.FindChild("CharacterPanel/Babys");
        for (int i = 0; i < babys.childCount;i++ )
        {
            Destroy(babys.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Finds lottery slot "Mingge" + MinggePos (a 1-based name) and starts its DoMove coroutine
    /// with the world position of the hunter at AnimationIndex.
    /// </summary>
    public void LiemingAnimation(int MinggePos)
    {
        Vector3 pos = Liemingshi[AnimationIndex].transform.position;
        StartCoroutine(LotteryMinggeListPanel.transform.FindChild("Mingge" + MinggePos).GetComponent<MinggeObject>().DoMove(pos));
        AnimationIndex = -1;
    }

    #region 命格服务器返回方法
    /// <summary>
    /// Reply to a compose request. A negative value means failure. Otherwise, when bit 31 reads 1,
    /// another compose request is sent for whichever panel is showing: InPack if the main panel is
    /// visible, NewGet if not. SetBit is then applied to bit 31 before the value is used as a
    /// 0-based slot index.
    /// </summary>
    [MethodType(MethodTypeEnum.Single)]
    [CommandID(CommandID.MINGGE_15009)]
    public void MinggeCompose(int retValue)
    {
        if (retValue >= 0)
        {
            if (retValue.GetBit(31) == 1)
            {
                //命格合成时是否处于猎命界面
                MinggeState s = MainPanel.activeInHierarchy ? MinggeState.InPack : MinggeState.NewGet;
                Client.Env.TheU3DClient.BeginInvokeServiceService(CommandID.MINGGE_15009, s);
                GeneralFunction.SetBit(ref retValue, 31);
            }
            // Spawns the compose effect in slot retValue + 1, so 4 targets "Mingge5". The lottery
            // panel is preferred over the bag; if neither is active, the effect stays unparented.
            // It is destroyed after 3 seconds.
            GameObject tx = (GameObject)Instantiate(effect);
            if (LotteryMinggeListPanel.activeInHierarchy)
            {
                tx.transform.parent = LotteryMinggeListPanel.transform.FindChild("Mingge" + (retValue + 1));
            }
            else if (MinggeBagPanel.activeInHierarchy)
            {
                tx.transform.parent = MinggeBagPanel.transform.FindChild("Mingge" + (retValue + 1));
            }
            // Position and scale are set after parenting, so they are local to the slot; the scale
            // of 30 applies in slot space.
            tx.transform.localPosition = new Vector3(0, 0, -5);
            tx.transform.localScale = new Vector3(30, 30, 30);
            Destroy(tx, 3);
        }
        else
        {
            // The message is only shown when the message object is not already active, so a
            // showing message is not overwritten.
            if (!SceneControl.ShowMessage.activeInHierarchy)
            {
                SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("合成失败.");
            }
        }
    }
    /// <summary>
    /// Only a failed move is reported; a true result changes nothing here.
    /// </summary>
    [MethodType(MethodTypeEnum.Single)]
    [CommandID(CommandID.MINGGE_15012)]
    public void MinggeMove(bool retValue)
    {
        if (!retValue)
        {
            if (!SceneControl.ShowMessage.activeInHierarchy)
            {
                SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("操作失败.");
            }
        }
    }
    /// <summary>
    /// Same handling as MinggeMove: only a false result shows a message.
    /// </summary>
    [MethodType(MethodTypeEnum.Single)]
    [CommandID(CommandID.MINGGE_15013)]
    public void EquipMingge(bool retValue)
    {
        if (!retValue)
        {
            if (!SceneControl.ShowMessage.activeInHierarchy)
            {
                SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("操作失败.");
            }
        }
    }

    /// <summary>
    /// Only success is reported; a false result is silent, with no failure message.
    /// </summary>
    [MethodType(MethodTypeEnum.Single)]
    [CommandID(CommandID.MINGGE_15010)]
    public void MinggeConvert(bool retValue)
    {
        if (retValue)
        {
            SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("兑换成功");
        }
    }
    /// <summary>
    /// A positive value is the new count of unlocked bag slots. It is stored on the role, and the
    /// slots are then re-flagged.
    /// </summary>
    [MethodType(MethodTypeEnum.Single)]
    [CommandID(CommandID.MINGGE_15011)]
    public void OpenMinggePack(int retValue)
    {
        if (retValue > 0)
        {
            GameRoleData.RoleData.roleInfoOther.role_pack_mingge_count = retValue;
            UpdateMinggePackState();
        }
        else
        {
            if (!SceneControl.ShowMessage.activeInHierarchy)
            {
                SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("开启失败.");
            }
        }
    }

    /// <summary>
    /// Stores the hunter state and shows Liemingshi[i] when bit i + 1 reads 1, so bits 1 to 5 drive
    /// the five hunters and bit 0 is never read. In auto mode, each reply either ends the chain or
    /// sends the next hunt.
    /// </summary>
    [MethodType(MethodTypeEnum.Static)]
    [CommandID(CommandID.MINGGE_15016)]
    public void UpdateLiemingShi(int value)
    {
        GameRoleData.RoleData.roleInfoOther.role_lieming_state = value;
        bool b;
        for (int i = 0; i < 5; i++)
        {
            b = (value.GetBit(i + 1) == 1);
            Liemingshi[i].SetActive(b);
            // While the fourth hunter (index 3) is visible, BtnCall is disabled; when it is
            // hidden, BtnCall is enabled again.
            if (i + 1 == 4)
            {
                BtnCall.GetComponent<UIImageButton>().isEnabled = !b;
            }
        }
        if (AutoLieming)
        {
            timeCount = Time.time;
            // The chain ends once the NewGet mingge count equals the number of lottery slots,
            // which is the same fullness test the manual buttons use.
            if (GetMingge(MinggeState.NewGet).Count == LotteryMinggeListPanel.transform.childCount)
            {
                AutoLieming = false;
            }
            else
            {
                ClickMaxLiemingButton();
            }
        }
    }
    #endregion

    /// <summary>
    /// Reassigns CurrMingge to rerun its setter. The avatar uses the equipped fashion item's type
    /// when role_equip_fashion is positive; if that item is missing from roleEquipments, Find
    /// returns null and the read throws.
    /// </summary>
    public void UpdateLabel()
    {
        CurrMingge = currMingge;
        if (GameRoleData.RoleData.roleInfo.role_equip_fashion > 0)
        {
            Role_Equipment re = GameRoleData.RoleData.roleEquipments.Find(c => c.role_equip_id == GameRoleData.RoleData.roleInfo.role_equip_fashion);
            Client.CommonMethod.SetSprite((Client.GameDataType)GameRoleData.RoleData.roleInfo.role_profession,
                GameRoleData.RoleData.roleInfo.role_sex, mainPanelPlayerAvatar, re.equip_type_id);
        }
        else
        {
            Client.CommonMethod.SetSprite((Client.GameDataType)GameRoleData.RoleData.roleInfo.role_profession,
                GameRoleData.RoleData.roleInfo.role_sex, mainPanelPlayerAvatar);
        }
        // The piece count is shown on all three panels, and the gold values only on the lottery
        // panel.
        mainPanelChipNum.text = GameRoleData.RoleData.roleInfoOther.role_mingge_piece.ToString();
        exchangePanelChipNum.text = GameRoleData.RoleData.roleInfoOther.role_mingge_piece.ToString();
        lotteryPanelGold.text = GameRoleData.RoleData.roleInfo.role_gold.ToString();
        lotteryPanelGold_Ingot.text = GameRoleData.RoleData.roleInfo.role_gold_ingot.ToString();
        lotteryPanelChipNum.text = GameRoleData.RoleData.roleInfoOther.role_mingge_piece.ToString();
    }
    /// <summary>
    /// Slots are looked up by the names Mingge1 to MinggeN. Slot i is usable when i is at most
    /// role_pack_mingge_count; for example, a count of 12 with 24 children leaves slots 1 to 12
    /// usable and 13 to 24 locked.
    /// </summary>
    public void UpdateMinggePackState()
    {
        for (int i = 1; i <= MinggeBagPanel.transform.childCount; i++)
        {
            if (i <= GameRoleData.RoleData.roleInfoOther.role_pack_mingge_count)
            {
                MinggeBagPanel.transform.FindChild("Mingge" + i).GetComponent<MinggeObject>().canUse = true;
            }
            else
            {
                MinggeBagPanel.transform.FindChild("Mingge" + i).GetComponent<MinggeObject>().canUse = false;
            }
            MinggeBagPanel.transform.FindChild("Mingge" + i).GetComponent<MinggeObject>().Refresh();
        }
    }

    /// <summary>
    /// Lists the formation babies first, in formation order, then every other baby. Each baby
    /// reuses the child named with its role_baby_id, or gets a new prefab instance wired to the
    /// radio root and to this object as message target.
    /// </summary>
    public void UpdateRoleBabys()
    {
        List<Role_Baby> babys = new List<Role_Baby>();
        for (int n = 0; n < babyformation.Count; n++)
        {
            Role_Baby rb = GameRoleData.RoleData.roleBabys.FirstOrDefault(c => c.role_baby_id == babyformation[n].nBabyID);
            babys.Add(rb);
        }
        foreach (Role_Baby rb in GameRoleData.RoleData.roleBabys)
        {
            if (!GameRoleData.RoleData.babyFormation.Contains(c => c.nBabyID == rb.role_baby_id))
            {
                babys.Add(rb);
            }
        }

        Transform tran = MainPanel.transform.FindChild("CharacterPanel/Babys");
        int i = 0;
        for (; i < babys.Count; i++)
        {
            Transform com = tran.FindChild(babys[i].role_baby_id.ToString());
            if (com == null)
            {
                GameObject go = (GameObject)Instantiate(MinggeBaby);
                com = go.transform;
                com.parent = tran;
                com.localPosition = Vector3.zero;
                com.localScale = Vector3.one;
                com.GetComponent<UICheckbox>().radioButtonRoot = tran.parent;
                com.GetComponent<UIButtonMessage>().target = gameObject;
            }
            com.name = babys[i].role_baby_id.ToString();
            // Sets the head sprite from baby_type_id and baby_gradation, then the frame from the
            // base baby's gradation; a baby type missing from baseBabys yields null, and the read
            // throws.
            CommonMethod.SetSprite(GameDataType.BabyHead, babys[i].baby_type_id, com.FindChild("Avatar").GetComponent<UISprite>(), babys[i].baby_gradation);
            Base_Baby bInfo = GameFileData.BaseData.baseBabys.FirstOrDefault(c => c.baby_type_id == babys[i].baby_type_id);
            BabyWorkController.SetQualityKuang((int)bInfo.baby_gradation, com.FindChild("Background").GetComponent<UISprite>());
        }
        // Children from index babys.Count onward are deactivated.
        for (; i < tran.childCount; i++)
        {
            tran.GetChild(i).gameObject.SetActive(false);
        }
        // The grid is left unsorted so the order above is kept, and dragging is only enabled when
        // there are more than four babies.
        tran.GetComponent<UIGrid>().sorted = false;
        tran.GetComponent<UIGrid>().Reposition();
        tran.GetComponent<UIDraggablePanel>().enabled = (babys.Count > 4);
    }

    /// <summary>
    /// 刷新命格
    /// </summary>
    /// <param name="parent">刷新的命格显示面板</param>
    /// <param name="minggeState">命格状态(可刷新三种：猎命面板、背包命格、装备命格)</param>
    /// <param name="role_baby_id">宝宝Id：主角为-1</param>
    private void RefreshMinggeList(GameObject parent, MinggeState minggeState, int role_baby_id = -1)
    {
        // For the lottery and bag panels, each mingge goes to slot pack_pos + 1 and is marked in
        // pos; unmarked slots are then cleared. For example, eight slots with mingges at pack_pos
        // 0 and 5 fill Mingge1 and Mingge6 and clear the other six. pack_pos must be below the
        // child count.
        if (minggeState != MinggeState.ByEquip)
        {
            int[] pos = new int[parent.transform.childCount];
            List<Role_Mingge> roleMingges = GetMingge(minggeState);
            MinggeObject mo;
            for (int j = 0; j < roleMingges.Count; j++)
            {
                mo = parent.transform.FindChild("Mingge" + (roleMingges[j].pack_pos + 1)).GetComponent<MinggeObject>();
                mo.MinggeInfo = roleMingges[j];
                mo.Refresh();
                pos[roleMingges[j].pack_pos] = 1;
            }
            for (int k = 0; k < pos.Length; k++)
            {
                if (pos[k] == 0)
                {
                    mo = parent.transform.FindChild("Mingge" + (k + 1)).GetComponent<MinggeObject>();
                    mo.MinggeInfo = null;
                    mo.Refresh();
                }
            }
        }
        else
        {
            // For the equip panel, the data comes from the player's role_mingge when the id is -1,
            // otherwise from the matching baby's baby_mingge. If no baby matches, data stays null.
            byte[] data = null;
            if (role_baby_id == -1)
            {
                data = GameRoleData.RoleData.roleInfoOther.role_mingge;
            }
            else
            {
                for (int i = 0; i < GameRoleData.RoleData.roleBabys.Count; i++)
                {
                    if (GameRoleData.RoleData.roleBabys[i].role_baby_id == role_baby_id)
                    {
                        data = GameRoleData.RoleData.roleBabys[i].baby_mingge;
                        break;
                    }
                }
            }
            int zero;
            // Deserializes from byte offset 0; the out value is not used afterwards.
            MinggeArray equipList = GameLib.BetterSerialize.Serialization.DeserializeFrom<MinggeArray>(data, 0, out zero);
            //获取装备命格的力量指数和属性加成
            float mingli = 0, HP = 0, ATK = 0, DEF = 0, SPD = 0, CRI = 0, AGL = 0, HIT = 0, TGN = 0;
            // Entry i - 1 drives slot Mingge i. A value of -1 means a locked slot, 0 an open empty
            // slot, and a positive value an id looked up among mingges in the ByEquip state.
            for (int i = 1; i <= equipList.MinggeID.Length; i++)
            {
                if (equipList.MinggeID[i - 1] == -1)
                {
                    parent.transform.FindChild("Mingge" + i).GetComponent<MinggeObject>().canUse = false;
                    parent.transform.FindChild("Mingge" + i).GetComponent<MinggeObject>().MinggeInfo = null;
                }
                else if (equipList.MinggeID[i - 1] == 0)
                {
                    parent.transform.FindChild("Mingge" + i).GetComponent<MinggeObject>().canUse = true;
                    parent.transform.FindChild("Mingge" + i).GetComponent<MinggeObject>().MinggeInfo = null;
                }
                else if (equipList.MinggeID[i - 1] > 0)
                {
                    parent.transform.FindChild("Mingge" + i).GetComponent<MinggeObject>().MinggeInfo = GameRoleData.RoleData.roleMingges.FirstOrDefault(c => c.mingge_id == equipList.MinggeID[i - 1] && c.mingge_state == (int)MinggeState.ByEquip);
                    if (parent.transform.FindChild("Mingge" + i).GetComponent<MinggeObject>().MinggeInfo != null)
                    {
                        // Mingli adds a tenth of each found mingge's exp; for example, exps of 100
                        // and 250 give 35. The stats add the base definition's values.
                        mingli += parent.transform.FindChild("Mingge" + i).GetComponent<MinggeObject>().MinggeInfo.mingge_exp / 10;
                        Base_Mingge bInfo = GameFileData.BaseData.baseMingge.FirstOrDefault(c => c.mingge_id == parent.transform.FindChild("Mingge" + i).GetComponent<MinggeObject>().MinggeInfo.base_mingge_id);
                        HP += bInfo.mingge_HP;
                        ATK += bInfo.mingge_ATC;
                        DEF += bInfo.mingge_DEF;
                        SPD += bInfo.mingge_SPD;
                        CRI += bInfo.mingge_CRI;
                        AGL += bInfo.mingge_AGL;
                        HIT += bInfo.mingge_HIT;
                        TGN += bInfo.mingge_TGN;
                    }
                    // The slot is usable even when no matching equipped mingge was found, in which
                    // case it shows as empty.
                    parent.transform.FindChild("Mingge" + i).GetComponent<MinggeObject>().canUse = true;
                }
                parent.transform.FindChild("Mingge" + i).GetComponent<MinggeObject>().Refresh();
            }
            //刷新装备命格的属性显示
            mainPanelMingli.text = mingli.ToString();
            // Every stat is prefixed with a plus sign, including zero, which shows as "+0".
            mainPanelHP.text = "+" + HP;
            mainPanelATK.text = "+" + ATK;
            mainPanelDEF.text = "+" + DEF;
            mainPanelSPD.text = "+" + SPD;
            mainPanelCRI.text = "+" + CRI;
            mainPanelAGL.text = "+" + AGL;
            mainPanelHIT.text = "+" + HIT;
            mainPanelTGN.text = "+" + TGN;
        }
    }

    /// <summary>
    /// Full redraw in this order: labels, bag unlock flags, lottery slots, bag slots, then the
    /// equip slots of the player or the baby selected by RoleBabyID.
    /// </summary>
    public void UpdateMingge()
    {
        UpdateLabel();
        UpdateMinggePackState();
        RefreshMinggeList(LotteryMinggeListPanel, MinggeState.NewGet);
        RefreshMinggeList(MinggeBagPanel, MinggeState.InPack);
        RefreshMinggeList(EquipMinggePanel, MinggeState.ByEquip, RoleBabyID);
    }

    /// <summary>
    /// Buttons are dispatched by the clicked GameObject's name. Every click is refused while auto
    /// hunting runs.
    /// </summary>
    private void OnClickButton(GameObject go)
    {
        if (AutoLieming)
        {
            SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("正在一键猎命...");
            return;
        }
        switch (go.name)
        {
            case "BtnClose":
                gameObject.SetActive(false);
                break;
            case "BtnEnterExchange":
                ExchangePanel.SetActive(true);
                ExchangePanel.GetComponent<UIPanel>().Refresh();
                break;
            case "BtnEnterLottery":
                MainPanel.SetActive(false);
                LotteryPanel.SetActive(true);
                LotteryPanel.GetComponent<UIPanel>().Refresh();
                break;
            case "BtnComposeInPack":
                Client.Env.TheU3DClient.BeginInvokeServiceService(CommandID.MINGGE_15009, MinggeState.InPack);
                break;
            case "BtnCloseExchange":
                ExchangePanel.SetActive(false);
                break;
            case "BtnBack":
                LotteryPanel.SetActive(false);
                MainPanel.SetActive(true);
                MainPanel.GetComponent<UIPanel>().Refresh();
                break;
            case "BtnAuto":
                // Row 26000 holds the VIP level needed for auto hunting, and its base_remarks text
                // is shown to players below that level. Auto mode starts only when a lottery slot
                // is free.
                Base_Data bInfo = GameFileData.BaseData.baseDatas.FirstOrDefault(c => c.base_id == 26000);
                if (GameRoleData.RoleData.roleInfo.role_vip >= int.Parse(bInfo.base_value))
                {
                    if (GetMingge(MinggeState.NewGet).Count < LotteryMinggeListPanel.transform.childCount)
                    {
                        AutoLieming = true;
                        timeCount = Time.time;
                        ClickMaxLiemingButton();
                    }
                    else
                    {
                        SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("格子已满，请先合成或拾取.");
                    }
                }
                else
                {
                    SceneControl.ShowMessage.GetComponent<ShowMessage>().Show(bInfo.base_remarks);
                }
                break;
            // When the button label reads "猎命", a temporary GameObject named "0" is passed back
            // through this method to reach the hunt case for index 0, then destroyed. Otherwise a
            // confirmation popup offers the paid call.
            case "BtnCall0":
                if (go.transform.FindChild("Label").GetComponent<UILabel>().text == "猎命")
                {
                    GameObject t = new GameObject("0");
                    OnClickButton(t);
                    Destroy(t);
                }
                else
                {
                    SceneControl.PopUpPanel.GetComponent<PopUpController>().Open("是否花费" + CallNeed[0] + (CallNeedType == 14001 ? "金币" : "元宝") + "来召唤四级猎命师？", SendCallMessage0);
                }
                break;
            case "BtnCall1":
                if (go.transform.FindChild("Label").GetComponent<UILabel>().text == "猎命")
                {
                    GameObject t = new GameObject("1");
                    OnClickButton(t);
                    Destroy(t);
                }
                else
                {
                    SceneControl.PopUpPanel.GetComponent<PopUpController>().Open("是否花费" + CallNeed[1] + (CallNeedType == 14001 ? "金币" : "元宝") + "来召唤四级猎命师？", SendCallMessage1);
                }
                break;
            case "BtnCall2":
                if (go.transform.FindChild("Label").GetComponent<UILabel>().text == "猎命")
                {
                    GameObject t = new GameObject("2");
                    OnClickButton(t);
                    Destroy(t);
                }
                else
                {
                    SceneControl.PopUpPanel.GetComponent<PopUpController>().Open("是否花费" + CallNeed[2] + (CallNeedType == 14001 ? "金币" : "元宝") + "来召唤四级猎命师？", SendCallMessage2);
                }
                break;
            // BtnCall3 records AnimationIndex 3 as soon as the popup opens, before the player
            // confirms; BtnCall4 records none.
            case "BtnCall3":
                SceneControl.PopUpPanel.GetComponent<PopUpController>().Open("是否花费" + CallNeed[3] + (CallNeedType == 14001 ? "金币" : "元宝") + "来召唤四级猎命师并猎命？", SendCallMessage3);
                AnimationIndex = 3;
                break;
            case "BtnCall4":
                SceneControl.PopUpPanel.GetComponent<PopUpController>().Open("是否花费" + CallNeed[4] + (CallNeedType == 14001 ? "金币" : "元宝") + "来召唤四级猎命师并猎命？", SendCallMessage4);
                break;
            case "BtnCompose":
                Client.Env.TheU3DClient.BeginInvokeServiceService(CommandID.MINGGE_15009, MinggeState.NewGet);
                break;
            case "BtnGet":
                Client.Env.TheU3DClient.BeginInvokeServiceService(CommandID.MINGGE_15008);
                break;
            // The hunter index comes from the object name. The cost is LiemingNeed[index], paid in
            // gold when base_type is 14001 and in ingots otherwise. For example, index 2 with
            // base_value "500" and 450 gold shows the shortage message and opens MoneyTreePanel.
            // With enough money and a free slot, MINGGE_15007 is sent with the index.
            case "0":
            case "1":
            case "2":
            case "3":
            case "4":
                int index = int.Parse(go.name);
                int needNum = int.Parse(LiemingNeed[index].base_value);
                long roleNum = LiemingNeed[index].base_type == 14001 ? GameRoleData.RoleData.roleInfo.role_gold : GameRoleData.RoleData.roleInfo.role_gold_ingot;
                if (roleNum >= needNum)
                {
                    if (GetMingge(MinggeState.NewGet).Count < LotteryMinggeListPanel.transform.childCount)
                    {
                        Client.Env.TheU3DClient.BeginInvokeServiceService(CommandID.MINGGE_15007, int.Parse(go.name));
                        AnimationIndex = int.Parse(go.name);
                    }
                    else
                    {
                        SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("格子已满，请先合成或拾取.");
                    }
                }
                else
                {
                    SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("金币或元宝不足.");
                    SceneControl.MoneyTreePanel.SetActive(true);
                }
                break;
        }
    }
    /// <summary>
    /// Confirmation callback for BtnCall0. Funds are checked again at confirm time against
    /// CallNeed[0], and a shortage opens ChongZhi instead of MoneyTreePanel. The four methods below
    /// differ only in their index.
    /// </summary>
    void SendCallMessage0()
    {
        long roleNum = CallNeedType == 14001 ? GameRoleData.RoleData.roleInfo.role_gold : GameRoleData.RoleData.roleInfo.role_gold_ingot;
        if (roleNum >= CallNeed[0])
        {
            Client.Env.TheU3DClient.BeginInvokeServiceService(CommandID.AUTO_ACCOUNT_21016, 0);
        }
        else
        {
            SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("金币或元宝不足.");
            SceneControl.ChongZhi.SetActive(true);
        }
    }
    void SendCallMessage1()
    {
        long roleNum = CallNeedType == 14001 ? GameRoleData.RoleData.roleInfo.role_gold : GameRoleData.RoleData.roleInfo.role_gold_ingot;
        if (roleNum >= CallNeed[1])
        {
            Client.Env.TheU3DClient.BeginInvokeServiceService(CommandID.AUTO_ACCOUNT_21016, 1);
        }
        else
        {
            SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("金币或元宝不足.");
            SceneControl.ChongZhi.SetActive(true);
        }
    }
    void SendCallMessage2()
    {
        long roleNum = CallNeedType == 14001 ? GameRoleData.RoleData.roleInfo.role_gold : GameRoleData.RoleData.roleInfo.role_gold_ingot;
        if (roleNum >= CallNeed[2])
        {
            Client.Env.TheU3DClient.BeginInvokeServiceService(CommandID.AUTO_ACCOUNT_21016, 2);
        }
        else
        {
            SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("金币或元宝不足.");
            SceneControl.ChongZhi.SetActive(true);
        }
    }
    void SendCallMessage3()
    {
        long roleNum = CallNeedType == 14001 ? GameRoleData.RoleData.roleInfo.role_gold : GameRoleData.RoleData.roleInfo.role_gold_ingot;
        if (roleNum >= CallNeed[3])
        {
            Client.Env.TheU3DClient.BeginInvokeServiceService(CommandID.AUTO_ACCOUNT_21016, 3);
        }
        else
        {
            SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("金币或元宝不足.");
            SceneControl.ChongZhi.SetActive(true);
        }
    }
    void SendCallMessage4()
    {
        long roleNum = CallNeedType == 14001 ? GameRoleData.RoleData.roleInfo.role_gold : GameRoleData.RoleData.roleInfo.role_gold_ingot;
        if (roleNum >= CallNeed[4])
        {
            Client.Env.TheU3DClient.BeginInvokeServiceService(CommandID.AUTO_ACCOUNT_21016, 4);
        }
        else
        {
            SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("金币或元宝不足.");
            SceneControl.ChongZhi.SetActive(true);
        }
    }
    /// <summary>
    /// Scans from the last hunter down and acts only on the first active one, then breaks. For
    /// example, with hunters 0 and 2 active, hunter 2 is used. The request sends the hunter's
    /// object name parsed as an int, so hunter objects must have numeric names. A shortage ends
    /// auto mode.
    /// </summary>
    public void ClickMaxLiemingButton()
    {
        for (int i = Liemingshi.Length - 1; i >= 0; i--)
        {
            if (Liemingshi[i].activeInHierarchy)
            {
                int index = i;
                int needNum = int.Parse(LiemingNeed[index].base_value);
                long roleNum = LiemingNeed[index].base_type == 14001 ? GameRoleData.RoleData.roleInfo.role_gold : GameRoleData.RoleData.roleInfo.role_gold_ingot;
                if (roleNum >= needNum)
                {
                    Client.Env.TheU3DClient.BeginInvokeServiceService(CommandID.MINGGE_15007, int.Parse(Liemingshi[i].name));
                    AnimationIndex = i;
                }
                else
                {
                    SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("金币或元宝不足.");
                    if (AutoLieming)
                    {
                        AutoLieming = false;
                    }
                    SceneControl.MoneyTreePanel.SetActive(true);
                }
                break;
            }
        }
    }
    /// <summary>
    /// Cached in OnEnable. OnCheckBaby1 to OnCheckBaby4 read entries 0 to 3, so each needs a
    /// formation with at least that many entries.
    /// </summary>
    List<BabyFormation> babyformation;
    /// <summary>
    /// When the player checkbox is ticked, the player is selected, their name shown, and the equip
    /// panel redrawn for id -1.
    /// </summary>
    private void OnChecekPlayer(bool mCheck)
    {
        if (mCheck)
        {
            RoleBabyID = -1;
            mainPanelPlayerName.text = GameRoleData.RoleData.roleInfo.role_name;
            RefreshMinggeList(EquipMinggePanel, MinggeState.ByEquip, RoleBabyID);
        }
    }
    /// <summary>
    /// Selects the first formation baby. Nothing changes if that id no longer matches any role
    /// baby; the next three handlers do the same for entries 1 to 3.
    /// </summary>
    private void OnCheckBaby1(bool mCheck)
    {
        if (mCheck)
        {
            Role_Baby baby;
            baby = (GameRoleData.RoleData.roleBabys.Where(c => c.role_baby_id == babyformation[0].nBabyID).FirstOrDefault());
            if (baby != null)
            {
                RoleBabyID = baby.role_baby_id;
                mainPanelPlayerName.text = baby.baby_name;
                RefreshMinggeList(EquipMinggePanel, MinggeState.ByEquip, RoleBabyID);
            }
        }
    }
    private void OnCheckBaby2(bool mCheck)
    {
        if (mCheck)
        {
            Role_Baby baby;
            baby = (GameRoleData.RoleData.roleBabys.Where(c => c.role_baby_id == babyformation[1].nBabyID).FirstOrDefault());
            if (baby != null)
            {
                RoleBabyID = baby.role_baby_id;
                mainPanelPlayerName.text = baby.baby_name;
                RefreshMinggeList(EquipMinggePanel, MinggeState.ByEquip, RoleBabyID);
            }
        }
    }
    private void OnCheckBaby3(bool mCheck)
    {
        if (mCheck)
        {
            Role_Baby baby;
            baby = (GameRoleData.RoleData.roleBabys.Where(c => c.role_baby_id == babyformation[2].nBabyID).FirstOrDefault());
            if (baby != null)
            {
                RoleBabyID = baby.role_baby_id;
                mainPanelPlayerName.text = baby.baby_name;
                RefreshMinggeList(EquipMinggePanel, MinggeState.ByEquip, RoleBabyID);
            }
        }
    }
    private void OnCheckBaby4(bool mCheck)
    {
        if (mCheck)
        {
            Role_Baby baby;
            baby = (GameRoleData.RoleData.roleBabys.Where(c => c.role_baby_id == babyformation[3].nBabyID).FirstOrDefault());
            if (baby != null)
            {
                RoleBabyID = baby.role_baby_id;
                mainPanelPlayerName.text = baby.baby_name;
                RefreshMinggeList(EquipMinggePanel, MinggeState.ByEquip, RoleBabyID);
            }
        }
    }
    /// <summary>
    /// Baby entries are named with their role_baby_id in UpdateRoleBabys, so the clicked name is
    /// parsed back into that id; a non-numeric name makes int.Parse throw.
    /// </summary>
    private void OnCheckClick(GameObject go)
    {
        Role_Baby baby;
        baby = (GameRoleData.RoleData.roleBabys.Where(c => c.role_baby_id == int.Parse(go.name)).FirstOrDefault());
        if (baby != null)
        {
            RoleBabyID = baby.role_baby_id;
            mainPanelPlayerName.text = baby.baby_name;
            RefreshMinggeList(EquipMinggePanel, MinggeState.ByEquip, RoleBabyID);
        }
    }

    /// <summary>
    /// 取得某个状态下的命格列表
    /// </summary>
    /// <param name="minggeState">命格状态</param>
    /// <returns>符合条件的命格列表</returns>
    public static List<Role_Mingge> GetMingge(MinggeState minggeState)
    {
        return GameRoleData.RoleData.roleMingges.Where(c => c.mingge_state == (int)minggeState).ToList();
    }

    #region 命格优化
    /// <summary>
    /// 根据Quality枚举值获取对应背景色
    /// </summary>
    /// <param name="value">品质</param>
    /// <returns>返回背景颜色</returns>
    public static Color MinggeColor(Quality value)
    {
        switch (value)
        {
            case Quality.Third:
                return new Color(0.2078431f, 1, 0.2078431f);
            case Quality.Second:
                return new Color(0.1215686f, 0.5764706f, 1);
            case Quality.First:
                return new Color(1, 0.2078431f, 0.9882353f);
            case Quality.Super:
                return new Color(0.972549f, 0.972549f, 0.2196078f);
        }
        return new Color(1, 0.8196079f, 0.6588235f);
    }

    /// <summary>
    /// 根据Quality枚举值获取对应背景光圈效果
    /// </summary>
    /// <param name="value">品质</param>
    /// <returns>返回背景光圈的气泡效果图集</returns>
    public static UIAtlas MinggeEffect(Quality value)
    {
        UIAtlas atlas = null;
        switch (value)
        {
            case Quality.Fourth:
                if (minggeController.WhiteEffect == null)
                {
                    minggeController.WhiteEffect = Resources.Load("Mingge/Effect/red", typeof(UIAtlas)) as UIAtlas;
                }
                atlas = minggeController.WhiteEffect;
                break;
            case Quality.Third:
                if (minggeController.GreenEffect == null)
                {
                    minggeController.GreenEffect = Resources.Load("Mingge/Effect/green", typeof(UIAtlas)) as UIAtlas;
                }
                atlas = minggeController.GreenEffect;
                break;
            case Quality.Second:
                if (minggeController.BlueEffect == null)
                {
                    minggeController.BlueEffect = Resources.Load("Mingge/Effect/blue", typeof(UIAtlas)) as UIAtlas;
                }
                atlas = minggeController.BlueEffect;
                break;
            case Quality.First:
                if (minggeController.PurpleEffect == null)
                {
                    minggeController.PurpleEffect = Resources.Load("Mingge/Effect/purple", typeof(UIAtlas)) as UIAtlas;
                }
                atlas = minggeController.PurpleEffect;
                break;
            case Quality.Super:
                if (minggeController.RedEffect == null)
                {
                    minggeController.RedEffect = Resources.Load("Mingge/Effect/yellow", typeof(UIAtlas)) as UIAtlas;
                }
                atlas = minggeController.RedEffect;
                break;
        }
        return atlas;
    }
    #endregion
}
