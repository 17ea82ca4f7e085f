/*
 * Builds the PK rank reward list each time the panel is enabled. Reward table rows are grouped by
 * group_id in ascending order, and each group goes to a PKRankRewardObject row under List named by
 * its index. Rows left over from a longer earlier list get null data, and the grid is
 * repositioned.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using GameServer.Model;
using System.Collections.Generic;

public class PKRankRewardController : MonoBehaviour {

	public UILabel IntrodeceLabel;
	public GameObject RewardPrefab;
	public Transform List;

	private string str = "每日{0}点发放奖励。\n竞技大厅排名{1}前的玩家，可获得奖励。";

	void OnEnable ()
	{
		IEnumerable<IGrouping<int,Base_PK_Rank_Reward>> data = Client.GameFileData.BaseData.basePkRankReward.OrderBy(c => c.group_id).GroupBy(c=>c.group_id);
		string time = string.Empty;

		int count = 0;
		foreach (IGrouping<int,Base_PK_Rank_Reward> d in data) {
			// Rows are named "00", "01", … in group order, so three groups fill rows 00, 01 and
			// 02.
			Transform rewardObjectTransform = List.FindChild(count.ToString("00"));
			if(rewardObjectTransform == null)
			{
				GameObject reward = (GameObject)GameObject.Instantiate(RewardPrefab);
				// The name is set before Data because assigning Data runs the row's refresh, and
				// that refresh picks the icon from this name.
				reward.name = count.ToString("00");
				reward.transform.parent = List;
				reward.transform.localScale = Vector3.one;
				reward.transform.localPosition = Vector3.zero;
				reward.GetComponent<PKRankRewardObject>().Data = d.ToList();
			}
			else
			{
				rewardObjectTransform.GetComponent<PKRankRewardObject>().Data = d.ToList();
			}
			// This is overwritten for each group, so {1} ends up as pk_rank_top of the first row
			// of the group with the highest group_id.
			time = d.ToList()[0].pk_rank_top.ToString();
			count++;
		}
		for(int i = count; i < List.childCount; i++)
		{
			List.FindChild(i.ToString("00")).GetComponent<PKRankRewardObject>().Data = null;
		}
		List.GetComponent<UIGrid>().Reposition();
		Base_Data time1 = Client.GameFileData.BaseData.baseDatas.Where(c=>c.base_id==1002).FirstOrDefault();
		// {0} is the base_value of the entry with base_id 1002, or empty when there is no such
		// entry.
		IntrodeceLabel.text = string.Format(str,time1 == null ? string.Empty : time1.base_value,time);
	}

	void OnClickClose ()
	{
		this.gameObject.SetActive (false);
	}
}
