/*
 * Shows the role's golden, purple and blue soul counts each time the enlist panel is enabled, and
 * closes the panel on request.
 */
using GameServer.Model;
using Client;

using UnityEngine;

public class EnlistScript : MonoBehaviour
{
    void OnEnable()
    {
        SetSoulNum();
    }

    /// <summary>
    /// 设置魂魄
    /// </summary>
    public void SetSoulNum()
    {
        // Being public, this can be re-run to refresh the counts after they change.
        this.transform.Find("BG/Down/Golden/Label").GetComponent<UILabel>().text = GameRoleData.RoleData.roleSoul.golden_soul.ToString();
        this.transform.Find("BG/Down/Violet/Label").GetComponent<UILabel>().text = GameRoleData.RoleData.roleSoul.purple_soul.ToString();
        this.transform.Find("BG/Down/Blue/Label").GetComponent<UILabel>().text = GameRoleData.RoleData.roleSoul.blue_soul.ToString();
    }
    // 关闭招募面板
    void CloseEnlistPanel()
    {
        gameObject.SetActive(false);
    }
}
