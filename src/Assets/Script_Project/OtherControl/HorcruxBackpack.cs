/*
 * Runs the horcrux backpack grid: a static map from each horcrux record in state 16001 to a slot
 * index, plus the slot views that display it. GetDatas builds or reconciles the map from cached
 * role data. UpdateHorcrux copies the map onto child views whose names are two-digit slot numbers,
 * and ChangeSeats swaps entries. The map is static, so slot order survives the panel being closed.
 * BaptizeController calls GetDatas and UpdateHorcrux after server updates, and UpdateMoney pushes
 * currency changes back to the baptize panel.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using GameServer.Model;
using Client;

/// <summary>
/// 魂器背包
/// </summary>
public class HorcruxBackpack : MonoBehaviour
{
    public static HorcruxBackpack mInstance;
    /// <summary>
    /// Keyed by record object, and the value is the slot index. It is created and filled lazily on
    /// first read.
    /// </summary>
    static Dictionary<Role_Horcrux, int> horcruxList = null;
    public static Dictionary<Role_Horcrux, int> HorcruxList
    {
        get
        {
            if (horcruxList == null)
            {
                horcruxList = new Dictionary<Role_Horcrux, int>();
                GetDatas(horcruxList);
            }
            return horcruxList;
        }
        set
        {
            horcruxList = value;
        }
    }
    List<HorcruxObject> itemList = null;
    public List<HorcruxObject> ItemList
    {
        get
        {
            if (itemList == null)
            {
                // The slot views are looked up once under the "HorcruxList" child and then reused.
                itemList = transform.FindChild("HorcruxList").GetComponentsInChildren<HorcruxObject>().ToList();
            }
            return itemList;
        }
    }
    void OnEnable()
    {
        // Registers UpdateMoney with SceneControl so currency changes redraw this panel.
        mInstance = this;
        //添加消息通知
        SceneControl.SceneControlSelf.GetComponent<SceneControl>().AddMoneyDelegate(UpdateMoney);
        //更新魂器
        UpdateHorcrux();
    }
    void OnDisable()
    {
        mInstance = null;
    }

    /// <summary>
    /// 把所有魂器的位置初始化
    /// </summary>
    public static void GetDatas(Dictionary<Role_Horcrux, int> data)
    {
        // Only horcruxes in state 16001 are placed in slots.
        var temp = GameRoleData.RoleData.roleHorcrux.Where(c => c.horcrux_state == 16001).ToList();
        // On first fill, slots are assigned in list order. For example, three records get slots 0,
        // 1 and 2.
        if (data.Count == 0)
        {
            for (int i = 0; i < temp.Count; i++)
            {
                data.Add(temp[i], i);
            }
        }
        else
        {
            // Collects records whose id is not in the map yet.
            List<Role_Horcrux> newHorcrux = new List<Role_Horcrux>();
            foreach (var v in temp)
            {
                var hor = data.FirstOrDefault(c => c.Key.role_horcrux_id == v.role_horcrux_id);
                if (hor.Key == null)
                {
                    newHorcrux.Add(v);
                }
            }
            // Walks slots 0 to 15. An empty slot takes the next new record. An occupied slot gets
            // its key swapped for the current record with the same id, or is cleared if that
            // horcrux is gone. For example, with {A:0, B:2} and current records B' and C: slot 0
            // is cleared, C takes slot 1, and B' replaces B at slot 2.
            for (int i = 0; i < 16; i++)
            {
                var hor = data.FirstOrDefault(c => c.Value == i);
                if (hor.Key == null)
                {
                    if (newHorcrux.Count > 0)
                    {
                        data.Add(newHorcrux[0], i);
                        newHorcrux.RemoveAt(0);
                    }
                    continue;
                }
                var current = temp.FirstOrDefault(c => c.role_horcrux_id == hor.Key.role_horcrux_id);
                data.Remove(hor.Key);
                if (current != null)
                {
                    data.Add(current, i);
                }
            }
        }
    }

    /// <summary>
    /// 更新魂器
    /// </summary>
    public void UpdateHorcrux()
    {
        for (int i = 0; i < ItemList.Count; i++)
        {
            // Views are matched by two-digit name, so slot 3 fills the view named "03". A slot
            // with no entry yields a null key and shows empty.
            var kv = HorcruxList.FirstOrDefault(c => c.Value.ToString("00") == ItemList[i].name);
            ItemList[i].HorcruxData = kv.Key;
        }
        UpdateMoney();
    }
    /// <summary>
    /// 更新货币值
    /// </summary>
    public void UpdateMoney()
    {
        // Redraws gold, ingot, reputation and soul stone totals from the cached role info.
        transform.FindChild("Money/Gold/Label").GetComponent<UILabel>().text = Client.GameRoleData.RoleData.roleInfo.role_gold.ToString();
        transform.FindChild("Money/Ingot/Label").GetComponent<UILabel>().text = Client.GameRoleData.RoleData.roleInfo.role_gold_ingot.ToString();
        transform.FindChild("Money/Reputation/Label").GetComponent<UILabel>().text = Client.GameRoleData.RoleData.roleInfo.role_reputation.ToString();
        transform.FindChild("SoulStone/Num").GetComponent<UILabel>().text = Client.GameRoleData.RoleData.roleInfo.role_soul_stone.ToString();
        //更换角色的魂石数量
        if (BaptizeController.mInstance != null)
        {
            BaptizeController.mInstance.UpdateSoulStone();
        }
    }

    /// <summary>
    /// 魂器改变位置
    /// </summary>
    public void ChangeSeats(int seat1, int seat2)
    {
        // Swaps the horcruxes in the two slots. If one slot is empty, the other horcrux simply
        // moves into it.
        var kv1 = HorcruxList.FirstOrDefault(c => c.Value == seat1);
        var kv2 = HorcruxList.FirstOrDefault(c => c.Value == seat2);
        if (kv1.Key != null)
        {
            HorcruxList[kv1.Key] = seat2;
        }
        if (kv2.Key != null)
        {
            HorcruxList[kv2.Key] = seat1;
        }
        UpdateHorcrux();
    }

    /// <summary>
    /// 关闭魂器背包
    /// </summary>
    void OnClickClose()
    {
        // The character panel is shown again only while the baptize panel is open.
        if (BaptizeController.mInstance != null)
        {
            SceneControl.CharacterPanel.SetActive(true);
        }
        gameObject.SetActive(false);
    }
}
