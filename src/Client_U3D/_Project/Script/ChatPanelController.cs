/*
 * SetUpChat clears StartBool, then a coroutine checks once per frame until ChatRoot's Awake has
 * set ChatRootSelf, and then sets StartBool; destroying the ChatRoot later leaves the flag set.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 聊天面板：打开后等聊天界面(ChatRoot)就绪
/// </summary>
public class ChatPanelController : MonoBehaviour
{
    /// <summary>聊天界面已就绪</summary>
    public bool StartBool;

    public void SetUpChat()
    {
        StartBool = false;
        StartCoroutine(WaitChatRoot());
    }

    private IEnumerator WaitChatRoot()
    {
        while (ChatRoot.ChatRootSelf == null)
        {
            yield return null;
        }
        StartBool = true;
    }

    private void Close()
    {
        gameObject.SetActive(false);
    }
}
