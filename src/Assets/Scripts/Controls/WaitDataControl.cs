/*
 * Runs one overlay that serves two separate states: waiting for server data, shown as a spinner,
 * and loading a scene, shown as a progress bar. The game object stays active while either
 * isWaiting or isLoading is set. Each End method hides the object only when the other flag is
 * clear. WaitData can delay the spinner, and Update shows it once the time has passed. LoadBegin
 * resets the bar and loads the scene asynchronously. LoadEnd, called in the new scene, waits for
 * the slider to reach 1 and then hides the bar.
 */
using System.Collections;
using Client;
using UnityEngine;

/// <summary>
/// 等待与加载: WaitData 显示等待(转圈), LoadBegin 显示进度条并加载场景, 新场景用 LoadEnd 等进度条走完
/// </summary>
public class WaitDataControl : MonoBehaviour
{
    // 进度条上星星移动的最大距离
    public static float BarMax = 800f;
    // 进度条上的提示文字
    public static string labelTip = "正在加载，请稍候...";

    // 等待时的转圈
    public GameObject WaitPanel;
    // 加载进度条: Bar(UISlider, 子物体 Label 显示百分比), Label(提示), Stars/Stars
    public GameObject ProgressBar;

    /// <summary>
    /// True between WaitData and WaitDataEnd.
    /// </summary>
    private bool isWaiting;
    private bool isLoading;
    /// <summary>
    /// Time.time at or after which Update shows the spinner.
    /// </summary>
    private float showTime;

    void Update()
    {
        if (isWaiting && !WaitPanel.activeSelf && Time.time >= showTime)
        {
            WaitPanel.SetActive(true);
        }
    }

    /// <summary>
    /// 开始等待数据, waitTime 秒后还在等就显示转圈
    /// </summary>
    public void WaitData(float waitTime = 0f)
    {
        // Repeat calls are ignored, so the first call's waitTime stays in force.
        if (isWaiting)
        {
            return;
        }
        isWaiting = true;
        showTime = Time.time + waitTime;
        gameObject.SetActive(true);
        // A waitTime of zero or less shows the spinner at once. Otherwise Update shows it later.
        WaitPanel.SetActive(waitTime <= 0f);
    }

    /// <summary>
    /// 等待结束(加载中时进度条留着)
    /// </summary>
    public void WaitDataEnd(GameObject go = null)
    {
        isWaiting = false;
        WaitPanel.SetActive(false);
        // Keeps the overlay while a scene is loading, so the progress bar stays visible.
        if (!isLoading)
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 显示进度条, seconds 秒后加载场景(新场景用 LoadEnd 走完进度条)
    /// </summary>
    public void LoadBegin(string sceneName, float seconds = 0f)
    {
        isLoading = true;
        gameObject.SetActive(true);
        ProgressBar.SetActive(true);
        ProgressBar.transform.FindChild("Label").GetComponent<UILabel>().text = labelTip;
        StartCoroutine(Loading(sceneName, seconds));
    }

    private IEnumerator Loading(string sceneName, float seconds)
    {
        SetProgress(0f);
        yield return new WaitForSeconds(seconds);
        // The scene load starts after the optional delay and the end of the current frame, so the
        // reset bar is drawn first.
        yield return new WaitForEndOfFrame();
        AsyncOperation async = Application.LoadLevelAsync(sceneName);
        while (!async.isDone)
        {
            SetProgress(async.progress);
            yield return null;
        }
    }

    private void SetProgress(float value)
    {
        ProgressBar.transform.FindChild("Bar").GetComponent<UISlider>().sliderValue = value;
        // For example, progress 0.5 shows "50%" and puts the stars at x = 0.5 * 800 = 400.
        ProgressBar.transform.FindChild("Bar/Label").GetComponent<UILabel>().text = (value * 100) + "%";
        ProgressBar.transform.FindChild("Stars/Stars").localPosition = new Vector3(value * BarMax, 0, 0);
    }

    /// <summary>
    /// 新场景里: 等进度条走满后关掉进度条
    /// </summary>
    public IEnumerator LoadEnd(SceneControl.NoParameterDelegate callBack)
    {
        isLoading = true;
        gameObject.SetActive(true);
        ProgressBar.SetActive(true);
        UISlider bar = ProgressBar.transform.FindChild("Bar").GetComponent<UISlider>();
        // The loop ends only when the slider value reaches 1.
        while (bar.sliderValue < 1f)
        {
            yield return null;
        }
        isLoading = false;
        ProgressBar.SetActive(false);
        if (!isWaiting)
        {
            gameObject.SetActive(false);
        }
        if (callBack != null)
        {
            callBack();
        }
    }

    /// <summary>
    /// 等服务器发来要查看的玩家数据(GRole_Datas.GetOtherRoleData), 然后调用 callBack
    /// </summary>
    public IEnumerator WaitOtherRoleData(SceneControl.NoParameterDelegate callBack)
    {
        // Clears the old data first, so an earlier reply is not taken as the new one.
        GameRoleData.RoleData.otherRoleInfo = null;
        WaitData();
        while (GameRoleData.RoleData.otherRoleInfo == null)
        {
            yield return null;
        }
        WaitDataEnd();
        // callBack is invoked without a null check, so it must be given.
        callBack();
    }
}
