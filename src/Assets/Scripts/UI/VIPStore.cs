/*
 * Lists the store items whose store_id is 1, ordered by item_pos, and shows the role's gold, ingot
 * and reputation. OnEnable publishes the instance in mInstance and registers AncientStoreBuy,
 * which takes one int, with the client. It adds UpdateMoney as a money callback and then fills the
 * list. Rows are reused across refreshes. Missing rows are built from the prefab and surplus rows
 * are hidden.
 */
using UnityEngine;
using System.Linq;
using GameServer.Model;
 
public class VIPStoreController : MonoBehaviour {

    public static VIPStoreController mInstance = null;

    public Transform ItemList;
    public GameObject ItemPrefab;

    public UILabel labelGold = null;
    public UILabel labelIngot = null;
    public UILabel labelReputation = null;

    void OnEnable()
    {
        mInstance = this;

        Client.Env.TheU3DClient.RegisterInvokeInstance(null, this, "AncientStoreBuy", new System.Type[] { typeof(int) });

        SceneControl.SceneControlSelf.GetComponent<SceneControl>().AddMoneyDelegate(this.UpdateMoney);

        UpdateInfo();
    }

    void OnDisable()
    {
        mInstance = null;
    }

    [GameLib.GameService.MethodType(GameLib.GameService.MethodTypeEnum.VIP)]
    [GameLib.GameService.CommandID(48)]
    public void AncientStoreBuy(int retValue)
    {
        // A zero or negative result shows nothing and leaves the list unchanged.
        if (retValue > 0)
        {
            SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("购买成功");
            UpdateInfo();
        }
    }

    void UpdateInfo()
    {

        System.Collections.Generic.List<Item_Store> is_list = Client.GameRoleData.RoleData.BaseItemStore.Where(c => c.store_id == 1).OrderBy(c => c.item_pos).ToList();

        int i = 0;
        for (; i < is_list.Count; i++)
        {
            // Rows are named by a two-digit index, so i = 7 gives "VIPItem07". This lets later
            // refreshes find the same row.
            Transform item_icon = ItemList.FindChild("VIPItem" + i.ToString("00"));
            if (item_icon == null)
            {
                GameObject go = (GameObject)GameObject.Instantiate(ItemPrefab);
                item_icon = go.transform;
                item_icon.name = "VIPItem" + i.ToString("00");
                item_icon.parent = ItemList;
                // After reparenting, the new row is reset to the container's origin at unit scale.
                item_icon.localPosition = Vector3.zero;
                item_icon.localScale = Vector3.one;
            }
            item_icon.gameObject.SetActive(true);
            item_icon.GetComponent<ItemObject>().itemStore = is_list[i];
            item_icon.GetComponent<ItemObject>().Refresh();
        }

        // i continues from the item count. For example, with 3 items and 5 children, VIPItem03 and
        // VIPItem04 are hidden.
        for (; i < ItemList.childCount; i++)
        {
            ItemList.FindChild("VIPItem" + i.ToString("00")).gameObject.SetActive(false);
        }

        UpdateMoney();
    }

    void UpdateMoney()
    {
        labelGold.text = Client.GameRoleData.RoleData.roleInfo.role_gold.ToString();
        labelIngot.text = Client.GameRoleData.RoleData.roleInfo.role_gold_ingot.ToString();
        labelReputation.text = Client.GameRoleData.RoleData.roleInfo.role_reputation.ToString();
    }

    void OnClickClose()
    {
        gameObject.SetActive(false);
    }
}
