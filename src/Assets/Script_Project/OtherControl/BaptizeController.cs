/*
 * Drives the baptize panel, which shows the selected equipment, the horcrux set into it, and the
 * cost of rerolling that horcrux with zero to three lines locked. Server notifications for
 * commands 186 and 188 replace the cached role records by id and then redraw the panel through
 * UpdateInfo. The player actions PutOn, PutOff and OnClickBaptize send requests under the same
 * command ids and change nothing locally. UpdateInfo stores the chosen currency and amount in
 * nMoneyType and nMoney, and OnClickBaptize reads them. The static mInstance is set while the
 * panel is enabled, so HorcruxBackpack can push soul stone changes in; this panel refreshes the
 * backpack through the backpack's own mInstance.
 */
using UnityEngine;
using Client;
using System;
using System.Collections.Generic;
using System.Linq;
using GameServer.Model;
using GameLib.GameService;

public class BaptizeController : MonoBehaviour
{
    public static BaptizeController mInstance;
    /// <summary>
    /// Maps attribute ids to display labels. Ids 8 to 14 are the percentage forms of the base
    /// attributes 1 to 7, and ids 28 to 33 are the percentage forms of 22 to 27.
    /// </summary>
    public static Dictionary<int, string> AttributeLabel = new Dictionary<int, string>()
    {
        //基础属性
        {1,"攻击"},
        {2,"防御"},
        {3,"魔攻"},
        {4,"魔防"},
        {5,"生命"},
        {6,"魔力"},
        {7,"速度"},
        //百分比加基础属性
        {8,"物攻百分比值"},
        {9,"防御百分比值"},
        {10,"魔攻百分比值"},
        {11,"魔防百分比值"},
        {12,"生命百分比值"},
        {13,"魔力百分比值"},
        {14,"速度百分比值"},
        {15,"闪避"},
        {16,"暴击"},
        {17,"格挡"},
        {18,"反击"},
        {19,"韧性"},
        {20,"命中"},
        {21,"魅力"},
        {22,"力量"},
        {23,"精神"},
        {24,"智力"},
        {25,"敏捷"},
        {26,"耐力"},
        {27,"全属性"},
        {28,"力量百分比值"},
        {29,"精神百分比值"},
        {30,"智力百分比值"},
        {31,"敏捷百分比值"},
        {32,"耐力百分比值"},
        {33,"全属性百分比值"},
        {34,"经验百分比"}
    };
    public HorcruxObject currHorcrux;
    public UITexture background;
    public UILabel LabelEquipment;
    public UILabel LabelSoulStone;
    /// <summary>
    /// Lock toggles for the three horcrux lines. UpdateInfo counts them to set the cost, and
    /// OnClickBaptize packs them into a bit mask.
    /// </summary>
    public UICheckbox check1, check2, check3;
    Role_Equipment equipment;
    public UILabel Money;
    public UISprite MoneyIcon;
    /// <summary>
    /// Written only by UpdateInfo, so they always match the cost the panel last showed.
    /// </summary>
    int nMoney, nMoneyType;
    /// <summary>
    /// Assigning a value clears all three locks before UpdateInfo runs, so a newly chosen item
    /// always starts with zero locks and the base cost.
    /// </summary>
    public Role_Equipment Equipment
    {
        get
        {
            return equipment;
        }
        set
        {
            equipment = value;
            check1.Set(false);
            check2.Set(false);
            check3.Set(false);
            UpdateInfo();
        }
    }

    /// <summary>
    /// Per-roll soul stone cost, read from base data entry 39203 and parsed again on every read.
    /// </summary>
    public int CostSoulStone
    {
        get
        {
            return int.Parse(Client.GameFileData.BaseData.baseDatas.FirstOrDefault(c => c.base_id == 39203).base_value);
        }
    }

    public int CostGoldIngot
    {
        get
        {
            // Per-roll gold ingot cost, taken from base data entry 39202 in the same way.
            return int.Parse(Client.GameFileData.BaseData.baseDatas.FirstOrDefault(c => c.base_id == 39202).base_value);
        }
    }
    void Awake()
    {
        // Registers the two notification handlers by method name and parameter types, so renaming
        // either method or changing its signature breaks delivery.
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "SetHorcrux", new Type[] { typeof(List<Role_Horcrux>), typeof(Role_Equipment) });
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "Baptize", new Type[] { typeof(Role_Horcrux) });
    }
    void OnEnable()
    {
        mInstance = this;
        UpdateSoulStone();
    }
    void OnDisable()
    {
        // Assigning null goes through the Equipment setter, which clears the locks and shows the
        // placeholder state before the backpack is hidden.
        mInstance = null;
        currHorcrux.HorcruxData = null;
        Equipment = null;
        SceneControl.HorcruxBackpack.SetActive(false);
    }
    [CommandID(186)]
    [MethodType(MethodTypeEnum.Notification)]
    public void SetHorcrux(List<Role_Horcrux> mRoleHorcrux, Role_Equipment mRoleEquipment)
    {
        // A notification with a null list or equipment changes no cached data but still redraws
        // both panels.
        if (mRoleHorcrux == null || mRoleEquipment == null)
        {
            if (HorcruxBackpack.mInstance != null)
            {
                HorcruxBackpack.mInstance.UpdateHorcrux();
            }
            UpdateInfo();
            return;
        }
        // Each incoming record replaces the cached one with the same role_horcrux_id and is added
        // even if no old record was found.
        foreach (var v in mRoleHorcrux)
        {
            var old = Client.GameRoleData.RoleData.roleHorcrux.FirstOrDefault(c => c.role_horcrux_id == v.role_horcrux_id);
            Client.GameRoleData.RoleData.roleHorcrux.Remove(old);
            Client.GameRoleData.RoleData.roleHorcrux.Add(v);
        }
        var a = GameRoleData.RoleData.roleEquipments.FirstOrDefault(c => c.role_equip_id == mRoleEquipment.role_equip_id);
        Client.GameRoleData.RoleData.roleEquipments.Remove(a);
        Client.GameRoleData.RoleData.roleEquipments.Add(mRoleEquipment);
        // Reconciles the static slot map, so slots now hold the fresh record objects and horcruxes
        // that left state 16001 are dropped.
        HorcruxBackpack.GetDatas(HorcruxBackpack.HorcruxList);
        if (HorcruxBackpack.mInstance != null)
        {
            HorcruxBackpack.mInstance.UpdateHorcrux();
        }
        check1.Set(false);
        check2.Set(false);
        check3.Set(false);
        // The setter clears the locks again and calls UpdateInfo with the updated equipment
        // record.
        Equipment = mRoleEquipment;
    }
    [CommandID(188)]
    [MethodType(MethodTypeEnum.Notification)]
    public void Baptize(Role_Horcrux mRoleHorcrux)
    {
        if (mRoleHorcrux == null)
        {
            return;
        }
        // Reply to a baptize request: swaps in the rerolled horcrux, and UpdateInfo rebinds
        // currHorcrux from the cache by id.
        Role_Horcrux a = Client.GameRoleData.RoleData.roleHorcrux.FirstOrDefault(c => c.role_horcrux_id == mRoleHorcrux.role_horcrux_id);
        Client.GameRoleData.RoleData.roleHorcrux.Remove(a);
        Client.GameRoleData.RoleData.roleHorcrux.Add(mRoleHorcrux);
        UpdateInfo();
    }

    /// <summary>
    /// 更新界面
    /// </summary>
    void UpdateInfo()
    {
        if (Equipment == null)
        {
            // With no equipment, the background falls back to the material for position 17001 and
            // the cost display is emptied.
            background.material = Resources.Load("Baptize/" + 17001, typeof(Material)) as Material;
            currHorcrux.HorcruxData = null;
            LabelEquipment.text = "请选择装备";
            Money.text = string.Empty;
            MoneyIcon.atlas = null;
        }
        else
        {
            Base_Equipment baseequipment = GameFileData.BaseData.baseEquipments.FirstOrDefault(c => c.equip_type_id == Equipment.equip_type_id);
            background.material = Resources.Load("Baptize/" + baseequipment.equip_position, typeof(Material)) as Material;
            // The horcrux shown is the cached record whose id equals the equipment's
            // equip_horcrux, or null if none matches.
            var horcrux = GameRoleData.RoleData.roleHorcrux.FirstOrDefault(c => c.role_horcrux_id == Equipment.equip_horcrux);
            currHorcrux.HorcruxData = horcrux;
            LabelEquipment.text = TrailTowerController.GetItemQualityColor(baseequipment.equip_quality) + Equipment.equip_name + (Equipment.equip_up_number > 0 ? "+" + Equipment.equip_up_number : string.Empty);
            int nNumber = 0;
            if (check1.isChecked)
            {
                nNumber++;
            }
            if (check2.isChecked)
            {
                nNumber++;
            }
            if (check3.isChecked)
            {
                nNumber++;
            }
            // Each lock adds one base cost. For example, with a base of 10 soul stones and two
            // lines locked, nNumber is 2 and n1 is 10 × 3 = 30. When all three are locked the cost
            // is 0.
            int n1 = nNumber == 3 ? 0 : CostSoulStone * (nNumber + 1);
            int n2 = nNumber == 3 ? 0 : CostGoldIngot * (nNumber + 1);
            // Soul stones are offered whenever the player holds enough. Otherwise the same
            // multiple is priced in gold ingots.
            if (n1 <= GameRoleData.RoleData.roleInfo.role_soul_stone)
            {
                nMoneyType = 14013;
                Money.text = n1.ToString();
                MoneyIcon.atlas = Resources.Load("Baptize/BaptizeAtlas", typeof(UIAtlas)) as UIAtlas;
                MoneyIcon.spriteName = "_0017_";
                nMoney = n1;
            }
            else
            {
                nMoneyType = 14002;
                Money.text = n2.ToString();
                MoneyIcon.atlas = Resources.Load("Common/Atlases/sucai1", typeof(UIAtlas)) as UIAtlas;
                MoneyIcon.spriteName = "_0018_yuanbao";
                nMoney = n2;
            }
        }
    }

    /// <summary>
    /// 洗练按钮响应事件
    /// </summary>
    void OnClickBaptize()
    {
        if (Equipment == null)
        {
            return;
        }
        if (currHorcrux.HorcruxData == null)
        {
            SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("请先镶嵌魂器.");
            return;
        }
        // With every line locked there is nothing to reroll, which is also why UpdateInfo prices
        // this case at 0.
        if (check1.isChecked && check2.isChecked && check3.isChecked)
        {
            SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("全锁不需要洗练.");
            return;
        }
        // Bit mask sent to the server: the first lock is 1, the second 2, the third 4. For
        // example, locking the first and third lines gives 5.
        int nLockNum = 0;
        if (check1.isChecked)
        {
            nLockNum++;
        }
        if (check2.isChecked)
        {
            nLockNum += 2;
        }
        if (check3.isChecked)
        {
            nLockNum += 4;
        }
        // The affordability check runs only for the gold ingot price. A non-empty string from
        // doYouHaveMoney stops the request.
        if (nMoneyType == 14002)
        {
            if (GeneralFunction.doYouHaveMoney(nMoneyType, nMoney) != string.Empty)
            {
                return;
            }
        }
        // Asks the server to reroll the current horcrux. The result arrives through the Baptize
        // notification.
        Env.TheU3DClient.BeginInvokeServiceService(188, currHorcrux.HorcruxData.role_horcrux_id, nLockNum);
    }

    /// <summary>
    /// 镶嵌魂器
    /// </summary>
    public bool PutOn(Role_Horcrux horcrux)
    {
        // Only horcruxes in state 16001, the same state HorcruxBackpack lists, can be inserted.
        // Every refusal redraws the backpack so that any item the player dragged goes back to its
        // slot.
        if (horcrux.horcrux_state != 16001)
        {
            if (HorcruxBackpack.mInstance != null)
            {
                HorcruxBackpack.mInstance.UpdateHorcrux();
            }
            return false;
        }
        if (Equipment == null)
        {
            SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("请选择装备");
            if (HorcruxBackpack.mInstance != null)
            {
                HorcruxBackpack.mInstance.UpdateHorcrux();
            }
            return false;
        }
        // The horcrux's horcrux_equip_pos must equal the equipment's equip_position. The chain
        // below only picks the item name for the refusal message.
        var baseHorcrux = GameFileData.BaseData.baseHorcruxes.FirstOrDefault(c => c.horcrux_id == horcrux.horcrux_id);
        var baseequip = GameFileData.BaseData.baseEquipments.FirstOrDefault(c => c.equip_type_id == Equipment.equip_type_id);
        if (baseHorcrux.horcrux_equip_pos != baseequip.equip_position)
        {
            string equipname = string.Empty;
            if (baseequip.equip_position == 17004)
            {
                equipname = "头盔";
            }
            else if (baseequip.equip_position == 17001)
            {
                equipname = "武器";
            }
            else if (baseequip.equip_position == 17002)
            {
                equipname = "衣服";
            }
            else if (baseequip.equip_position == 17006)
            {
                equipname = "手套";
            }
            else if (baseequip.equip_position == 17003)
            {
                equipname = "鞋子";
            }
            else if (baseequip.equip_position == 17005)
            {
                equipname = "饰品";
            }
            SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("该魂器不能镶嵌到" + equipname + "上.");
            if (HorcruxBackpack.mInstance != null)
            {
                HorcruxBackpack.mInstance.UpdateHorcrux();
            }
            return false;
        }
        //发送 镶嵌魂器请求
        Env.TheU3DClient.BeginInvokeServiceService(186, Equipment.role_equip_id, horcrux.role_horcrux_id);
        return true;
    }

    /// <summary>
    /// 取下魂器
    /// </summary>
    public void PutOff()
    {
        if (currHorcrux == null)
        {
            return;
        }
        //发送取下魂器请求
        Env.TheU3DClient.BeginInvokeServiceService(186, Equipment.role_equip_id, -1);
    }

    /// <summary>
    /// Updates the soul stone label and recalculates the cost, since the soul stone total decides
    /// which currency is shown.
    /// </summary>
    public void UpdateSoulStone()
    {
        LabelSoulStone.text = "我的魂石:" + Client.GameRoleData.RoleData.roleInfo.role_soul_stone;
        UpdateInfo();
    }
}
