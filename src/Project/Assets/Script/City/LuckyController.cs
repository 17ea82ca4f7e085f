/*
 * Runs a slot-machine reward panel. Enabling it sends command 147, whose reply fills the player's
 * and other players' reward records, and it redraws costs, counts, the board and the activity
 * time. A lottery click sends command 146 with a draw count. The reply arrives in PlaySlot, which
 * starts StartLottery to run a highlight around Luckys and land on the returned positions. The
 * isAnimation flag is held from the click until the spin or an empty reply ends, and it blocks
 * repeat draws and closing. Prices and the activity window or weekdays come from the role's
 * SlotActivity data.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;

public class LuckyController : MonoBehaviour
{
    public List<LuckyItemObject> Luckys;

    public UILabel labelMyRecord;
    public UILabel labelOtherRecord;
    public UILabel labelCostOne;
    public UILabel labelCostTen;
    public UILabel labelSuitNum;
    public UILabel labelSlotNum;
    public UILabel labelTime;

    public UICheckbox check0;
    public UICheckbox check1;

    /// <summary>
    /// Formatted record lines, oldest first. UpdateRecord shows only the last ten lines of each
    /// list.
    /// </summary>
    private List<string> MyRecord = new List<string>();
    private List<string> OtherRecord = new List<string>();

    bool isAnimation = false;
    
    /// <summary>
    /// Indexed by weekday number starting at 0, the same numbering as DayOfWeek, which isOpen uses.
    /// </summary>
    public static string[] weekdays = { "星期日", "星期一", "星期二", "星期三", "星期四", "星期五", "星期六" };

    /// <summary>
    /// NGUI color-tagged format strings, where [-] closes a color.
    /// </summary>
    public static string MyRecordText = "[f8e8d4]恭喜你获得了[-] {0}";
    public static string OtherRecordText = "[13cb1c]{0}[-] [f8e8d4]获得了[-] {1}";

    /// <summary>
    /// Shared with LuckyItemObject.blink: 7 toggles at 0.2 s intervals take 1.4 s in all.
    /// </summary>
    public static float BlinkRate = 0.2f;
    public static int BlinkNum = 7;

    /// <summary>
    /// Read from the current SlotActivity on every access, so the values always follow the latest
    /// activity data.
    /// </summary>
    int CostOnce { get { return Client.GameRoleData.RoleData.SlotActivity.once_price; } }
    int CostOnceType { get { return Client.GameRoleData.RoleData.SlotActivity.once_type; } }
    int CostTen { get { return Client.GameRoleData.RoleData.SlotActivity.ten_price; } }
    int CostTenType { get { return Client.GameRoleData.RoleData.SlotActivity.ten_type; } }

    // Use this for initialization
    void Awake()
    {
        // Server replies are routed by method name and parameter types. These strings and type
        // lists must stay in step with GetSlotRewardLog and PlaySlot.
        Client.Env.TheU3DClient.RegisterInvokeInstance((GameLib.GameService.SwitchAction)null, this, "GetSlotRewardLog", new Type[] { 
            typeof(List<GameServer.Model.Role_Slot_Reward>), 
            typeof(List<GameServer.Model.Role_Slot_Reward>) 
        });
        Client.Env.TheU3DClient.RegisterInvokeInstance((GameLib.GameService.SwitchAction)null, this, "PlaySlot", new Type[] { typeof(List<int>) });
    }

    void OnEnable()
    {
        // The reply carrying id 147 is handled by GetSlotRewardLog. The board is filled at once
        // without waiting for that reply.
        Client.Env.TheU3DClient.BeginInvokeServiceService(147, new object[] { 10 });
        UpdateInfo();
    }

    void OnDisable()
    {

    }

    [GameLib.GameService.CommandID(147)]
    [GameLib.GameService.MethodType(0)]
    public void GetSlotRewardLog(List<GameServer.Model.Role_Slot_Reward> newSoltRecord, List<GameServer.Model.Role_Slot_Reward> mySoltRecord)
    {
        // A null or empty list keeps the previous lines for that side. Otherwise the list is
        // rebuilt in time order, so the newest entries end up last, where UpdateRecord takes its
        // ten lines.
        if (newSoltRecord != null && newSoltRecord.Count > 0)
        {
            OtherRecord = new List<string>();
            newSoltRecord = newSoltRecord.OrderBy(c => c.time).ToList();
            foreach (var item in newSoltRecord)
            {
                // Each log entry holds a reward id, which is looked up in the slot reward table to
                // build its colored name.
                var it = Client.GameFileData.BaseData.baseSlotMachineRewards.FirstOrDefault(c => c.reward_id == item.reward);
                OtherRecord.Add(string.Format(OtherRecordText, item.role_name, GetItemName(it)));
            }
        }
        if (mySoltRecord != null && mySoltRecord.Count > 0)
        {
            MyRecord = new List<string>();
            mySoltRecord = mySoltRecord.OrderBy(c => c.time).ToList();
            foreach (var item in mySoltRecord)
            {
                var it = Client.GameFileData.BaseData.baseSlotMachineRewards.FirstOrDefault(c => c.reward_id == item.reward);
                MyRecord.Add(string.Format(MyRecordText, GetItemName(it)));
            }
        }
        UpdateRecord();
    }

    [GameLib.GameService.MethodType(0)]
    [GameLib.GameService.CommandID(146)]
    public void PlaySlot(List<int> value)
    {
        // Non-empty positions start the spin. A null or empty reply releases the lock that
        // OnClickLottery set.
        if (value != null && value.Count > 0)
        {
            StartCoroutine(StartLottery(value));
            // A single result while free draws remain is counted as a free draw locally. The count
            // label is redrawn by UpdateInfo after the spin.
            if (value.Count == 1 && Client.GameRoleData.RoleData.roleInfo.role_slot_free_count > 0)
            {
                Client.GameRoleData.RoleData.roleInfo.role_slot_free_count -= 1;
            }
        }
        else
        {
            isAnimation = false;
        }
    }

    IEnumerator StartLottery(List<int> pos)
    {
        check0.enabled = false;
        check1.enabled = false;

        // Sorted so the last element is the highest position, which is where the spin stops.
        pos = pos.OrderBy(c => c).ToList();
        LuckyItemObject CurrLuckyItem = null;

        // The integer overload excludes 4, so the highlight makes 2 or 3 full laps before landing.
        int round = UnityEngine.Random.Range(2, 4);
        float TimeDelay = 0.58f;
        float addTime = 0.05f;

        int index = 0;
        // Example: 12 cells, 2 laps and positions {3, 7} give 24 + 7 = 31, so step 31 lands on
        // Luckys[7]. Each position is therefore used as an index into Luckys.
        int endPos = round * Luckys.Count + pos[pos.Count - 1];
        bool showResult = false;
        while (true)
        {
            // With 12 cells and 2 laps, this is true from step 24 onward.
            showResult = (index / Luckys.Count) >= round;

            if (CurrLuckyItem != null)
            {
                // In the final lap, a result cell the highlight moves past stays lit and is
                // recorded. The last position is left out here because the loop ends on it and
                // records it below.
                if (showResult && pos.Contains(CurrLuckyItem.Pos) && CurrLuckyItem.Pos != pos[pos.Count - 1])
                {
                    CurrLuckyItem.ShowResult();
                }
                else
                {
                    CurrLuckyItem.Selected = false;
                }
            }

            CurrLuckyItem = Luckys[index % Luckys.Count];
            CurrLuckyItem.Selected = true;

            yield return new WaitForSeconds(TimeDelay);

            // Delay trace: 0.58 s, then 0.33 s, then 0.08 s per step. Once the index exceeds
            // endPos - 6, each wait grows by 0.1 s, which slows the landing.
            if (index < 2)
            {
                TimeDelay -= addTime * 5;
            }
            else if (index > endPos - 6)
            {
                TimeDelay += addTime * 2;
            }

            if (index == endPos)
            {
                CurrLuckyItem.ShowResult();
                break;
            }

            index++;
        }
        // Only selected cells blink. The following wait lasts exactly as long as the blink.
        foreach (var item in Luckys)
        {
            item.Blink();
        }

        yield return new WaitForSeconds(BlinkNum * BlinkRate);

        // Redraws the board and counts, including the free-draw count, before the lock is
        // released.
        UpdateInfo();

        check0.enabled = true;
        check1.enabled = true;
        isAnimation = false;
    }

    public void UpdateRecord(string str = null)
    {
        if (str != null) { MyRecord.Add(str); }
        labelMyRecord.text = string.Empty;
        if (MyRecord.Count <= 10)
        {
            for (int i = 0; i < MyRecord.Count; i++)
            {
                labelMyRecord.text += MyRecord[i] + "\n";
            }
        }
        else
        {
            for (int i = MyRecord.Count - 10; i < MyRecord.Count; i++)
            {
                labelMyRecord.text += MyRecord[i] + "\n";
            }
        }

        labelOtherRecord.text = string.Empty;
        if (OtherRecord.Count <= 10)
        {
            for (int i = 0; i < OtherRecord.Count; i++)
            {
                labelOtherRecord.text += OtherRecord[i] + "\n";
            }
        }
        else
        {
            for (int i = OtherRecord.Count - 10; i < OtherRecord.Count; i++)
            {
                labelOtherRecord.text += OtherRecord[i] + "\n";
            }
        }
    }

    void UpdateInfo()
    {
        // TimeCount is started by name below, and that is what lets this stop-by-name end a
        // running countdown before a new one starts.
        StopCoroutine("TimeCount");
        labelCostOne.text = "花费" + CostOnce + Client.GeneralFunction.GetMoneySpriteName(CostOnceType, false);
        labelCostTen.text = "花费" + CostTen + Client.GeneralFunction.GetMoneySpriteName(CostTenType, false);
        labelSuitNum.text = Client.CommonMethod.SwapNum(Client.GameRoleData.RoleData.roleInfo.role_suit);
        labelSlotNum.text = Client.CommonMethod.SwapNum(Client.GameRoleData.RoleData.roleInfo.role_slot_free_count);
        // Each reward goes to the cell at its reward_pos, which must be a valid index into Luckys.
        // Setting SlotData redraws that cell.
        foreach (var item in Client.GameFileData.BaseData.baseSlotMachineRewards)
        {
            Luckys[item.reward_pos].SlotData = item;
        }
        // A start and end window takes precedence and shows a countdown. Otherwise the weekday
        // list is used: "1,3" gives weekdays[1]、weekdays[3] followed by 开放. With neither set,
        // labelTime is left as it was.
        if (Client.GameRoleData.RoleData.SlotActivity.start_time != null && Client.GameRoleData.RoleData.SlotActivity.end_time != null)
        {
            StartCoroutine("TimeCount");
        }
        else if (!string.IsNullOrEmpty(Client.GameRoleData.RoleData.SlotActivity.open_week_days))
        {
            string str = string.Empty;
            string[] arr = Client.GameRoleData.RoleData.SlotActivity.open_week_days.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < arr.Length; i++)
            {
                str += (i == 0 ? string.Empty : "、") + weekdays[int.Parse(arr[i])];
            }
            str += "开放";
            labelTime.text = str;
        }
    }

    void OnClickLottery(GameObject go)
    {
        // A single draw passes if a free draw remains or doYouHaveMoney returns an empty string,
        // while ten draws always need payment. Passing sends command 146 with the draw count,
        // answered through PlaySlot. A failed check releases the lock at once.
        if (!isAnimation)
        {
            isAnimation = true;
            if (go.name == "BtnLottery1")
            {
                if (Client.GameRoleData.RoleData.roleInfo.role_slot_free_count > 0 || Client.GeneralFunction.doYouHaveMoney(CostOnceType, CostOnce) == string.Empty)
                {
                    Client.Env.TheU3DClient.BeginInvokeServiceService(146, new object[] { 1 });
                }
                else
                {
                    isAnimation = false;
                }
            }
            else if (go.name == "BtnLottery2")
            {
                if (Client.GeneralFunction.doYouHaveMoney(CostTenType, CostTen) == string.Empty)
                {
                    Client.Env.TheU3DClient.BeginInvokeServiceService(146, new object[] { 10 });
                }
                else
                {
                    isAnimation = false;
                }
            }
        }
    }

    void OnClickClose()
    {
        // Refused mid-spin, and it hides the parent object rather than only this one.
        if (isAnimation)
        {
            return;
        }
        transform.parent.gameObject.SetActive(false);
    }

    IEnumerator TimeCount()
    {
        // Before start_time the label shows 未开始 in red. After it, the time left until end_time is
        // redrawn in green every second, for example 1天2小时3分4秒, until it goes negative and 已结束 is
        // shown in red.
        if (Client.GameRoleData.RoleData.SlotActivity.start_time != null && DateTime.Now >= Client.GameRoleData.RoleData.SlotActivity.start_time)
        {
            TimeSpan ts = (TimeSpan)(Client.GameRoleData.RoleData.SlotActivity.end_time - DateTime.Now);
            labelTime.color = new Color(30f / 255f, 173f / 255f, 57f / 255f);
            while (ts >= new TimeSpan(0))
            {
                labelTime.text = (int)ts.TotalDays + "天" + ts.Hours + "小时" + ts.Minutes + "分" + ts.Seconds + "秒";
                yield return new WaitForSeconds(1f);
                ts = (TimeSpan)(Client.GameRoleData.RoleData.SlotActivity.end_time - DateTime.Now);
            }
            labelTime.color = Color.red;
            labelTime.text = "已结束";
        }
        else
        {
            labelTime.color = Color.red;
            labelTime.text = "未开始";
        }
    }

    /// <summary>
    /// Builds an NGUI colored reward name: a color tag chosen by reward_quality, then a count with
    /// a fixed word for the listed type codes, or the name looked up by id for other types, then
    /// [-]. Any other quality adds no opening tag.
    /// </summary>
    public static string GetItemName(GameServer.Model.Base_Slot_Machine_Reward data)
    {
        var ItemData = new GameServer.ShareModel.ItemValue 
            {  
                nItemID = data.item_id,
                nType = data.item_type,
                nValue = data.item_num
            };
        string str = string.Empty;
        switch (data.reward_quality)
        {
            case 11001: str += "[f2c926]"; break;
            case 11002: str += "[f2c926]"; break;
            case 11003: str += "[c136cd]"; break;
            case 11004: str += "[36c1cd]"; break;
            case 11005: str += "[f8e8d4]"; break;
        }
        if (ItemData.nType == 14004)
        {
            str += Client.CommonMethod.SwapNum(ItemData.nValue) + "经验";
        }
        else if (ItemData.nType == 14003)
        {
            str += Client.CommonMethod.SwapNum(ItemData.nValue) + "体力";
        }
        else if (ItemData.nType == 14001)
        {
            str += Client.CommonMethod.SwapNum(ItemData.nValue) + "金币";
        }
        else if (ItemData.nType == 14002)
        {
            str += Client.CommonMethod.SwapNum(ItemData.nValue) + "元宝";
        }
        else if (ItemData.nType == 14005)
        {
            str += Client.CommonMethod.SwapNum(ItemData.nValue) + "声望";
        }
        else if (ItemData.nType == 14006)
        {
            str += "VIP" + Client.CommonMethod.SwapNum(ItemData.nValue);
        }
        else if (ItemData.nType == 14009)
        {
            str += Client.CommonMethod.SwapNum(ItemData.nValue) + "内力";
        }
        else if (ItemData.nType == 14010)
        {
            str += Client.CommonMethod.SwapNum(ItemData.nValue) + "灵石";
        }
        else if (ItemData.nType == 14011)
        {
            str += Client.CommonMethod.SwapNum(ItemData.nValue) + "张抽奖券";
        }
        else if (ItemData.nType == 14013)
        {
            str += "魂石*" + Client.CommonMethod.SwapNum(ItemData.nValue);
        }
        else
        {
            // Other types are read as GameDataType. Equipment and horcrux types look up their own
            // tables, everything else uses the item table, and Null adds no name.
            switch ((Client.GameDataType)ItemData.nType)
            {
                case Client.GameDataType.Null:
                    break;
                case Client.GameDataType.ITEM_EQUIP:
                    var be = Client.GameFileData.BaseData.baseEquipments.FirstOrDefault(c => c.equip_type_id == ItemData.nItemID);
                    str += be.equip_name + "x" + Client.CommonMethod.SwapNum(ItemData.nValue);
                    break;
                case Client.GameDataType.ITEM_HORCRUX:
                    var rd = Client.GameFileData.BaseData.baseHorcruxes.FirstOrDefault(c => c.horcrux_id == ItemData.nItemID);
                    str += rd.horcrux_name + "x" + Client.CommonMethod.SwapNum(ItemData.nValue);
                    break;
                default:
                    var bitem = Client.GameFileData.BaseData.baseItems.FirstOrDefault(c => c.item_id == ItemData.nItemID);
                    str += bitem.item_name + "x" + Client.CommonMethod.SwapNum(ItemData.nValue);
                    break;
            }
        }
        str += "[-]";
        return str;
    }

    /// <summary>
    /// When both times are set, the result is true inside the window with both ends included.
    /// Otherwise it is true when the current DayOfWeek number appears as text in open_week_days. It
    /// is false when SlotActivity is null or neither is set.
    /// </summary>
    public static bool isOpen()
    {
        if (Client.GameRoleData.RoleData.SlotActivity == null) return false;
        bool isOpen = false;
        if (Client.GameRoleData.RoleData.SlotActivity.start_time != null && Client.GameRoleData.RoleData.SlotActivity.end_time != null)
        {
            if (Client.GameRoleData.RoleData.SlotActivity.start_time != null && DateTime.Now >= Client.GameRoleData.RoleData.SlotActivity.start_time)
            {
                if (Client.GameRoleData.RoleData.SlotActivity.end_time != null && DateTime.Now <= Client.GameRoleData.RoleData.SlotActivity.end_time)
                {
                    isOpen = true;
                }
            }
        }
        else if (!string.IsNullOrEmpty(Client.GameRoleData.RoleData.SlotActivity.open_week_days))
        {
            if (Client.GameRoleData.RoleData.SlotActivity.open_week_days.IndexOf(((int)DateTime.Now.DayOfWeek).ToString()) >= 0)
            {
                isOpen = true;
            }
        }
        return isOpen;
    }
}
