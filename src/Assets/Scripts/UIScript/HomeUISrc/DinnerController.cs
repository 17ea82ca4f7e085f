using System;
using UnityEngine;
using Client;
using GameLib.GameService;

/// <summary>
/// 用餐：饭点时可领取免费体力
/// </summary>
public class DinnerController : MonoBehaviour
{
    // 本次饭点可领取的体力，0 为不可领取
    private int force;

    void Start()
    {
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "GetDailyForce", new Type[] { typeof(bool) });
    }

    void OnEnable()
    {
        transform.FindChild("Label").GetComponent<UILabel>().text = force > 0 ? "用餐时间到了，可领取" + force + "点体力" : "现在不是用餐时间";
    }

    private Transform DinnerIcon
    {
        get { return SceneControl.HomeUICamera.transform.FindChild("Anchor/Panel/HomeUI/TopRight/MenuTop/Dinner/Sprite"); }
    }

    /// <summary>
    /// 饭点询问的返回：可领取的体力
    /// </summary>
    [CommandID(208)]
    [MethodType(MethodTypeEnum.Notify)]
    public void ForceInTime(int retValue)
    {
        force = retValue;
        DinnerIcon.gameObject.SetActive(force > 0);
    }

    private void OnClickGet()
    {
        if (force <= 0)
        {
            SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("现在不是用餐时间");
            return;
        }
        Env.TheU3DClient.BeginInvokeServiceService(209, new object[0]);
    }

    [CommandID(209)]
    [MethodType(MethodTypeEnum.Notify)]
    public void GetDailyForce(bool retValue)
    {
        if (!retValue)
        {
            SceneControl.ShowMessage.GetComponent<ShowMessage>().Show(ChineseScript.DoFailed);
            return;
        }
        SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("领取了" + force + "点体力");
        force = 0;
        DinnerIcon.gameObject.SetActive(false);
        gameObject.SetActive(false);
    }

    private void Close()
    {
        gameObject.SetActive(false);
    }
}
