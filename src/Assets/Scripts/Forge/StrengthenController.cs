/*
 * Shows the selected equipment with its next strengthen level and asks the server to strengthen
 * it. ChooseMyStrengthenEquipment stores the equipment and baby ids and redraws the item.
 * ShowEquipment reads the item from the player's equipment each time it runs. Strengthen checks on
 * the client that a next level exists, then sends command 9. The reply reaches StrengtheEquip,
 * which is registered in Start and redraws this page and the character panel.
 */
using System;
using UnityEngine;
using Client;
using GameLib.GameService;
using GameServer.Model;

/// <summary>
/// 铁匠铺强化页：选中的装备强化一级或直接强化到顶
/// </summary>
public class StrengthenController : MonoBehaviour
{
    /// <summary>
    /// -1 until an item is chosen. ShowEquipment and Strengthen handle a failed lookup by showing
    /// an empty slot or doing nothing.
    /// </summary>
    private int equipmentId = -1;
    private int babyId = -1;

    void Start()
    {
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "StrengtheEquip", new Type[] { typeof(bool) });
    }

    void OnEnable()
    {
        ShowEquipment();
    }

    /// <summary>
    /// 选用装备进行强化
    /// </summary>
    public void ChooseMyStrengthenEquipment(int equipmentID, int babyID)
    {
        equipmentId = equipmentID;
        babyId = babyID;
        ShowEquipment();
    }

    private void ShowEquipment()
    {
        Role_Equipment equip = GeneralFunction.GetMyEquipment(equipmentId);
        UISprite icon = transform.FindChild("Item/Icon").GetComponent<UISprite>();
        UILabel name = transform.FindChild("Item/Name").GetComponent<UILabel>();
        UILabel next = transform.FindChild("Item/Next").GetComponent<UILabel>();
        if (equip == null)
        {
            CommonMethod.SetSprite(GameDataType.Null, 0, icon);
            name.text = string.Empty;
            next.text = string.Empty;
            return;
        }
        CommonMethod.SetSprite(GameDataType.ITEM_EQUIP, equip.equip_type_id, icon);
        // Adds "+level" only above 0. For example, level 3 shows the name followed by "+3", and
        // level 0 shows the plain name.
        name.text = equip.equip_name + (equip.equip_up_number > 0 ? "+" + equip.equip_up_number : string.Empty);
        // Looks up the upgrade entry for the current level. Null means no further level, so the
        // text shows the maximum.
        Base_Equipment_Up nextUp = GeneralFunction.GetBaseEquipmentUp(equip.equip_type_id, equip.equip_up_number);
        next.text = nextUp == null ? "已强化到最高级" : "强化到+" + nextUp.strengthen_level;
    }

    private void OnClickStrengthen()
    {
        Strengthen(false);
    }

    private void OnClickStrengthenTop()
    {
        Strengthen(true);
    }

    private void Strengthen(bool mToTop)
    {
        Role_Equipment equip = GeneralFunction.GetMyEquipment(equipmentId);
        if (equip == null)
        {
            return;
        }
        // Stops at the maximum level on the client, so no request is sent.
        if (GeneralFunction.GetBaseEquipmentUp(equip.equip_type_id, equip.equip_up_number) == null)
        {
            SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("已强化到最高级");
            return;
        }
        // Arguments go in order: equipment id, baby id, and whether to strengthen to the top.
        Env.TheU3DClient.BeginInvokeServiceService(9, new object[] { equipmentId, babyId, mToTop });
    }

    /// <summary>
    /// 强化返回(装备的新数据随 RoleEquipment 推送)
    /// </summary>
    [CommandID(9)]
    [MethodType(MethodTypeEnum.Sync)]
    public void StrengtheEquip(bool retValue)
    {
        if (!retValue)
        {
            SceneControl.ShowMessage.GetComponent<ShowMessage>().Show(ChineseScript.DoFailed);
            return;
        }
        SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("强化成功");
        ShowEquipment();
        // The character panel is refreshed only while it is open.
        if (SceneControl.CharacterPanel.activeSelf)
        {
            SceneControl.CharacterPanel.GetComponent<CharacterControl>().RefreshItems();
        }
    }
}
