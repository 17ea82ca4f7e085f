/*
 * Lists the members a leader can hand the union to, skipping index 0 of the sorted member list,
 * which is the local player. Each row sends the transfer request itself. A successful reply to 172
 * hides this panel and sends 163.
 */
using UnityEngine;
using System.Collections.Generic;
using GameServer.ShareModel;
using GameLib.GameService;
using Client;

public class TransferBpScript : MonoBehaviour
{
    public TransferItemScirpt itemTemplet;
    public UIGrid itemGrid;
    List<TransferItemScirpt> items = new List<TransferItemScirpt>();

    void Start()
    {
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "TransferUnion", typeof(bool));
    }
    public void RefreshInfo(List<UnionMember> mUnionMembers)
    {
        // Row i shows member i+1. For example, 4 members give 3 rows for members 1 to 3, and
        // surplus rows are destroyed, with i-- undoing RemoveAt's shift.
        for (int i = 0; i < items.Count; i++)
        {
            if (i + 1 < mUnionMembers.Count)
            {
                items[i].RefreshInfo(mUnionMembers[i + 1]);
            }
            else
            {
                Destroy(items[i].gameObject);
                items.RemoveAt(i);
                i--;
            }
        }
        // Keeps the same offset of one when creating missing rows from the template.
        for (int j = items.Count; j + 1 < mUnionMembers.Count; j++)
        {
            Transform go = Instantiate(itemTemplet.transform) as Transform;
            go.parent = itemGrid.transform;
            go.localScale = Vector3.one;
            go.localPosition = itemTemplet.transform.localPosition;
            go.GetComponent<TransferItemScirpt>().RefreshInfo(mUnionMembers[j + 1]);
            items.Add(go.GetComponent<TransferItemScirpt>());
        }
        itemGrid.Reposition();
    }
    void ClickClose()
    {
        gameObject.SetActive(false);
    }
    [MethodType(default(MethodTypeEnum)), CommandID(172)]
    public void TransferUnion(bool sucess)
    {
        if (sucess)
        {
            // On failure the panel stays open.
            gameObject.SetActive(false);
            Env.TheU3DClient.BeginInvokeServiceService(163);
        }
    }

}
