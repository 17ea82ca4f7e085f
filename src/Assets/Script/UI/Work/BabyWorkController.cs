using System;
using System.Linq;
using System.Collections;
using System.Xml.Serialization;
using System.Collections.Generic;

using Client;
using UnityEngine;
using GameServer.Core;
using GameServer.Model;
using GameServer.ShareModel;
using Client.ExtensionMethods;
using GameLib.GameService;

using G = GameServer.Model;

/// <summary>
/// The controller drives the work-slot screen. On enable it asks the server for slot data. Server
/// replies reach the handlers registered in Awake, which store the data in
/// GameRoleData.RoleData.roleBabyWork and tell the WorkObject children to redraw. WorkObject
/// reaches the active controller through mInstance.
/// </summary>
public class BabyWorkController : MonoBehaviour
{
    /// <summary>
    /// Set in OnEnable and cleared in OnDisable, so it is null while the panel is hidden;
    /// WorkObject.OnClick uses it for empty slots.
    /// </summary>
    public static BabyWorkController mInstance;
    static Base_Data baseData;
    public static Base_Data BaseData
    {
        get
        {
            if (baseData == null)
            {
                // The record with base_id 38102 is looked up on first access and cached in the
                // static field; if none matches, the value stays null and the lookup runs again
                // next time. Its base_value and base_type price slot unlocks in WorkObject.
                baseData = GameFileData.BaseData.baseDatas.FirstOrDefault(c => c.base_id == 38102);
            }
            return baseData;
        }
    }
    public GameObject WorkingPanel;
    public GameObject BabyListPanel;
    /// <summary>
    /// The slot chosen in SelectBaby and sent by StartBabyWork(int); it stays 0 until a slot is
    /// picked, which StartBabyWork treats as no selection.
    /// </summary>
    int SelectPos;
    void Awake()
    {
        // The handlers are registered by method name and parameter types so that server replies
        // for these commands reach this instance, so each name must match a public method below.
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "UnlockWorkPos", new Type[] { typeof(int) });
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "StartBabyWork", new Type[] { typeof(BabyWorkModel) });
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "GetWorkBabys", new Type[] { typeof(List<BabyWorkModel>) });
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "GetBabyWorkReward", new Type[] { typeof(BabyWorkModel) });
    }
    void OnEnable()
    {
        mInstance = this;
        // The reply to this request arrives in GetWorkBabys. Showing WorkingPanel here also keeps
        // the hero list from reappearing after an earlier visit.
        Env.TheU3DClient.BeginInvokeServiceService((int)ClientCmd.GetWorkBabys, new object[0]);
        WorkingPanel.SetActive(true);
        BabyListPanel.SetActive(false);
    }
    void OnDisable()
    {
        mInstance = null;
    }
    [MethodType(MethodTypeEnum.DATA_CORE_KIND_CHANGE)]
    [CommandID((int)ClientCmd.GetWorkBabys)]
    public void GetWorkBabys(List<BabyWorkModel> values)
    {
        // A null reply leaves the stored list and the display as they were.
        if (values != null)
        {
            GameRoleData.RoleData.roleBabyWork = new List<BabyWorkModel>(values);
            UpdateInfo();
        }
    }
    [MethodType(MethodTypeEnum.DATA_CORE_KIND_CHANGE)]
    [CommandID((int)ClientCmd.GetBabyWorkReward)]
    public void GetBabyWorkReward(BabyWorkModel value)
    {
        if (value == null)
        {
            return;
        }
        // The message appears only when the returned slot holds no hero (-1).
        if (value.nRoleBabyID == -1)
        {
            SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("领取成功.");
        }
        // Replaces the entry with the same nPos by the returned one; if none exists, Remove(null)
        // does nothing and the value is simply added.
        BabyWorkModel bw = GameRoleData.RoleData.roleBabyWork.FirstOrDefault(c => c.nPos == value.nPos);
        GameRoleData.RoleData.roleBabyWork.Remove(bw);
        GameRoleData.RoleData.roleBabyWork.Add(value);
        UpdateThePos(value.nPos);
    }
    [MethodType(MethodTypeEnum.DATA_CORE_KIND_CHANGE)]
    [CommandID((int)ClientCmd.UnlockWorkPos)]
    public void UnlockWorkPos(int value)
    {
        if (value < 0)
        {
            return;
        }
        // Treats value as the new total unlocked count and redraws only the new positions, e.g.
        // old count 2 and value 4 redraw slots 3 and 4. If value is not above the old count,
        // nothing is redrawn.
        int begin = GameRoleData.RoleData.roleInfoOther.role_work_count + 1;
        GameRoleData.RoleData.roleInfoOther.role_work_count = value;
        for (int i = begin; i <= value; i++)
        {
            UpdateThePos(i);
        }
    }
    [MethodType(MethodTypeEnum.DATA_CORE_KIND_CHANGE)]
    [CommandID((int)ClientCmd.StartBabyWork)]
    public void StartBabyWork(BabyWorkModel value)
    {
        if (value == null)
        {
            return;
        }
        // After a start, the view switches from the hero list back to the slots and redraws every
        // slot, since the chosen hero is no longer idle.
        SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("英雄开始打工.");
        WorkingPanel.SetActive(true);
        BabyListPanel.SetActive(false);
        BabyWorkModel bw = GameRoleData.RoleData.roleBabyWork.FirstOrDefault(c => c.nPos == value.nPos);
        GameRoleData.RoleData.roleBabyWork.Remove(bw);
        GameRoleData.RoleData.roleBabyWork.Add(value);
        UpdateInfo();
    }
    public void SelectBaby(int nPos)
    {
        // Idle heroes are those whose role_baby_id appears in no work entry. If there are none,
        // the message is shown and SelectPos and the panels stay unchanged.
        List<Role_Baby> babys = new List<Role_Baby>();
        foreach (var item in GameRoleData.RoleData.roleBabys)
        {
            if (!GameRoleData.RoleData.roleBabyWork.Exists(c => c.nRoleBabyID == item.role_baby_id))
            {
                babys.Add(item);
            }
        }
        if (babys.Count <= 0)
        {
            SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("没有空闲的英雄.");
            return;
        }
        SelectPos = nPos;
        BabyListPanel.SetActive(true);
        WorkingPanel.SetActive(false);
        // List entries are reused by the names Hero00, Hero01 and so on. Hero00 must exist because
        // it is the template for missing entries. For example, 3 idle heroes and 5 children fill
        // Hero00 to Hero02 and clear Hero03 and Hero04.
        Transform list = BabyListPanel.transform.FindChild("BabyList");
        GameObject Hero00 = list.FindChild("Hero00").gameObject;
        int i = 0;
        for (; i < babys.Count; i++)
        {
            Transform item = list.FindChild("Hero" + i.ToString("00"));
            if (item == null)
            {
                GameObject go = (GameObject)GameObject.Instantiate(Hero00);
                go.name = "Hero" + i.ToString("00");
                item = go.transform;
                item.parent = list;
                item.localPosition = Vector3.zero;
                item.localScale = Vector3.one;
            }
            item.GetComponent<BabyObject>().RoleBaby = babys[i];
        }
        // Clears entries left over from a longer earlier list; this relies on the children being
        // named consecutively from Hero00.
        for (; i < list.childCount; i++)
        {
            list.FindChild("Hero" + i.ToString("00")).GetComponent<BabyObject>().RoleBaby = null;
        }
        list.GetComponent<UIGrid>().Reposition();
    }
    public void StartBabyWork(int nRoleBabyID)
    {
        // Sends only when a slot has been picked and the id is not negative; the reply is handled
        // by StartBabyWork(BabyWorkModel).
        if (SelectPos > 0 && nRoleBabyID >= 0)
        {
            Env.TheU3DClient.BeginInvokeServiceService((int)ClientCmd.StartBabyWork, new object[] { SelectPos, nRoleBabyID });
        }
    }
    void UpdateInfo()
    {
        Transform list = WorkingPanel.transform.FindChild("WorkList");
        // Slot children are named Work01, Work02 and so on, one-based to match nPos; a child
        // outside this pattern makes FindChild return null.
        for (int i = 1; i < list.childCount + 1; i++)
        {
            list.FindChild("Work" + i.ToString("00")).GetComponent<WorkObject>().UpdateInfo();
        }
    }
    void UpdateThePos(int nPos)
    {
        Transform list = WorkingPanel.transform.FindChild("WorkList");
        // Redraws a single slot, e.g. nPos 3 finds Work03.
        list.FindChild("Work" + nPos.ToString("00")).GetComponent<WorkObject>().UpdateInfo();
    }
    /// <summary>
    /// The first close steps back from the hero list to the slots, and a second close hides the
    /// whole panel.
    /// </summary>
    void OnClickClose()
    {
        if (BabyListPanel.activeInHierarchy)
        {
            WorkingPanel.SetActive(true);
            BabyListPanel.SetActive(false);
            UpdateInfo();
        }
        else
        {
            this.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// CHENGSE and HUANGSE share the same sprite; any other quality leaves the sprite unchanged.
    /// </summary>
    public static void SetQualityKuang(int quality, UISprite sprite)
    {
        switch (quality)
        {
            case (int)EquipLevel.CHENGSE:
                sprite.spriteName = "huangkuang";
                break;
            case (int)EquipLevel.HUANGSE:
                sprite.spriteName = "huangkuang";
                break;
            case (int)EquipLevel.ZISE:
                sprite.spriteName = "zikuang";
                break;
            case (int)EquipLevel.LANSE:
                sprite.spriteName = "lankuang";
                break;
            case (int)EquipLevel.PUTONG:
                sprite.spriteName = "putongkuang";
                break;
            default:
                break;
        }
    }
}
/// <summary>
/// One work slot. UpdateInfo derives its state from the shared data, setting State redraws it, and
/// OnClick acts on the current state.
/// </summary>
public class WorkObject : MonoBehaviour
{
    public GameObject Locked;
    public GameObject Working;
    public GameObject Empty;
    public UISprite BabyIcon;
    public UISprite BabyKuang;
    public UILabel labelTime;
    public UILabel labelMoney;
    public UISprite MoneyIcon;
    /// <summary>
    /// This slot's entry from roleBabyWork, or null when there is none.
    /// </summary>
    BabyWorkModel WorkData;
    
    WorkState state;
    DateTime EndTime = DateTime.Now;
    /// <summary>
    /// The setter calls UpdateState even when the value is unchanged, so assigning Working again
    /// restarts the countdown.
    /// </summary>
    WorkState State
    {
        get 
        {
            return state;
        }
        set 
        {
            state = value;
            UpdateState();
        }
    }
    int Index
    {
        // Parsed from the object name, e.g. "Work03" gives 3; a name in any other form makes
        // int.Parse throw.
        get { return int.Parse(this.name.Replace("Work", string.Empty)); }
    }
    public void UpdateInfo()
    {
        WorkData = GameRoleData.RoleData.roleBabyWork.FirstOrDefault(c => c.nPos == Index);
        // Order matters: a position above the unlocked count is Locked even if it has data. Next,
        // no entry or hero -1 means Empty, a negative nLastTime means Finish, and anything else
        // means Working.
        if (Index > GameRoleData.RoleData.roleInfoOther.role_work_count)
        {
            State = WorkState.Locked;
        }
        else if (WorkData == null || WorkData.nRoleBabyID == -1)
        {
            State = WorkState.Empty;
        }
        else if (WorkData.nLastTime < 0)
        {
            State = WorkState.Finish;
        }
        else
        {
            State = WorkState.Working;
        }
    }
    void UpdateState()
    {
        switch (State)
        {
            case WorkState.Locked:             
                Locked.SetActive(true);
                Empty.SetActive(false);
                Working.SetActive(false);
                break;
            case WorkState.Empty:
                Locked.SetActive(false);
                Empty.SetActive(true);
                Working.SetActive(false);
                break;
            case WorkState.Working:
                Locked.SetActive(false);
                Empty.SetActive(false);
                Working.SetActive(true);
                UpdateBabyIcon();
                // Stopping by name before restarting keeps two countdowns from running on one
                // slot.
                StopCoroutine("BeginTiming");
                StartCoroutine("BeginTiming");
                break;
            case WorkState.Finish:
                Locked.SetActive(false);
                Empty.SetActive(false);
                Working.SetActive(true);
                UpdateBabyIcon();
                // Finish keeps the Working view and hero icon but replaces the timer with a green
                // collect label.
                labelTime.color = new Color(84f / 255, 203f / 255, 100f / 255);
                labelTime.text = "领取薪水";
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Assumes WorkData is set and that the hero and both base records exist, because the results
    /// of the lookups are used without checks.
    /// </summary>
    void UpdateBabyIcon()
    {
        //角色武将基础信息
        Role_Baby roleBaby = GameRoleData.RoleData.roleBabys.FirstOrDefault(c => c.role_baby_id == WorkData.nRoleBabyID);
        //武将基础信息
        Base_Baby BaseBaby = GameFileData.BaseData.baseBabys.FirstOrDefault(c => c.baby_type_id == roleBaby.baby_type_id);
        //武将打工信息
        Base_Baby_Work baseBabyWork = GameFileData.BaseData.baseBabyWorks.FirstOrDefault(c => c.baby_type_id == roleBaby.baby_type_id);

        CommonMethod.SetSprite(GameDataType.BabyHead, BaseBaby.baby_type_id, BabyIcon, BaseBaby.baby_gradation);
        BabyWorkController.SetQualityKuang(BaseBaby.baby_gradation, BabyKuang);
        labelMoney.text = CommonMethod.SwapNum(baseBabyWork.money_value);
        // A money type other than gold or diamond leaves MoneyIcon as it was.
        if (baseBabyWork.money_type == (int)GameMoneyType.gold)
        {
            MoneyIcon.spriteName = "_0052_jinbi";
        }
        else if (baseBabyWork.money_type == (int)GameMoneyType.diamond)
        {
            MoneyIcon.spriteName = "_0018_yuanbao";
        }
    }
    IEnumerator BeginTiming()
    {
        // nLastTime counts the remaining seconds, so 3725 shows 01:02:05.
        TimeSpan ts = DateTime.Now.AddSeconds(WorkData.nLastTime) - DateTime.Now;
        labelTime.color = new Color(239f / 255, 190f / 255, 95f / 255);
        labelTime.text = ts.Hours.ToString("00") + ":" + ts.Minutes.ToString("00") + ":" + ts.Seconds.ToString("00");
        while (true)
        {
            yield return new WaitForSeconds(1);
            ts = DateTime.Now.AddSeconds(WorkData.nLastTime) - DateTime.Now;
            labelTime.text = ts.Hours.ToString("00") + ":" + ts.Minutes.ToString("00") + ":" + ts.Seconds.ToString("00");
            // The decrement writes into the shared entry, so the remaining time survives redraws.
            // Starting at 2, the ticks show 2, 1 and 0, and the loop ends on the tick where ts is
            // -1. After that the slot becomes Finish, which matches UpdateInfo's nLastTime < 0
            // test.
            WorkData.nLastTime--;
            if (ts < TimeSpan.Zero)
            {
                break;
            }
        }
        State = WorkState.Finish;
    }

    //解锁格子
    void Deblocking()
    {
        // c is the number of slots to unlock to reach this one, e.g. Index 5 with 3 unlocked gives
        // c 2 at a cost of 2 × base_value. A non-empty result from doYouHaveMoney stops the
        // request, and the server's reply reaches BabyWorkController.UnlockWorkPos.
        int c = Index - GameRoleData.RoleData.roleInfoOther.role_work_count;
        int v = c * int.Parse(BabyWorkController.BaseData.base_value);
        string s = GeneralFunction.doYouHaveMoney(BabyWorkController.BaseData.base_type, v);
        if (s != string.Empty)
        {
            return;
        }
        Env.TheU3DClient.BeginInvokeServiceService((int)ClientCmd.UnlockWorkPos, new object[] { c });
    }
    void OnClick()
    {
        switch (State)
        {
            case WorkState.Locked:
                int c = Index - GameRoleData.RoleData.roleInfoOther.role_work_count;
                // The confirmation uses the same cost formula as Deblocking; any base_type other
                // than gold gets the second currency label.
                string s = (c * int.Parse(BabyWorkController.BaseData.base_value)) + string.Empty + (BabyWorkController.BaseData.base_type == (int)GameMoneyType.gold ? "金币" : "元宝");
                string sh = "是否花费" + s + "来解锁" + c + "个格子?";
                SceneControl.PopUpPanel.GetComponent<PopUpController>().Open(sh, new PopUpController.PopUpDelegate(Deblocking),true);
                break;
            case WorkState.Empty:
                // An empty slot opens the hero list for this position through the active
                // controller.
                BabyWorkController.mInstance.SelectBaby(Index);
                break;
            case WorkState.Working:
                break;
            case WorkState.Finish:
                //领取
                Env.TheU3DClient.BeginInvokeServiceService((int)ClientCmd.GetBabyWorkReward, new object[] { Index });
                break;
            default:
                break;
        }
    }
}
