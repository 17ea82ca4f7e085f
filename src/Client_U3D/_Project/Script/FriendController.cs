/*
 * Drives the friend panel, which shows one page of either the IsFriend list or the BeFriend list
 * in the same numbered rows under FriendList. Enabling the panel or a mode button sets friendType
 * and sends a page request: 77 for IsFriend, 78 for BeFriend. The server answers through the
 * registered callbacks ReceiveFriendList and ReceiveApplyList, which store the page, the last page
 * number and the records, then refresh the rows and the paging buttons. A row click stores a row
 * index in OnClickFriend, and the popup actions use it to pick a record from friendInformation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GameLib.GameService;
using GameServer.ShareModel;
using Client;

public class FriendController : MonoBehaviour
{
    #region 变量
    /// <summary>
    /// 查找好友面板
    /// </summary>
    GameObject FindFriend;
    /// <summary>
    /// 好友列表
    /// </summary>
    Transform FriendList;
    /// <summary>
    /// 页数显示
    /// </summary>
    Transform Pages;
    /// <summary>
    /// 查看好友面板
    /// </summary>
    GameObject LookFriend;

    /// <summary>
    /// Last page number reported for the IsFriend list; TestLeftAndRightButton disables the Right
    /// button when the current page equals it.
    /// </summary>
    int isFriendEndPage = 0;
    /// <summary>
    /// Same as above for the BeFriend list.
    /// </summary>
    int beFriendEndPage = 0;
    /// <summary>
    /// Set only by IsFriend and BeFriend; the callbacks never change it, so the paging code uses
    /// whichever mode was chosen last.
    /// </summary>
    FriendType friendType;
    /// <summary>
    /// 当前页数
    /// </summary>
    int FriendNowPage;
    /// <summary>
    /// 好友信息列表
    /// </summary>
    List<FriendInformation> friendInformation = new List<FriendInformation>();
    /// <summary>
    /// 点击的好友
    /// </summary>
    int OnClickFriend = -1;
    #endregion

    #region 初始化
    public void Start()
    {
        // All four child objects must exist under this transform; Find returns null for a missing
        // name, and reading .gameObject on that null throws.
        FindFriend = this.transform.Find("FindFriend").gameObject;
        FriendList = this.transform.Find("FriendList");
        Pages = this.transform.FindChild("Pages");
        LookFriend = this.transform.Find("LookFriend").gameObject;

        // Each registration names a callback method below and passes the same parameter types that
        // method declares.
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "AgreeOrRefuse", new System.Type[] { typeof(long) });
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "ReceiveFriendList", new System.Type[] { typeof(List<FriendInformation>), typeof(int), typeof(int) });
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "ReceiveApplyList", new System.Type[] { typeof(List<FriendInformation>), typeof(int), typeof(int) });
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "DeleteFriend", new System.Type[] { typeof(bool) });
    }

    void OnEnable()
    {
        // Every opening resets the panel to the IsFriend mode at page 1 and ticks the first card
        // checkbox to match.
        IsFriend();
        this.transform.Find("Cards/Card1").GetComponent<UICheckbox>().isChecked = true;
    }
    #endregion
    #region 网络
    [MethodType(MethodTypeEnum.Callback)]
    [CommandID(76)]
    public void AgreeOrRefuse(long nLoginID)
    {
        // Pass and Refuse send request 76, and this is its reply; it reloads the current page with
        // request 78, the same request BeFriend uses.
        Env.TheU3DClient.BeginInvokeServiceService(78, FriendNowPage);
    }

    [MethodType(MethodTypeEnum.Callback)]
    [CommandID(79)]
    public void DeleteFriend(bool retValue)
    {
        // On a true reply to request 79 (sent by OnClickRefuse), the current page is reloaded with
        // the IsFriend request 77; on false, an error message is shown. The LookFriend popup
        // closes in both cases.
        if (retValue)
        {
            Env.TheU3DClient.BeginInvokeServiceService(77, FriendNowPage);
        }
        else
        {
            SceneControl.ShowMessage.GetComponent<ShowMessage>().Show(ChineseScript.DeleteFriendNOOK);
        }
        LookFriend.SetActive(false);
    }

    [CommandID(63)]
    [MethodType((MethodTypeEnum)(1))]
    public void ReceiveFriendList(System.Collections.Generic.List<GameServer.ShareModel.FriendInformation> data, int nPage, int endPage)
    {
        // Uses the page number the server returned, not the one requested; TestLeftAndRightButton
        // must run after both page fields are set.
        FriendNowPage = nPage;
        isFriendEndPage = endPage;
        TestLeftAndRightButton();
        friendInformation = data;
        // Rows are children named "0", "1", … by index. Row i shows data[i] when it exists and is
        // hidden otherwise; with 3 records and 8 rows, rows 0–2 are shown and rows 3–7 are hidden.
        for (int i = 0; i < FriendList.transform.childCount; i++)
        {
            if (i < data.Count)
            {
                FriendList.FindChild(i.ToString()).gameObject.SetActive(true);
                FriendList.FindChild(i.ToString() + "/Is").gameObject.SetActive(true);
                FriendList.FindChild(i.ToString() + "/ToBe").gameObject.SetActive(false);
                // OnLine == 1 colours the level and name with the NGUI code [f9e492]; any other
                // value uses [ddb883], the colour every BeFriend row uses.
                if (data[i].OnLine == 1)
                {
                    FriendList.FindChild(i.ToString() + "/Is/LV").GetComponent<UILabel>().text = "[f9e492]" + ChineseScript.Lv + data[i].nLevel;
                    FriendList.FindChild(i.ToString() + "/Is/Name").GetComponent<UILabel>().text = "[f9e492]" + data[i].strName;
                }
                else
                {
                    FriendList.FindChild(i.ToString() + "/Is/LV").GetComponent<UILabel>().text = "[ddb883]" + ChineseScript.Lv + data[i].nLevel;
                    FriendList.FindChild(i.ToString() + "/Is/Name").GetComponent<UILabel>().text = "[ddb883]" + data[i].strName;
                }
            }
            else
            {
                FriendList.FindChild(i.ToString()).gameObject.SetActive(false);
            }
        }
    }

    [MethodType((MethodTypeEnum)(1))]
    [CommandID(64)]
    public void ReceiveApplyList(System.Collections.Generic.List<GameServer.ShareModel.FriendInformation> data, int nPage, int endPage)
    {
        // The G marker on the home menu's Friend button is updated on every reply, even while this
        // panel is closed; it is on only when the list is non-empty.
        if (data.Count > 0)
        {
            SceneControl.HomeUICamera.transform.FindChild("Anchor/Panel/HomeUI/BottomRight/MenuBottom/Friend/G").gameObject.SetActive(true);
        }
        else
        {
            SceneControl.HomeUICamera.transform.FindChild("Anchor/Panel/HomeUI/BottomRight/MenuBottom/Friend/G").gameObject.SetActive(false);
        }
        // When the panel is inactive, only the marker changes; the page state and
        // friendInformation keep their old values.
        if (!this.gameObject.activeSelf)
        {
            return;
        }
        FriendNowPage = nPage;
        beFriendEndPage = endPage;
        TestLeftAndRightButton();
        // friendInformation is shared by both modes, so after this call, row indexes used by
        // OnClickFriend, Pass and Refuse point into BeFriend records.
        friendInformation = data;
        for (int i = 0; i < FriendList.transform.childCount; i++)
        {
            if (i < data.Count)
            {
                FriendList.FindChild(i.ToString()).gameObject.SetActive(true);
                FriendList.FindChild(i.ToString() + "/ToBe").gameObject.SetActive(true);
                FriendList.FindChild(i.ToString() + "/Is").gameObject.SetActive(false);
                FriendList.FindChild(i.ToString() + "/ToBe/LV").GetComponent<UILabel>().text = "[ddb883]" + ChineseScript.Lv + data[i].nLevel;
                FriendList.FindChild(i.ToString() + "/ToBe/Name").GetComponent<UILabel>().text = "[ddb883]" + data[i].strName;
            }
            else
            {
                FriendList.FindChild(i.ToString()).gameObject.SetActive(false);
            }
        }
    }
    #endregion

    #region 按钮响应
    void Close()
    {
        this.gameObject.SetActive(false);
    }
    void IsFriend()
    {
        friendType = FriendType.IsFriend;
        // FriendNowPage is reset before the reply arrives; the callback then overwrites it with
        // the page the server returned.
        FriendNowPage = 1;
        Env.TheU3DClient.BeginInvokeServiceService(77, 1);
    }
    public void BeFriend()
    {
        friendType = FriendType.BeFriend;
        FriendNowPage = 1;
        Env.TheU3DClient.BeginInvokeServiceService(78, 1);
    }
    void OnClickLeft()
    {
        // Requests the neighbouring page for the current mode. FriendNowPage changes only when the
        // reply arrives, and TestLeftAndRightButton turns off the Left collider on page 1 and the
        // Right collider on the last page.
        if (friendType == FriendType.IsFriend)
        {
            Env.TheU3DClient.BeginInvokeServiceService(77, FriendNowPage - 1);
        }
        if (friendType == FriendType.BeFriend)
        {
            Env.TheU3DClient.BeginInvokeServiceService(78, FriendNowPage - 1);
        }
    }
    void OnClickRight()
    {
        if (friendType == FriendType.IsFriend)
        {
            Env.TheU3DClient.BeginInvokeServiceService(77, FriendNowPage + 1);
        }
        if (friendType == FriendType.BeFriend)
        {
            Env.TheU3DClient.BeginInvokeServiceService(78, FriendNowPage + 1);
        }
    }

    private void TestLeftAndRightButton()
    {
        // Both colliders are first re-enabled, then switched off at the edges. For example, page 1
        // of 1 disables both and shows "1/1", while page 2 of 3 leaves both enabled.
        Pages.FindChild("Left").GetComponent<BoxCollider>().enabled = true;
        Pages.FindChild("Right").GetComponent<BoxCollider>().enabled = true;
        if (FriendNowPage == 1)
        {
            Pages.FindChild("Left").GetComponent<BoxCollider>().enabled = false;
        }
        if (friendType == FriendType.IsFriend)
        {
            Pages.FindChild("PageLabel").GetComponent<UILabel>().text = FriendNowPage + "/" + isFriendEndPage;
            if (FriendNowPage == isFriendEndPage)
            {
                Pages.FindChild("Right").GetComponent<BoxCollider>().enabled = false;
            }
        }
        else if (friendType == FriendType.BeFriend)
        {
            Pages.FindChild("PageLabel").GetComponent<UILabel>().text = FriendNowPage + "/" + beFriendEndPage;
            if (FriendNowPage == beFriendEndPage)
            {
                Pages.FindChild("Right").GetComponent<BoxCollider>().enabled = false;
            }
        }
    }
    void Find()
    {
        FindFriend.SetActive(true);
    }
    void OnClickFindNO()
    {
        FindFriend.SetActive(false);
        // Clears both the input's stored text and its visible label, so the finder is empty when
        // it reopens.
        FindFriend.transform.FindChild("Input").GetComponent<UIInput>().mText = string.Empty;
        FindFriend.transform.FindChild("Input/Label").GetComponent<UILabel>().text = string.Empty;
    }
    void OnClickFindOK()
    {
        // Empty input shows InputTextNONull. Non-empty text that passes TestName is sent with
        // request 75, and other text shows InputTextNOOK. The finder is closed and cleared in
        // every case.
        if (FindFriend.transform.FindChild("Input").GetComponent<UIInput>().mText != string.Empty)
        {
            if (TestName(FindFriend.transform.FindChild("Input").GetComponent<UIInput>().mText))
            {
                Env.TheU3DClient.BeginInvokeServiceService(75, FindFriend.transform.FindChild("Input").GetComponent<UIInput>().mText);
            }
            else
            {
                SceneControl.ShowMessage.GetComponent<ShowMessage>().Show(ChineseScript.InputTextNOOK);
            }
        }
        else
        {
            SceneControl.ShowMessage.GetComponent<ShowMessage>().Show(ChineseScript.InputTextNONull);
        }
        OnClickFindNO();
    }

    void OpenLookFriend(GameObject gameObject)
    {
        LookFriend.SetActive(true);
        // Moves the popup to the clicked row's world height while keeping its own x and z. The
        // clicked object's parent is the row, whose name is its index.
        LookFriend.transform.position = new Vector3(LookFriend.transform.position.x, gameObject.transform.position.y, LookFriend.transform.position.z);
        // Rows with an index above 6 instead pin the popup at local y −105.
        if (int.Parse(gameObject.transform.parent.name) > 6)
        {
            LookFriend.transform.localPosition = new Vector3(LookFriend.transform.localPosition.x, -105, LookFriend.transform.localPosition.z);
        }
        // This index selects from friendInformation for all later popup actions; it is −1 until a
        // row is clicked.
        OnClickFriend = int.Parse(gameObject.transform.parent.name);
    }
    void CloseLookFriend()
    {
        LookFriend.SetActive(false);
    }
    void OnClickChat()
    {
        LookFriend.SetActive(false);
        SceneControl.ChatPanel.SetActive(true);
        SceneControl.ChatPanel.GetComponent<ChatPanelController>().SetUpChat();
        // Wait checks once per frame until ChatPanelController.StartBool is true, then adds the
        // selected friend to ChatRoot and closes this panel.
        StartCoroutine(Wait());
    }

    IEnumerator Wait()
    {
        while (!SceneControl.ChatPanel.GetComponent<ChatPanelController>().StartBool)
        {
            yield return null;
        }
        ChatRoot.ChatRootSelf.GetComponent<ChatRoot>().AddMyFriend(friendInformation[OnClickFriend].nLoginID, friendInformation[OnClickFriend].strName);
        Close();
        yield break;
    }
    void OnClickLook()
    {
        // Sends request 88 with the selected friend's login ID, then starts WaitDataControl's
        // coroutine with SetWaitOtherRoleDataEnd passed as its callback.
        Env.TheU3DClient.BeginInvokeServiceService(88, friendInformation[OnClickFriend].nLoginID);
        StartCoroutine(SceneControl.WaitDataCamera.GetComponent<WaitDataControl>().WaitOtherRoleData(SetWaitOtherRoleDataEnd));
        LookFriend.SetActive(false);
    }

    void SetWaitOtherRoleDataEnd()
    {
        // isShowOther is set before the character panel is activated; the panel is then placed at
        // z −20 and its Close button is shown.
        SceneControl.CharacterPanel.GetComponent<CharacterControl>().isShowOther = true;
        SceneControl.CharacterPanel.SetActive(true);
        SceneControl.CharacterPanel.transform.localPosition = new Vector3(0, 0, -20);
        SceneControl.CharacterPanel.transform.FindChild("Buttons/Close").gameObject.SetActive(true);
    }
    void OnClickPK()
    {
        Env.TheU3DClient.BeginInvokeServiceService(62, friendInformation[OnClickFriend].nLoginID);
        LookFriend.SetActive(false);
    }
    void OnClickSendFlowers()
    {
        // The login ID is given to SendFlowersScript before its panel is activated; then both the
        // popup and this panel close.
        SceneControl.SendFlowersPanel.GetComponent<SendFlowersScript>().nLoginID = friendInformation[OnClickFriend].nLoginID;
        SceneControl.SendFlowersPanel.SetActive(true);
        LookFriend.SetActive(false);
        Close();
    }
    void OnClickRefuse()
    {
        // Request 79 for the selected friend; its reply arrives at DeleteFriend.
        Env.TheU3DClient.BeginInvokeServiceService(79, friendInformation[OnClickFriend].nLoginID);
    }
    void Pass(GameObject gameObject)
    {
        // Pass and Refuse read the row index from the clicked object's grandparent (the row named
        // by its index) and send request 76 with true or false; the reply arrives at
        // AgreeOrRefuse.
        Env.TheU3DClient.BeginInvokeServiceService(76, friendInformation[int.Parse(gameObject.transform.parent.parent.name)].nLoginID, true);
    }
    void Refuse(GameObject gameObject)
    {
        Env.TheU3DClient.BeginInvokeServiceService(76, friendInformation[int.Parse(gameObject.transform.parent.parent.name)].nLoginID, false);
    }
    bool TestName(string strName)
    {
        return true;
    }
    #endregion
}
