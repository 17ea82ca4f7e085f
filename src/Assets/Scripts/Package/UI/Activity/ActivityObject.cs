/*
 * Shows one entry in the activity list. Assigning ActivityData refreshes the entry's name, icon,
 * optional discount sprite and a highlight, and a null value hides the entry. The highlight
 * appears when one of the activity's rewards is finished but not yet collected. Clicking the entry
 * makes it the current activity on ActivityController.mInstance.
 */
using System.Linq;
using GameServer.Model;
using UnityEngine;

/// <summary>
/// 活动对象
/// </summary>
public class ActivityObject : MonoBehaviour
{
    /// <summary>
    /// 活动数据
    /// </summary>
    private Activity mActivityData;

    /// <summary>
    /// 活动图标
    /// </summary>
    public UISprite ActivityIcon;

    /// <summary>
    /// 活动名称
    /// </summary>
    public UILabel ActivityName;

    public UISprite background;

    public UISprite Discount;

    public UISprite back;

    public GameObject mark;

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
            UpdateInfo();
        }
    }

    /// <summary>
    /// 更新信息
    /// </summary>
    private void UpdateInfo()
    {
        if (ActivityData == null)
        {
            gameObject.SetActive(false);
            return;
        }
        gameObject.SetActive(true);
        ActivityName.text = ActivityData.name;
        ActivityIcon.spriteName = ActivityData.sprite1;
        if (!string.IsNullOrEmpty(ActivityData.sprite2))
        {
            Discount.gameObject.SetActive(true);
            Discount.spriteName = ActivityData.sprite2;
            // The discount sprite is resized to its source pixel size because different sprite2
            // images can differ in size.
            Discount.MakePixelPerfect();
        }
        else
        {
            Discount.gameObject.SetActive(false);
        }
        

        // The flag is true when any reward of this activity has a role record with is_over 1 and
        // is_get_reward 0. The loop stops at the first match, and the flag then shows the mark and
        // swaps the frame to "hongkuang".
        bool flag = false;
        var ars = Client.GameRoleData.RoleData.baseActivityReward.Where(c => c.activity_id == ActivityData.activity_id).ToList();
        foreach (var item in ars)
        {
            var ra = Client.GameRoleData.RoleData.roleActivity.FirstOrDefault(c => c.activity_reward_id == item.activity_reward_id);
            if (ra != null && ra.is_over == 1 && ra.is_get_reward == 0)
            {
                flag = true;
                break;
            }
        }
        mark.SetActive(flag);
        back.spriteName = flag ? "hongkuang" : "kuang";
    }

    /// <summary>
    /// 点击时
    /// </summary>
    private void OnClick()
    {
        // The click does nothing while no controller instance exists.
        if (ActivityController.mInstance != null)
        {
            ActivityController.mInstance.CurrActivity = this;
        }
    }
}
