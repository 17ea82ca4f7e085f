/*
 * Drives the achievement panel. It fills a list of reusable rows from every base achievement,
 * shows how many achievement rewards the role has claimed out of the total, and passes the
 * selected row's data to achieveInfo. OnEnable sets the static mInstance, which AchieveObject rows
 * use on click to change CurrAchieve, and then rebuilds the list with the first row selected.
 * OnDisable clears mInstance and recomputes the indicator under the Achieve menu of the home UI.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameServer.Model;
using Client;
using System.Linq;
public class AchieveController: MonoBehaviour
{
	public static AchieveController mInstance;
	public GameObject TitlePanel;
	public AchieveInfo achieveInfo;
	public UILabel AchieveProgress;
	public UISprite SpriteProgress;
	public Transform AchieveList;

	public GameObject AchievePrefab;

	private AchieveObject mCurrAchieve;
	/// <summary>
	/// Switching rows resets the previous row's sprite and colour, highlights the new row and hands
	/// its data to achieveInfo, which redraws its reward list. Reselecting the current row does
	/// nothing. The new value is used at once, so it must not be null.
	/// </summary>
	public AchieveObject CurrAchieve
	{
		get{ return mCurrAchieve;}
		set{
			if(value != mCurrAchieve)
			{
				if(mCurrAchieve != null)
				{
					mCurrAchieve.background.spriteName = "normal";
					mCurrAchieve.AchieveName.color = new Color(220/255f,192/255f,95/255f);
				}

				mCurrAchieve = value;
				mCurrAchieve.background.spriteName = "select";
				mCurrAchieve.AchieveName.color = new Color(255/255f,210/255f,0/255f);
				achieveInfo.AchieveData = mCurrAchieve.AchieveData;
			}
		}
	}

	public UIScrollBar scrollBar;

	void OnEnable()
	{
		mInstance = this;
		UpdateAchieveList(true);
	}

	void OnDisable()
	{
		mInstance = null;
		CheckCanGetReward();
	}

	public void UpdateAchieveList(bool SelectFirst = false)
	{
		int Index = 0;
		List<Base_Achievement> BaseList = Client.GameFileData.BaseData.baseAchievements.ToList();
		
		// Claimed role achievements are counted against all reward definitions. For example, 3
		// claimed of 12 shows "3/12" with a fill of 0.25.
		int rewardCount = GameRoleData.RoleData.roleAchievements.Where(c=>c.is_get_reward == 1).ToList().Count;
		int totalCount = GameFileData.BaseData.baseAchievementRewards.Length;

		AchieveProgress.text = rewardCount+"/"+totalCount;
		SpriteProgress.fillAmount = (float)rewardCount/(float)totalCount;


		for(;Index<BaseList.Count;Index++)
		{
			// Rows named Achieve00, Achieve01 and so on are reused, and only missing ones are
			// instantiated.
			Transform AchieveObject = AchieveList.Find("Achieve"+Index.ToString("00"));
			if(AchieveObject == null)
			{
				GameObject Temp = (GameObject)Instantiate(AchievePrefab);
				AchieveObject = Temp.transform;
				AchieveObject.name = "Achieve"+Index.ToString("00");
				AchieveObject.parent = AchieveList;
				AchieveObject.localPosition = Vector3.zero;
				AchieveObject.localScale = Vector3.one;
			}
			AchieveObject.GetComponent<AchieveObject>().AchieveData = BaseList[Index];

			if(Index == 0 && SelectFirst)
				CurrAchieve = AchieveObject.GetComponent<AchieveObject>();
		}
		// Surplus rows from an earlier, longer list get null data, and AchieveObject then
		// deactivates them.
		for(;Index<AchieveList.childCount;Index++)
		{
			AchieveList.Find("Achieve"+Index.ToString("00")).GetComponent<AchieveObject>().AchieveData = null;
		}
		AchieveList.GetComponent<UIGrid>().Reposition();
		if(SelectFirst)
			StartCoroutine(ResetPosition());

		// Dragging is enabled from six achievements up.
		AchieveList.GetComponent<UIDraggablePanel>().enabled = BaseList.Count >= 6;
	}  


	/// <summary>
	/// At the end of the frame, the list is scrolled back to its start by zeroing the scroll bar.
	/// </summary>
	IEnumerator ResetPosition()
	{
		yield return new WaitForEndOfFrame();
		scrollBar.scrollValue = 0;
	}

	void OnClickTitle()
	{
		TitlePanel.SetActive(true);
	}

	void OnClickClose()
	{
		gameObject.SetActive(false);
	}


	/// <summary>
	/// Acts only in the Home scene. The G object under the Achieve menu is shown when any role
	/// achievement is finished (is_over 1) but unclaimed (is_get_reward 0), and hidden otherwise.
	/// </summary>
	public static void CheckCanGetReward()
	{
		if(Application.loadedLevelName != "Home")
			return;

		Role_Achievement roleAchieve = GameRoleData.RoleData.roleAchievements.FirstOrDefault(c=>c.is_over == 1 && c.is_get_reward == 0);
		if(roleAchieve == null)
			SceneControl.HomeUICamera.transform.FindChild("Anchor/Panel/HomeUI/BottomRight/MenuBottom/Achieve/G").gameObject.SetActive(false);
		else
			SceneControl.HomeUICamera.transform.FindChild("Anchor/Panel/HomeUI/BottomRight/MenuBottom/Achieve/G").gameObject.SetActive(true);
	}
}
