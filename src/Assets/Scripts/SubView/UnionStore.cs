/*
 * Runs the guild shop. On enable it shows the player's contribution and builds one row per role
 * store entry with store_id 7, ordered by item_pos. Disabling destroys the rows, so each enable
 * rebuilds them. Each row is named with its store_item_id, which the buy, reply and detail
 * handlers use to find the entry again. A purchase checks the balance locally, registers the reply
 * handler and sends 178, and the reply re-renders the row and deducts contribution locally.
 */
using UnityEngine;
using GameServer.ShareModel;
using System.Linq;
using GameServer.Model;
using Client;
using GameLib.GameService;

public class UnionStore : MonoBehaviour {
    public GameObject item;
    public GameObject itemsPanel;
    public UILabel contribution;
    void OnEnable()
    {
        // unionMembers[0] is the local player because of MyBpInfo's sort. The bracketed codes are
        // NGUI colour markup.
        contribution.text = "[f9e291]帮派个人贡献:[-]" + "[f6f0d7]" + MyBpInfo.unionMembers[0].role_union_member.union_member_weath + "[-]"; 
        CreatItems();
    }
    void OnDisable()
    {
        foreach (Transform t in itemsPanel.transform)
        {
            Destroy(t.gameObject);
        }
    }
    void CreatItems()
    {
        var canStore = from c in Client.GameRoleData.RoleData.roleStore
                       where c.role_store.store_id == 7
                       orderby c.item_store.item_pos
                       select c;
        foreach (StoreData sd in canStore)
        {
            CreatItem(sd.role_store);
        }
        itemsPanel.GetComponent<UIGrid>().Reposition();
    }
    void CreatItem(Role_Store rs)
    {
        GameObject go = Instantiate(item) as GameObject;
        go.transform.parent = itemsPanel.transform;
        // The name is the lookup key used by OnClickBuy, UnionStoreBuy and ClickItem.
        go.name = rs.store_item_id.ToString();
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = item.transform.localPosition;
        SetItem(go, rs);
    }
    void SetItems()
    { }
    void SetItem(GameObject obj, Role_Store rs)
    {
        // A row is destroyed if either its store entry or its base item cannot be found.
        Item_Store IS = Client.GameRoleData.RoleData.BaseItemStore.Where(Is => Is.store_item_id == rs.store_item_id).FirstOrDefault();
        if (IS == null)
        {
            Destroy(obj);
            return;
        }
        Base_Item bi = Client.GameFileData.baseData.baseItems.Where(Bi => Bi.item_id == IS.item_id).FirstOrDefault();
        if (bi == null)
        {
            Destroy(obj);
            return;
        }
        // -1 means unlimited, so the limit badge is hidden. Otherwise the count shows bought over
        // allowed: buy_count 5 with 2 left gives (3/5).
        if (rs.is_can_buy_count == -1)
        {
            obj.transform.FindChild("Limited").gameObject.SetActive(false);
            obj.transform.FindChild("Count").GetComponent<UILabel>().text = string.Empty;
        }
        else
        {
            obj.transform.FindChild("Limited").gameObject.SetActive(true);
            obj.transform.FindChild("Count").GetComponent<UILabel>().text = "(" + (IS.buy_count - rs.is_can_buy_count) + "/" + IS.buy_count + ")";
        }

        obj.transform.FindChild("Label").GetComponent<UILabel>().text =bi.item_name;
        // Both the row and its Button send their messages to this component.
        obj.transform.GetComponent<UIButtonMessage>().target = this.gameObject;
        obj.transform.FindChild("Button").GetComponent<UIButtonMessage>().target = this.gameObject;
        // If the union level meets house_level, the button is clickable only while purchases
        // remain (over 0, or -1 for unlimited), and is darkened otherwise. Below that level, the
        // button is disabled and its label hidden, and LV shows the level required.
        if (MyBpInfo.roleUnion.union_level_id >= IS.house_level)
        {
            if (rs.is_can_buy_count > 0 || rs.is_can_buy_count == -1)
            {
                obj.transform.FindChild("Button").GetComponent<BoxCollider>().enabled = true;
                obj.transform.FindChild("Button/Go/Background").GetComponent<UISprite>().color = Color.white;
                obj.transform.FindChild("Button/Label").gameObject.SetActive(true);
                obj.transform.FindChild("Button/Label").GetComponent<UILabel>().color = new Color(0.984f, 0.917f, 0.706f);
                obj.transform.FindChild("Button/Label").GetComponent<UILabel>().effectColor = new Color(0.498f, 0.243f, 0.004f);
            }
            else
            {
                obj.transform.FindChild("Button").GetComponent<BoxCollider>().enabled = false;
                obj.transform.FindChild("Button/Go/Background").GetComponent<UISprite>().color = Color.black;
                obj.transform.FindChild("Button/Label").gameObject.SetActive(true);
                obj.transform.FindChild("Button/Label").GetComponent<UILabel>().color = Color.white;
                obj.transform.FindChild("Button/Label").GetComponent<UILabel>().effectColor = Color.black;
            }
            obj.transform.FindChild("LV").gameObject.SetActive(false);            
        }
        else
        {
            obj.transform.FindChild("Button").GetComponent<BoxCollider>().enabled = false;
            obj.transform.FindChild("Button/Label").gameObject.SetActive(false);
            obj.transform.FindChild("LV/Label").GetComponent<UILabel>().text = "帮派Lv" + IS.house_level;
            obj.transform.FindChild("LV").gameObject.SetActive(true);
        }
        // Price types 14001, 14002 and 14012 are labelled gold, yuanbao and contribution. Any
        // other type gets an unknown prefix.
        switch (IS.price_type)
        {
            case 14001:
                obj.transform.FindChild("Need").GetComponent<UILabel>().text = "金币:" + IS.original_price;
                break;
            case 14002:
                obj.transform.FindChild("Need").GetComponent<UILabel>().text = "元宝:" + IS.original_price;
                break;
            case 14012:
                obj.transform.FindChild("Need").GetComponent<UILabel>().text = "贡献:" + IS.original_price;
                break;
            default:
                obj.transform.FindChild("Need").GetComponent<UILabel>().text = "未知:" + IS.original_price;
                break;
        }
        CommonMethod.SetSprite((GameDataType)IS.item_type, IS.item_id, obj.transform.FindChild("Icon").GetComponent<UISprite>());
    }
    void OnClickBuy(GameObject obj)
    {
        // obj is the Button, so its parent's name is the store_item_id.
        Item_Store IS = Client.GameRoleData.RoleData.BaseItemStore.Where(Is => Is.store_item_id == int.Parse(obj.transform.parent.name)).FirstOrDefault();
        if (IS == null)
        {
            return;
        }
        // Only the three known price types are checked against the player's balance, and any other
        // type goes straight to the request.
        switch (IS.price_type)
        {
            case 14001:
                if (Client.GameRoleData.RoleData.roleInfo.role_gold < IS.original_price)
                {
                    SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("金币不足");
                    return;
                }
                break;
            case 14002:
                if (Client.GameRoleData.RoleData.roleInfo.role_gold_ingot < IS.original_price)
                {
                    SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("元宝不足");
                    return;
                }
                break;
            case 14012:
                if (MyBpInfo.unionMembers[0].role_union_member.union_member_weath < IS.original_price)
                {
                    SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("贡献不足");
                    return;
                }
                break;
        }
        // The reply handler is registered on each buy click, just before the request is sent.
        Env.TheU3DClient.RegisterInvokeInstance(null,this,"UnionStoreBuy" , typeof(int));
        Env.TheU3DClient.BeginInvokeServiceService(178, int.Parse(obj.transform.parent.name));
    }
    [MethodType(default(MethodTypeEnum)), CommandID(178)]
    public void UnionStoreBuy(int store_item_id)
    {
        // A reply of -1 changes nothing. Otherwise the row is redrawn from the role store entry,
        // and contribution-priced items are subtracted from the local contribution.
        if (store_item_id != -1)
        {
            Role_Store grs = Client.GameRoleData.RoleData.roleStore.Where(rS => rS.role_store.store_item_id == store_item_id).FirstOrDefault().role_store;
            GameObject obj = itemsPanel.transform.FindChild(store_item_id.ToString()).gameObject;
            Item_Store IS = Client.GameRoleData.RoleData.BaseItemStore.Where(Is => Is.store_item_id == store_item_id).FirstOrDefault();
            SetItem(obj, grs);
            if (IS.price_type == 14012)
            {
                MyBpInfo.unionMembers[0].role_union_member.union_member_weath -= IS.original_price;
                contribution.text = "[f9e291]帮派个人贡献:[-]" + "[f6f0d7]" + MyBpInfo.unionMembers[0].role_union_member.union_member_weath + "[-]";
            }
        }
    }
    void OnClickClose()
    {
        // Sends 163, destroys the rows and deactivates the panel.
        Env.TheU3DClient.BeginInvokeServiceService(163);
        foreach (Transform t in itemsPanel.transform)
        {
            Destroy(t.gameObject);
        }
        gameObject.SetActive(false);

    }
    void ClickItem(GameObject go)
    {
        Item_Store IS = GameRoleData.RoleData.BaseItemStore.Where(Is => Is.store_item_id ==int.Parse( go.name)).FirstOrDefault();
        // Type 15001 is looked up among base equipments by equip_type_id and anything else among
        // base items. Either way the detail panel opens with no action buttons.
        if (IS.item_type == 15001)
        {
            GameServer.Model.Base_Equipment bs = Client.GameFileData.BaseData.baseEquipments.Where(c => c.equip_type_id == IS.item_id).FirstOrDefault();
            if (bs != null)
            {
                SceneControl.Introduction.GetComponent<IntroductionControl>().RefreshData(bs, IntroductionButtonType.Null, IntroductionButtonType.Null);
            }

        }
        else
        {
            GameServer.Model.Base_Item bi = Client.GameFileData.BaseData.baseItems.Where(c => c.item_id == IS.item_id).FirstOrDefault();
            if (bi != null)
            {
                SceneControl.Introduction.GetComponent<IntroductionControl>().RefreshData(bi, IntroductionButtonType.Null, IntroductionButtonType.Null, false);
            }
        }
    }
}
