/*
 * Chat view with three channels. The send button routes the input text to one of three server
 * commands according to the selected channel. Four [CommandID] methods, registered with the game
 * client in Awake, append incoming private, world, system and union lines to one label. A static
 * field publishes the live instance so ChatPanelController can wait for it.
 */
using System;
using UnityEngine;
using Client;
using GameLib.GameService;

/// <summary>
/// 聊天界面：世界、私聊、帮派频道的发送与接收
/// </summary>
public class ChatRoot : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy; non-null means a ChatRoot is alive.
    /// </summary>
    public static GameObject ChatRootSelf;

    public UIInput input;
    public UILabel messages;
    public UILabel target;

    // 0 世界, 1 私聊, 2 帮派
    private int channel;
    /// <summary>
    /// -1 means no private target yet; OnClickSend then drops private messages.
    /// </summary>
    private long friendId = -1;
    private string friendName;

    void Awake()
    {
        ChatRootSelf = gameObject;
        // Each registration names a [CommandID] method below by its name and parameter types; the
        // switch argument is null.
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "ReceiveTalkToPlayer", new Type[] { typeof(long), typeof(string), typeof(string) });
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "ReceiveTalkToWorld", new Type[] { typeof(long), typeof(string), typeof(string) });
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "ReceiveSysToWorld", new Type[] { typeof(string) });
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "TalkToUnion", new Type[] { typeof(long), typeof(string), typeof(string) });
    }

    void OnDestroy()
    {
        ChatRootSelf = null;
    }

    /// <summary>
    /// 与该好友私聊
    /// </summary>
    public void AddMyFriend(long loginId, string name)
    {
        friendId = loginId;
        friendName = name;
        channel = 1;
        target.text = name;
    }

    private void OnChannelClick(GameObject go)
    {
        // Any other button name leaves the channel unchanged.
        if (go.name == "World")
        {
            channel = 0;
        }
        else if (go.name == "Friend")
        {
            channel = 1;
        }
        else if (go.name == "Union")
        {
            channel = 2;
        }
    }

    private void OnClickSend()
    {
        string text = input.text;
        if (string.IsNullOrEmpty(text))
        {
            SceneControl.ShowMessage.GetComponent<ShowMessage>().Show(ChineseScript.InputTextNONull);
            return;
        }
        if (channel == 1)
        {
            // No friend has been chosen yet, so the message is dropped silently and the input
            // keeps its text.
            if (friendId < 0)
            {
                return;
            }
            Env.TheU3DClient.BeginInvokeServiceService(72, new object[] { friendId, text });
            // Only private messages are echoed locally; world and union text shows only if a
            // matching notification comes back.
            AddLine("[私聊]对" + friendName + "说：" + text);
        }
        else if (channel == 2)
        {
            Env.TheU3DClient.BeginInvokeServiceService(189, text);
        }
        else
        {
            Env.TheU3DClient.BeginInvokeServiceService(73, text);
        }
        // The input is cleared even when BeginInvokeServiceService returned false because the
        // client is not logged in.
        input.text = string.Empty;
    }

    private void AddLine(string mLine)
    {
        // Lines are joined with a newline: starting empty, adding "a" and then "b" gives "a\nb".
        messages.text = string.IsNullOrEmpty(messages.text) ? mLine : messages.text + "\n" + mLine;
    }

    [CommandID((int)GameServer.IService.ClientCommand.ReceiveTalkToPlayer)]
    [MethodType(MethodTypeEnum.Notify)]
    public void ReceiveTalkToPlayer(long loginId, string name, string message)
    {
        AddLine("[私聊]" + name + "：" + message);
    }

    [CommandID((int)GameServer.IService.ClientCommand.ReceiveTalkToWorld)]
    [MethodType(MethodTypeEnum.Notify)]
    public void ReceiveTalkToWorld(long loginId, string name, string message)
    {
        AddLine("[世界]" + name + "：" + message);
    }

    [CommandID((int)GameServer.IService.ClientCommand.ReceiveSysToWorld)]
    [MethodType(MethodTypeEnum.Notify)]
    public void ReceiveSysToWorld(string message)
    {
        AddLine("[系统]" + message);
    }

    /// <summary>
    /// The method is named TalkToUnion, but its attribute binds it to the ReceiveTalkToUnion
    /// command.
    /// </summary>
    [CommandID((int)GameServer.IService.ClientCommand.ReceiveTalkToUnion)]
    [MethodType(MethodTypeEnum.Notify)]
    public void TalkToUnion(long loginId, string name, string message)
    {
        AddLine("[帮派]" + name + "：" + message);
    }
}
