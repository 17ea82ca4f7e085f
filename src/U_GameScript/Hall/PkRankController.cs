/*
 * Shows the PK rank leaderboard. Enabling the object sends request 122 with no arguments, and the
 * reply, registered in Awake, arrives at WatchPkRank. The reply is sorted by nRank; the top entry
 * goes to First and the rest go to rows named "No.01", "No.02", … under RankList. Existing rows
 * are reused and missing ones are created from RankPrefab. Closing sets every child UIPanel alpha
 * to 0 before hiding, and a successful reply sets them back to 1.
 */
using UnityEngine;
using GameServer.ShareModel;
using System.Collections.Generic;
using GameLib.GameService;
using System.Linq;

public class PkRankController : MonoBehaviour {

	public GameObject RankPrefab;
	public RankObject First;
	public Transform RankList;

	void Awake ()
	{
		Client.Env.TheU3DClient.RegisterInvokeInstance(null,this,"WatchPkRank",new System.Type[]{typeof(List<PKRankInfo>)});
	}

	[MethodType(MethodTypeEnum.Response)][CommandID(122)]
	public void WatchPkRank(List<PKRankInfo> data)
	{
		if (data == null) {
			SceneControl.ShowMessage.GetComponent<ShowMessage> ().Show ("获取排行榜数据失败");
			this.gameObject.SetActive(false);
			return;
		}

		UIPanel[] uiPanels = transform.GetComponentsInChildren<UIPanel>();
		foreach(UIPanel u in uiPanels)
		{
			u.alpha = 1;
		}

		// Ascending nRank puts the best rank at index 0 whatever order the server sent.
		data = data.OrderBy (c => c.nRank).ToList ();

		// update first rank info
		if (data.Count > 0) {
				First.RankInfo=data[0];
		} else {
				First.RankInfo=null;
		}

		// update other rank
		for(int i=1;i<data.Count;i++)
		{
			// Row i holds data[i], because index 0 is shown by First.
			Transform rankObjectTransform = RankList.FindChild("No." +i.ToString("00"));
			if(rankObjectTransform == null)
			{
				GameObject rank = (GameObject)GameObject.Instantiate(RankPrefab);
				rank.name = "No." + i.ToString("00");
				rank.transform.parent = RankList;
				rank.transform.localScale = Vector3.one;
				rank.transform.localPosition = Vector3.zero;
				rank.GetComponent<RankObject>().RankInfo = data[i];
			}else
			{
				rankObjectTransform.GetComponent<RankObject>().RankInfo = data[i];
			}

		}
		// if count != create new ,update other prefab
		if (data.Count > 0) {
				// Rows from data.Count upward are stale and get null. Names start at 01, so when
				// RankList holds only these rows the last one is No.{childCount}, which is why the
				// bound is inclusive.
				for (int i= data.Count; i<=RankList.childCount; i++) {
						RankList.FindChild ("No." + i.ToString("00")).GetComponent<RankObject> ().RankInfo = null; 
				}
		} else {
				// With no entries there is no index to start from, so every row is cleared.
				foreach(RankObject o in RankList.GetComponentsInChildren<RankObject>())
				{
						o.RankInfo = null; 
				}
		}
		RankList.GetComponent<UITable> ().Reposition ();
	}

	void OnEnable ()
	{
		Client.Env.TheU3DClient.BeginInvokeServiceService(122,new object[]{});
	}

	void OnClickReward() {
		transform.FindChild ("RankReward").gameObject.SetActive (true);
	} 

	void OnClickClose() {
		UIPanel[] uiPanels = transform.GetComponentsInChildren<UIPanel>();
		foreach(UIPanel u in uiPanels)
		{
			u.alpha = 0;
		}
		this.gameObject.SetActive(false);
	} 
}
