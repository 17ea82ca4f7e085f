/*
 * Shows the detail pane for one selected activity. Assigning ActivityData stores it and runs
 * UpdateInfo with Reposition true. UpdateInfo reads the activity's rewards from the role data,
 * ordered by pos, and picks one of three layouts. If the first reward has is_submit 0, only text
 * labels are shown. If there are no dates and no introduction, the reward list fills the whole
 * pane. Otherwise the text sits on top and the rewards below. Reward rows are reused by name, and
 * the TimeCount coroutine keeps the remaining-time label current.
 */
using System.Collections;
using System.Linq;
using GameServer.Model;
using UnityEngine;

/// <summary>
/// 活动信息界面
/// </summary>
public class ActivityInfo : MonoBehaviour
{
    /// <summary>
    /// 当前对象
    /// </summary>
    public static ActivityInfo mInstance;

    /// <summary>
    /// 活动数据
    /// </summary>
    private Activity mActivityData;

    /// <summary>
    /// 所有Label面板
    /// </summary>
    public GameObject AllLabelPanel;

    /// <summary>
    /// 所有面板
    /// </summary>
    public GameObject AllPanel;

    /// <summary>
    /// 顶部面板
    /// </summary>
    public GameObject TopPanel;

    /// <summary>
    /// 底部面板
    /// </summary>
    public GameObject ButtomPanel;

    /// <summary>
    /// 所有的Label
    /// </summary>
    public Transform AllLabels;

    /// <summary>
    /// 所有的时间标签
    /// </summary>
    public Transform AllLabelTime;

    /// <summary>
    /// 所有的倒计时标签
    /// </summary>
    public Transform AllLabelLeftTime;

    /// <summary>
    /// 所有的介绍标签
    /// </summary>
    public Transform AllLabelIntroduce;

    /// <summary>
    /// 顶部标签
    /// </summary>
    public Transform TopLabels;

    /// <summary>
    /// 活动时间
    /// </summary>
    public Transform Time;

    /// <summary>
    /// 活动剩余时间
    /// </summary>
    public Transform LeftTime;

    /// <summary>
    /// 活动简介
    /// </summary>
    public Transform Introduce;

    /// <summary>
    /// 奖励列表
    /// </summary>
    public Transform RewardList;

    /// <summary>
    /// 奖励物件原型
    /// </summary>
    public GameObject ActivityRewardPrefab;

    /// <summary>
    /// 活动数据
    /// </summary>
    public Activity ActivityData
    {
        get
        {
            return mActivityData;
        }
        set
        {
            mActivityData = value;
            // Passing true makes every new assignment scroll the reward list back to the top.
            UpdateInfo(true);
        }
    }

    void OnEnable()
    {
        // mInstance is set only while this component is enabled and cleared on disable, so a null
        // value means the pane is not showing.
        mInstance = this;
    }

    void OnDisable()
    {
        mInstance = null;
    }

    /// <summary>
    /// 更新信息
    /// </summary>
    /// <param name="Reposition">如果为True，则将滚动的物件置回顶端</param>
    public void UpdateInfo(bool Reposition = false)
    {
        // This stops a TimeCount started by name on an earlier call, so an old activity's
        // countdown cannot keep writing to the label. It runs before the null check, so clearing
        // the activity also stops it.
        StopCoroutine("TimeCount");
        if (ActivityData == null)
        {
            gameObject.SetActive(false);
            return;
        }
        gameObject.SetActive(true);
        // maxCount is the reward count at which dragging is turned on: 3 when the reward list is
        // in the bottom panel, 4 when it fills the whole pane.
        int maxCount = 3;

        // Index 0 is the reward with the lowest pos, and its is_submit value decides the layout
        // below.
        var ars = Client.GameRoleData.RoleData.baseActivityReward.Where(c => c.activity_id == ActivityData.activity_id).OrderBy(c => c.pos).ToList();
        // The text-only layout has no reward list, so the reward rows below are neither touched
        // nor repositioned.
        if (ars[0].is_submit == 0)
        {
            AllPanel.SetActive(false);
            TopPanel.SetActive(false);
            ButtomPanel.SetActive(false);
            AllLabelPanel.SetActive(true);

            // The time rows are hidden only when both dates are null; in every other case both
            // dates are formatted.
            if (ActivityData.start_time == null && ActivityData.end_time == null)
            {
                AllLabelTime.gameObject.SetActive(false);
                AllLabelLeftTime.gameObject.SetActive(false);
            }
            else
            {
                AllLabelTime.gameObject.SetActive(true);
                AllLabelLeftTime.gameObject.SetActive(true);
                AllLabelTime.Find("Value").GetComponent<UILabel>().text = ActivityData.start_time.Value.ToString("yyyy年MM月dd日")
                    + " 至 " + ActivityData.end_time.Value.ToString("yyyy年MM月dd日");
                StartCoroutine("TimeCount");
            }

            if (string.IsNullOrEmpty(ActivityData.intruduction))
            {
                AllLabelIntroduce.gameObject.SetActive(false);
            }
            else
            {
                AllLabelIntroduce.gameObject.SetActive(true);
                UILabel label = AllLabelIntroduce.Find("Value").GetComponent<UILabel>();
                label.text = string.Empty;
                // The verbatim @"\n" splits on the two characters backslash and n, not on a
                // newline. Each non-empty piece is followed by a real newline. For example, the
                // stored text A\nB becomes "A", a line break, "B" and a line break.
                string[] intruduction = ActivityData.intruduction.Split(new string[] { @"\n" }, System.StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < intruduction.Length; i++)
                {
                    label.text += intruduction[i] + "\n";
                }
            }
            // The table is re-laid out because rows were just hidden or shown, and the panel is
            // then refreshed so the change draws.
            AllLabels.GetComponent<UITable>().Reposition();
            transform.GetComponent<UIPanel>().Refresh();
        }
        else
        {
            // This layout is used only when there is no start date, no end date and no
            // introduction.
            if (ActivityData.start_time == null && ActivityData.end_time == null && string.IsNullOrEmpty(ActivityData.intruduction))
            {
                AllPanel.SetActive(true);
                TopPanel.SetActive(false);
                ButtomPanel.SetActive(false);
                AllLabelPanel.SetActive(false);
                transform.GetComponent<UIPanel>().Refresh();
                maxCount = 4;
                // The RewardList field is replaced with the list under whichever panel is active.
                // The row loop, ResetPosition and the drag toggle below all use this replaced
                // value.
                RewardList = AllPanel.transform.Find("RewardList").transform;
            }
            else
            {
                AllPanel.SetActive(false);
                TopPanel.SetActive(true);
                ButtomPanel.SetActive(true);
                AllLabelPanel.SetActive(false);
                RewardList = ButtomPanel.transform.Find("RewardList").transform;
                maxCount = 3;

                if (ActivityData.start_time == null && ActivityData.end_time == null)
                {
                    Time.gameObject.SetActive(false);
                    LeftTime.gameObject.SetActive(false);
                }
                else
                {
                    Time.gameObject.SetActive(true);
                    LeftTime.gameObject.SetActive(true);
                    Time.Find("Value").GetComponent<UILabel>().text = ActivityData.start_time.Value.ToString("yyyy年MM月dd日")
                        + " 至 " + ActivityData.end_time.Value.ToString("yyyy年MM月dd日");
                    StartCoroutine("TimeCount");
                }

                if (string.IsNullOrEmpty(ActivityData.intruduction))
                {
                    Introduce.gameObject.SetActive(false);
                }
                else
                {
                    Introduce.gameObject.SetActive(true);
                    UILabel label = Introduce.Find("Value").GetComponent<UILabel>();
                    label.text = string.Empty;
                    string[] intruduction = ActivityData.intruduction.Split(new string[] { @"\n" }, System.StringSplitOptions.RemoveEmptyEntries);
                    for (int i = 0; i < intruduction.Length; i++)
                    {
                        label.text += intruduction[i] + "\n";
                    }
                }
                TopLabels.GetComponent<UITable>().Reposition();
                transform.GetComponent<UIPanel>().Refresh();
            }


            for (int i = 0; i < ars.Count; i++)
            {
                // Rows are looked up by name with a two-digit index; for example, index 3 looks
                // for "ActivityReward03". A missing row is made from the prefab and given a zero
                // local position and unit scale, so later calls reuse it.
                Transform t = RewardList.Find("ActivityReward" + i.ToString("00"));
                if (t == null)
                {
                    GameObject go = (GameObject)Instantiate(ActivityRewardPrefab);
                    t = go.transform;
                    t.name = "ActivityReward" + i.ToString("00");
                    t.parent = RewardList;
                    t.localPosition = Vector3.zero;
                    t.localScale = Vector3.one;
                }
                t.GetComponent<ActivityRewardObject>().ActivityReward = ars[i];
            }
            // Leftover rows from a longer earlier list are given null, which makes
            // ActivityRewardObject hide them.
            for (int i = ars.Count; i < RewardList.childCount; i++)
            {
                RewardList.Find("ActivityReward" + i.ToString("00")).GetComponent<ActivityRewardObject>().ActivityReward = null;
            }

            RewardList.GetComponent<UIGrid>().Reposition();

            if (Reposition)
            {
                // The reset waits for the end of the frame, after the grid reposition above has
                // taken effect.
                StartCoroutine(ResetPosition());
            }
            // For example, two rewards with a threshold of 3 leave the list fixed, and three or
            // more make it draggable.
            RewardList.GetComponent<UIDraggablePanel>().enabled = ars.Count >= maxCount;
        }
    }

    private IEnumerator ResetPosition()
    {
        yield return new WaitForEndOfFrame();
        RewardList.GetComponent<UIDraggablePanel>().ResetPosition();
    }

    private IEnumerator TimeCount()
    {
        // TopPanel is active only in the split layout, so this picks LeftTime there and
        // AllLabelLeftTime in the text-only layout.
        UILabel label = TopPanel.activeSelf ? LeftTime.Find("Value").GetComponent<UILabel>() : AllLabelLeftTime.Find("Value").GetComponent<UILabel>();
        // The countdown runs only once start_time has passed. With no start time, or before the
        // start, the label reads "未开始" in red.
        if (ActivityData.start_time != null && System.DateTime.Now >= ActivityData.start_time.Value)
        {
            // The remaining time is recomputed from the clock once a second. For example, 1 day 2
            // hours 3 minutes 4 seconds left shows "1天2小时3分4秒". When the time turns negative the
            // loop ends and "已结束" is shown in red; if the end has already passed, this happens at
            // once.
            var ts = (ActivityData.end_time - System.DateTime.Now).Value;
            label.color = new Color(30f / 255, 173f / 255, 57f / 255);//绿色
            while (ts >= System.TimeSpan.Zero)
            {
                label.text = (int)ts.TotalDays + "天" + ts.Hours + "小时" + ts.Minutes + "分" + ts.Seconds + "秒";
                yield return new WaitForSeconds(1);
                ts = (ActivityData.end_time - System.DateTime.Now).Value;
            }
            label.color = Color.red;
            label.text = "已结束";
        }
        else
        {
            label.color = Color.red;
            label.text = "未开始";
        }
    }
}
