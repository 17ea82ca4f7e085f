/*
 * Shows one gift card and lets the player claim it. Setting GiftData picks the entries to show,
 * then sets the icon, the level or VIP label, the claim button and the reward slots. For level
 * (type 2) and VIP (type 4) gifts, showData is narrowed to a single group: the unclaimed group
 * with the lowest reward_condition or, if every group is claimed, the group with the highest.
 * UpdateInfo also computes showData, canGetStr and isGet, and GetReward reads them, so GetReward
 * depends on UpdateInfo having run first.
 */
using Client;
using GameLib.GameService;
using GameServer.Model;
using ItemValue = GameServer.ShareModel.ItemValue;
using static Client.GameRoleData;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GiftObject : MonoBehaviour
{
    private List<Base_Gift> giftData;
    /// <summary>
    /// Assigning this re-runs UpdateInfo, and a null list hides the whole card.
    /// </summary>
    public List<Base_Gift> GiftData
    {
        get { return giftData; }
        set
        {
            giftData = value;
            UpdateInfo();
        }
    }

    public UISprite GiftIcon;
    public UISprite Texture;
    public UILabel GiftIntrodece;

    public UILabel Level;
    public UILabel Vip;

    public Transform ItemList;
    public UIImageButton BtnGetReward;

    /// <summary>
    /// True when RoleData.roleGifts already holds a record with the same group and type as the
    /// first shown entry.
    /// </summary>
    private bool isGet = false;

    /// <summary>
    /// An empty value means the claim is allowed, and any other value is the message GetReward
    /// shows instead of sending the request.
    /// </summary>
    private string canGetStr = string.Empty;

    private List<Base_Gift> showData;
    private void UpdateInfo()
    {
        if (this.GiftData == null)
        {
            gameObject.SetActive(false);
            return;
        }
        showData = this.GiftData;
        // Only the first entry's type_id is checked, so the list is expected to hold a single gift
        // type.
        if (GiftData[0].type_id == 2 || GiftData[0].type_id == 4)//等级礼包或者VIP礼包
        {
            showData = new List<Base_Gift>();
            foreach (var item in GiftData)
            {
                // An entry is kept only when no roleGifts record matches both its group_id and its
                // type_id, that is, it has not been claimed.
                if (RoleData.roleGifts.Where(c => c.gift_group_id == item.group_id && c.gift_type_id == item.type_id).FirstOrDefault() == null)
                {
                    showData.Add(item);
                }
            }

            if (showData.Count == 0)
            {
                // Example: groups A (condition 10) and B (condition 20) are both claimed, so group
                // B is shown. isGet then becomes true and the button stays disabled.
                int id = 0; id = GiftData.OrderByDescending(c => c.reward_condition).FirstOrDefault().group_id;
                showData = GiftData.Where(c => c.group_id == id).ToList();
            }
            else
            {
                // Example: A (10) is claimed and B (20) and C (30) are not, so B is shown as the
                // next tier.
                int id = 0; id = showData.OrderBy(c => c.reward_condition).FirstOrDefault().group_id;
                showData = showData.Where(c => c.group_id == id).ToList();
            }
        }
        // Only types 1 to 4 are handled. For any other type the labels, icon and canGetStr keep
        // whatever the previous call set.
        switch (showData[0].type_id)
        {
            case 1:
                GiftIcon.spriteName = "_0009_T-5";
                Level.text = string.Empty;
                Vip.text = string.Empty;
                // Type 1 only requires a recharge total above zero.
                canGetStr = RoleData.roleInfoOther.role_goldingot_recharge > 0 ? string.Empty : "没有充值记录";
                break;
            case 2:
                GiftIcon.spriteName = "_0007_T-5";
                Level.text = showData[0].reward_condition.ToString();
                Vip.text = string.Empty;
                canGetStr = RoleData.roleInfo.role_level >= showData[0].reward_condition ? string.Empty : "等级不足";
                break;
            case 3:
                GiftIcon.spriteName = "_0005_T-6";
                Level.text = string.Empty;
                Vip.text = string.Empty;
                canGetStr = string.Empty;
                break;
            case 4:
                GiftIcon.spriteName = "_0003_T-7";
                Level.text = string.Empty;
                Vip.text = showData[0].reward_condition.ToString();
                canGetStr = RoleData.roleInfo.role_vip >= showData[0].reward_condition ? string.Empty : "VIP等级不足";
                break;
        }
        // A reward_condition of -2 hides the claim button entirely.
        this.BtnGetReward.gameObject.SetActive(showData[0].reward_condition == -2 ? false : true);
        isGet = RoleData.roleGifts.Where(c => c.gift_group_id == showData[0].group_id && c.gift_type_id == showData[0].type_id).FirstOrDefault() == null ? false : true;
        BtnGetReward.isEnabled = !isGet;
        if (BtnGetReward.gameObject.activeSelf)
        {
            // The button caption is only rewritten while the button is visible.
            BtnGetReward.GetComponentInChildren<UILabel>().text = isGet ? "已领取" : "领取奖励";
        }
        GiftIntrodece.text = showData[0].introduction;

        GiftIcon.MakePixelPerfect();
        // The background sprite name is the icon name with "-1" appended, so an icon named "X"
        // gives "X-1".
        Texture.spriteName = GiftIcon.spriteName + "-1";

        // Slots are found by name as Item00, Item01 and so on. Entries beyond the slot count are
        // not shown, and leftover slots are cleared by passing null.
        for (int i = 0; i < ItemList.childCount; i++)
        {
            if (i < showData.Count)
            {
                ItemValue iv = new ItemValue()
                {
                    nItemID = showData[i].reward_item_id,
                    nType = showData[i].reward_type,
                    nValue = showData[i].reward_value,
                };
                ItemList.FindChild("Item" + i.ToString("00")).GetComponent<EmailRewardObject>().UpdateInfo(iv);
            }
            else
            {
                ItemList.FindChild("Item" + i.ToString("00")).GetComponent<EmailRewardObject>().UpdateInfo(null);
            }
        }
    }

    private void GetReward()
    {
        // The checks run in order: condition message first, then the already-claimed check, then
        // the request. Only the recharge and VIP messages also open the recharge panel, and the
        // level message does not.
        if (!canGetStr.Equals(string.Empty))
        {
            SceneControl.ShowMessage.GetComponent<ShowMessage>().Show(canGetStr);
            if (canGetStr == "没有充值记录" || canGetStr == "VIP等级不足")
            {
                SceneControl.ChongZhi.SetActive(true);
            }
            return;
        }
        if (isGet)
        {
            SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("已领取过该礼包");
            return;
        }
        // Sends the type and group of the first shown entry, and the reply is not handled in this
        // class.
        Env.TheU3DClient.BeginInvokeServiceService((int)GPCommand.Role_Gift, showData[0].type_id, showData[0].group_id);
    }
}
