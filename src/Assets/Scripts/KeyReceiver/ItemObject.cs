/*
 * Fills one shop slot from its Item_Store record and handles buying from it. Refresh chooses which
 * of the three buy buttons to show from price_type and looks the name up in the equipment or item
 * tables. It then hides or disables those buttons when the role's level, VIP level or remaining
 * purchase count falls short, and a null itemStore blanks the slot. OnClickBuy checks the VIP
 * level, then sends service 46 through a confirmation popup when the controller's currShop_Type is
 * 2, or service 48 directly otherwise; either request goes out only when doYouHaveMoney returns an
 * empty string. DoMove is a coroutine started by ItemStoreController that flies a copy of the icon
 * toward a backpack slot.
 */
using System.Linq;
using System.Collections;
using UnityEngine;
using GameServer.Model;
using GameServer.ShareModel;
using Client;
using System.Collections.Generic;


public class ItemObject : MonoBehaviour
{

    /// <summary>
    /// Record shown in this slot, assigned by ItemStoreController.UpdateItem just before it calls
    /// Refresh; null means the slot is empty.
    /// </summary>
    public Item_Store itemStore;
    public UILabel itemName;
    public UILabel itemPrice;
    public UILabel itemNum;
	public UILabel limitCount;
    public UISprite itemIcon;
    /// <summary>
    /// Backdrop behind the count label; Refresh stretches its x scale to match the label's width.
    /// </summary>
    public UISprite heidi;
    public GameObject BtnBuyGold;
    public GameObject BtnBuyIngot;
	public GameObject BtnBuyReputation;
	/// <summary>
	/// Optional; every use is guarded by a null check, so slots without it simply skip the VIP
	/// notice.
	/// </summary>
	public GameObject VIPNotEnough;

	/// <summary>
	/// Visibility is decided in stages, and later stages override earlier ones: price type picks
	/// one button, then the level and VIP checks may hide all three. Icon colour and the inner
	/// BtnBuy enable flags are reset on every call before the purchase-count check, so a reused
	/// slot does not keep the dimmed state of the previous item.
	/// </summary>
	public void Refresh()
	{
		if (itemStore != null)
		{
			string prefix;
			// Any price_type other than 14001 or 14002 falls through to the reputation button.
			if (itemStore.price_type == 14001)
			{
				prefix = "[fffffb]金币:";
				BtnBuyGold.SetActive(true);
				BtnBuyIngot.SetActive(false);
				BtnBuyReputation.SetActive(false);
			}
			else if (itemStore.price_type == 14002)
			{
				prefix = "[ffcc52]元宝:";
				BtnBuyIngot.SetActive(true);
				BtnBuyGold.SetActive(false);
				BtnBuyReputation.SetActive(false);
			}
			else
			{
				prefix = "[ffa200]声望:";
				BtnBuyIngot.SetActive(false);
				BtnBuyGold.SetActive(false);
				BtnBuyReputation.SetActive(true);
			}
			// Names come from baseEquipments for item_type 15001 and from baseItems for every
			// other type.
			if (itemStore.item_type == 15001)
			{
				this.itemName.text = GameFileData.BaseData.baseEquipments.FirstOrDefault(c => c.equip_type_id == this.itemStore.item_id).equip_name;
			}
			else
			{
				this.itemName.text = GameFileData.BaseData.baseItems.FirstOrDefault(c => c.item_id == this.itemStore.item_id).item_name;
			}

			// The shown price is original_price times price_discount; OnClickBuy and PopUpBuy cast
			// the same product to int for the money check.
			this.itemPrice.text = prefix + (this.itemStore.original_price * this.itemStore.price_discount).ToString();
			this.itemNum.text = this.itemStore.item_num.ToString();

			// Type 15002 uses the fixed ITEM_SOULHead sprite category; all other types are cast
			// straight to GameDataType.
			if (this.itemStore.item_type == 15002)
			{
				CommonMethod.SetSprite(GameDataType.ITEM_SOULHead, this.itemStore.item_id, this.itemIcon);
			}
			else
			{
				CommonMethod.SetSprite((GameDataType)(this.itemStore.item_type), (int)this.itemStore.item_id, this.itemIcon);
			}

			// Any shop type other than 0 forces a 75x75 icon scale. Nothing here resets it, so the
			// scale stays on the slot afterwards.
			if (SceneControl.ItemStore.GetComponent<ItemStoreController>().currShop_Type != 0)
			{
				this.itemIcon.transform.localScale = new Vector3(75, 75, 0);
			}

			// A required level above the role's level replaces the price text with the requirement
			// and hides all three buy buttons.
			if (this.itemStore.role_level > Client.GameRoleData.RoleData.roleInfo.role_level)
			{
				this.itemPrice.text = "等级需求" + this.itemStore.role_level;
				this.BtnBuyIngot.SetActive(false);
				this.BtnBuyGold.SetActive(false);
				this.BtnBuyReputation.SetActive(false);
			}
			this.itemIcon.color = Color.white;

			this.BtnBuyIngot.transform.FindChild("BtnBuy").GetComponent<UIImageButton>().isEnabled = true;
			this.BtnBuyGold.transform.FindChild("BtnBuy").GetComponent<UIImageButton>().isEnabled = true;
			this.BtnBuyReputation.transform.FindChild("BtnBuy").GetComponent<UIImageButton>().isEnabled = true;
			// Shop type 2 skips this check. store_id starts at 1 and takes currShop_Type only when
			// no VIPStoreController instance exists. A matching roleStore entry whose
			// is_can_buy_count is 0 turns the icon black and disables all three inner buttons.
			if (SceneControl.ItemStore.GetComponent<ItemStoreController>().currShop_Type != 2)
			{
				int store_id = 1;
				if (VIPStoreController.mInstance == null)
				{
					store_id = SceneControl.ItemStore.GetComponent<ItemStoreController>().currShop_Type;
				}
				GameServer.ShareModel.StoreData roleStore = GameRoleData.RoleData.roleStore.Where(c => c.role_store.store_id == store_id && c.role_store.store_item_id == this.itemStore.store_item_id).FirstOrDefault();
				if (roleStore != null && roleStore.role_store.is_can_buy_count == 0)
				{
					this.itemIcon.color = Color.black;
					this.BtnBuyIngot.transform.FindChild("BtnBuy").GetComponent<UIImageButton>().isEnabled = false;
					this.BtnBuyGold.transform.FindChild("BtnBuy").GetComponent<UIImageButton>().isEnabled = false;
					this.BtnBuyReputation.transform.FindChild("BtnBuy").GetComponent<UIImageButton>().isEnabled = false;
				}
			}

			this.heidi.gameObject.SetActive(true);
			// Example: a label with relativeSize.x 3 and x scale 20 gives a backdrop width of
			// 3*20+8 = 68.
			this.heidi.transform.localScale = new Vector3((this.itemNum.relativeSize.x * this.itemNum.transform.localScale.x) + 8, this.heidi.transform.localScale.y, this.heidi.transform.localScale.z);

			if (VIPNotEnough != null)
			{
				if (Client.GameRoleData.RoleData.roleInfo.role_vip < itemStore.vip_level)
				{
					VIPNotEnough.SetActive(true);
					VIPNotEnough.GetComponentInChildren<UILabel>().text = "VIP" + itemStore.vip_level + "可购买";                  
					BtnBuyGold.SetActive(false);
					BtnBuyIngot.SetActive(false);
					BtnBuyReputation.SetActive(false);
				}
				else
				{
					VIPNotEnough.SetActive(false);
				}                
			}

			// A negative buy_count means no limit and clears the label. Otherwise it shows
			// bought/limit, where bought is buy_count minus is_can_buy_count: a limit of 5 with 2
			// remaining shows "3/5". This lookup keys on itemStore.store_id, not on the store_id
			// chosen above.
			if (limitCount != null)
			{
				if (itemStore.buy_count < 0)
				{
					limitCount.text = string.Empty;
				}
				else
				{
					GameServer.ShareModel.StoreData roleStore = GameRoleData.RoleData.roleStore.FirstOrDefault(c => c.role_store.store_id == this.itemStore.store_id && c.role_store.store_item_id == this.itemStore.store_item_id);
					limitCount.text = (this.itemStore.buy_count - roleStore.role_store.is_can_buy_count).ToString() + "/" + this.itemStore.buy_count;
				}
			}
		}
		else
		{
			this.BtnBuyIngot.SetActive(false);
			this.BtnBuyGold.SetActive(false);
			this.BtnBuyReputation.SetActive(false);
			this.heidi.gameObject.SetActive(false);
			this.itemName.text = string.Empty;
			this.itemPrice.text = string.Empty;
			this.itemNum.text = string.Empty;
			// GameDataType.Null with id -1 clears the icon sprite.
			CommonMethod.SetSprite(GameDataType.Null, -1, this.itemIcon);
			if (VIPNotEnough != null)
			{
				VIPNotEnough.SetActive(false);
			}
		}
	}

	#region 点击

	/// <summary>
	/// The VIP level is checked first, and a shortfall offers GotoPay instead of buying. For shop
	/// type 2, the tip gains the ModernClickBuybefore text when role_house is above 0, and the
	/// request waits for confirmation in PopUpBuy. Other shops first check backpack room through
	/// BackpackAddItemJudge, then money, then send service 48. Replies arrive in
	/// ItemStoreController.ModernBuy (46) and AncientStoreBuy (48).
	/// </summary>
	public void OnClickBuy()
	{
		if (Client.GameRoleData.RoleData.roleInfo.role_vip < itemStore.vip_level)
		{
			SceneControl.PopUpPanel.GetComponent<PopUpController>().Open("该商品只对vip" + itemStore.vip_level + "出售，是否立即成为vip" + itemStore.vip_level + "?", GotoPay, true);
			return;
		}
		if (SceneControl.ItemStore.GetComponent<ItemStoreController>().currShop_Type == 2)
		{
			string tip = Client.GameRoleData.RoleData.roleInfoOther.role_house > 0 ? (Client.ChineseScript.ModernClickBuybefore + Client.ChineseScript.ModernClickBuy) : Client.ChineseScript.ModernClickBuy;
			SceneControl.PopUpPanel.GetComponent<PopUpController>().Open(tip, PopUpBuy, true);
		}
		else
		{
			bool IsCanBuy = CommonMethod.BackpackAddItemJudge(ItemState.ITEM_PACK, (ItemType)(this.itemStore.item_type), this.itemStore.item_id, true);
			if (!IsCanBuy)
			{
				return;
			}
			string tip = GeneralFunction.doYouHaveMoney(this.itemStore.price_type, (int)(this.itemStore.original_price * this.itemStore.price_discount));
			// Only an empty tip lets the request go out; any other return value sends nothing.
			if (tip == string.Empty)
				Env.TheU3DClient.BeginInvokeServiceService(48, new object[] {
                    this.itemStore.store_item_id,
                });
		}

	}

	/// <summary>
	/// Confirm callback of the shop-type-2 popup; it repeats the money check and sends service 46
	/// with the store_item_id.
	/// </summary>
	void PopUpBuy()
	{
		string tip = GeneralFunction.doYouHaveMoney(this.itemStore.price_type, (int)(this.itemStore.original_price * this.itemStore.price_discount));
		if (tip == string.Empty)
			Env.TheU3DClient.BeginInvokeServiceService(46, new object[] {
                this.itemStore.store_item_id,
            });
	}


	/// <summary>
	/// 动画-物品图标飞入背包
	/// </summary>
	public IEnumerator DoMove(Vector3 EndPos)
	{
		// The copy is named "clone" so that ItemStoreController.OnDisable can find and destroy
		// copies still left among its parent's children.
		GameObject go = (GameObject)GameObject.Instantiate(transform.FindChild("Icon").gameObject);
		go.name = "clone";
		go.transform.position = transform.FindChild("Icon").position;
		go.transform.parent = transform.parent.parent.parent;
		go.transform.localScale = transform.FindChild("Icon").localScale;
		// Sets local z to -60, leaving x and y where the position copy put them.
		go.transform.localPosition = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y, -60);
		// EndPos arrives in world space and is converted into the clone's parent space, because
		// the loop below moves localPosition.
		EndPos = go.transform.parent.transform.InverseTransformPoint(EndPos);
		// MoveTowards advances 1000 local units per second and lands exactly on the target, which
		// is what ends the loop.
		while (go.transform.localPosition != EndPos)
		{
			go.transform.localPosition = Vector3.MoveTowards(go.transform.localPosition, EndPos, 1000 * Time.deltaTime);
			yield return new WaitForEndOfFrame();
		}
		GameObject.Destroy(go);
		yield return new WaitForEndOfFrame();
	}
	#endregion


	/// <summary>
	/// 获得Item物品信息
	/// </summary>
	void OnClick()
	{
		// Opens the introduction panel with no action buttons; for items, the last argument is
		// false in shop type 0 and true in every other shop.
		if (itemStore.item_type == 15001)
		{
			Base_Equipment equipment = GameFileData.BaseData.baseEquipments.FirstOrDefault(c => c.equip_type_id == this.itemStore.item_id);
			if (equipment != null)
			{
				SceneControl.Introduction.GetComponent<IntroductionControl>().RefreshData(equipment, IntroductionButtonType.Null, IntroductionButtonType.Null);
			}
		}
		else
		{
			Base_Item item = GameFileData.BaseData.baseItems.FirstOrDefault(c => c.item_id == this.itemStore.item_id);
			if (item != null)
			{
				if(SceneControl.ItemStore.GetComponent<ItemStoreController>().currShop_Type == 0)
				{
					SceneControl.Introduction.GetComponent<IntroductionControl>().RefreshData(item, IntroductionButtonType.Null, IntroductionButtonType.Null, false);
				}
				else
				{
					SceneControl.Introduction.GetComponent<IntroductionControl>().RefreshData(item, IntroductionButtonType.Null, IntroductionButtonType.Null, true);
				}
			}
		}
	}

	/// <summary>
	/// Opens the recharge panel and closes both stores.
	/// </summary>
	void GotoPay()
	{
		SceneControl.ChongZhi.gameObject.SetActive(true);
		SceneControl.ItemStore.gameObject.SetActive(false);
		SceneControl.VipStore.gameObject.SetActive(false);
	}
}
