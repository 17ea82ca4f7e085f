/*
 * A backpack slot that reacts to drops and clicks. A drop from a warehouse slot asks to take the
 * item out, a drop from an equipment slot asks to unequip it, and a drop from another backpack
 * slot swaps the two seats. A click on a filled slot opens the introduction panel, and its buttons
 * depend on whether the warehouse is open. A click on a locked slot prices the unlock and shows a
 * pop-up. OpenUnlock stores the pack type and count in the unlock fields, and the pop-up's confirm
 * callback UnlockPack sends them, so OpenUnlock must run first.
 */
using System.Linq;
using UnityEngine;
using Client;
using GameServer.Model;
using GameServer.ShareModel;
using GameDataType = Client.GameDataType;

/// <summary>
/// 背包格子：该格的道具(ItemData)与格子序号
/// </summary>
public class PackItemControl : ItemControl
{
    public int itemIndex { get; set; }

    protected override void OnDrop(GameObject go)
    {
        ItemControl ic = go.GetComponent<ItemControl>();
        // A dropped object with no ItemControl, or one holding an empty item, is ignored.
        if (ic == null || ic.ItemData.ItemType == GameDataType.Null)
        {
            return;
        }
        if (go.GetComponent<WareItemControl>() != null)
        {
            BackpackControl.UseWarehouseJudge(ic.ItemData.ItemID, (int)ic.ItemData.ItemType, -1, (int)BackpackStore.TakeOut);
        }
        else if (go.GetComponent<EquipItemControl>() != null)
        {
            CharacterControl.UseEuipmentJudge(ic.ItemData.ItemID, true, CharacterControl.CheckId);
        }
        else if (go.GetComponent<PackItemControl>() != null && ItemData.ItemID != -1)
        {
            // Moves the dragged slot's seat to this slot's index, but only when this slot is not
            // locked (ItemID -1).
            SceneControl.BackpackPanel.GetComponent<BackpackControl>().ChangeSeats(go.GetComponent<PackItemControl>().itemIndex, itemIndex);
        }
    }

    protected override void OnClick()
    {
        BackpackControl backpack = SceneControl.BackpackPanel.GetComponent<BackpackControl>();
        if (ItemData.ItemType == GameDataType.Null)
        {
            // An empty slot with ItemID -1 is locked and opens the unlock prompt; other empty
            // slots do nothing.
            if (ItemData.ItemID == -1)
            {
                OpenUnlock(backpack.PageType);
            }
            return;
        }
        // 打开仓库时为放入，否则为使用/装备
        bool isWare = backpack.OpenType == 2;
        if (ItemData.ItemType == GameDataType.ITEM_EQUIP)
        {
            Role_Equipment roleEquipment = GameRoleData.RoleData.roleEquipments.FirstOrDefault(c => c.role_equip_id == ItemData.ItemID);
            SceneControl.Introduction.GetComponent<IntroductionControl>().RefreshData(roleEquipment,
                isWare ? IntroductionButtonType.Store : IntroductionButtonType.Equip, IntroductionButtonType.Sell);
        }
        else if (ItemData.ItemType == GameDataType.ITEM_ANTIQUE)
        {
            Base_Antique baseAntique = GameFileData.BaseData.baseAntique.FirstOrDefault(c => c.antique_id == ItemData.ItemID);
            SceneControl.Introduction.GetComponent<IntroductionControl>().RefreshData(baseAntique,
                isWare ? IntroductionButtonType.Store : IntroductionButtonType.Null, IntroductionButtonType.Sell);
        }
        else
        {
            Base_Item baseItem = GameFileData.BaseData.baseItems.FirstOrDefault(c => c.item_id == ItemData.ItemID);
            SceneControl.Introduction.GetComponent<IntroductionControl>().RefreshData(baseItem,
                isWare ? IntroductionButtonType.Store : IntroductionButtonType.Use, IntroductionButtonType.Sell, false);
        }
    }

    // 解锁格子：从已开格子到此格
    private PackType unlockType;
    private int unlockNum;

    private void OpenUnlock(PackType mPackType)
    {
        Role_Info_Other other = GameRoleData.RoleData.roleInfoOther;
        int usedSpace = mPackType == PackType.PACK_ITEM ? other.role_pack_item_count_all : other.role_pack_soul_count_all;
        Base_Data data = GameFileData.BaseData.baseDatas.FirstOrDefault(c => c.base_id ==
            (mPackType == PackType.PACK_ITEM ? (int)Price.PRICE_UNLOCK_ITEM : (int)Price.PRICE_UNLOCK_SOUL));
        if (data == null)
            return;
        unlockType = mPackType;
        // Unlocks every slot from the first unopened one up to this one. For example, with 10
        // slots open and itemIndex 12, unlockNum is 3 (slots 10, 11 and 12), and a base_value of 5
        // makes the price 15.
        unlockNum = itemIndex - usedSpace + 1;
        string message = "解锁" + unlockNum + "格" + System.Environment.NewLine + "需要" + (int.Parse(data.base_value) * unlockNum);
        // The price reads 金币 only when base_type is 14001; any other type reads 元宝.
        message += data.base_type == 14001 ? "金币" : "元宝";
        SceneControl.PopUpPanel.GetComponent<PopUpController>().Open(message, UnlockPack, true);
    }

    private void UnlockPack()
    {
        // Sends the pack type and count stored by the most recent OpenUnlock on this slot.
        Env.TheU3DClient.BeginInvokeServiceService(1, new object[] { (int)unlockType, unlockNum });
    }
}
