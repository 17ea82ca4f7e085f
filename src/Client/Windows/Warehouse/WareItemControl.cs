/*
 * Handles one warehouse slot. Its itemIndex comes from WarehouseControl.RefreshItems, which marks
 * locked slots with ID -1 and empty unlocked slots with ID 0. Drops either move an item in from
 * the backpack or swap two warehouse slots, and clicks either offer to unlock slots or show item
 * details.
 */
using UnityEngine;
using System.Linq;
using Client;
using GameServer.Manager;
using GameServer.Model;
using GameServer;
using GameDataType = Client.GameDataType;
using GameServer.ShareModel;

public class WareItemControl : ItemControl
{
    public int itemIndex { get; set; }

    /// <summary>
    /// A drop is ignored when the dragged object has no item or is empty, or when this slot is
    /// locked. An empty unlocked slot still accepts it.
    /// </summary>
    protected override void OnDrop(GameObject go)
    {
        ItemControl ic = go.GetComponent<ItemControl>();
        if (ic == null||
            ic.ItemData.ItemType == GameDataType.Null||
            ItemData.ItemType == GameDataType.Null&&ItemData.ItemID!=0)
            return;
        if (go.GetComponent<PackItemControl>() != null)
        {
            BackpackControl.UseWarehouseJudge(ic.ItemData.ItemID, (int)ic.ItemData.ItemType, -1, 1);
        }
        else
        {
            SceneControl.WarehousePanel.GetComponent<WarehouseControl>().ChangeSeats(go.GetComponent<WareItemControl>().itemIndex, this.itemIndex);
        }
    }

    
    protected override void OnClick()
    {
        // Clicking a locked slot unlocks every slot up to it. With 20 slots open (indices 0–19),
        // clicking index 22 gives num 3, and the price is base_value of entry 18004 times 3.
        if (ItemData.ItemType == GameDataType.Null && ItemData.ItemID == -1)
        {
            int usedSpace = GameRoleData.RoleData.roleInfoOther.role_warehouse_count_all;
            Base_Data data = GameFileData.BaseData.baseDatas.FirstOrDefault(c => c.base_id == 18004);
            if (data == null)
                return;
            int num = itemIndex - usedSpace + 1;

            string message = "解锁" + num + "格" + System.Environment.NewLine +
                "需要" + (int.Parse(data.base_value) * num);
            // base_type 14001 selects the first currency word and anything else selects the
            // second.
            if (data.base_type == 14001)
                message += "金币";
            else
                message += "元宝";

            SceneControl.PopUpPanel.GetComponent<PopUpController>().Open(message,
                UnlockPack, true);
            return;
        }
        // Equipment is looked up in the role's own equipment, antiques and other items in the base
        // tables. An empty unlocked slot matches none of these branches and does nothing.
        if (itemData.ItemType == GameDataType.ITEM_EQUIP)
        {
            Role_Equipment roleEquipment = GameRoleData.RoleData.roleEquipments.FirstOrDefault(c => c.role_equip_id == itemData.ItemID);
            SceneControl.Introduction.GetComponent<IntroductionControl>().RefreshData(roleEquipment,
                IntroductionButtonType.TakeOut, IntroductionButtonType.Sell);
            return;
        }
        if (itemData.ItemType == GameDataType.ITEM_ANTIQUE)
        {
            Base_Antique baseAntique = GameFileData.BaseData.baseAntique.FirstOrDefault(c => c.antique_id == itemData.ItemID);
            SceneControl.Introduction.GetComponent<IntroductionControl>().RefreshData(baseAntique,
                IntroductionButtonType.TakeOut, IntroductionButtonType.Sell);
            return;
        }
        if (itemData.ItemType != GameDataType.Null)
        {
            Base_Item baseItem = GameFileData.BaseData.baseItems.FirstOrDefault(c => c.item_id == itemData.ItemID);
            SceneControl.Introduction.GetComponent<IntroductionControl>().RefreshData(baseItem,
                IntroductionButtonType.TakeOut, IntroductionButtonType.Sell, false);
            return;
        }
    }

    /// <summary>
    /// Recomputes num from the unlocked count at confirm time and sends service 1 with 19003 and
    /// that count.
    /// </summary>
    void UnlockPack()
    {
        int usedSpace = GameRoleData.RoleData.roleInfoOther.role_warehouse_count_all;
        int num = itemIndex - usedSpace + 1;
        Env.TheU3DClient.BeginInvokeServiceService(1,
                        new object[] { 19003, num });
    }
}
