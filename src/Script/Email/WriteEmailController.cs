/*
 * Runs the compose panel: Open shows it with an optional recipient, OnClickSend checks both fields
 * and sends command 93, and the server's answer arrives in SendEmail, registered in Start.
 */
using UnityEngine;
using GameLib.GameService;
using Client;
using GameServer.Operation;
using GameServer.Model;
using GameLib.BetterSerialize;

public class WriteEmailController : MonoBehaviour
{
    public UILabel ReceivePlayerName;
    public UILabel Content;

    void Start()
    {
        // Registers this instance so the bool result marked with CommandID 93 is routed to
        // SendEmail.
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "SendEmail", typeof(bool));
    }
    
    [CommandID(93)]
    [MethodType(GameLib.GameService.MethodTypeEnum.Callback)]
    public void SendEmail(bool value)
    {
        // On success the popup's callback hides the compose panel; on failure the panel stays open
        // so the recipient can be corrected.
        if (value)
        SceneControl.PopUpPanel.GetComponent<PopUpController>().Open("发送成功",OnClickClose,true);
        else
            SceneControl.PopUpPanel.GetComponent<PopUpController>().Open("发送失败,请检查收件人是否输入正确.", true);
        
    }
    public void Open(string RecvName = "")
    {
        gameObject.SetActive(true);
        ReceivePlayerName.text = RecvName;
        Content.text = string.Empty;
    }
    private void OnClickSend()
    {
        // Both fields must be non-empty; the theme is not typed by the player but built from the
        // sender's own role name plus a fixed suffix.
        if (ReceivePlayerName.text == string.Empty)
        {
            SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("请输入收件人名字.");
            return;
        }
        if (Content.text == string.Empty )
        {
            SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("请输入邮件内容.");
            return;
        }
        
        //发送邮件            
        Env.TheU3DClient.BeginInvokeServiceService(93
            , ReceivePlayerName.text, GameRoleData.RoleData.roleInfo.role_name + "的私信", Content.text);
    }
    private void OnClickClose()
    {
        gameObject.SetActive(false);        
    }
}
