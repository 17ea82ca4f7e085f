/*
 * Shows the role's activities, except those of type 30102, as a list of reusable rows and passes
 * the selected row's data to the activityInfo panel. Enabling the panel sets the static mInstance
 * and rebuilds the list with the first row selected. Disabling clears mInstance and calls the
 * static CheckCanGetReward. That method reads the shared role data and toggles an indicator sprite
 * under the GiftPackage menu of the home UI.
 */
using UnityEngine;
using System.Collections;
using GameServer.Model;
using Client;
using System.Linq;
using System.Collections.Generic;
public class ActivityController: MonoBehaviour
{
	public static ActivityController mInstance;

	public ActivityInfo activityInfo;
	
	public Transform ActivityList;
	public GameObject ActivityPrefab;

	private ActivityObject mCurrActivity;
	/// <summary>
	/// Setting a different row restores the old row's normal sprite and colour, highlights the new
	/// row and pushes its data to activityInfo. Setting the same row does nothing. The new value is
	/// used right after assignment, so it must be a row, not null.
	/// </summary>
	public ActivityObject CurrActivity
	{
		get{ return mCurrActivity;}
		set{
			if(value != mCurrActivity)
			{
				if(mCurrActivity != null)
				{
					mCurrActivity.background.spriteName = "normal";
					mCurrActivity.ActivityName.color = new Color(220/255f,192/255f,95/255f);
				}
				
				mCurrActivity = value;
				mCurrActivity.background.spriteName = "select";
				mCurrActivity.ActivityName.color = new Color(255/255f,210/255f,0/255f);

				activityInfo.ActivityData = mCurrActivity.ActivityData;
			}
		}
	}

	void OnEnable()
	{
		mInstance = this;
		UpdateActivityList(true);
	}
	
	void OnDisable()
	{
		mInstance = null;
		CheckCanGetReward();
	}

	public void UpdateActivityList(bool SelectFirst = false)
	{
		int Index = 0;
		// Type 30102 entries are left out and the rest are ordered by pos, so row 0 holds the
		// lowest pos.
		List<Activity> BaseList = Client.GameRoleData.RoleData.baseActivity.Where(c=>c.activity_type != 30102).OrderBy(c=>c.pos).ToList();
		
		for(;Index<BaseList.Count;Index++)
		{
			// Rows are named Activity00, Activity01 and so on by their two-digit index and are
			// reused when present. Only missing rows are instantiated under ActivityList.
			Transform ActivityObject = ActivityList.Find("Activity"+Index.ToString("00"));
			if(ActivityObject == null)
			{
				GameObject Temp = (GameObject)Instantiate(ActivityPrefab);
				ActivityObject = Temp.transform;
				ActivityObject.name = "Activity"+Index.ToString("00");
				ActivityObject.parent = ActivityList;
				ActivityObject.localPosition = Vector3.zero;
				ActivityObject.localScale = Vector3.one;
			}
			ActivityObject.GetComponent<ActivityObject>().ActivityData = BaseList[Index];
			
			if(Index == 0 && SelectFirst)
				CurrActivity = ActivityObject.GetComponent<ActivityObject>();
		}
		// Rows beyond the new count are given null data rather than destroyed. For example, if the
		// list shrinks from 5 to 3, children 3 and 4 get null, and they stay available for reuse.
		for(;Index<ActivityList.childCount;Index++)
		{
			ActivityList.Find("Activity"+Index.ToString("00")).GetComponent<ActivityObject>().ActivityData = null;
		}
		ActivityList.GetComponent<UIGrid>().Reposition();
		if(SelectFirst)
			StartCoroutine(ResetPosition());

		// Dragging is enabled only with five or more activities.
		ActivityList.GetComponent<UIDraggablePanel>().enabled = BaseList.Count >= 5;
	}  


	/// <summary>
	/// Runs at the end of the frame, after the Reposition call above, before the draggable panel's
	/// position is reset.
	/// </summary>
	IEnumerator ResetPosition()
	{
		yield return new WaitForEndOfFrame();
		ActivityList.GetComponent<UIDraggablePanel>().ResetPosition();
	}

	void OnClickClose()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Acts only in the Home scene. It finds the reward id tied to the type-30102 activity and
	/// shows the GiftPackage sprite when some finished, unclaimed role activity has a different
	/// reward id. Without a 30102 activity, guid stays a fresh NewGuid that matches no record, so
	/// every finished, unclaimed activity counts.
	/// </summary>
	public static void CheckCanGetReward()
	{
		if(Application.loadedLevelName != "Home")
			return;
		
		Activity activity = GameRoleData.RoleData.baseActivity.FirstOrDefault(c=>c.activity_type == 30102);
		System.Guid guid = System.Guid.NewGuid();
		if(activity != null)
		{
			Activity_Reward baseReward = GameRoleData.RoleData.baseActivityReward.FirstOrDefault(c=>c.activity_id == activity.activity_id);
			guid = baseReward.activity_reward_id;
		}

		Role_Activity roleActivity = GameRoleData.RoleData.roleActivity.FirstOrDefault(c=>c.is_over == 1 && c.is_get_reward == 0 && c.activity_reward_id != guid);
		if(roleActivity == null)
			SceneControl.HomeUICamera.transform.FindChild("Anchor/Panel/HomeUI/TopRight/MenuTop/GiftPackage/Sprite").gameObject.SetActive(false);
		else
			SceneControl.HomeUICamera.transform.FindChild("Anchor/Panel/HomeUI/TopRight/MenuTop/GiftPackage/Sprite").gameObject.SetActive(true);
	}
}
