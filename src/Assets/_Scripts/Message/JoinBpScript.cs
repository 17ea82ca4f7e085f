/*
 * Lists the unions a role can join, each row with an apply button. Enabling the panel requests the
 * union list together with the role's existing applications. GetUnionList then syncs a pool of
 * JoinItemScript rows to that list, reusing rows, destroying extras and cloning itemTemplet for
 * new ones. The static applyList is filled by GetRoleUnionApply and read by GetUnionList and
 * ApplyAddUnion, so the apply reply must arrive first.
 */
using UnityEngine;
using Client;
using GameLib;
using GameLib.GameService;
using GameServer.Model;
using System.Collections.Generic;
using System.Linq;
using System;

public class JoinBpScript : MonoBehaviour {

    public static List<Role_Union_Apply> applyList;
    List<Role_Union> roleUnions;
    public JoinItemScript itemTemplet;
    public UIGrid itemGrid;
    List<JoinItemScript> items = new List<JoinItemScript>();
	// Use this for initialization
	void Start ()
    {
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "GetRoleUnionApply", new System.Type[] { typeof(List<Role_Union>), typeof(List<Role_Union_Apply>) });
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "GetUnionList", new System.Type[] { typeof(List<Role_Union>) });
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "ApplyAddUnion", new Type[] { typeof(Role_Union_Apply) });

	}

    void OnEnable()
    {
        Env.TheU3DClient.BeginInvokeServiceService(GameServerType.GetRoleUnionApply);
    }

    [MethodType(MethodTypeEnum.Read)]
    [CommandID(GameServerType.GetRoleUnionApply)]
    public void GetRoleUnionApply(List<Role_Union> roleUnions,List<Role_Union_Apply> roleUnionApplys)
    {
        // A null application list becomes an empty one, so the later Exists and Add calls have a
        // list to use.
        if (roleUnionApplys == null)
        {
            applyList = new List<Role_Union_Apply>();
        }
        else
        {
            applyList = roleUnionApplys;
        }

        GetUnionList(roleUnions);
    }

    [CommandID(GameServerType.GetUnionList)]
    [MethodType(MethodTypeEnum.Read)]
    public void GetUnionList(List<Role_Union> mRoleUnions)
    {
        roleUnions = mRoleUnions;

        // Existing rows are refreshed in place. A row past the end of the new list is destroyed
        // and removed, and i steps back so the row now at index i is not skipped.
        for (int i = 0; i < items.Count; i++)
        {
            if (i < roleUnions.Count)
            {
                items[i].ReshenInfo(roleUnions[i], applyList.Exists(c=>c.union_id == roleUnions[i].union_id));
                
            }
            else
            {
                Destroy(items[i].gameObject);
                items.RemoveAt(i);
                i--;
            }
        }

        // With 3 rows and 5 unions, this adds two clones. Each clone starts at the template's
        // local position with unit scale, and Reposition then lays all rows out.
        for (int i = items.Count; i < roleUnions.Count; i++)
        {
            Transform temp = Instantiate(itemTemplet.transform) as Transform;

            temp.parent = itemGrid.transform;
            temp.localScale = Vector3.one;

            temp.localPosition = itemTemplet.transform.localPosition;

            temp.GetComponent<JoinItemScript>().ReshenInfo(roleUnions[i], applyList.Exists(c => c.union_id == roleUnions[i].union_id));

            items.Add(temp.GetComponent<JoinItemScript>());
        }

        itemGrid.Reposition();
    }

    [CommandID(GameServerType.ApplyAddUnion)]
    [MethodType(MethodTypeEnum.Read)]
    public void ApplyAddUnion(Role_Union_Apply mRoleApplyApply)
    {
        if (mRoleApplyApply != null)
        {
            // A confirmed application is added locally and the stored union list is redrawn, so
            // that union's row switches to the applied state.
            applyList.Add(mRoleApplyApply);
            GetUnionList(roleUnions);
        }
    }
    

    void ClickBtnClose()
    {
        transform.parent.parent.gameObject.SetActive(false);
    }
}
