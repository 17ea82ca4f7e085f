/*
 * Shows the equipment slots and stats of either the main role or one baby, taken from the player's
 * own data or, with isShowOther, from another player's. The head buttons choose who is shown
 * through CheckId, and RefreshItems repaints from it. Equipping or removing goes through the
 * static UseEuipmentJudge, which checks locally, remembers the target in useEquipBabyId and sends
 * command 4. The reply UseEquipmentint writes the six returned slot ids into the player's own role
 * or baby and repaints.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Client;
using GameLib.GameService;
using GameServer.Model;
using GameServer.ShareModel;

/// <summary>
/// 人物面板：主角或宝宝的装备与属性，也用于查看其他玩家
/// </summary>
public class CharacterControl : MonoBehaviour
{
    /// <summary>当前查看的角色：-1 为主角，否则为宝宝 role_baby_id</summary>
    public static int CheckId = -1;

    /// <summary>显示其他玩家 (otherRoleInfo/otherRoleBabys/otherRoleEquipments)</summary>
    public bool isShowOther;

    // 装备格子，顺序与 UseEquipmentint 的返回一致
    static readonly string[] slotNames = { "Helmet", "Weapon", "Clothes", "Bracelet", "Shoes", "Ring" };

    /// <summary>
    /// Target of the pending equip request, -1 for the main role; there is one field for all
    /// callers, so a reply is applied to whichever target was sent last.
    /// </summary>
    private static int useEquipBabyId = -1;

    void Start()
    {
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "UseEquipmentint", new Type[] { typeof(int[]) });
    }

    /// <summary>
    /// Every opening starts on the main role; isShowOther must already be set by now, since the
    /// repaint reads it.
    /// </summary>
    void OnEnable()
    {
        CheckId = -1;
        transform.FindChild("Buttons/Character").GetComponent<UICheckbox>().isChecked = true;
        SetHeadSprites();
        RefreshItems();
    }

    void OnDisable()
    {
        // Viewing another player lasts for one opening only.
        isShowOther = false;
        transform.FindChild("Buttons/Close").gameObject.SetActive(false);
    }

    private void Close()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// These three properties pick the other player's data or the player's own, so every read below
    /// follows isShowOther.
    /// </summary>
    private Role_Info Info
    {
        get { return isShowOther ? GameRoleData.RoleData.otherRoleInfo : GameRoleData.RoleData.roleInfo; }
    }

    private List<Role_Baby> Babys
    {
        get { return isShowOther ? GameRoleData.RoleData.otherRoleBabys : GameRoleData.RoleData.roleBabys; }
    }

    private List<Role_Equipment> Equipments
    {
        get { return isShowOther ? GameRoleData.RoleData.otherRoleEquipments : GameRoleData.RoleData.roleEquipments; }
    }

    /// <summary>
    /// 头像：主角和宝宝
    /// </summary>
    public void SetHeadSprites()
    {
        // -1 means no fashion; the worn fashion's equip_type_id is passed only when that equipment
        // is found in the shown list.
        int fashion = -1;
        if (Info.role_equip_fashion > 0)
        {
            Role_Equipment re = Equipments.FirstOrDefault(c => c.role_equip_id == Info.role_equip_fashion);
            if (re != null)
            {
                fashion = re.equip_type_id;
            }
        }
        CommonMethod.SetSprite((GameDataType)Info.role_profession, Info.role_sex,
            transform.FindChild("Buttons/Character/Icon").GetComponent<UISprite>(), fashion);

        Transform babys = transform.FindChild("Buttons/Babys");
        // Filled slots are renamed to their role_baby_id so OnCheckClick can parse the name back;
        // empty slots get "b" and a disabled checkbox. Example: 2 babies and 4 slots give the two
        // ids, then "b", "b".
        for (int i = 0; i < babys.childCount; i++)
        {
            Transform mChild = babys.GetChild(i);
            if (i < Babys.Count)
            {
                Role_Baby rb = Babys[i];
                CommonMethod.SetSprite(GameDataType.BabyHead, rb.baby_type_id, mChild.FindChild("Icon").GetComponent<UISprite>(), rb.baby_gradation);
                mChild.GetComponent<UICheckbox>().enabled = true;
                mChild.name = rb.role_baby_id.ToString();
            }
            else
            {
                CommonMethod.SetSprite(GameDataType.Null, 0, mChild.FindChild("Icon").GetComponent<UISprite>());
                mChild.GetComponent<UICheckbox>().enabled = false;
                mChild.name = "b";
            }
        }
    }

    /// <summary>
    /// 选择主角(Character)或宝宝(名字为 role_baby_id)
    /// </summary>
    public void OnCheckClick(GameObject go)
    {
        int babyId;
        if (go.name == "Character")
        {
            CheckId = -1;
        }
        else if (int.TryParse(go.name, out babyId))
        {
            CheckId = babyId;
        }
        // A name that is neither "Character" nor a number, such as "b", leaves CheckId as it was;
        // the repaint runs either way.
        RefreshItems();
        // 培养面板打开时, 选中的即是要培养的英雄
        if (BabyCultureController.mInstance != null)
        {
            // Keeps the open culture panel on the same selection, including -1 when the main role
            // is chosen.
            BabyCultureController.mInstance.CheckBabyID = CheckId;
        }
    }

    /// <summary>
    /// 刷新当前角色的装备与属性
    /// </summary>
    public void RefreshItems()
    {
        int[] slots;
        string name;
        int level, atc, def, hp, spd;
        if (CheckId < 0)
        {
            Role_Info info = Info;
            // The six ids follow slotNames order, so index i fills the slot named slotNames[i].
            slots = new int[] { info.role_equip_helmet, info.role_equip_weapon, info.role_equip_clothes,
                info.role_equip_bracelet1, info.role_equip_shoes, info.role_equip_ring1 };
            name = info.role_name;
            level = info.role_level;
            atc = info.role_ATC;
            def = info.role_DEF;
            hp = info.role_HP;
            spd = info.role_SPD;
        }
        else
        {
            Role_Baby baby = Babys.FirstOrDefault(c => c.role_baby_id == CheckId);
            slots = new int[] { baby.baby_equip_helmet, baby.baby_equip_weapon, baby.baby_equip_clothes,
                baby.baby_equip_bracelet1, baby.baby_equip_shoes, baby.baby_equip_ring1 };
            name = baby.baby_name;
            level = baby.baby_level;
            atc = baby.baby_ATC;
            def = baby.baby_DEF;
            hp = baby.baby_HP;
            spd = baby.baby_SPD;
        }

        for (int i = 0; i < slotNames.Length; i++)
        {
            EquipItemControl item = transform.FindChild("Equipments/" + slotNames[i]).GetComponent<EquipItemControl>();
            // An id that matches no listed equipment, such as an empty slot, shows a blank item.
            Role_Equipment re = Equipments.FirstOrDefault(c => c.role_equip_id == slots[i]);
            if (re != null)
            {
                item.ItemData.SetItemSprite(re);
            }
            else
            {
                item.ItemData.SetItemSprite(GameDataType.Null, 0);
            }
        }

        transform.FindChild("Info/Name").GetComponent<UILabel>().text = name;
        // The labels add no separator: Lv ends with a colon, so level 12 reads "等级:12", while ATC
        // 150 reads "攻击150".
        transform.FindChild("Info/Level").GetComponent<UILabel>().text = ChineseScript.Lv + level;
        transform.FindChild("Info/ATC").GetComponent<UILabel>().text = ChineseScript.ATC + atc;
        transform.FindChild("Info/DEF").GetComponent<UILabel>().text = ChineseScript.DEF + def;
        transform.FindChild("Info/HP").GetComponent<UILabel>().text = ChineseScript.HP + hp;
        transform.FindChild("Info/SPD").GetComponent<UILabel>().text = ChineseScript.SPD + spd;
    }

    /// <summary>
    /// 穿上或卸下装备
    /// </summary>
    /// <param name="equipId">role_equip_id</param>
    /// <param name="isRemove">true 卸下</param>
    /// <param name="babyId">-1 主角，否则宝宝</param>
    public static void UseEuipmentJudge(int equipId, bool isRemove, int babyId)
    {
        // Only the player's own equipment list is searched, so an unknown id sends nothing.
        Role_Equipment roleEquipment = GameRoleData.RoleData.roleEquipments.FirstOrDefault(c => c.role_equip_id == equipId);
        if (roleEquipment == null)
        {
            return;
        }
        if (isRemove)
        {
            // Removing needs room in the backpack; without it nothing is sent.
            if (!CommonMethod.BackpackAddItemJudge(ItemState.ITEM_PACK, ItemType.ITEM_EQUIP, equipId, false))
            {
                return;
            }
        }
        else
        {
            Base_Equipment baseEquipment = GameFileData.BaseData.baseEquipments.FirstOrDefault(c => c.equip_type_id == roleEquipment.equip_type_id);
            int level = GameRoleData.RoleData.roleInfo.role_level;
            // Wearing is checked against the level of whoever receives the item: equip_level 30 on
            // a level 25 baby opens the NotEnoughLevel pop-up and sends nothing.
            if (babyId >= 0)
            {
                level = GameRoleData.RoleData.roleBabys.FirstOrDefault(c => c.role_baby_id == babyId).baby_level;
            }
            if (baseEquipment.equip_level > level)
            {
                SceneControl.PopUpPanel.GetComponent<PopUpController>().Open(ChineseScript.NotEnoughLevel, true);
                return;
            }
        }
        // Stored before sending because the reply carries only the slot ids, not whose they are.
        useEquipBabyId = babyId;
        Env.TheU3DClient.BeginInvokeServiceService(4, new object[] { equipId, isRemove, babyId });
    }

    /// <summary>
    /// 穿卸装备的返回：该角色六个装备位的 role_equip_id(顺序同 slotNames)，空为失败
    /// </summary>
    [CommandID(4)]
    [MethodType(MethodTypeEnum.Notify)]
    public void UseEquipmentint(int[] retValue)
    {
        // A null or empty reply means failure and leaves all data unchanged.
        if (retValue == null || retValue.Length == 0)
        {
            SceneControl.ShowMessage.GetComponent<ShowMessage>().Show(ChineseScript.DoFailed);
            return;
        }
        // The reply is always written into the player's own data, never into the other player's
        // view.
        if (useEquipBabyId < 0)
        {
            Role_Info info = GameRoleData.RoleData.roleInfo;
            info.role_equip_helmet = retValue[0];
            info.role_equip_weapon = retValue[1];
            info.role_equip_clothes = retValue[2];
            info.role_equip_bracelet1 = retValue[3];
            info.role_equip_shoes = retValue[4];
            info.role_equip_ring1 = retValue[5];
        }
        else
        {
            Role_Baby baby = GameRoleData.RoleData.roleBabys.FirstOrDefault(c => c.role_baby_id == useEquipBabyId);
            baby.baby_equip_helmet = retValue[0];
            baby.baby_equip_weapon = retValue[1];
            baby.baby_equip_clothes = retValue[2];
            baby.baby_equip_bracelet1 = retValue[3];
            baby.baby_equip_shoes = retValue[4];
            baby.baby_equip_ring1 = retValue[5];
        }
        // Repaints whoever CheckId selects, which may not be the target just equipped.
        RefreshItems();
    }
}
