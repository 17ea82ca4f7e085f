/*
 * Shows notices through the static Notive entry point. Start records the live instance and hides
 * the window. Until Start has run, notices are dropped. Each notice is placed in the label. Long
 * text is made draggable.
 */
using UnityEngine;

/// <summary>
/// 通知显示窗口
/// </summary>
public class NoticeController : MonoBehaviour
{
    /// <summary>
    /// Null until Start runs. While it is null, Notive does nothing.
    /// </summary>
    private static NoticeController instantiate;//实例
    public GameObject[] gos;//弹窗素材
    public UILabel label;//内容
    public UIGrid grid;//格子布局
    public UIPanel labelPanel;
    private string content;
    void Start()
    {
        instantiate = this;
        ClickBtnClose();
        gos[0].gameObject.SetActive(true);
        gos[1].gameObject.SetActive(true);
        // Elements 0, 1, 3 and 4 are switched on here. Element 5 is switched on only for long
        // notices.
        gos[3].gameObject.SetActive(true);
        gos[4].gameObject.SetActive(true);
    }

    /// <summary>
    /// 自动弹窗显示内容
    /// </summary>
    public static void Notive(string mContent)
    {
        if (instantiate != null
            && !string.IsNullOrEmpty(mContent))
        {
            instantiate.NotiveContent(mContent);
        }
    }

    /// <summary>
    /// 显示公告内容
    /// </summary>
    void NotiveContent(string mContent)
    {
        gameObject.SetActive(true);
        content = mContent;
        label.text = content;
        labelPanel.Refresh();
        // Example: a notice that wraps to 12 lines stays fixed. A notice of 13 lines or more
        // becomes draggable.
        if (label.lineCount < 13)
        {
            labelPanel.GetComponent<UIDraggablePanel>().enabled = false;
        }
        else
        {
            labelPanel.GetComponent<UIDraggablePanel>().enabled = true;
            gos[5].gameObject.SetActive(true);
        }
        // The text stays on the label after this. Only the cached copy is cleared.
        content = string.Empty;
    }

    /// <summary>
    /// 关闭弹窗
    /// </summary>
    void ClickBtnClose()
    {
        gameObject.SetActive(false);
    }
}
