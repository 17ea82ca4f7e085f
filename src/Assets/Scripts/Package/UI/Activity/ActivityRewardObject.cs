/*
 * Shows one reward row of an activity. Assigning ActivityReward refreshes the row, and null hides
 * it. UpdateInfo sets the icon and description, fills the fixed item slots from first_reward and
 * reads the role's record for this reward. From that record it works out canGet and styles the
 * claim button. OnClickGetReward uses that stored state and asks the server to grant the reward
 * only when it can be collected.
 */
using System.Linq;
using GameServer.Model;
using UnityEngine;

/// <summary>
/// 活动奖励物件
/// </summary>
public class ActivityRewardObject : MonoBehaviour
{
    /// <summary>
    /// 活动奖励
    /// </summary>
    private Activity_Reward mActivityReward;

    /// <summary>
    /// 描述
    /// </summary>
    public UILabel Introdece;

    /// <summary>
    /// 图标
    /// </summary>
    public UISprite Icon;

    /// <summary>
    /// 奖励列表
    /// </summary>
    public Transform ItemList;

    /// <summary>
    /// 领取奖励按钮
    /// </summary>
    public GameObject BtnGetReward;

    /// <summary>
    /// canGet is written by UpdateInfo and read by OnClickGetReward, so a click acts on the state
    /// from the last refresh.
    /// </summary>
    private RewardState canGet;

    /// <summary>
    /// 活动奖励数据
    /// </summary>
    public Activity_Reward ActivityReward
    {
        get
        {
            return mActivityReward;
        }
        set
        {
            mActivityReward = value;
            UpdateInfo();
        }
    }

    /// <summary>
    /// 更新信息
    /// </summary>
    private void UpdateInfo()
    {
        if (ActivityReward == null)
        {
            gameObject.SetActive(false);
            return;
        }
        gameObject.SetActive(true);
        Icon.spriteName = ActivityReward.sprite;

        if (string.IsNullOrEmpty(ActivityReward.intruduction))
        {
            Introdece.text = string.Empty;
        }
        else
        {
            Introdece.text = ActivityReward.intruduction;
        }
        // first_reward holds entries split by ';', each holding id, type and value split by ','.
        // For example, "1001,2,5;1002,1,10" fills Item00 and Item01. Slots past the entry count
        // get null, and entries past the slot count are not shown.
        string[] temp = ActivityReward.first_reward.Split(new char[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < ItemList.childCount; i++)
        {
            if (i < temp.Length)
            {
                string[] value = temp[i].Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
                GameServer.ShareModel.ItemValue itemvalue = new GameServer.ShareModel.ItemValue()
                {
                    nItemID = int.Parse(value[0]),
                    nType = int.Parse(value[1]),
                    nValue = int.Parse(value[2])
                };
                ItemList.Find("Item" + i.ToString("00")).GetComponent<EmailRewardObject>().UpdateInfo(itemvalue);
            }
            else
            {
                ItemList.Find("Item" + i.ToString("00")).GetComponent<EmailRewardObject>().UpdateInfo(null);
            }
        }

        //如果不能提交活动，则不显示领取按钮
        BtnGetReward.SetActive(ActivityReward.is_submit == 1);

        //领取奖励按钮上的文本控制
        var roleActivity = Client.GameRoleData.RoleData.roleActivity.FirstOrDefault(c => c.activity_reward_id == ActivityReward.activity_reward_id);
        // The state starts as disableGet when the role has no record. Collected takes precedence
        // over finished, so a record with both flags set to 1 counts as isGet.
        canGet = RewardState.disableGet;
        if (roleActivity != null)
        {
            if (roleActivity.is_get_reward == 1)
            {
                canGet = RewardState.isGet;
            }
            else if (roleActivity.is_over == 1)
            {
                canGet = RewardState.canGet;
            }
        }
        // The button is only visible when is_submit is 1, so it is styled only then. disableGet
        // and isGet both use a black sprite. canGet uses a white sprite with gold text and a brown
        // outline.
        if (ActivityReward.is_submit == 1)
        {
            if (canGet == RewardState.disableGet)
            {
                BtnGetReward.GetComponentInChildren<UISprite>().color = Color.black;
                BtnGetReward.GetComponentInChildren<UILabel>().text = "领取奖励";
                BtnGetReward.GetComponentInChildren<UILabel>().color = Color.white;
                BtnGetReward.GetComponentInChildren<UILabel>().effectColor = Color.black;
            }
            else if (canGet == RewardState.isGet)
            {
                BtnGetReward.GetComponentInChildren<UISprite>().color = Color.black;
                BtnGetReward.GetComponentInChildren<UILabel>().text = "已领取";
                BtnGetReward.GetComponentInChildren<UILabel>().color = Color.white;
                BtnGetReward.GetComponentInChildren<UILabel>().effectColor = Color.black;
                // A reward that has been collected hides its whole row, so it drops out of the
                // visible list until the row is assigned again.
                gameObject.SetActive(false);
            }
            else if (canGet == RewardState.canGet)
            {
                BtnGetReward.GetComponentInChildren<UISprite>().color = Color.white;
                BtnGetReward.GetComponentInChildren<UILabel>().text = "领取奖励";
                BtnGetReward.GetComponentInChildren<UILabel>().color = new Color(249f / 255, 225f / 255, 150f / 255);
                BtnGetReward.GetComponentInChildren<UILabel>().effectColor = new Color(82f / 255, 51f / 255, 36f / 255);
            }
        }
    }

    private void OnClickGetReward()
    {
        // The record is looked up again with the same match as in UpdateInfo, and its id is sent
        // with service 141.
        if (canGet == RewardState.canGet)
        {
            var ra = Client.GameRoleData.RoleData.roleActivity.FirstOrDefault(c => c.activity_reward_id == ActivityReward.activity_reward_id);
            Client.Env.TheU3DClient.BeginInvokeServiceService(141, ra.id);
        }
    }
}
