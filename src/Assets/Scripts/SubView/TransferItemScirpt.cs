/*
 * Renders one transfer candidate's name, level and contribution. A click sends 172 with that
 * member's login id, and the reply is handled by TransferBpScript.TransferUnion.
 */
using UnityEngine;
using GameServer.ShareModel;
using Client;
using GameLib.GameService;

public class TransferItemScirpt : MonoBehaviour
{
    public UILabel[] labels;
    UnionMember unionMember;
    public void RefreshInfo(UnionMember mUnionMember)
    {
        unionMember = mUnionMember;
        labels[0].text = unionMember.role_name;
        labels[1].text = "LV" + unionMember.role_level;
        labels[2].text = "贡献度 " + unionMember.role_union_member.union_member_weath;
    }

    void ClickBtnTransfer()
    {
        Env.TheU3DClient.BeginInvokeServiceService(172, unionMember.role_union_member.union_login_id);
    }
}
