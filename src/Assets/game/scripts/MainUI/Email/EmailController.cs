/*
 * Shows the player's mail as pages of eight, filtered to system or personal mail and sorted newest
 * first. OnEnable resets to page 1 of system mail. Tab clicks, page buttons and the server's
 * delete callback all redraw through UpdateEmailList. UpdateEmailList reads
 * Client.GameRoleData.RoleData.roleMails and fills the reused EmailObjects slots. Start registers
 * the reward and delete receive handlers by method name, and the static NewEmail property scans
 * the same mail list for anything still needing attention.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameServer.ShareModel;
using System;
using System.Linq;

public class EmailController : MonoBehaviour {

    /// <summary>
    /// Set in OnEnable and cleared in OnDisable, so it is non-null only while the panel is active.
    /// </summary>
    public static EmailController mInstance;
    public EmailInfoController emailInfo;

    public GameObject EmailPrefab;
    /// <summary>
    /// Reused display slots indexed by i % perNum, so the list needs at least perNum entries.
    /// </summary>
    public List<EmailObject> EmailObjects;
    public WriteEmailController WriteEmail;
    public GameObject BtnCheckSystem;
    public GameObject BtnCheckPrivate;
    public Transform EmailListParent;
    public UILabel labelPage;
    public UIImageButton LeftPage;
    public UIImageButton RightPage;

    EmailType currType;
    int perNum = 8;
    int currPage;
    int totalPage;


    public static bool NewEmail
    {
        get {

            bool temp = false;


            if (Client.GameRoleData.RoleData.roleMails != null)
            {

                foreach (var item in Client.GameRoleData.RoleData.roleMails)
                {
                    int pos;
                    var reward = GameLib.BetterSerialize.Serialization.DeserializeFrom<System.Collections.Generic.List<GameServer.ShareModel.ItemValue>>(item.email_reward, 0, out pos);

                    // Since && binds tighter than ||, a mail counts if it is unread, or if its
                    // reward is unclaimed and the deserialized reward list is non-empty; the scan
                    // stops at the first match.
                    if (item.email_is_read==0||item.email_is_get_reward==0&&reward.Count>0)
                    {
                        temp = true;
                        break;
                    }
                }
            }

            return temp;
            
        }
    }




	// Use this for initialization
	void Start () {

        // Handlers are bound by name string, so renaming DeleteEMaill or GetEMaillReward requires
        // updating these strings.
        Client.Env.TheU3DClient.RegisterInvokeInstance(null, this, "DeleteEMaill", new Type[] { typeof(List<long>) });
        Client.Env.TheU3DClient.RegisterInvokeInstance(null, this, "GetEMaillReward", new Type[] { typeof(bool) });
	}



    #region 接口方法

    /// <summary>
    /// 获得奖励
    /// </summary>
    /// <param name="value"></param>
    [GameLib.GameService.CommandID(91)]
    [GameLib.GameService.MethodType(GameLib.GameService.MethodTypeEnum.Receive)]
    public void GetEMaillReward(bool value)
    {
        // A false result shows no message at all.
        if (value)
        {
            SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("领取成功");
        }
    }


    /// <summary>
    /// 删除邮件
    /// </summary>
    /// <param name="data"></param>
    [GameLib.GameService.CommandID(92)]
    [GameLib.GameService.MethodType(GameLib.GameService.MethodTypeEnum.Receive)]
    public void DeleteEMaill(List<long> data)
    {

        if (data == null)
        {
            return;
        }

        // Drops every local mail whose id the server listed, then redraws the current page.
        Client.GameRoleData.RoleData.roleMails
            .RemoveAll(c =>data .Contains(c.id));

        UpdateEmailList(Client.GameRoleData.RoleData.roleMails);

    }

    #endregion



    void OnEnable()
    {
        mInstance = this;
        this.currPage = 1;
        ChangeType(EmailType.SysEmail);
    }

    void OnDisable()
    {
        mInstance = null;
        // A zero duration hides both tab highlights instantly.
        TweenAlpha.Begin(BtnCheckSystem, 0, 0);
        TweenAlpha.Begin(BtnCheckPrivate, 0, 0);
    }

    public void UpdateEmailList(List<GameServer.Model.EMail> data,bool SelectFirst=true,int nPage=-1)
    {

        if (data == null)
        {
            return;
        }

        // Zero or negative means stay on the current page.
        if (nPage<=0)
        {
            nPage=this.currPage;
        }

        int childcount = EmailListParent.childCount;

        List<GameServer.Model.EMail> Objects = data.FindAll(c => c.email_type == (int)currType);

        Objects = Objects.OrderByDescending(c => c.send_time).ToList();

       // Ceiling division, e.g. 17 mails gives 16/8+1 = 3 pages; with 0 mails, -1/8 truncates to
       // 0, so there is still 1 page.
       totalPage= (Objects.Count-1)/this.perNum+1;

       // Clamps out-of-range requests, so pressing Right on page 3 of 3 asks for 4 and stays on 3.
       if (nPage < 1)
       {
           nPage = 1;
       }
       else if (nPage > totalPage)
       {
          nPage= totalPage;
       }

       // Page 2 covers indices 8 to 15; slots past the end of the list are cleared with null.
       int index = (nPage-1)*perNum;

       int indexMax = nPage*perNum-1;

       for (int i = index; i <= indexMax; i++)
       {
           if (i<Objects.Count)
           {
               EmailObjects[i % perNum].UpdateInfo(Objects[i]);
           }
           else
           {
               EmailObjects[i % perNum].UpdateInfo(null);
           }
          
       }


        this.currPage = nPage;
        labelPage.text = currPage.ToString() + "/" + totalPage;

        if (Objects.Count>0)
        {


            if (SelectFirst)
            {
                // Depends on the first slot being named Email00, the naming used by
                // CreateEmailObject.
                EmailListParent.FindChild("Email00").GetComponent<EmailObject>().OnClick();
            }
            else
            {
                // Refreshes the detail view for the already selected object without changing the
                // selection.
                emailInfo.Show(emailInfo.emailObject);
            }
           
        }
        else
        {
            emailInfo.Show(null);
        }

        // Both buttons are enabled first, then disabled at the ends, so a single page disables
        // both.
        LeftPage.isEnabled = true;
        RightPage.isEnabled = true;
        if (currPage==1)
        {
            LeftPage.isEnabled = false;
        }

        if (currPage==totalPage)
        {
            RightPage.isEnabled = false;
        }

        
    }

    void CreateEmailObject(GameServer.Model.EMail data,int index)
    {
        GameObject go = (GameObject)Instantiate(EmailPrefab);
        go.transform.parent = EmailListParent;
        // The index is padded to two digits, e.g. 3 becomes Email03.
        go.name = "Email" + index.ToString("00");
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;

        go.GetComponent<EmailObject>().UpdateInfo(data);
    }


    


    void OnClickCheckBox(GameObject go)
    {
        // Clicking the tab that is already active does nothing.
        if (go.name == "CheckSystem"&&currType!=EmailType.SysEmail)
        {
            ChangeType(EmailType.SysEmail);
        }
        else if (go.name == "CheckPrivate" && currType != EmailType.PersonalEmail)
        {
            ChangeType(EmailType.PersonalEmail);
        }
    }


    void ChangeType(EmailType mType)
    {
        currType = mType;

        TweenAlpha.Begin(BtnCheckSystem, 0.3f, currType == EmailType.SysEmail?1:0);

        TweenAlpha.Begin(BtnCheckPrivate, 0.3f, currType==EmailType.PersonalEmail?1:0);

        // Every type change starts again at page 1.
        UpdateEmailList(Client.GameRoleData.RoleData.roleMails,true,1);
    }


    void OnClickClose()
    {
        this.gameObject.SetActive(false);
    }

    void OnClickWrite()
    {
        WriteEmail.Open(string.Empty);
    }

    IEnumerator RefreshDraggablePanel()
    {
        // Waits until the end of the current frame before resetting the draggable panel's
        // position.
        yield return new WaitForEndOfFrame();
        EmailListParent.GetComponent<UIDraggablePanel>().ResetPosition();
    }

    void OnClickPage(GameObject go)
    {
        if (go.name == "Left")
        {
            // UpdateEmailList clamps the page, so Left on page 1 stays on page 1.
            UpdateEmailList(Client.GameRoleData.RoleData.roleMails, true, this.currPage - 1);
        }
        else if (go.name == "Right")
        {
            UpdateEmailList(Client.GameRoleData.RoleData.roleMails, true, this.currPage + 1);
        }
    }
}
