/*
 * Runs the daily sign-in panel. OnEnable sends request 100, and the server's replies arrive in the
 * two handlers registered in Awake. Those handlers update the static isSignToday flag and, after a
 * successful sign-in, the role's sign-in count, then rebuild the panel when it is shown and
 * refresh the home menu's sign-in icon. UpdateInfo builds a list of milestone days from sign-in
 * config rows with reward_type 1, marks the days already reached and the next one, and fills
 * today's reward slots. Because isSignToday is static, every instance and every later opening of
 * the panel share it.
 */
using UnityEngine;
using GameServer.Model;
using System.Linq;
using Client;
using GameLib.GameService;
using GameServer.ShareModel;

/// <summary>
/// 玩家每日签到处理
/// </summary>
public class SignInController : MonoBehaviour {
    //是否自动弹出
    public static bool AutoOpen = true;
    //今天是否签到
    public static bool isSignToday = false;

    public UILabel TotalSignNum;
    public Transform LeftList;
    public Transform RightPanel;
    public Transform TodayItemList;
    public GameObject TodayIsSign;

    /// <summary>
    /// 登记服务端自动发送当前玩家签到状态
    /// </summary>
    void Awake() {
        // Handlers are registered by method name with one bool parameter, so these strings must
        // match the method names below exactly.
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "RequstRoleSignIn", typeof(bool));

        Env.TheU3DClient.RegisterInvokeInstance(null, this, "RoleDaySignIn", typeof(bool));
     }

    void OnEnable() {
        // The id matches the CommandID on RequstRoleSignIn, so the lists stay hidden until that
        // reply arrives and calls UpdateInfo.
        Env.TheU3DClient.BeginInvokeServiceService(100);
     }

    void OnDisable() {
        // Hiding both parts here means a reopened panel shows nothing stale until fresh server
        // data rebuilds it.
        LeftList.gameObject.SetActive(false);
        RightPanel.gameObject.SetActive(false);
     }

    /// <summary>
    /// 服务端主动给与来玩家签到状态
    /// </summary>
    /// <param name="value"></param>
    [CommandID(100)]
    [MethodType(MethodTypeEnum.Authorized)]
    public void RequstRoleSignIn(bool value) {
        isSignToday = value;
        // A reply can arrive while the panel is inactive; in that case only the flag and the home
        // icon are updated.
        if(gameObject.activeInHierarchy) {
            UpdateInfo();
         }
        OpenIsSignToday();
     }

    /// <summary>
    /// 玩家每日签到服务器响应
    /// </summary>
    /// <param name="value">是否签到成功</param>
    [MethodType(MethodTypeEnum.Authorized)]
    [CommandID(101)]
    public void RoleDaySignIn(bool value) {
        if(value) {
            isSignToday = true;
            // The local counter is incremented so the totals and milestone marks update without
            // another request; on a false reply nothing changes except the icon refresh.
            GameRoleData.RoleData.roleInfoOther.role_signin_count++;
            UpdateInfo();
            SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("签到成功，请到背包查看奖励.");
         }
        OpenIsSignToday();
     }

    /// <summary>
    /// 刷新数据
    /// </summary>
    void UpdateInfo() {
        LeftList.gameObject.SetActive(true);
        RightPanel.gameObject.SetActive(true);
        // Each group is one milestone day holding its reward rows. For example, rows with days 3,
        // 3 and 7 give two groups: day 3 with two items and day 7 with one. Sorting first keeps
        // the groups in ascending day order.
        var SignIn = GameFileData.BaseData.baseSignIn.Where(c => c.reward_type == 1).OrderBy(c => c.reward_day).GroupBy(c => c.reward_day).ToList();
        bool isFirst = true;
        for(int i = 0; i < LeftList.childCount; i++) {
            // Children must be named Sign00, Sign01 and so on; child i shows the i-th milestone,
            // and children beyond the number of milestones are hidden.
            var SignObject = LeftList.FindChild("Sign" + i.ToString("00"));
            if(i < SignIn.Count) {
                SignObject.gameObject.SetActive(true);
                var SignNumberLabel = SignObject.FindChild("Num").GetComponent<UILabel>();
                var number = SignIn[i].ToList()[0].reward_day;
                SignNumberLabel.text = number.ToString();
                // Reward slot j shows the j-th reward of the milestone; slots with no reward get
                // null.
                for(var j = 0; j < SignObject.FindChild("ItemList").childCount; j++) {
                    if(j < SignIn[i].ToList().Count) {
                        ItemValue value = new ItemValue {
                            nItemID = SignIn[i].ToList()[j].item_id,
                            nType = SignIn[i].ToList()[j].item_type,
                            nValue = SignIn[i].ToList()[j].item_value
                        };
                        SignObject.FindChild("ItemList").FindChild("Reward" + j.ToString("00")).GetComponent<EmailRewardObject>().UpdateInfo(value);
                     } else {
                        SignObject.FindChild("ItemList").FindChild("Reward" + j.ToString("00")).GetComponent<EmailRewardObject>().UpdateInfo(null);
                     }
                 }
                // A milestone counts as collected once the total sign-in count reaches its day.
                if(GameRoleData.RoleData.roleInfoOther.role_signin_count >= SignIn[i].ToList()[0].reward_day) {
                    SignObject.FindChild("IsGet").gameObject.SetActive(true);
                 } else {
                    SignObject.FindChild("IsGet").gameObject.SetActive(false);
                 }
                // isFirst lets only the lowest unreached day get the Next marker. With a count of
                // 5 and days 3, 7 and 14: day 3 is marked collected, day 7 gets Next, and day 14
                // gets neither.
                if(SignIn[i].ToList()[0].reward_day > GameRoleData.RoleData.roleInfoOther.role_signin_count && isFirst) {
                    isFirst = false;
                    SignObject.FindChild("Next").gameObject.SetActive(true);
                    // Days below 10 are padded with spaces, so 7 gives "签到 7 次" while 14 gives
                    // "签到14次".
                    string Label = "签到" + (SignIn[i].ToList()[0].reward_day < 10 ? (" " + SignIn[i].ToList()[0].reward_day + " 次") : (SignIn[i].ToList()[0].reward_day + "次"));
                    SignObject.FindChild("Next/Label").GetComponent<UILabel>().text = Label;
                 } else {
                    SignObject.FindChild("Next").gameObject.SetActive(false);
                 }
             } else {
                SignObject.gameObject.SetActive(false);
             }
         }

        TotalSignNum.text = GameRoleData.RoleData.roleInfoOther.role_signin_count.ToString();

        TodayIsSign.SetActive(isSignToday);

        // Once today is signed the count already includes today, so rows for that day are shown;
        // otherwise the next day's rows are. A count of 5 before signing selects day 6. Rows of
        // every reward_type match here.
        var data = GameFileData.BaseData.baseSignIn
            .Where(c => c.reward_day == (isSignToday ? GameRoleData.RoleData.roleInfoOther.role_signin_count : GameRoleData.RoleData.roleInfoOther.role_signin_count + 1))
            .ToList();

        for(int i = 0; i < TodayItemList.childCount; i++) {
            var rewardItem = TodayItemList.FindChild("Reward" + i.ToString("00"));
            if(i < data.Count) {
                ItemValue value = new ItemValue {
                    nItemID = data[i].item_id,
                    nType = data[i].item_type,
                    nValue = data[i].item_value
                };
                rewardItem.GetComponent<EmailRewardObject>().UpdateInfo(value);
             } else {
                rewardItem.GetComponent<EmailRewardObject>().UpdateInfo(null);
             }
         }
     }

    /// <summary>
    /// 点击签到按钮
    /// </summary>
    void OnClickSign() {
        if(!isSignToday) {
            // When the local flag says today is already signed, no request is sent.
            Env.TheU3DClient.BeginInvokeServiceService(101);
         } else {
            SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("今日已签到.");
         }
     }

    /// <summary>
    /// 关闭签到界面
    /// </summary>
    void OnClickClose() {
        gameObject.SetActive(false);
     }

    void OpenIsSignToday() {
        // When SystemOpen reports this feature closed, the home menu is left untouched.
        if(!SystemOpen.IsSystemOpen(28)) {
            return;
         }
        Transform SignIcon = SceneControl.HomeUICamera.transform.FindChild("Anchor/Panel/HomeUI/TopRight/MenuTop/Check");
        SignIcon.gameObject.SetActive(!isSignToday);
        // The menu is re-laid out after the icon's visibility changes, using the first
        // MenuArrangement on that object.
        SceneControl.HomeUICamera.transform.FindChild("Anchor/Panel/HomeUI/TopRight/MenuTop").GetComponents<MenuArrangement>()[0].MenuGoPosition();
     }
 }
