/*
 * Shows the pending applications to join a union, one row per application cloned from a template,
 * and sends agree (command 168) or refuse (169) to the server for the clicked row. Start registers
 * AgreeApply and RefuseApply to receive the server's int replies. Each click stores the
 * application's id in pendingApplyId, and the matching reply removes that id from roleUnionApplys
 * and redraws the rows. Rows are reused: RefreshInfo only creates rows when the list grows and
 * hides the extra ones when it shrinks. A successful agree also requests fresh union info.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Client;
using GameLib.GameService;
using GameServer.ShareModel;

/// <summary>
/// 帮派管理：入帮申请列表，同意或拒绝
/// </summary>
public class AdminBpScript : MonoBehaviour
{
    /// <summary>
    /// Row prefab cloned once per application. Each clone's buttons have their message target set
    /// to this object.
    /// </summary>
    public Transform itemTemplet;
    public UIGrid itemGrid;
    public List<ApplyUnionMember> roleUnionApplys;
    /// <summary>
    /// Rows created so far. They are hidden but never destroyed, so this count never shrinks.
    /// </summary>
    List<Transform> items = new List<Transform>();
    /// <summary>
    /// Application id from the latest agree or refuse click. The server's reply is matched to the
    /// list through this value.
    /// </summary>
    int pendingApplyId;

    void Start()
    {
        // Registers this instance for the server replies that AgreeApply and RefuseApply handle,
        // by their CommandID and int parameter.
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "AgreeApply", typeof(int));
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "RefuseApply", typeof(int));
    }

    public void RefreshInfo(List<ApplyUnionMember> mApplys)
    {
        roleUnionApplys = mApplys;
        // Creates only the missing rows: with 3 rows and 5 applications, i runs over 3 and 4.
        for (int i = items.Count; i < roleUnionApplys.Count; i++)
        {
            Transform go = Instantiate(itemTemplet) as Transform;
            go.parent = itemGrid.transform;
            go.localScale = Vector3.one;
            go.localPosition = itemTemplet.localPosition;
            foreach (UIButtonMessage message in go.GetComponentsInChildren<UIButtonMessage>())
            {
                message.target = gameObject;
            }
            items.Add(go);
        }
        for (int i = 0; i < items.Count; i++)
        {
            if (i < roleUnionApplys.Count)
            {
                // The row's name is its list index. ClickAgree and ClickRefuse parse the parent's
                // name back into an index, so row names must follow the current list order.
                items[i].name = i.ToString();
                items[i].FindChild("Name").GetComponent<UILabel>().text = roleUnionApplys[i].role_name;
                items[i].FindChild("Level").GetComponent<UILabel>().text = "LV" + roleUnionApplys[i].role_level;
                items[i].gameObject.SetActive(true);
            }
            else
            {
                // Rows beyond the list are hidden rather than destroyed, ready for the next
                // refresh.
                items[i].gameObject.SetActive(false);
            }
        }
        itemGrid.Reposition();
    }

    void ClickAgree(GameObject go)
    {
        // go is the clicked button, and its parent is the row named by its index.
        pendingApplyId = roleUnionApplys[int.Parse(go.transform.parent.name)].role_union_apply.union_apply_id;
        Env.TheU3DClient.BeginInvokeServiceService(168, pendingApplyId);
    }

    void ClickRefuse(GameObject go)
    {
        pendingApplyId = roleUnionApplys[int.Parse(go.transform.parent.name)].role_union_apply.union_apply_id;
        Env.TheU3DClient.BeginInvokeServiceService(169, pendingApplyId);
    }

    void ClickClose()
    {
        gameObject.SetActive(false);
    }

    // 返回值 >= 0 为成功
    [MethodType(default(MethodTypeEnum)), CommandID(168)]
    public void AgreeApply(int retValue)
    {
        if (retValue < 0)
        {
            SceneControl.ShowMessage.GetComponent<ShowMessage>().Show(ChineseScript.DoFailed);
            return;
        }
        // Removes every application with the stored id and then redraws. The redraw renames the
        // rows, so their indexes match the shortened list.
        roleUnionApplys.RemoveAll(c => c.role_union_apply.union_apply_id == pendingApplyId);
        RefreshInfo(roleUnionApplys);
        // Agreeing changes the union's members, so union info is requested again; the refuse path
        // does not do this.
        Env.TheU3DClient.BeginInvokeServiceService(GameServerType.GetUnionInfo);
    }

    [MethodType(default(MethodTypeEnum)), CommandID(169)]
    public void RefuseApply(int retValue)
    {
        if (retValue < 0)
        {
            SceneControl.ShowMessage.GetComponent<ShowMessage>().Show(ChineseScript.DoFailed);
            return;
        }
        roleUnionApplys.RemoveAll(c => c.role_union_apply.union_apply_id == pendingApplyId);
        RefreshInfo(roleUnionApplys);
    }
}
