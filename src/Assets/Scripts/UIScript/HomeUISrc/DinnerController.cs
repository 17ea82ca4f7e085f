/*
 * Records whether it is mealtime from the server's Notify reply to Func_ask_dinner_time. The
 * home-screen dinner icon is shown only while that reply is above zero, and the panel label is set
 * each time the panel opens.
 */
using UnityEngine;
using Client;
using GameLib.GameService;

/// <summary>
/// 用餐：饭点时可领取免费体力
/// </summary>
public class DinnerController : MonoBehaviour
{
    // 饭点询问的返回，大于 0 为可领取
    private int force;

    void OnEnable()
    {
        // Uses the last notified value. Before any notify, force is 0, so the not-mealtime text
        // shows.
        transform.FindChild("Label").GetComponent<UILabel>().text = force > 0 ? "用餐时间到了，可领取体力" : "现在不是用餐时间";
    }

    private Transform DinnerIcon
    {
        get { return SceneControl.HomeUICamera.transform.FindChild("Anchor/Panel/HomeUI/TopRight/MenuTop/Dinner/Sprite"); }
    }

    /// <summary>
    /// 饭点询问的返回
    /// </summary>
    [CommandID(Function_List.Func_ask_dinner_time)]
    [MethodType(MethodTypeEnum.Notify)]
    public void ForceInTime(int retValue)
    {
        force = retValue;
        DinnerIcon.gameObject.SetActive(force > 0);
    }

    private void Close()
    {
        gameObject.SetActive(false);
    }
}
