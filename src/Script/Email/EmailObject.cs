/*
 * Shows one mail row and holds its EMail record: UpdateInfo fills the row, selecting it marks the
 * mail read and reports that to the server, and Delete, GetReward and Replay send requests or open
 * the writer. Reward items are deserialized on first use from email_reward and cached until the
 * next UpdateInfo, and EmailInfoController drives selection through SetSelected.
 */
using UnityEngine;
using System.Collections.Generic;
using GameServer.Model;
using GameServer.Operation;
using Client;
using GameServer.ShareModel;
using GameLib.BetterSerialize;
public class EmailObject : MonoBehaviour
{
    public UILabel Theme;
    public UILabel Theme1;
    public EMail emailData;
    public GameObject Normal;
    public GameObject Selected;
    public UISprite background;

    private List<ItemValue> rewardList;
    public List<ItemValue> RewardList
    {
        get
        {
            // Deserialized once from offset 0 of email_reward and then cached; UpdateInfo clears
            // the cache so a newly assigned record never shows the previous mail's rewards.
            if (rewardList == null)
            {
                int _endIndex;
                rewardList = Serialization.DeserializeFrom<List<ItemValue>>(emailData.email_reward, 0, out _endIndex);
            }
            return rewardList;
        }
    }
    //初始化
    public void UpdateInfo(EMail data)
    {
        rewardList = null;
        emailData = data;
        if (emailData == null)
        {
            gameObject.SetActive(false);
            return;
        }
        emailData = data;
        
        gameObject.SetActive(true);
        // Starts from the "read" sprite and switches to "normal" only for a read mail with nothing
        // left to claim; an unread mail, or a read one with unclaimed rewards, keeps "read".
        background.spriteName = "read";
        
        if( data.email_is_read == 1)
        {
            if(RewardList == null || RewardList.Count == 0||data.email_is_get_reward==1)
            {
                background.spriteName = "normal";
            }
        }        
        
        Theme.text =EmailTheme( emailData.email_theme);
        Theme1.text = Theme.text;

    }
    public void Delete()
    {
        long[] ids = new long[]{emailData.id};
        Env.TheU3DClient.BeginInvokeServiceService(92, ids);
    }    
    #region 领取 回复
    
    public void GetReward()
    {
        if (RewardList != null && RewardList.Count > 0 && emailData.email_is_get_reward == 0)
        {
            Env.TheU3DClient.BeginInvokeServiceService(91, emailData.id);
        }
    }
    public void Replay()
    {
        if (emailData == null || emailData.email_type == 0)
            return;
        EmailController.mInstance.WriteEmail.Open(emailData.email_sender);
    }

    #endregion

    #region 点击选中
    public void OnClick()
    {
        EmailController.mInstance.emailInfo.Show(this);
    }
    public void SetSelected(bool mSelect)
    {
        Selected.SetActive(mSelect);
        Normal.SetActive(!mSelect);
        if (mSelect)
        {
            // Only the first selection of an unread mail flips the flag, redraws the row through
            // UpdateInfo and reports it with service 90.
            if (emailData.email_is_read == 0)
            {
                emailData.email_is_read = 1;
                UpdateInfo(emailData);
                Env.TheU3DClient.BeginInvokeServiceService(90, emailData.id);
            }
        }
    }
#endregion

    private string EmailTheme(string theme)
    {
        // Caps the shown theme at 8 characters: a 10-character theme becomes its first 8 plus
        // "...", and an 8-character one is returned unchanged.
        if (theme.Length > 8)
        {
            return theme.Substring(0, 8) + "...";
        }
        else
        {
            return theme;
        }
    }
}
