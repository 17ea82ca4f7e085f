/*
 * One row of the achievement list. It shows the name, lights mark when any of its rewards is
 * finished but unclaimed, and on click makes itself the controller's current row.
 */
using UnityEngine;
using System.Collections.Generic;
using GameServer.Model;
using System.Linq;
using Client;
public class AchieveObject: MonoBehaviour
{
		private Base_Achievement mAchieveData;
		public Base_Achievement AchieveData
		{
			get{ return mAchieveData;}
			set{ mAchieveData = value;UpdateInfo();}
		}

		public UILabel AchieveName;
		public UISprite background;
		public GameObject mark;
	
		private void UpdateInfo()
		{
			if(AchieveData == null)
			{
				gameObject.SetActive(false);
				return ;
			}
			gameObject.SetActive(true);

			AchieveName.text = AchieveData.achievement_name;

			// bl becomes true when at least one reward of this achievement has a role record with
			// is_over 1 and is_get_reward 0. Rewards without a record are skipped.
			bool bl = false;
			List<Base_Achievement_Reward> BaseList = GameFileData.BaseData.baseAchievementRewards.Where(c=>c.achievement_id == AchieveData.achievement_id).ToList();
			foreach(Base_Achievement_Reward item in  BaseList)
			{
				Role_Achievement roleAchieve = GameRoleData.RoleData.roleAchievements.FirstOrDefault(c=>c.achievement_reward_id == item.achievement_reward_id);
				if(roleAchieve != null && roleAchieve.is_over == 1 && roleAchieve.is_get_reward == 0)
				{
					bl = true;
					break;
				}
			}
			mark.SetActive(bl);
		}

		/// <summary>
		/// A click does nothing while the controller is disabled, since mInstance is null then.
		/// </summary>
		private void OnClick()
		{
			if(AchieveController.mInstance != null)
				AchieveController.mInstance.CurrAchieve = this;
		}
}
