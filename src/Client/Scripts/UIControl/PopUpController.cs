/*
 * Runs a shared message box and a reward list. Each Open variant first clears both stored
 * callbacks. It then sets whether OK is visible, shows the box with its text, and stores at most
 * one callback: either the OK callback or the close callback. OnClickOK and Close blank the text,
 * hide the box and run their own callback. In the Home scene, two reward handlers are registered
 * with the client. A received reward list fills up to five icon slots.
 */
using UnityEngine;
using GameServer.Service;
using Client;
using GameLib.GameService;
using Protocol;
using System.Collections.Generic;
using GameServer.ShareModel;
using System;
/// <summary>
/// 弹窗
/// </summary>
public class PopUpController : MonoBehaviour
{
    public GameObject PopUpBoxes;
    public UILabel PopUpLabel;

    /// <summary>
    /// 点击ok要做的事情
    /// </summary>
    private PopUpDelegate popUpDelegate;

    //关闭窗口的时候需要传递的委托
    private PopUpDelegate popUpCloseDelegate;

    void Start()
    {
        // The reward handlers are only registered when this is created in the Home scene.
        if (Application.loadedLevelName == "Home")
        {
            Env.TheU3DClient.RegisterInvokeInstance(null, this, "GetTaskReward", new Type[] { typeof(List<ItemValue>) });
            Env.TheU3DClient.RegisterInvokeInstance(null, this, "ReceiveTaskReward", new Type[] { typeof(List<ItemValue>) });
        }
    }

    /// <summary>
    /// 打开弹窗
    /// </summary>
    /// <param name="str">显示内容</param>
    public void Open(string str, PopUpDelegate mDelegate, bool btnActive = true)
    {
        // Clearing both callbacks stops one left over from an earlier popup from firing on this
        // one.
        popUpDelegate = null;

        popUpCloseDelegate = null;
        PopUpBoxes.transform.FindChild("OK").gameObject.SetActive(btnActive);
        PopUpBoxes.SetActive(true);
        PopUpBoxes.GetComponentInChildren<UILabel>().text = str;
        // Only the OK callback is kept, so closing with X runs nothing.
        popUpDelegate = mDelegate;
    }

    /// <summary>
    /// 打开弹窗
    /// </summary>
    public void Open(string str, bool btnActive = true)
    {
        // Both callbacks stay null. Either button only hides the box.
        popUpDelegate = null;

        popUpCloseDelegate = null;
        PopUpBoxes.transform.FindChild("OK").gameObject.SetActive(btnActive);
        PopUpBoxes.SetActive(true);
        PopUpBoxes.GetComponentInChildren<UILabel>().text = str;
    }

    //点击X号关闭窗口的时候需要传递的方法
    public void OpenCloseHaveDelegate(string str, PopUpDelegate mDelegate, bool btnActive = true)
    {
        popUpDelegate = null;

        popUpCloseDelegate = null;

        PopUpBoxes.transform.FindChild("OK").gameObject.SetActive(btnActive);
        PopUpBoxes.SetActive(true);
        PopUpBoxes.GetComponentInChildren<UILabel>().text = str;

        // Only the close callback is set, so pressing OK just hides the box.
        popUpCloseDelegate = mDelegate;
    }
    public delegate void PopUpDelegate();

    /// <summary>
    /// 点击OK的方法
    /// </summary>
    void OnClickOK()
    {
        PopUpBoxes.GetComponentInChildren<UILabel>().text = string.Empty;
        // The box is hidden before the callback runs. A callback that opens a new popup therefore
        // keeps it visible.
        PopUpBoxes.SetActive(false);
        if (popUpDelegate != null)
        {
            popUpDelegate();
        }
    }

    void Close()
    {
        PopUpBoxes.GetComponentInChildren<UILabel>().text = string.Empty;
        PopUpBoxes.SetActive(false);
        if (popUpCloseDelegate != null)
        {
            popUpCloseDelegate();
        }
    }

    /// <summary>
    /// 隐藏奖励菜单
    /// </summary>
    void RewardClose()
    {
        transform.FindChild("Reward").gameObject.SetActive(false);
    }
    /// <summary>
    /// 查询任务奖励
    /// </summary>
    [MethodType(MethodTypeEnum.Service)]
    [CommandID(95)]
    public void GetTaskReward(List<ItemValue> data)
    {
    }

    /// <summary>
    /// 领取任务奖励
    /// </summary>
    [CommandID(91)]
    [MethodType(MethodTypeEnum.Notification)]
    public void ReceiveTaskReward(List<ItemValue> data)
    {
        // Reward notification 91 opens the reward list with the received items.
        SetListItemValue(data);
    }

    /// <summary>
    /// 设置显示奖励
    /// </summary>
    private void SetListItemValue(List<ItemValue> data)
    {
        transform.FindChild("Reward").gameObject.SetActive(true);
        Transform trn_List = transform.FindChild("Reward").FindChild("List");

        // j counts filled slots. It stops at 5, so rewards past the fifth are never shown.
        int j = 0;

        //把UISprite和Label清空，方便后面的判断忽略到无效的值
        for (int i = 0; i < 5; i++)
        {
            trn_List.transform.FindChild("Item" + i).FindChild("Icon").GetComponent<UISprite>().atlas = null;
            trn_List.transform.FindChild("Item" + i).FindChild("Label").GetComponent<UILabel>().text = string.Empty;
        }

        if (data != null)
        {
            for (int i = 0; i < data.Count; i++)
            {
                if (j < 5)
                {
                    trn_List.transform.FindChild("Item" + j).FindChild("Label").GetComponent<UILabel>().text = string.Empty + CommonMethod.SwapNum(data[i].nValue);
                    // Reputation and experience are mapped explicitly. Any other type code is cast
                    // straight to GameDataType.
                    switch (data[i].nType)
                    {
                        // 声望
                        case 14005:

                            CommonMethod.SetSprite(GameDataType.Reputation, data[i].nItemID
                                , trn_List.transform.FindChild("Item" + j).FindChild("Icon").GetComponent<UISprite>());

                            break;

                        //经验
                        case 14004:
                            trn_List.transform.FindChild("Item" + j).FindChild("Icon").GetComponent<UISprite>().atlas =
                                Resources.Load<UIAtlas>("Common/Atlases/Icon");
                            trn_List.transform.FindChild("Item" + j).FindChild("Icon").GetComponent<UISprite>().spriteName = "jingyan";

                            break;
                        default:

                            CommonMethod.SetSprite((GameDataType)data[i].nType, data[i].nItemID,
                                   trn_List.transform.FindChild("Item" + j).FindChild("Icon").GetComponent<UISprite>());

                            break;
                    }

                    // MakePixelPerfect sets the icon to its sprite size. The diamond scale below
                    // must come after it or it would be overwritten.
                    trn_List.transform.FindChild("Item" + j).FindChild("Icon").GetComponent<UISprite>().MakePixelPerfect();
                    if (data[i].nType == 15002)//钻石的时候，钻石图标放大
                    {
                        trn_List.transform.FindChild("Item" + j).FindChild("Icon").localScale = new Vector3(75, 75, 1);
                    }


                    // Example: with 7 items, items 0 to 4 fill Item0 to Item4 and the last two are
                    // skipped.
                    j++;
                }
            }
        }
    }
}
