/*
 * An equipment slot on the character panel. Dropping an equipment item from the pack on it passes
 * the item to CharacterControl.UseEuipmentJudge to be worn. Clicking a filled slot opens the item
 * introduction. For another player's panel that view has no buttons; for the player's own it
 * offers unequip and strengthen.
 */
using System.Linq;
using UnityEngine;
using Client;
using GameServer.Model;

/// <summary>
/// 人物面板上的装备格子
/// </summary>
public class EquipItemControl : ItemControl
{
    /// <summary>
    /// 从背包拖来装备即穿上
    /// </summary>
    protected override void OnDrop(GameObject go)
    {
        PackItemControl packItem = go.GetComponent<PackItemControl>();
        // Only pack items of equipment type are accepted. Other drops are ignored.
        if (packItem != null && packItem.ItemData.ItemType == GameDataType.ITEM_EQUIP)
        {
            CharacterControl.UseEuipmentJudge(packItem.ItemData.ItemID, false, CharacterControl.CheckId);
        }
    }

    protected override void OnClick()
    {
        if (ItemData.ItemType == GameDataType.Null)
        {
            return;
        }
        // For another player, the item comes from that player's equipment list and no action
        // buttons are shown.
        if (SceneControl.CharacterPanel.GetComponent<CharacterControl>().isShowOther)
        {
            Role_Equipment other = GameRoleData.RoleData.otherRoleEquipments.FirstOrDefault(c => c.role_equip_id == ItemData.ItemID);
            SceneControl.Introduction.GetComponent<IntroductionControl>().RefreshData(other,
                IntroductionButtonType.Null, IntroductionButtonType.Null);
            return;
        }
        Role_Equipment roleEquipment = GameRoleData.RoleData.roleEquipments.FirstOrDefault(c => c.role_equip_id == ItemData.ItemID);
        SceneControl.Introduction.GetComponent<IntroductionControl>().RefreshData(roleEquipment,
            IntroductionButtonType.NoEquip, IntroductionButtonType.Strengthen);
    }
}
