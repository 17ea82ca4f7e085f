/*
 * Drives the store panel: it pages the role's store items into ItemObject slots, shows the next
 * refresh time and the refresh cost, and handles server replies. OnEnable registers
 * AncientStoreBuy, RefreshRoleStore and ModernBuy as handlers for commands 48, 120 and 46, then
 * fills the currency labels and page 1. UpdateItem is the common path for tab switches, paging and
 * refresh replies: it rebuilds ItemStore from BaseItemStore and roleStore, gives each slot one
 * record and calls that slot's Refresh. currShop_Type is shared state, read by ItemObject and by
 * the refresh-cost lookup. mInstance holds the enabled instance and is cleared when the panel is
 * disabled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameLib;
using UnityEngine;
using GameServer.Model;
using GameServer.ServerCommon;
using Client;
using GameServer.ShareModel;


public class ItemStoreController : MonoBehaviour
{
    public BuildingObject BuildingStore;
    public UICheckbox StartCheck;
    public GameObject BtnRefresh;

    /// <summary>
    /// 显示普通或者VIP物品
    /// </summary>
    public int currShop_Type;

    public const int NORMALSHOP = 0;

    public const int VIPSHOP = 1;

    public const int Reputation = 5;

    public const int HOUSESTORE = 2;

    /// <summary>
    /// base_type of the baseDatas rows whose base_value is parsed by DateTime.Parse as a refresh
    /// time.
    /// </summary>
    public const int RefreshTimeType = 40000;
    /// <summary>
    /// 物品数据
    /// </summary>
    public GameObject[] ItemObject;
    public List<Item_Store> ItemStore;

    public UILabel labelGold;
    public UILabel labelGoldIngot;
    public UILabel labelReputation;
    public UILabel RefreshTimeLabel;

    Base_Data[] RefreshTime;
    /// <summary>
    /// Returns the RefreshTime field when it is set; otherwise it runs a fresh query for base_type
    /// 40000 rows on each read.
    /// </summary>
    public Base_Data[] mRefreshTime
    {
        get
        {
            if (RefreshTime != null)
                return RefreshTime;
            else
                return Client.GameFileData.BaseData.baseDatas.Where(c => c.base_type == RefreshTimeType).ToArray();
        }
    }
    
	/// <summary>
	/// Refresh-cost row: base_id 33001 for shop type 0, 33002 for Reputation (5), and null for any
	/// other type. Its base_type selects the currency and base_value holds the amount.
	/// </summary>
	public Base_Data DateType
	{
		get
		{
            Base_Data baseData = null;
			if (currShop_Type == 0)
				baseData = Client.GameFileData.BaseData.baseDatas.Where(c => c.base_id == 33001).FirstOrDefault();
			else if (currShop_Type == Reputation)
				baseData = Client.GameFileData.BaseData.baseDatas.Where(c => c.base_id == 33002).FirstOrDefault();
            return baseData;
		}
	}
    /// <summary>
    /// 当前Page
    /// </summary>
	public UILabel labelPage;
	public UIImageButton LeftPage;
	public UIImageButton RightPage;

    int currPage;
    int totalPage;

    public static ItemStoreController mInstance;

    void Awake()
    {
        currPage = 1;
    }

	/// <summary>
	/// Handlers are registered by method name and parameter types. mInstance is set before
	/// UpdateItem, so slots that read it see this panel.
	/// </summary>
	void OnEnable()
	{
		Env.TheU3DClient.RegisterInvokeInstance(null, this, "AncientStoreBuy", new Type[] { typeof(int) });
		Env.TheU3DClient.RegisterInvokeInstance(null, this, "RefreshRoleStore", new Type[] { typeof(List<StoreData>) });
		Env.TheU3DClient.RegisterInvokeInstance(null, this, "ModernBuy", new Type[] { typeof(int) });
		
        mInstance = this;
        currPage = 1;
        this.StartCheck.Set(true);
        UpdateInfo();
        UpdateItem(this.currShop_Type, 1, this.ItemObject.Length);
	}

    /// <summary>
    /// Destroys any flying icon copies that DoMove left among the parent's children.
    /// </summary>
    void OnDisable()
    {
        mInstance = null;
        for (int i = 0; i < transform.parent.childCount; i++)
        {
            if (transform.parent.GetChild(i).name == "clone")
            {
                GameObject.Destroy(transform.parent.GetChild(i).gameObject);
            }
        }
    }

	[GameLib.GameService.CommandIDAttribute((int)46)]
	[GameLib.GameService.MethodTypeAttribute(GameLib.GameService.MethodTypeEnum.Event)]
	public void ModernBuy(int retValue)
	{
		// A non-negative reply stores retValue, after SetBit on bit 31, as role_house and updates
		// the home building; a negative reply shows the failure message.
		if (retValue >= 0)
		{
			GeneralFunction.SetBit(ref retValue, 31);
			Client.GameRoleData.RoleData.roleInfoOther.role_house = retValue;
			Transform t = SceneControl.BackCamera.transform.FindChild("Anchor/MainPanel/MyBuildings/BuildingHome");
			t.GetComponent<BuildingObject>().SetBuildingHome();
			SceneControl.ShowMessage.GetComponent<ShowMessage>().Show(Client.ChineseScript.ModernBuyOK);
		}
		else
		{
			SceneControl.ShowMessage.GetComponent<ShowMessage>().Show(Client.ChineseScript.ModernBuyNoOK);
		}
	}

	/// <summary>
	/// 古董商店购买物品
	/// </summary>
	/// <param name="retValue"></param>
	[GameLib.GameService.CommandIDAttribute((int)48)]
	[GameLib.GameService.MethodTypeAttribute(GameLib.GameService.MethodTypeEnum.Event)]
	public void AncientStoreBuy(int retValue)
	{
		// A positive retValue is the store_item_id that was bought. The item type comes from
		// baseItems, and an id not found there is treated as Equipment. Only equipment-like types
		// play the fly animation, starting from the slot that shows that store item. Afterwards
		// only the currency labels are refreshed.
		if (retValue > 0)
		{
			//服务器回包物品ID为valretValue
			//首先根据retValue找到item表的item_id，然后根据ID到item表或equipment表中查找相关信息
			int nItemID = Client.GameRoleData.RoleData.BaseItemStore.FirstOrDefault(c => c.store_item_id == retValue).item_id;
			int nItemType = 0;
			Base_Item item = Client.GameFileData.BaseData.baseItems.FirstOrDefault(c => c.item_id == nItemID);
			if (item != null)
			{
				nItemType = item.item_type;
			}
			else
			{
				Base_Equipment equip = Client.GameFileData.BaseData.baseEquipments.FirstOrDefault(c => c.equip_type_id == nItemID);
				nItemType = (int)ItemType.Equipment;
			}
			
			//添加装备图标飞向背包的动画播放
			if (nItemType == (int)ItemType.Equipment || nItemType == (int)ItemType.Fragment_Equip || (nItemType >= (int)ItemType.Equip_Head && nItemType <= (int)ItemType.Equip_Feet))
			{
				for (int i = 0; i < ItemObject.Length; i++)
				{
					if (ItemObject[i].GetComponent<ItemObject>().itemStore != null && ItemObject[i].GetComponent<ItemObject>().itemStore.store_item_id == retValue)
					{
						Vector3 des;
						//需要根据nItemID来判断是第几个物品
                        int index = CommonMethod.GetItemPosition(ItemState.ITEM_PACK, (ItemType)nItemType, nItemID);
						int count = SceneControl.BackpackPanel.GetComponent<BackpackControl>().ListItem.Count;
						// The backpack index wraps over the visible slots: index 27 with 25 slots
						// flies to slot 2.
						des = SceneControl.BackpackPanel.GetComponent<BackpackControl>().ListItem[index % count].transform.position;
						StartCoroutine(ItemObject[i].GetComponent<ItemObject>().DoMove(des));
						break;
					}
				}
			}
			//刷新购买后的数据
			UpdateInfo();
		}
	}

    /// <summary>
    /// 刷新商店物品数据
    /// </summary>
    /// <param name="data"></param>
    [GameLib.GameService.CommandIDAttribute((int)120)]
    [GameLib.GameService.MethodTypeAttribute(GameLib.GameService.MethodTypeEnum.Event)]
    public void RefreshRoleStore(List<StoreData> data)
    {
        // For each store_id present in data, all roleStore entries of that store are replaced by
        // the received ones; stores missing from data keep their old entries. Then UpdateItemStore
        // runs and page 1 is redrawn.
        if (data == null)
        {
            SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("刷新失败");
            return;
        }
        var temp = data.GroupBy(c => c.role_store.store_id);
        foreach (var item in temp)
        {
            // Every group has at least one element, so FirstOrDefault here always yields the
            // group's store_id.
            GameRoleData.RoleData.roleStore.RemoveAll(c => c.role_store.store_id == item.FirstOrDefault().role_store.store_id);
            GameRoleData.RoleData.roleStore.AddRange(item);
        }

        GameRoleData.RoleData.UpdateItemStore();
        UpdateItem(currShop_Type, 1, this.ItemObject.Length);
        SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("刷新成功");
        UpdateInfo();
    }
    /// <summary>
    /// 单页多物
    /// </summary>
    /// <param name="store_id"></param>
    /// <param name="nPage"></param>
    /// <param name="perNum"></param>
    public void UpdateItem(int store_id, int nPage, int perNum)
    {
        // Picks the first row whose hour is later than the current hour, or whose hour and minute
        // equal now; minutes matter only on that exact match. Example: at 14:30 with rows 12:00,
        // 14:45 and 21:00, the first two are skipped and the label shows 21:00. If no row
        // qualifies, the label keeps the last row examined.
        foreach (Base_Data item in mRefreshTime)
        {
            DateTime refleshTime = DateTime.Parse(item.base_value);
			RefreshTimeLabel.text = "下次刷新时间:" + refleshTime.Hour.ToString("00") + ":" + refleshTime.Minute.ToString("00");
            if (refleshTime.Hour <= DateTime.Now.Hour)
            {
                if (refleshTime.Hour == DateTime.Now.Hour && refleshTime.Minute == DateTime.Now.Minute)
				    RefreshTimeLabel.text = "下次刷新时间:" + refleshTime.Hour.ToString("00") + ":" + refleshTime.Minute.ToString("00");
                else
                    continue;
            }
			RefreshTimeLabel.text = "下次刷新时间:" + refleshTime.Hour.ToString("00") + ":" + refleshTime.Minute.ToString("00");
            break;
        }


        // For any store_id other than 2, only items that have a roleStore entry in the same store
        // are kept; store 2 keeps every item.
        List<Item_Store> thisitemStore = Client.GameRoleData.RoleData.BaseItemStore.Where(c => c.store_id == store_id).ToList();
        ItemStore = new List<Item_Store>();
        if (store_id != 2)
        {
            foreach (Item_Store item in thisitemStore)
            {
                StoreData storeData = Client.GameRoleData.RoleData.roleStore.Where(c => c.role_store.store_id == store_id && c.role_store.store_item_id == item.store_item_id).FirstOrDefault();
                Role_Store roleStore = storeData != null ? storeData.role_store : null;
                if (roleStore != null)
                {
                    ItemStore.Add(item);
                }
            }
        }
        else
        {
            ItemStore = thisitemStore;
        }
        ItemStore = ItemStore.OrderBy(c => c.item_pos).ToList();

        // Integer division: 13 items in 6 slots gives 12/6+1 = 3 pages, and 0 items still gives 1
        // page.
        totalPage = (ItemStore.Count - 1) / perNum + 1;
        // An out-of-range page returns before slots, currPage or labels change, so paging past
        // either end does nothing.
        if (nPage < 1 || nPage > totalPage)
            return;
        // i % perNum maps page positions onto slots, so callers must pass ItemObject.Length. Page
        // 2 with 6 slots covers i = 6..11 in slots 0..5, and positions past the list blank their
        // slots.
        int start = (nPage - 1) * perNum;
        int end = nPage * perNum - 1;
        for (int i = start; i <= end; i++)
        {
            if (i < ItemStore.Count)
            {
                this.ItemObject[i % perNum].GetComponent<ItemObject>().itemStore = ItemStore[i];
                this.ItemObject[i % perNum].GetComponent<ItemObject>().Refresh();
            }
            else
            {
                this.ItemObject[i % perNum].GetComponent<ItemObject>().itemStore = null;
                this.ItemObject[i % perNum].GetComponent<ItemObject>().Refresh();
            }
        }
        this.currPage = nPage;
        this.labelPage.text = currPage.ToString() + "/" + totalPage;

		// Both arrows are enabled first and then disabled at the ends; a single page disables
		// both.
		LeftPage.isEnabled = true;
		RightPage.isEnabled = true;

		if (currPage == 1)
		{
			LeftPage.isEnabled = false;
		}
		if (currPage == totalPage)
		{
			RightPage.isEnabled = false;
		}

		// With no cost row, the refresh button's number and currency sprite keep their previous
		// values.
		if (DateType != null)
		{
			BtnRefresh.transform.FindChild("Num").GetComponent<UILabel>().text = DateType.base_value;
			switch (DateType.base_type)
			{
				case 14002:
					BtnRefresh.transform.FindChild("RefreshSprite").GetComponent<UISprite>().spriteName = "_0018_yuanbao";
					break;
				case 14001:
					BtnRefresh.transform.FindChild("RefreshSprite").GetComponent<UISprite>().spriteName = "_0052_jinbi";
					break;
				case 14005:
					BtnRefresh.transform.FindChild("RefreshSprite").GetComponent<UISprite>().spriteName = "_0017_shengwang";
					break;
			}
		}
    }

    void UpdateInfo()
    {
        labelGold.text = CommonMethod.SwapNum(GameRoleData.RoleData.roleInfo.role_gold);
        labelGoldIngot.text = CommonMethod.SwapNum(GameRoleData.RoleData.roleInfo.role_gold_ingot);
        labelReputation.text = CommonMethod.SwapNum(GameRoleData.RoleData.roleInfo.role_reputation);
    }

    /// <summary>
    /// Toggle callbacks also fire on deselect; only the newly selected tab acts.
    /// </summary>
    void OnSelectNormal(bool selected)
    {
        if (false == selected) return;

        currShop_Type = 0;
        UpdateItem(currShop_Type, 1, this.ItemObject.Length);
        BtnRefresh.SetActive(true);
    }

    void OnSelectVIP(bool selected)
    {
        if (false == selected) return;

        // This tab shows shop type 2 (HOUSESTORE) and hides the refresh button.
        currShop_Type = HOUSESTORE;
        UpdateItem(currShop_Type, 1, this.ItemObject.Length);
        BtnRefresh.SetActive(false);
    }

    void OnClickButton(GameObject go)
    {
        switch (go.name)
        {
            case "Left":
                this.UpdateItem(currShop_Type, this.currPage - 1, this.ItemObject.Length);
                break;
            case "Right":
                this.UpdateItem(currShop_Type, this.currPage + 1, this.ItemObject.Length);
                break;
            case "Close":
                // Also restores the character view and closes the backpack, but only while the
                // main scene object is active.
                if (SceneControl.SceneControlSelf.activeSelf)
                {
                    SceneControl.SceneControlSelf.GetComponent<SceneControl>().OnClickCharacter();
                    SceneControl.BackpackPanel.SetActive(false);
                }
                gameObject.SetActive(false);
                break;
        }
    }
    void OnClickRefresh()
    {
        this.SendGetItemDate();
    }

    /// <summary>
    /// Reached through the refresh button, which OnSelectVIP hides for shop type 2. The cost check
    /// uses DateType. Service 120 carries currShop_Type, and RefreshRoleStore receives the reply.
    /// </summary>
    void SendGetItemDate()
    {

        string tip = GeneralFunction.doYouHaveMoney(DateType.base_type, int.Parse(DateType.base_value));
        if (tip == string.Empty)
        {
            Env.TheU3DClient.BeginInvokeServiceService(120, new object[] {
                    currShop_Type
                });
        }
    }
}
