/*
 * Handles a popup for the activity with activity_type 30102. Each read of openShouChong calls
 * GetData, which caches the activity, its first reward and the role's record in static fields. It
 * returns false when the activity or the reward is missing, or when the reward has been collected.
 * OnEnable fills item slots from the cached reward and enables the claim button only for an
 * uncollected record. The three click handlers close the popup and clear the cache, open
 * SceneControl.ChongZhi, or send service 141.
 */
using UnityEngine;
using GameServer.Model;

public class ShouChong : MonoBehaviour {


	public EmailRewardObject[] items;
	public UISprite lqBtn;

	private static Activity activity;
	private static Activity_Reward reward;
	private static Role_Activity roleActivity;

	public static bool openShouChong{
		get{
			return GetData();
		}
	}

	public static bool GetData(){
		activity = Client.GameRoleData.RoleData.baseActivity.Find(c=>c.activity_type == 30102);
		if(activity==null){
			return false;
		}
		reward = Client.GameRoleData.RoleData.baseActivityReward.Find(c=>c.activity_id == activity.activity_id);
		if(reward == null){
			return false;
		}
		roleActivity = Client.GameRoleData.RoleData.roleActivity.Find(c=>c.activity_reward_id == reward.activity_reward_id);
		if(roleActivity!=null && roleActivity.is_get_reward == 1){
			return false;
		}
		return true;
	}

	private static void CleanData(){
		activity = null;
		reward = null;
		roleActivity = null;
	}

	public void OnEnable(){
		// The cache is reloaded only after ClickBtn0 has cleared it; otherwise the values from the
		// last GetData call are reused.
		if(activity == null){
			GetData();
		}
		string[] rewardItemsStr = reward.first_reward.Split(new char[]{';'});

		for(int i=0,Max = items.Length; i<Max; i++){
			if(i < rewardItemsStr.Length){
				string[] value = rewardItemsStr[i].Split(new char[]{','});
				items[i].UpdateInfo(new GameServer.ShareModel.ItemValue()
				                    {
					nItemID = int.Parse(value[0]),
					nType = int.Parse(value[1]),
					nValue = int.Parse(value[2])
				});
			}else{
				items[i].Icon.atlas = null;
				items[i].label.text = string.Empty;
			}
		}

		if(roleActivity!=null && roleActivity.is_get_reward == 0){
			lqBtn.color = Color.white;
			// The collider on the button's parent is switched along with the color, so clicks are
			// blocked whenever the button is shown dark.
			lqBtn.transform.parent.collider.enabled = true;
		}else{
			lqBtn.color = Color.black;
			lqBtn.transform.parent.collider.enabled = false;
		}
	}

	private void ClickBtn0(){
		CleanData();
		gameObject.SetActive (false);
	}

	private void ClickBtn1(){
		SceneControl.ChongZhi.SetActive(true);
	}

	private void ClickBtn2(){
		if(roleActivity!=null){
			Client.Env.TheU3DClient.BeginInvokeServiceService(141, roleActivity.id);
		}
	}
}
