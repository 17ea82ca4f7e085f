/*
 * Switches the union screen between two panels, one for players without a union (Bp1) and one for
 * union members (Bp2). The static joinUnion holds the last known state and picks which panel Start
 * creates. While the state is unknown or the player is a member, OnEnable requests union info.
 * EnterUnion then hides one panel and creates the other on first use, or shows it again later. It
 * passes the union data to MyBpInfo.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Client;
using GameLib.GameService;
using GameServer.Model;
using GameServer.ShareModel;
using GameServer.Service;
using KingWar;

public class BpInfoHandler : MonoBehaviour
{
    /// <summary>
    /// Null means not yet known. In that case Start creates no panel and waits for EnterUnion.
    /// </summary>
    public static bool? joinUnion = null;
    public GameObject Bp1;
    public GameObject Bp2;

    private GameObject myBp1;
    private MyBpInfo myBp2;

    void Start()
    {
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "EnterUnion", new Type[] { typeof(Role_Union), typeof(List<UnionMember>), typeof(bool), typeof(bool) });

        if (joinUnion != null && joinUnion == false)
        {
            Transform bpInfo = Instantiate(Bp1.transform) as Transform;
            bpInfo.parent = transform;
            bpInfo.localScale = Vector3.one;
            bpInfo.localPosition = Bp1.transform.localPosition;
            myBp1 = bpInfo.gameObject;
        }
        else if (joinUnion != null && joinUnion == true)
        {
            Transform bpInfo = Instantiate(Bp2.transform) as Transform;
            bpInfo.parent = transform;
            bpInfo.localScale = Vector3.one;
            bpInfo.localPosition = Bp2.transform.localPosition;

            myBp2 = bpInfo.GetComponent<MyBpInfo>();
        }
    }

    void OnEnable()
    {
        // When joinUnion is false, no request is sent and the existing no-union panel stays as it
        // is.
        if (joinUnion == null || joinUnion == true)
        {
            //请求帮派信息
            Env.TheU3DClient.BeginInvokeServiceService((int)MsgId.UnionReq, new object[0]);
        }
    }

    /// <summary>
    /// 接收帮派信息请求回调
    /// </summary>
    [CommandID((int)MsgId.UnionReq)]
    [MethodType(MethodTypeEnum.Notify)]
    public void EnterUnion(Role_Union mRoleUnion, List<UnionMember> mUnionMembers, bool mMark, bool mJoin)
    {
        //没有帮派
        if (mJoin == false)
        {
            if (myBp2 != null) { myBp2.gameObject.SetActive(false); }

            if (myBp1 == null)
            {
                Transform bpInfo = Instantiate(Bp1.transform) as Transform;
                bpInfo.parent = transform;
                bpInfo.localScale = Vector3.one;
                bpInfo.localPosition = Bp1.transform.localPosition;
                myBp1 = bpInfo.gameObject;
            }
            else myBp1.SetActive(true);
        }
        else //已有帮派
        {
            // Joining a union clears the static application list.
            JoinBpScript.applyList = null;

            if (myBp1 != null) { myBp1.SetActive(false); }

            if (myBp2 == null)
            {
                Transform bpInfo = Instantiate(Bp2.transform) as Transform;
                bpInfo.parent = transform;
                bpInfo.localScale = Vector3.one;
                bpInfo.localPosition = Bp2.transform.localPosition;
                myBp2 = bpInfo.GetComponent<MyBpInfo>();
            }
            else myBp2.gameObject.SetActive(true);

            // The union data is passed on every reply, whether the member panel was just created
            // or re-enabled.
            myBp2.RefreshInfo(mRoleUnion, mUnionMembers, mMark);
        }
    }
}
