/*
 * Fills one union member row and handles two actions. One kicks the member out after a
 * confirmation popup. The other shows another role's data in the character panel once that data
 * arrives. RefreshInfo must run first, since both actions read the stored UnionMember.
 */
using UnityEngine;
using GameServer.ShareModel;
using Client;
using GameLib;

public class MemberItemScript : MonoBehaviour
{
    public UILabel[] labels;
    public UISprite[] sprites;
    public GameObject[] gos;
    UnionMember unionMember;


    public void RefreshInfo(UnionMember mUnionMember, long mLeaderId)
    {
        unionMember = mUnionMember;

        labels[0].text = unionMember.role_name;
        labels[1].text = unionMember.role_level.ToString();
        labels[2].text = unionMember.role_union_member.union_member_weath_max.ToString();

        // gos[0] is shown only on the leader's own row. gos[1] is shown on the other rows only
        // when the viewing role is the leader, and both stay hidden otherwise.
        if (mUnionMember.role_union_member.union_login_id == mLeaderId)
        {
            gos[0].SetActive(true);

            gos[1].SetActive(false);
        }

        else if (GameRoleData.RoleData.roleInfo.login_id == mLeaderId)
        {
            gos[0].SetActive(false);

            gos[1].SetActive(true);
        }
        else
        {
            gos[0].SetActive(false);

            gos[1].SetActive(false);
        }
        CommonMethod.SetSprite((GameDataType)unionMember.role_profession, unionMember.role_sex, sprites[0], unionMember.role_equip_fashion, null);
    }

    void ClickBtnTickOut()
    {
        // The kick request goes out through TickOut only after the popup is confirmed.
        SceneControl.PopUpPanel.GetComponent<PopUpController>().Open("您真的要踢出该玩家吗？", TickOut, true);
    }

    void TickOut()
    {
        Env.TheU3DClient.BeginInvokeServiceService(GameServerType.TickOut, unionMember.role_union_member.union_login_id);
    }

    void ClickLook()
    {
        // Clicking one's own row does nothing. For any other member, the data request is sent and
        // a coroutine waits for the reply before calling SetWaitOtherRoleDataEnd.
        if (unionMember != null && unionMember.role_union_member.union_login_id != GameRoleData.RoleData.roleInfo.login_id)
        {
            Env.TheU3DClient.BeginInvokeServiceService(GameServerType.GetOtherRoleData, unionMember.role_union_member.union_login_id);

            StartCoroutine(SceneControl.WaitDataCamera.GetComponent<WaitDataControl>().WaitOtherRoleData(SetWaitOtherRoleDataEnd));


        }
    }


    public static void SetWaitOtherRoleDataEnd()
    {
        // isShowOther is set before the panel is activated, and the panel is then placed at z -20
        // with its close button shown.
        SceneControl.CharacterPanel.GetComponent<CharacterControl>().isShowOther = true;
        SceneControl.CharacterPanel.SetActive(true);
        SceneControl.CharacterPanel.transform.localPosition = new Vector3(0, 0, -20);
        SceneControl.CharacterPanel.transform.FindChild("Buttons/Close").gameObject.SetActive(true);
    }
}
