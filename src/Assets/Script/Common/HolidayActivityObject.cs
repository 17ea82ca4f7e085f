/*
 * Shows one holiday reward slot. Assigning BaseData looks up the role's record whose holiday_id
 * equals the reward's id, then redraws. A redraw hides the slot when there is no reward, fills the
 * item icon through EmailRewardObject and styles the claim button from State. A click sends the
 * reward id to the server, and HolidayActivityController's reply handler updates the records and
 * reassigns BaseData.
 */
using System.Linq;
using UnityEngine;
using GameLib.GameService;
using Client;
using GameServer.Model;
using GameServer.ShareModel;
using Client.Event;
using Client.Event_Code;


public class HolidayActivityObject : MonoBehaviour
{
    #region 变量

    /// <summary>
    ///基础数据
    /// </summary>
    private Base_Holiday_Reward baseData;
    /// <summary>
    ///玩家数据
    /// </summary>
    private Role_Holiday_Record RoleData;

    public GameObject BtnGet;
    public UILabel Num;
    public UILabel GoldIngot;

    /// <summary>
    /// Button state: -1 means no record yet, 0 means claimable, 1 means claimed. It is not reset on
    /// redraw, so a type 1 record whose reward_state is neither 0 nor 1 keeps the previous value.
    /// </summary>
    private int State;
    #endregion
    #region 属性

    public Base_Holiday_Reward BaseData
    {
        get { return this.baseData; }
        set
        {
            this.baseData = value;
            if (baseData == null)
            {
                RoleData = null;
            }
            else
            {
                // Matches on holiday_id against the reward id, not on the record's own id.
                RoleData = Client.GameRoleData.RoleData.roleHolidayRecord.FirstOrDefault(c => c.holiday_id == baseData.id);
            }
            UpdateInfo();
        }
    }
    #endregion

    #region 刷新显示
    private void UpdateInfo()
    {
        // A null reward hides the slot, which is how UpdateItems hides spare children.
        if (BaseData == null)
        {
            gameObject.SetActive(false);
            return;
        }
        gameObject.SetActive(true);

        ItemValue itemvalue = new ItemValue();
        itemvalue.nType = BaseData.item_type;
        itemvalue.nItemID = BaseData.item_id;
        itemvalue.nValue = BaseData.item_count;
        transform.GetComponent<EmailRewardObject>().UpdateInfo(itemvalue);
        Num.text = BaseData.item_count.ToString();

        // Type 1 rows show their activity_condition after the prefix text.
        if(BaseData.activity_type==1)
        {
            GoldIngot.text = "充值" + BaseData.activity_condition;
        }

        if (BaseData.activity_type == 0)
        {
            // For type 0, a missing record counts as claimable (0), while for type 1 a missing
            // record gives -1.
            if (RoleData != null && RoleData.reward_state == 1)
            {
                State = 1;
            }
            else { State = 0; }
        }

        if (BaseData.activity_type == 1)
        {
            if (RoleData == null)
            {
                State = -1;
            }
            else if (RoleData.reward_state == 0)
            {
                State = 0;
            }
            else if (RoleData.reward_state == 1)
            {
                State = 1;
            }
        }

        // States -1 and 1 both darken the sprite and differ only in label text. State 0 uses a
        // light sprite with gold-toned text.
        switch (State)
        {
            case -1:
                BtnGet.GetComponentInChildren<UISprite>().color = Color.black;
                BtnGet.GetComponentInChildren<UILabel>().text = "领取奖励";
                BtnGet.GetComponentInChildren<UILabel>().color = Color.white;
                BtnGet.GetComponentInChildren<UILabel>().effectColor = Color.black;
                break;
            case 0:
                BtnGet.GetComponentInChildren<UISprite>().color = Color.white;
                BtnGet.GetComponentInChildren<UILabel>().text = "领取奖励";
                // Hex channel bytes are divided by 255f, so 0xf3 gives about 0.953.
                BtnGet.GetComponentInChildren<UILabel>().color = new Color(0xf3 / 255f, 0xd9 / 255f, 0x90 / 255f);
                BtnGet.GetComponentInChildren<UILabel>().effectColor = new Color(0x9b / 255f, 0x60 / 255f, 0x0f / 255f);
                break;
            case 1:
                BtnGet.GetComponentInChildren<UISprite>().color = Color.black;
                BtnGet.GetComponentInChildren<UILabel>().text = "已领取";
                BtnGet.GetComponentInChildren<UILabel>().color = Color.white;
                BtnGet.GetComponentInChildren<UILabel>().effectColor = Color.black;
                break;
        }
    }
    #endregion
    #region 点击
    /// <summary>
    /// 点击领取
    /// </summary>
    private void OnClickGet()
    {
        // No state check happens here, so the request is sent in every state.
        Client.Env.TheU3DClient.BeginInvokeServiceService((ushort)(GameCommand.GetHolidayReward), BaseData.id);
    }


    #endregion
}
