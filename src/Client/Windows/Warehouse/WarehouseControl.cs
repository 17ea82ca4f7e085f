/*
 * Draws the warehouse grid from BackpackControl.ItemSeats, which maps each item record to a slot
 * index. Only entries whose item_state is 16003 are drawn or swapped here. RefreshItems runs on
 * enable and after every seat change.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Client;
using GameServer.Manager;
using GameServer.Model;
using GameServer;
using GameDataType = Client.GameDataType;
using GameServer.ShareModel;

public class WarehouseControl : MonoBehaviour
{
    List<WareItemControl> listItem;

    /// <summary>
    /// The slots under "Items" are collected once, in hierarchy order, and cached; list position
    /// becomes each slot's itemIndex.
    /// </summary>
    public List<WareItemControl> ListItem
    {
        get
        {
            if(listItem == null)
            {
                var renderers = transform.FindChild("Items").GetComponentsInChildren<WareItemControl>();
                listItem = new List<WareItemControl>(renderers);
            }
            return listItem;
        }
    }

    void OnEnable()
    {
        RefreshItems();
    }

    public void RefreshItems()
    {
        if (ListItem == null)
            return;

        // Every slot is reset first so stale items vanish. Slots at or beyond the unlocked count
        // get ID -1 and the rest get ID 0.
        for (int i = 0; i < ListItem.Count; i++)
        {
            ListItem[i].GetComponent<UICheckbox>().isChecked = false;
            ListItem[i].GetComponent<UICheckbox>().enabled = false;
            ListItem[i].itemIndex = i;
            if (i >= GameRoleData.RoleData.roleInfoOther.role_warehouse_count_all)//使用开锁判断
            {
                ListItem[i].ItemData.SetItemSprite(GameDataType.Null, -1);
                ListItem[i].ItemData.ItemNum = 0;
            }
            else
            {
                ListItem[i].ItemData.SetItemSprite(GameDataType.Null, 0);
                ListItem[i].ItemData.ItemNum = 0;
            }
        }
        foreach (var pack in BackpackControl.ItemSeats)
        {
            if (pack.Key.item_state == 16003)
            {
                // Only occupied slots get a usable checkbox.
                ListItem[pack.Value].GetComponent<UICheckbox>().enabled = true;
                ListItem[pack.Value].ItemData.SetItemSprite((GameDataType)pack.Key.item_type_id, pack.Key.item_id);
                ListItem[pack.Value].ItemData.ItemNum = pack.Key.item_num;
            }
        }
    }

    /// <summary>
    /// A missing entry comes back as a default pair with a null Key. With one side empty the item
    /// just moves, and with both sides empty nothing changes.
    /// </summary>
    public void ChangeSeats(int seat1, int seat2)
    {
        var containor1 = BackpackControl.ItemSeats.FirstOrDefault(c => c.Value == seat1 && c.Key.item_state == 16003);
        var containor2 = BackpackControl.ItemSeats.FirstOrDefault(c => c.Value == seat2 && c.Key.item_state == 16003);

        if (containor1.Key != null)
        {
            BackpackControl.ItemSeats[containor1.Key] = seat2;
        }
        if (containor2.Key != null)
        {
            BackpackControl.ItemSeats[containor2.Key] = seat1;
        }
        RefreshItems();
    }

    /// <summary>
    /// Sorts the seat map for the warehouse pack type, then redraws.
    /// </summary>
    void RefreshSeats()
    {
        CommonMethod.SortData(BackpackControl.ItemSeats, PackType.PACK_WAREHOUSE);
        RefreshItems();
    }

    void CloseWare()
    {
        SceneControl.BackpackPanel.GetComponent<BackpackControl>().OpenWare();
    }

}
