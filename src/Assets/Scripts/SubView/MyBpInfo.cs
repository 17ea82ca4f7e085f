/*
 * Shows the player's guild panel. RefreshInfo stores the union and its member list in static
 * fields and sorts the members so the local player comes first and the leader next. It then fills
 * the header labels and reuses, trims or adds member rows to match. Each button lazily
 * instantiates a sub-panel from a template in gos under this object and only reactivates it on
 * later clicks. Server replies registered in Start update the admin list and the description, and
 * remove kicked members. Other panels read the static union and members, and UnionStore relies on
 * index 0 being the local player.
 */
using UnityEngine;
using GameLib.GameService;
using System.Collections.Generic;
using Client;
using GameServer.ShareModel;
using GameServer.Model;
using System.Linq;
public class MyBpInfo : MonoBehaviour
{
    /// <summary>
    /// Indexes 0 to 5 show the union header. 6 is the transfer, dissolve or leave button text, and
    /// 7 holds the edited description input.
    /// </summary>
    public UILabel[] labels;
    public UISprite[] sprites;
    /// <summary>
    /// Index 0 is the leader-only controls, 9 the pending-application marker and 2 the description
    /// editor. 1, 3 to 8 and 10 are the sub-panel templates cloned by the click handlers.
    /// </summary>
    public GameObject[] gos;
    public MemberItemScript itemTemplet;
    public UIGrid itemGrid;
    List<MemberItemScript> items = new List<MemberItemScript>(); 
    /// <summary>
    /// Shared with other panels. unionMembers is replaced on each RefreshInfo and edited in place
    /// by TickOutMember.
    /// </summary>
    public static Role_Union roleUnion;
    public static List<UnionMember> unionMembers;
    /// <summary>
    /// A one-shot flag set from outside. Start opens the escort panel once and clears it.
    /// </summary>
    public static bool openEscort;
    /// <summary>
    /// Cached sub-panels. Each stays null until its button is first clicked, then is reused by
    /// toggling its active state.
    /// </summary>
    AdminBpScript admin;
    TransferBpScript transfer;
    DonateBpScript donate;
    IncenseBpScript incense;
    BpSkillScript skill;
    UnionStore store;
    BpEscortScript escort;
    BpCopyHandler bpCopy;
    void Start()
    {
        // Binds server replies to these methods by name and parameter type, so the method names
        // must not change.
        Client.Env.TheU3DClient.RegisterInvokeInstance(null, this, "GetAddUnionApply", typeof(List<ApplyUnionMember>));
        Client.Env.TheU3DClient.RegisterInvokeInstance(null, this, "EditUnionDesc", typeof(bool));
        Client.Env.TheU3DClient.RegisterInvokeInstance(null, this, "TickOutMember", typeof(long));
        if (openEscort)
        {
            ClickBtnEscort();
            openEscort = false;
        }
        switch (backState)
        { 
            case 1:
                ClickBtnEscort();
                backState = 0;
                break;
            case 2:
                ClickBtnCopy();
                backState = 0;
                break;
        }
    }
    /// <summary>
    /// When Start runs, 1 reopens the escort panel and 2 the copy panel. It is reset to 0 so this
    /// happens once.
    /// </summary>
    public static int backState = 0;

    public void RefreshInfo(Role_Union mRoleUnion, List<UnionMember> mUnionMembers, bool mMark)
    {

        roleUnion = mRoleUnion;
        // Sort keys are -1 for the local player, 0 for the leader and 1 for everyone else. OrderBy
        // is stable, so others keep server order. A leader viewing their own union gets -1,
        // because that check comes first.
        unionMembers = mUnionMembers.OrderBy(c => 
            { 
                if(c.role_union_member.union_login_id == Client.GameRoleData.RoleData.roleInfo.login_id)
                    return -1;
                if(c.role_union_member.union_login_id == roleUnion.union_leader_id)
                    return 0;
                else
                    return 1;
            }).ToList();
        Base_Union bu = Client.GameFileData.BaseData.baseUnions.FirstOrDefault(c => c.union_level_id == roleUnion.union_level_id);
        labels[0].text = roleUnion.union_name;
        labels[1].text = roleUnion.union_leader_name;
        labels[2].text = roleUnion.union_member + "/" + bu.member_limit;
        labels[3].text = roleUnion.union_level_id.ToString();
        labels[4].text = roleUnion.union_weath + "/" + bu.upgrad_need_weath;
        // The upgrade progress bar. For example, 300 wealth against a 1200 requirement gives 0.25.
        sprites[0].fillAmount = (float)roleUnion.union_weath / (float)bu.upgrad_need_weath;
        labels[5].text = roleUnion.union_desc;
        // Only the leader can click the description to edit it and sees the controls in gos[0].
        // The marker appears when the caller flags it or the admin panel still holds applications.
        if (Client.GameRoleData.RoleData.roleInfo.login_id == roleUnion.union_leader_id)
        {
            labels[5].collider.enabled = true;
            gos[0].SetActive(true);
            if (mMark || (admin != null && admin.roleUnionApplys != null &&admin.roleUnionApplys.Count != 0))
            {
                gos[9].SetActive(true);
            }
            else
                gos[9].SetActive(false);
            // The button reads transfer when other members exist and dissolve otherwise.
            // Non-leaders get leave. ClickBtnTransfer branches on the same conditions.
            if (unionMembers.Count > 1)
                labels[6].text = "转让";
            else
                labels[6].text = "解散";
        }
        else
        {
            labels[5].collider.enabled = false;
            gos[0].SetActive(false);
            labels[6].text = "退出";
        }

        // Existing rows are reused in order and surplus rows are destroyed. i-- compensates for
        // RemoveAt shifting the list. For example, 5 rows and 3 members keep rows 0 to 2 and
        // remove the last two.
        for (int i = 0; i < items.Count; i++ )
        {
            if (i < unionMembers.Count)
            {
                items[i].RefreshInfo(unionMembers[i], roleUnion.union_leader_id);
            }
            else
            {
                Destroy(items[i].gameObject);
                items.RemoveAt(i);
                i--;
            }
        }
        // Creates rows only for members beyond the reused ones, cloned from the template and
        // parented to the grid.
        for (int j = items.Count; j < unionMembers.Count; j++)
        {
            Transform go = Instantiate(itemTemplet.transform) as Transform;
            go.parent = itemGrid.transform;
            go.localScale = Vector3.one;
            go.localPosition = itemTemplet.transform.localPosition;
            go.GetComponent<MemberItemScript>().RefreshInfo(unionMembers[j], roleUnion.union_leader_id);
            items.Add(go.GetComponent<MemberItemScript>());
        }
        // The grid must be repositioned after rows are added or removed, or they overlap.
        itemGrid.Reposition();
    }
    /// <summary>
    /// Requests the application list (167) on every click. The reply lands in GetAddUnionApply,
    /// which expects admin to exist by then.
    /// </summary>
    void ClickBtnAdmin()
    {
        if (admin == null)
        {
            Transform t = Instantiate(gos[1].transform) as Transform;
            t.parent = transform;
            t.localScale = Vector3.one;
            t.localPosition = gos[1].transform.localPosition;
            admin = t.GetComponent<AdminBpScript>();
        }
        else
        {
            admin.gameObject.SetActive(true);
        }
        Env.TheU3DClient.BeginInvokeServiceService(167);
    }
    void ClickBtnTransfer()
    {
        // Checks run in order. A sole member is asked to dissolve, a non-leader is asked to leave,
        // and only a leader with other members gets the transfer list. Both confirmations call
        // LeaveUnion.
        if (unionMembers.Count == 1)
        {
            SceneControl.PopUpPanel.GetComponent<PopUpController>().Open("您真的要解散工会吗？\n解散公会一天内不能加入工会", LeaveUnion, true);
            return;
        }
        if (Client.GameRoleData.RoleData.roleInfo.login_id != roleUnion.union_leader_id)
        {
            SceneControl.PopUpPanel.GetComponent<PopUpController>().Open("您真的要退出工会吗？\n退出公会一天内不能加入工会", LeaveUnion, true);
            return;
        }
        if (transfer == null)
        {
            Transform t = Instantiate(gos[4].transform) as Transform;
            t.parent = transform;
            t.localScale = Vector3.one;
            t.localPosition = gos[4].transform.localPosition;
            transfer = t.GetComponent<TransferBpScript>();
            // Refreshed on every open so the candidate list matches the current sorted members.
            transfer.RefreshInfo(unionMembers);
        }
        else
        {
            transfer.gameObject.SetActive(true);
            transfer.RefreshInfo(unionMembers);
        }
    }
    void LeaveUnion()
    {
        // Sends the leave request (171), then hides this panel and the parent container.
        Env.TheU3DClient.BeginInvokeServiceService(171);
        gameObject.SetActive(false);
        transform.parent.gameObject.SetActive(false);
    }
    [MethodType(default(MethodTypeEnum)), CommandID(167)]
    public void GetAddUnionApply(List<ApplyUnionMember> mApplyUnionMember)
    {
        admin.RefreshInfo(mApplyUnionMember);
    }
    void ClickEditDesc()
    {
        gos[2].SetActive(true);
    }
    /// <summary>
    /// Sends the input text with 173. EditUnionDesc rereads labels[7] on success, so the input must
    /// not change before the reply.
    /// </summary>
    void ClickSendDesc()
    {
        Env.TheU3DClient.BeginInvokeServiceService(173, labels[7].text);
    }
    void ClickCloseDesc()
    {
        gos[2].SetActive(false);
    }
    [MethodType(default(MethodTypeEnum)), CommandID(173)]
    public void EditUnionDesc(bool sucess)
    {
        if (sucess)
        {
            roleUnion.union_desc = labels[7].text;
            labels[5].text = roleUnion.union_desc;
            gos[2].SetActive(false);
        }

    }
    void ClickDonate()
    {
        if (donate == null)
        {
            Transform t = Instantiate(gos[3].transform) as Transform;
            t.parent = transform;
            t.localScale = Vector3.one;
            t.localPosition = gos[3].transform.localPosition;
            donate = t.GetComponent<DonateBpScript>();
        }
        else
            donate.gameObject.SetActive(true);
    }
    void ClickIncense()
    {
        if (incense == null)
        {
            Transform t = Instantiate(gos[5].transform) as Transform;
            t.parent = transform;
            t.localScale = Vector3.one;
            t.localPosition = gos[5].transform.localPosition;
            incense = t.GetComponent<IncenseBpScript>();
        }
        else
            incense.gameObject.SetActive(true);
        // Sends 176 with argument 9 on every click, whether the panel was just created or
        // reactivated.
        Env.TheU3DClient.BeginInvokeServiceService(176, 9);
    }
    void ClickBtnSkill()
    {
        if (skill == null)
        {
            Transform t = Instantiate(gos[6].transform) as Transform;
            t.parent = transform;
            t.localScale = Vector3.one;
            t.localPosition = gos[6].transform.localPosition;
            skill = t.GetComponent<BpSkillScript>();
            // Hands this panel to the skill panel only on creation.
            skill.GetBpInfo(this);
        }
        else
            skill.gameObject.SetActive(true);
    }
    void ClickBtnStore()
    {
        if (store == null)
        {
            Transform t = Instantiate(gos[7].transform) as Transform;
            t.parent = transform;
            t.localScale = Vector3.one;
            t.localPosition = gos[7].transform.localPosition;
            store = t.GetComponent<UnionStore>();
        }
        else
            store.gameObject.SetActive(true);
    }
    public void ClickBtnEscort()
    {
        if (escort == null)
        {
            Transform t = Instantiate(gos[8].transform) as Transform;
            t.parent = transform;
            t.localScale = Vector3.one;
            t.localPosition = gos[8].transform.localPosition;
            escort = t.GetComponent<BpEscortScript>();
        }
        else
            escort.gameObject.SetActive(true);
    }
    public void ClickBtnCopy()
    {
        if (bpCopy == null)
        {
            Transform t = Instantiate(gos[10].transform) as Transform;
            t.parent = transform;
            t.localScale = Vector3.one;
            t.localPosition = gos[10].transform.localPosition;
            bpCopy = t.GetComponent<BpCopyHandler>();
        }
        else
            bpCopy.gameObject.SetActive(true);
    }
    [MethodType(default(MethodTypeEnum)), CommandID(170)]
    public void TickOutMember(long loginId)
    {
        // Non-positive ids are ignored. Otherwise the matching member is removed and the count
        // decremented, then RefreshInfo re-sorts and rebuilds the rows. The loop breaks
        // immediately, so the cached count is never read after removal.
        if (loginId <= 0)
            return;
        for (int i = 0,count=unionMembers.Count; i < count; i++)
        {
            if (unionMembers[i].role_union_member.union_login_id == loginId)
            {
                unionMembers.RemoveAt(i);
                roleUnion.union_member--;
                RefreshInfo(roleUnion, unionMembers, false);
                break;
            }
        }
    }
    void ClickBtnClose()
    {
        // Hides the parent container, leaving this object's own active state unchanged.
        transform.parent.gameObject.SetActive(false);
    }
 }
