/*
 * Draws one achievement reward: its icon, name, text, progress toward the condition value and a
 * claim button styled for one of three states. The state comes from the role's matching record and
 * is kept in canGet. OnClickGetReward checks canGet before sending service call 219 with the role
 * achievement id.
 */
using UnityEngine;
using GameServer.Model;
using System.Linq;
using Client;
public class AchieveRewardObject: MonoBehaviour
{
	private Base_Achievement_Reward mAchieveReward;
	public Base_Achievement_Reward AchieveReward
	{
		get{return mAchieveReward;}
		set{mAchieveReward = value;UpdateInfo();}
	}

	public UISprite ItemIcon;
	public UILabel AchieveName;
	public UILabel AchieveIntruduction;
	public UILabel AchieveProgress;
	public UISprite ProgressValue;
	public Transform BtnGetReward;
	private RewardState canGet;




	public void UpdateInfo()
	{
		if(AchieveReward == null)
		{
			gameObject.SetActive(false);
			return ;
		}
		gameObject.SetActive(true);


		ItemIcon.spriteName = AchieveReward.sprite;
		ItemIcon.MakePixelPerfect();

		AchieveName.text = AchieveReward.achievement_name;
		AchieveIntruduction.text = AchieveReward.intruduction;
		Role_Achievement roleAchieve = GameRoleData.RoleData.roleAchievements.FirstOrDefault(c=>c.achievement_reward_id == AchieveReward.achievement_reward_id);
		// Progress is the role's condition_value over the reward's, clamped to 0..1, and is 0 when
		// there is no role record. For example, 7 of 10 gives 0.7, a bar x scale of 218 × 0.7 =
		// 152.6 and the label "7/10".
		int Curr_Count = roleAchieve == null ? 0 : roleAchieve.condition_value;
		float progress = (float)Curr_Count/AchieveReward.condition_value;
		progress = progress > 1 ? 1 : progress;
		progress = progress < 0 ? 0 : progress;

		AchieveProgress.text = Curr_Count+"/"+AchieveReward.condition_value;
		ProgressValue.transform.localScale = new Vector3(218*progress,ProgressValue.transform.localScale.y,ProgressValue.transform.localScale.z);

		 
		// No record means disableGet. is_get_reward 1 gives isGet even when is_over is also set.
		// Otherwise is_over 1 gives canGet.
		canGet = RewardState.disableGet;
		if(roleAchieve != null)
		{
			if(roleAchieve.is_get_reward == 1)
				canGet = RewardState.isGet;
			else if(roleAchieve.is_over == 1)
				canGet = RewardState.canGet;
		}
		
		// disableGet and isGet both darken the sprite and differ only in label text. canGet uses a
		// white sprite and warm label colours.
		if(canGet == RewardState.disableGet)
		{
			BtnGetReward.GetComponentInChildren<UISprite>().color = Color.black;
			BtnGetReward.GetComponentInChildren<UILabel>().text = "领取奖励";
			BtnGetReward.GetComponentInChildren<UILabel>().color = Color.white;
			BtnGetReward.GetComponentInChildren<UILabel>().effectColor = Color.black;
		}
		else if(canGet == RewardState.isGet)
		{
			BtnGetReward.GetComponentInChildren<UISprite>().color = Color.black;
			BtnGetReward.GetComponentInChildren<UILabel>().text = "已领取";
			BtnGetReward.GetComponentInChildren<UILabel>().color = Color.white;
			BtnGetReward.GetComponentInChildren<UILabel>().effectColor = Color.black;
		}
		else if(canGet == RewardState.canGet)
		{	
			BtnGetReward.GetComponentInChildren<UISprite>().color = Color.white;
			BtnGetReward.GetComponentInChildren<UILabel>().text = "领取奖励";
			BtnGetReward.GetComponentInChildren<UILabel>().color = new Color(249/255f,225/255f,150/255f);
			BtnGetReward.GetComponentInChildren<UILabel>().effectColor = new Color(82/255f,51/255f,36/255f);
		}

	}

	/// <summary>
	/// Acts only in the canGet state. canGet keeps its value until UpdateInfo runs again.
	/// </summary>
	private void OnClickGetReward()
	{
		if(canGet == RewardState.canGet)
		{
			Role_Achievement roleAchieve = GameRoleData.RoleData.roleAchievements.FirstOrDefault(c=>c.achievement_reward_id == AchieveReward.achievement_reward_id);
			Env.TheU3DClient.BeginInvokeServiceService(219,new object[]{roleAchieve.role_achievement_id});
		}
	}

}
