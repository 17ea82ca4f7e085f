/*
 * Drives the backpack panel by keeping a static map from each Role_Pack record to an absolute slot
 * index, then painting the current page of slot controls from that map. The tab (PageType), page
 * number and window mode (OpenType) are properties whose setters ignore unchanged or invalid
 * values and otherwise update labels or repaint. Start registers the server callbacks by method
 * name and calls SetPageType to compute the page count. Server replies such as unlocks and fashion
 * changes update role data and repaint. The static RefreshSeat keeps the map in step with incoming
 * pack records, and UseWarehouseJudge moves counts between two pack records locally before sending
 * a request.
 */
using System.Collections.Generic;
using System.Linq;
using Client;
using GameLib.GameService;
using GameServer.Model;
using GameServer.ShareModel;
using UnityEngine;

/// <summary>
/// 背包控制
/// </summary>
public class BackpackControl : MonoBehaviour
{
    // 获取格子道具字典
    private static Dictionary<Role_Pack, int> itemSeats;
	/// <summary>获取格子道具字典 </summary>
	public static Dictionary<Role_Pack, int> ItemSeats {
		// Built lazily on first read and filled by CommonMethod.SortData. Each value is an
		// absolute slot index across all pages, so slot i of page p holds index (p - 1) *
		// ListItem.Count + i.
		get {
            // 判断字典是否为空
			if (itemSeats == null) {
                // 实例化字典
				itemSeats = new Dictionary<Role_Pack, int>();
                // 整理字典表
				CommonMethod.SortData(itemSeats);
			}
			return itemSeats;
		}
		set {
			// Assigning null makes the next read rebuild and re-sort the map from scratch.
			itemSeats = value;
		}
	}

    // 当前窗口类型
    private int openType = 1;
    /// <summary>获取或设置 当前窗口类型</summary>
    public int OpenType {
        get { return openType; }
        // Acts only on a real change. Value 1 shows the character panel and labels the button
        // "仓库", and 2 hides it and labels it "人物", so the label always names the other view. Any
        // other value is stored without touching the UI.
        set {
            // 如果不等赋值
            if (value != openType) {
                openType = value;
                // Looked up on every change, so the child path "Buttons/Warehouse/Label" must
                // exist under this panel.
                UILabel openTypeLabel = transform.FindChild("Buttons/Warehouse/Label").GetComponent<UILabel>();
                // 如果类型为 1
                if (value == 1) {
                    SceneControl.CharacterPanel.SetActive(true);
                    openTypeLabel.text = "仓库";
                } else if (value == 2) {
                    SceneControl.CharacterPanel.SetActive(false);
                    openTypeLabel.text = "人物";
                }
            }
        }
    }
    // 页签类型
    private PackType pageType = PackType.PACK_ITEM;
    /// <summary>获取或设置 页签类型 </summary>
    public PackType PageType {
        get { return pageType; }
        // Only PACK_ITEM and PACK_SOUL are accepted, and any other tab value is silently dropped.
        // SetPageType then recomputes pageMaxNum and returns to page 1.
        set {
            if (value != pageType) {
                if (value == PackType.PACK_ITEM || value == PackType.PACK_SOUL) {
                    pageType = value;
                    SetPageType();
                }
            }
        }
    }
    // 页签序号
    private int pageNum = 1;
    /// <summary>获取或设置 页签序号</summary>
    public int PageNum {
        get { return pageNum; }
        // Values that are unchanged or outside 1..pageMaxNum are ignored, but the page label is
        // rewritten in every case. For example, stepping back from page 1 stays on page 1 and
        // shows "1/6" again.
        set {
            if (value != pageNum && value >= 1 && value <= pageMaxNum) {
                pageNum = value;
                RefreshItems();
            }
            transform.FindChild("Buttons/PageLabel").GetComponent<UILabel>().text =
                pageNum + "/" + pageMaxNum;
        }
    }

    /// <summary>
    /// Static, so it is shared by every instance. It stays at 6 until SetPageType first runs from
    /// Start.
    /// </summary>
    public static int pageMaxNum = 6;

    private List<PackItemControl> listItem;
    /// <summary> 格子列表</summary>
    public List<PackItemControl> ListItem {
        // Cached on first access. Slot order follows GetComponentsInChildren under "Items", and
        // that order decides which control shows which slot index.
        get {
            if (listItem == null) {
                // 所有物品列表
                PackItemControl[] items = transform.FindChild("Items").GetComponentsInChildren<PackItemControl>();
                listItem = new List<PackItemControl>(items);
            }
            return listItem;
        }
    }

    /// <summary>
    /// Each time the panel is shown, it returns to the character view and repaints the current
    /// page.
    /// </summary>
    void OnEnable() {
        OpenType = 1;
        RefreshItems();
    }

    #region UIButton

    // 开启分页1
    private void OnPage1Click() {
        // Re-selecting the active tab does nothing, because the PageType setter ignores unchanged
        // values.
        PageType = PackType.PACK_ITEM;
    }

    // 开启分页2
    private void OnPage2Click() {
        PageType = PackType.PACK_SOUL;
    }

    /// <summary>
    /// 设置背包类型
    /// </summary>
    private void SetPageType() {
        // Item tab: base_value of the base-data entry with base_id 19001, integer-divided by 16 (a
        // value of "96" gives 6 pages). Soul tab: count the packs with item_type_id 15002 and take
        // count / slots + 1. With 16 slots, 20 packs give 2 pages and 32 packs give 3.
        if (pageType == PackType.PACK_ITEM) {
            Base_Data data = Client.GameFileData.BaseData.baseDatas.FirstOrDefault(c => c.base_id == 19001);
            pageMaxNum = int.Parse(data.base_value) / 16;
        } else {
            int pageNum = Client.GameRoleData.RoleData.rolePacks.Where(c => c.item_type_id == 15002).Count();
            pageMaxNum = pageNum / ListItem.Count + 1;
        }
        // When the page is already 1, the setter only refreshes the label, so the repaint below is
        // still needed.
        PageNum = 1;
        RefreshItems();
    }

    /// <summary>
    /// 返回上一页
    /// </summary>
    private void LastPageNum() {
        // Bounds are enforced by the PageNum setter, so these never move past the first or last
        // page.
        PageNum--;
    }

    /// <summary>
    /// 打开下一页
    /// </summary>
    private void NextPageNum() {
        // Past pageMaxNum the setter keeps the current page and only rewrites its label.
        PageNum++;
    }

    /// <summary>
    /// Switches between 1 and 2. Any other stored value switches to 1.
    /// </summary>
    public void OpenWare() {
        // 判断为人物窗口
        if (OpenType == 1) {
            OpenType = 2;
        } else {
            OpenType = 1;
        }
    }

    /// <summary>
    /// 关闭背包
    /// </summary>
    private void Close() {
        // Both panels are hidden together, since the character panel is shown alongside the
        // backpack in view 1.
        SceneControl.BackpackPanel.SetActive(false);
        SceneControl.CharacterPanel.SetActive(false);
    }

    #endregion

    #region 道具信息

    void Start() {
        // Each call binds a public method of this instance by name and argument types, so the
        // names and signatures must match the methods below exactly.
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "UnLockGrid", typeof(int), typeof(int));
        // 使用仓库消息,ok
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "UseWarehouse", typeof(bool));
        // 使用道具,ok
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "UseItem", typeof(bool));
        // 出售道具,ok
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "SellItem", typeof(bool));
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "UseFashion", typeof(int));
        // Runs after registration so the page count and first page are ready before any server
        // reply arrives.
        SetPageType();
    }

    // 扩充消息
    [CommandID(1), MethodType(0)]
    public void UnLockGrid(int unlockType, int unlockNum) {
        // The integer is cast to PackType, and the matching total slot count grows by unlockNum.
        // Only item and soul unlocks repaint, and the repaint uses the tab currently shown. A
        // warehouse unlock just updates its count, and an unknown type shows the failure message.
        switch ((PackType)unlockType) {
            case PackType.PACK_ITEM:
                Client.GameRoleData.RoleData.roleInfoOther.role_pack_item_count_all += unlockNum;
                RefreshItems();
                break;
            case PackType.PACK_SOUL:
                Client.GameRoleData.RoleData.roleInfoOther.role_pack_soul_count_all += unlockNum;
                RefreshItems();
                break;
            case PackType.PACK_WAREHOUSE:
                Client.GameRoleData.RoleData.roleInfoOther.role_warehouse_count_all += unlockNum;
                break;
            default:
                SceneControl.ShowMessage.GetComponent<ShowMessage>().Show(ChineseScript.UnlockFailed);
                break;
        }
    }

    // 使用仓库消息
    [CommandID(3), MethodType(0)]
    public void UseWarehouse(bool isOk) {
        // Only the failure branch acts, by showing the generic failure message.
        if (isOk) {

        } else {
            SceneControl.ShowMessage.GetComponent<ShowMessage>().Show(ChineseScript.DoFailed);
        }
    }

    // 使用道具消息
    [CommandID(2), MethodType(0)]
    public void UseItem(bool isOk) {

    }

    // 出售道具消息
    [MethodType(0), CommandID(5)]
    public void SellItem(bool isOk) {
        // As with UseWarehouse, only a failed sale is reported to the player.
        if (isOk) {

        } else {
            SceneControl.ShowMessage.GetComponent<ShowMessage>().Show(ChineseScript.DoFailed);
        }
    }

    // 使用时装
    // 0 成功
    [CommandID(148), MethodType(0)]
    public void UseFashion(int mFashionId) {
        // Storing the equipped fashion first matters because RefreshItems and the character panel
        // read role_equip_fashion to place the equipped marker and head sprite.
        GameRoleData.RoleData.roleInfo.role_equip_fashion = mFashionId;
        RefreshItems();
        SceneControl.CharacterPanel.GetComponent<CharacterControl>().RefreshItems();
        // 设置头像
        SceneControl.CharacterPanel.GetComponent<CharacterControl>().SetHeadSprites();

        // 判断在家
        if (Application.loadedLevelName != "Home") {
            // The hall avatar exists only in the "Home" scene, so other scenes stop after the
            // panel updates.
            return;
        }
        // 设置大厅人物衣服信息
        int fashionId = -1;
        // -1 means no fashion and is kept as is. Any other value is a role_equip_id, mapped
        // through roleEquipments to its equip_type_id for the animation.
        if (mFashionId != -1) {
            // 时装类型
            fashionId = GameRoleData.RoleData.roleEquipments.FirstOrDefault(c => c.role_equip_id == mFashionId).equip_type_id;
        }

        // The player's own hall entry is found by login_id. The Dictionary indexer throws
        // KeyNotFoundException if that id is absent.
        HallPlayerDictionary hallPlayerDictionary = SceneControl.SceneControlSelf.GetComponent<PKHallControllerNew>().HallPlayersDictionary[Client.GameRoleData.RoleData.roleInfo.login_id];
        hallPlayerDictionary.hallPlayer.nFashion = fashionId;
        // Restarts the "daiji" animation so the avatar shows the new nFashion.
        CommonMethod.SetAnimation((AnimationType)hallPlayerDictionary.hallPlayer.nProfession,
            hallPlayerDictionary.hallPlayer.nSex, hallPlayerDictionary.PlayerPrefab.transform.FindChild("Sprite").GetComponent<UISpriteAnimation>(),
            "daiji", hallPlayerDictionary.hallPlayer.nFashion, true);
        // 刷新头像
        SceneControl.HomeUICamera.transform.FindChild("Anchor/Panel/HomeUI").
            GetComponent<HomeUIController>().SetRoleInfoHead();
    }
    #endregion

    #region 物品排序
    /// <summary>
    /// 整理物品
    /// </summary>
    private void SortItems() {
        // Sorting is done entirely by RefreshSeats, which re-sorts the current tab and repaints.
        RefreshSeats();
    }
    #endregion

    /// <summary>
    /// 格子上物品
    /// </summary>
    private void RefreshItems() {
        // Paints the page in two passes. The first resets every slot to empty or locked, and the
        // second fills the slots that have records in ItemSeats.
        if (ListItem == null) {
            return;
        }
        int pageHasNum = 0;
        // Slots at or past this unlocked count are drawn as locked. Every other tab uses the soul
        // count.
        if (PageType == PackType.PACK_ITEM) {
            pageHasNum = GameRoleData.RoleData.roleInfoOther.role_pack_item_count_all;
        } else {
            pageHasNum = GameRoleData.RoleData.roleInfoOther.role_pack_soul_count_all;
        }
        // 设置背包格子可用道具
        for (int i = 0; i < ListItem.Count; i++) {
            // 清空
            ListItem[i].GetComponent<UICheckbox>().isChecked = false;
            ListItem[i].GetComponent<UICheckbox>().enabled = false;
            // Absolute index of this control. With 16 slots on page 2, control 3 gets 3 + 1 * 16 =
            // 19.
            ListItem[i].itemIndex = i + (pageNum - 1) * ListItem.Count;
            // 如果超出背包
            if (i + (pageNum - 1) * ListItem.Count >= pageHasNum) {
                // Locked and empty slots differ only in the id passed to SetItemSprite: -1 for
                // locked, 0 for empty.
                ListItem[i].ItemData.SetItemSprite(GameDataType.Null, -1);
                ListItem[i].ItemData.ItemNum = 0;
                ListItem[i].transform.FindChild("Movable/Sprite").gameObject.SetActive(false);
            } else {
                ListItem[i].ItemData.SetItemSprite(GameDataType.Null, 0);
                ListItem[i].ItemData.ItemNum = 0;
                ListItem[i].transform.FindChild("Movable/Sprite").gameObject.SetActive(false);
            }
        }
        // -Vector3.one is the sentinel for "no equipped fashion on this page". A slot whose
        // localPosition is exactly (-1,-1,-1) would therefore hide the marker.
        Vector3 fashionDelta = -Vector3.one;
        foreach (var list in ItemSeats) {
            // An entry is shown only if its index falls in [(p - 1) * n, p * n) for the current
            // page, its item_state is 16001 and its item_pos equals the current tab as an int.
            if (list.Value >= (pageNum - 1) * ListItem.Count && list.Value < pageNum * ListItem.Count &&
                list.Key.item_state == 16001 && list.Key.item_pos == (int)PageType) {
                // 设置状态
                ListItem[list.Value - (pageNum - 1) * ListItem.Count].GetComponent<UICheckbox>().enabled = true;
                // Subtracting the page offset gives the control index, so absolute index 19 on
                // page 2 with 16 slots is control 3.
                ListItem[list.Value - (pageNum - 1) * ListItem.Count].ItemData.SetItemSprite((GameDataType)(int)list.Key.item_type_id, list.Key.item_id);
                ListItem[list.Value - (pageNum - 1) * ListItem.Count].ItemData.ItemNum = list.Key.item_num;
                // Entries of type 15001 get no count text and keep Movable/Sprite hidden. If one
                // matches role_equip_fashion, its slot position is kept for the equipped marker.
                if (list.Key.item_type_id == 15001) {
                    ListItem[list.Value - (pageNum - 1) * ListItem.Count].ItemData.itemLabel.text = string.Empty;
                    ListItem[list.Value - (pageNum - 1) * ListItem.Count].transform.FindChild("Movable/Sprite").gameObject.SetActive(false);
                    if (list.Key.item_id == GameRoleData.RoleData.roleInfo.role_equip_fashion) {
                        fashionDelta = ListItem[list.Value - (pageNum - 1) * ListItem.Count].transform.localPosition;
                    }
                } else {
                    ListItem[list.Value - (pageNum - 1) * ListItem.Count].transform.FindChild("Movable/Sprite").gameObject.SetActive(true);
                }
            }
        }
        if (fashionDelta != -Vector3.one)
        {
            transform.FindChild("Items/Euiped").gameObject.SetActive(true);
            // The marker is placed over the recorded slot and shifted -10 on z.
            transform.FindChild("Items/Euiped").localPosition = fashionDelta + new Vector3(0f, 0f, -10f);
        }
        else 
        {
            transform.FindChild("Items/Euiped").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 交换格子上物品
    /// </summary>
    /// <param name="seat1"></param>
    /// <param name="seat2"></param>
    public void ChangeSeats(int seat1, int seat2) {
        // FirstOrDefault returns a pair with a null Key when no record sits on that seat on the
        // current tab. Only the seats that exist are reassigned, so dropping onto an empty seat
        // simply moves the item there.
        KeyValuePair<Role_Pack, int> role1 = ItemSeats.FirstOrDefault(c => c.Value == seat1 && c.Key.item_state == 16001 &&
                                                                  c.Key.item_pos == (int)pageType);
        KeyValuePair<Role_Pack, int> role2 = ItemSeats.FirstOrDefault(c => c.Value == seat2 && c.Key.item_state == 16001 &&
                                                                  c.Key.item_pos == (int)pageType);
        if (role1.Key != null) {
            // Both lookups finish before either assignment, so the first write cannot affect the
            // second match.
            ItemSeats[role1.Key] = seat2;
        }
        if (role2.Key != null) {
            ItemSeats[role2.Key] = seat1;
        }
        RefreshItems();
    }

	#region 刷新格子上信息 RefreshSeat
    /// <summary>
    /// 刷新格子上信息
    /// </summary>
    /// <param name="mRolePack">包裹信息</param>
    public static void RefreshSeat(Role_Pack mRolePack) {
        // For a state-16002 record, the entry matching item id and type is removed whatever its
        // state, the panel is repainted if open, and nothing is added.
        if (mRolePack.item_state == 16002) {
            KeyValuePair<Role_Pack, int> role1 = ItemSeats.FirstOrDefault(c => c.Key.item_id == mRolePack.item_id && c.Key.item_type_id == mRolePack.item_type_id);
            if (role1.Key != null) {
                ItemSeats.Remove(role1.Key);
            }
            if (SceneControl.BackpackPanel != null && SceneControl.BackpackPanel.activeSelf) {
                SceneControl.BackpackPanel.GetComponent<BackpackControl>().RefreshItems();
            }
            return;
        }
        // The match also requires the same state. The dictionary key is the Role_Pack object, so
        // the old key is removed and the new record is added at the same seat, and it is not
        // re-added when item_num is 0 or less.
        KeyValuePair<Role_Pack, int> role2 = ItemSeats.FirstOrDefault(c => c.Key.item_id == mRolePack.item_id && c.Key.item_type_id == mRolePack.item_type_id &&
            c.Key.item_state == mRolePack.item_state);
        if (role2.Key != null) {
            ItemSeats.Remove(role2.Key);
            if (mRolePack.item_num > 0)
                ItemSeats.Add(mRolePack, role2.Value);
        } else if (CommonMethod.GetItemPosition((ItemState)mRolePack.item_state, (ItemType)mRolePack.item_type_id, mRolePack.item_id) >= 0) {
            ItemSeats.Add(mRolePack, CommonMethod.GetItemPosition((ItemState)mRolePack.item_state, (ItemType)mRolePack.item_type_id, mRolePack.item_id));
        }
        // Only records in state 16001 trigger a repaint, and only when the backpack panel exists
        // and is active.
        if (mRolePack.item_state == 16001 && SceneControl.BackpackPanel != null && SceneControl.BackpackPanel.activeSelf)
        {
            SceneControl.BackpackPanel.GetComponent<BackpackControl>().RefreshItems();
        }
    }
	#endregion

    /// <summary>
    /// 重新整理
    /// </summary>
    public void RefreshSeats() {
        // Re-sorts only the seats of the current tab, then repaints.
        CommonMethod.SortData(ItemSeats, PageType);
        RefreshItems();
    }

    #region 判断是否可使用仓库
    /// <summary>
    /// 判断是否可使用仓库
    /// </summary>
    /// <param name="mId"></param>
    /// <param name="mType"></param>
    /// <param name="mNum">-1 表示全部</param>
    /// <param name="mUseType">移动类型 使用仓库为1 使用外盒为2</param>
    public static void UseWarehouseJudge(int mId, int mType, int mNum, int mUseType) {
        // Finds the record of this item in state 16001 (source for use type 1) and in state 16003
        // (source for use type 2). Other mUseType values skip both checks and the local update but
        // still send the request.
        Role_Pack rolePack = Client.GameRoleData.RoleData.rolePacks.FirstOrDefault(c => c.item_id == mId && c.item_type_id == mType && c.item_state == 16001);
        Role_Pack rolePack2 = Client.GameRoleData.RoleData.rolePacks.FirstOrDefault(c => c.item_id == mId && c.item_type_id == mType && c.item_state == 16003);
        if (mUseType == 1) {
            if (rolePack == null) {
                return;
            }
        }
        if (mUseType == 2) {
            if (rolePack2 == null) {
                return;
            }
        }
        // 判断数量
        if (mNum != -1) {
            if (mUseType == 1 && rolePack.item_num < mNum ||
                mUseType == 2 && rolePack2.item_num < mNum) {
                SceneControl.PopUpPanel.GetComponent<PopUpController>().Open(ChineseScript.NotEnoughNumber, true);
                return;
            }
        }
        if (mUseType == 1) {
            // If this check fails, nothing changes locally, but the request below is still sent.
            if (CommonMethod.BackpackAddItemJudge(ItemState.ITEM_STORE, (ItemType)mType, mId, false)) {
                // When the destination record does not exist yet, it is created with count 0 and
                // the source's identifying fields, so the additions below start from zero.
                if (rolePack2 == null) {
                    rolePack2 = new Role_Pack
                    {
                        item_state = 16003,
                        item_num = 0,
                        role_pack_id = rolePack.role_pack_id,
                        item_id = rolePack.item_id,
                        login_id = rolePack.login_id,
                        item_type_id = rolePack.item_type_id,
                        item_is_bind = rolePack.item_is_bind,
                        item_pos = rolePack.item_pos
                    };
                }
                // -1 moves the whole stack, leaving the source at 0. Moving 2 out of 5 leaves 3
                // behind and adds 2 to the destination.
                if (mNum == -1) {
                    rolePack2.item_num += rolePack.item_num;
                    rolePack.item_num = 0;
                } else {
                    rolePack2.item_num += mNum;
                    rolePack.item_num -= mNum;
                }
                // 仓库道具列表，和以前其他的物品列表有重合，这里更新了仓库的道具数目，也必须更新背包那边的道具数目和格子信息
                // 不能通过Refresh更新格子的原因是不知道服务器端是否删除了空物品（此处指数目为0），为了省去判断和删除，这里按照服务器的逻辑进行更新
                Client.GameRoleData.RoleData.ServerSendRolePack(rolePack);
                Client.GameRoleData.RoleData.ServerSendRolePack(rolePack2);
            }
        } else if (mUseType == 2) {
            // Mirror of the branch above, checking whether the backpack can take the item and
            // moving counts from the state-16003 record into the state-16001 one.
            if (CommonMethod.BackpackAddItemJudge(ItemState.ITEM_PACK, (ItemType)mType, mId, false)) {
                if (rolePack == null) {
                    rolePack = new Role_Pack
                    {
                        item_state = 16001,
                        item_num = 0,
                        role_pack_id = rolePack2.role_pack_id,
                        item_id = rolePack2.item_id,
                        login_id = rolePack2.login_id,
                        item_type_id = rolePack2.item_type_id,
                        item_is_bind = rolePack2.item_is_bind,
                        item_pos = rolePack2.item_pos
                    };
                }
                if (mNum == -1) {
                    rolePack.item_num += rolePack2.item_num;
                    rolePack2.item_num = 0;
                } else {
                    rolePack.item_num += mNum;
                    rolePack2.item_num -= mNum;
                }

                Client.GameRoleData.RoleData.ServerSendRolePack(rolePack);
                Client.GameRoleData.RoleData.ServerSendRolePack(rolePack2);
            }
        }
        // mType is narrowed to short for the request. The call runs after every path that passed
        // the existence and quantity checks.
        Env.TheU3DClient.BeginInvokeServiceService(3,
            new object[] {
                mId,
                (short)mType,
                mNum,
                mUseType
            });
    }
    #endregion
}
