/*
 * Shows the selected mail's details and buttons: Show moves the selection between EmailObject
 * rows, fills the text and calls RefreshPanel, which chooses buttons from email_type and the
 * reward state and lays out reward entries through ShowItems. The button handlers check for a
 * selection and delegate to the selected EmailObject.
 */
using UnityEngine;
using Client;
public class EmailInfoController : MonoBehaviour
{
    public EmailObject emailObject;
    public GameObject RewardPrefab;
    public UILabel label;
    public GameObject BtnReply;
    public GameObject BtnGetReward;
    public GameObject BtnDelete;
    public GameObject ItemList;
    
    public GameObject BtnLeft;
    public GameObject BtnRight;

    //显示邮件简略信息
    public void Show(EmailObject data)
    {
        // The previous row is deselected before the field is replaced, so only one row shows its
        // selected state; selecting the new row also marks it read.
        if(emailObject!=null)
            emailObject.SetSelected(false);
        emailObject = data;
        if (emailObject == null)
        {
            label.text = "无";
        }
        else
        {
            label.text = "邮件主题:" + emailObject.emailData.email_theme
                + "\n\n发送时间:" + emailObject.emailData.send_time.ToString("yyyy-MM-dd HH:mm:ss")
                + "\n\n邮件内容:\n" + emailObject.emailData.email_content;
            emailObject.SetSelected(true);
        }
        RefreshPanel();
    }
    #region 控制邮件中的按钮情况
    /// <summary>
    /// Null hides everything; type 0 offers claiming or deletion; type 1 offers reply and delete;
    /// any other email_type leaves the buttons as they were.
    /// </summary>
    private void RefreshPanel()
    {
        if (emailObject == null)
        {
            BtnReply.SetActive(false);
            BtnGetReward.SetActive(false);
            BtnDelete.SetActive(false);
            ItemList.SetActive(false);
            BtnLeft.SetActive(false);
            BtnRight.SetActive(false);
        }
        else if (emailObject.emailData.email_type == 0)
        {
            BtnReply.SetActive(false);
            // While rewards remain unclaimed, the claim button and item list replace Delete, and
            // the arrows appear only with more than 4 rewards.
            if (emailObject.RewardList == null || emailObject.RewardList.Count == 0||emailObject.emailData.email_is_get_reward==1)
            {
                
                BtnDelete.SetActive(true);
                BtnGetReward.SetActive(false);
                
                ItemList.SetActive(false);
                BtnLeft.SetActive(false);
                BtnRight.SetActive(false);
            }
            else
            {
                BtnDelete.SetActive(false);
                BtnGetReward.SetActive(true);
                
                ItemList.SetActive(true);
                BtnLeft.SetActive(emailObject.RewardList.Count > 4 ? true : false);
                BtnRight.SetActive(emailObject.RewardList.Count > 4 ? true : false);
                ShowItems();
            }

        }
        else if (emailObject.emailData.email_type == 1)
        {
            BtnReply.SetActive(true);
            BtnGetReward.SetActive(false);
            BtnDelete.SetActive(true);
            ItemList.SetActive(false);
            BtnLeft.SetActive(false);
            BtnRight.SetActive(false);
        }
    }
    private void ShowItems()
    {
        // Reuses children named Item00, Item01 and so on, creates new ones from RewardPrefab past
        // the existing count, and hides leftovers: with 6 children and 3 rewards, Item00 to Item02
        // are filled and Item03 to Item05 are hidden. Children must follow this naming for
        // FindChild to find them.
        int total = ItemList.transform.childCount;
        int n = 0;
        for (int i = 0; i < emailObject.RewardList.Count; i++)
        {
            if (i < total)
            {
                ItemList.transform.FindChild("Item" + i.ToString("00")).gameObject.SetActive(true);
                ItemList.transform.FindChild("Item" + i.ToString("00")).GetComponent<EmailRewardObject>().UpdateInfo(emailObject.RewardList[i]);
            }
            else
            {
                GameObject go = (GameObject)Instantiate(RewardPrefab);
                // Setting the parent keeps the world transform, so local position and scale are
                // reset to place the new entry inside the table.
                go.transform.parent = ItemList.transform;
                go.name = "Item" + i.ToString("00");
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;
                go.GetComponent<EmailRewardObject>().UpdateInfo(emailObject.RewardList[i]);
            }
            n++;
        }
        if (n < total)
        {
            for (int i = n; i < total; i++)
            {
                ItemList.transform.FindChild("Item" + i.ToString("00")).gameObject.SetActive(false);
            }
        }
        // Reposition runs after the show and hide pass so the layout reflects the final set of
        // entries.
        ItemList.GetComponent<UITable>().Reposition();//对齐物品
        ItemList.transform.localPosition = new Vector3(-268, -146, -5);
        ItemList.GetComponent<UIDraggablePanel>().repositionClipping = true;//防止没有滑动条
    }
    #endregion

    #region 领取奖励并删除
    private void OnClickGetReward()
    {
        if (emailObject == null)
            return;
        emailObject.GetReward();
    }
    private void OnClickDelete()
    {
        if (emailObject == null)
            return;
        // Deletion is immediate when nothing is left to claim; otherwise a confirmation popup runs
        // Delete only when confirmed.
        if (emailObject.RewardList == null || emailObject.RewardList.Count == 0 || emailObject.emailData.email_is_get_reward==1)
        {            
            emailObject.Delete();
        }
        else
        {
            SceneControl.PopUpPanel.GetComponent<PopUpController>().Open("有物品未领取,是否确定删除?", emailObject.Delete, true);
        }
    }
    #endregion

    #region 回复邮件
    private void OnClickReply()
    {
        if (emailObject == null)
            return;
        emailObject.Replay();

    }
    #endregion
}
