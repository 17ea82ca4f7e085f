/*
 * Lists gift entries from the base gift table, one slot per gift type, and handles the server's
 * gift callbacks. Awake registers GetRoleGift and GiftReward before OnEnable sends request 128.
 * The reply to that request replaces the role's gift list, while a GiftReward reply appends one
 * gift and shows a result message. Both callbacks then rebuild the slots in UpdateInfo.
 */
using UnityEngine;
using Client;
using GameLib.GameService;
using System.Linq;
using GameServer.Model;

public class GiftController : MonoBehaviour 
{
    public GameObject GiftPrefab;

    public Transform GiftList;

    public GameObject ExchangeCodePanel;
    public UIInput mInput;   
    
    void Awake()
    {
        //获得角色礼包的回掉
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "GetRoleGift", new System.Type[] { typeof(Role_Gifts[]) });

        Env.TheU3DClient.RegisterInvokeInstance(null, this, "GiftReward", new System.Type[] { typeof(Role_Gifts) });
    }

    void Start()
    {
        GiftList.GetComponent<UIDraggablePanel>().ResetPosition();
    }

    void OnEnable()
    {
        //获得角色礼包信息
        Env.TheU3DClient.BeginInvokeServiceService(128);
    }

    [MethodType(MethodTypeEnum.Callback)]
    [CommandID(128)]
    public void GetRoleGift(Role_Gifts[] data) 
    {
        if (data == null)
        {
            return;
        }

        // The returned array replaces the whole stored list; a null reply returns early and leaves
        // both the list and the display unchanged.
        GameRoleData.RoleData.roleGifts = data.ToList();

        UpdateInfo();
    }

    [MethodType(MethodTypeEnum.Callback)]
    [CommandID(127)]
    public void GiftReward(Role_Gifts data)
    {
        if (data == null)
        {
            SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("领取失败");
            return;
        }

        GameRoleData.RoleData.roleGifts.Add(data);

        SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("领取成功，请前往邮箱查看");

        UpdateInfo();
    }

    void UpdateInfo()
    {
        // One slot per distinct type_id, named Gift00, Gift01, … in group order. Existing slots
        // are reused, and missing ones are made from GiftPrefab under GiftList.
        var groupType = GameFileData.BaseData.baseGift.GroupBy(c => c.type_id);
        int index = 0;

        //遍历已有礼包
        foreach (var gifts in groupType)
        {
            Transform gameObject = GiftList.FindChild("Gift" + index.ToString("00"));

            if (gameObject == null)
            {
                GameObject giftPrefab =  Instantiate(GiftPrefab) as GameObject;
                giftPrefab.transform.parent = GiftList;
                giftPrefab.name = "Gift" + index.ToString("00");
                giftPrefab.transform.localPosition = Vector3.zero;
                giftPrefab.transform.localScale = Vector3.one;
                giftPrefab.GetComponent<GiftObject>().GiftData = gifts.ToList();
                gameObject = giftPrefab.transform;
            }
            else
            {
                gameObject.GetComponent<GiftObject>().GiftData = gifts.ToList();
            }

            // Any UIPanel component on a slot is removed, whether the slot was reused or just
            // created.
            if (gameObject.GetComponent<UIPanel>() != null)
            {
                Destroy(gameObject.GetComponent<UIPanel>());
            }

            index++;
        }

        //清空多余的礼包
        for (int i = groupType.Count(); i < GiftList.childCount; i++)
        {
            GiftList.FindChild("Gift" + i.ToString("00")).GetComponent<GiftObject>().GiftData = null;
        }

        // The table is laid out again after slots are added or changed.
        GiftList.GetComponent<UITable>().Reposition();
    }

    void OnClickCode()
    {
        ExchangeCodePanel.SetActive(true);
        mInput.text = string.Empty;
    }

    void OnClickCodeDefine()
    {
        if (mInput.text != null)
        {
        }
    }

    void OnClickCodeClose()
    {
        ExchangeCodePanel.SetActive(false);
    }

    void OnClickClose()
    {
        this.gameObject.SetActive(false);
    }
}
