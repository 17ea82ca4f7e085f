/*
 * Detail panel for one achievement. Assigning AchieveData redraws a list of reward rows built from
 * the base rewards whose achievement_id matches, reusing rows named AchieveReward00,
 * AchieveReward01 and so on. A null achievement hides the whole panel. mInstance is set only while
 * the panel is enabled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameServer.Model;
using System.Linq;
using Client;
public class AchieveInfo: MonoBehaviour
{
		public static AchieveInfo mInstance;

		private Base_Achievement mAchieveData;
		public Base_Achievement AchieveData
		{
				get{ return mAchieveData;}
				// Every assignment, even of the same value, rebuilds the rows and resets the
				// scroll bar.
				set{ mAchieveData = value;UpdateInfo(true);}
		}

		public Transform RewardList;
		public GameObject AchieveRewardPrefab;

		public UIScrollBar scrollBar;

		void OnEnable()
		{
				mInstance = this;
		}

		void OnDisable()
		{
				mInstance = null;
		}

		public void UpdateInfo(bool reposition = false)
		{
				if(AchieveData == null)
				{
						gameObject.SetActive(false);
						return ;
				}
				gameObject.SetActive(true);

				List<Base_Achievement_Reward> BaseList = Client.GameFileData.BaseData.baseAchievementRewards.Where(c=>c.achievement_id == AchieveData.achievement_id).ToList();

				int Index = 0;
				for(;Index<BaseList.Count;Index++)
				{
						Transform rewardObject = RewardList.Find("AchieveReward"+Index.ToString("00"));
						if(rewardObject == null)
						{
								GameObject Temp = (GameObject)Instantiate(AchieveRewardPrefab);
								rewardObject = Temp.transform;
								rewardObject.name = "AchieveReward"+Index.ToString("00");
								rewardObject.parent = RewardList;
								rewardObject.localPosition = Vector3.zero;
								rewardObject.localScale = Vector3.one;
						}
						rewardObject.GetComponent<AchieveRewardObject>().AchieveReward = BaseList[Index];
				}
				// Leftover rows get null reward data, which makes AchieveRewardObject deactivate
				// them.
				for(;Index<RewardList.childCount;Index++)
				{
						RewardList.Find("AchieveReward"+Index.ToString("00")).GetComponent<AchieveRewardObject>().AchieveReward = null;
				}


				RewardList.GetComponent<UIGrid>().Reposition();
				// Dragging is allowed only with four or more rewards. The scroll reset is deferred
				// to the end of the frame.
				RewardList.GetComponent<UIDraggablePanel>().enabled = BaseList.Count >= 4;
				if(reposition)
						StartCoroutine(ResetPosition());
		}

		IEnumerator ResetPosition()
		{
				yield return new WaitForEndOfFrame();
				scrollBar.scrollValue = 0;
		}
}
