/*
 * Drives the union warfare panel. When enabled, it asks the server for the schedule, then switches
 * between three views depending on which reply or notification arrives: the view with no ranking
 * (gos[0]), the points stage (gos[1]) and the knockout bracket (gos[2]). Replies land in the
 * CommandID-tagged methods, which store the ranking, the fixture plan and the chosen member ids in
 * fields, then call the Refresh methods to rebuild pooled row lists. Each row stores an id in its
 * GameObject name, and button handlers parse the clicked button's parent name to build the next
 * request. An Update method must fill the ranking before any fixture or bracket refresh, because
 * those refreshes look up union names in it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using GameLib.GameService;
using Client;
using GameServer;
using GameDataType = Client.GameDataType;
using GameServer.Model;
using GameServer.Service;
using GameServer.ShareModel;
using GameLib.BetterSerialize;

public class BpPkMgr : MonoBehaviour
{
	
	/// <summary>
	/// Panels and popups by index: 0 no-ranking view, 1 points stage, 2 knockout, 3 war log, 4
	/// match members, 5 rules, 6 winners, 7 member selection; 8 to 13 are row templates cloned by
	/// the Refresh methods.
	/// </summary>
	public GameObject[] gos;
	/// <summary>
	/// Bracket markers: 0 to 7 are first-round slots paired as i and 7 - i, and 8 to 11 are
	/// second-round slots paired as 8 + i and 11 - i.
	/// </summary>
	public GameObject[] win;
	public UIGrid[] grids;
	public UILabel[] labels;
	/// <summary>
	/// Bracket name labels: 0 to 7 take ranked union names in order, and 8 shows the final's
	/// winner.
	/// </summary>
	public UILabel[] emnUnion;
	/// <summary>
	/// Slots for the chosen members in the order of unionWarfareMember; ids past the slot count are
	/// not drawn.
	/// </summary>
	public Transform[] members;
	private List<Union_Warfare_Teams_Rank> unionWarfareTeamsRank;
	private List<Union_Warfare_Plan> unionWarfarePlan;
	/// <summary>
	/// Role ids picked for the competition; RefreshRank5 sorts these first, and RefreshUnMember
	/// sets buttons and slots from them.
	/// </summary>
	private List<long> unionWarfareMember = new List<long> ();
	/// <summary>
	/// Pooled rows, one list per grid. Each Refresh reuses existing rows, destroys the surplus and
	/// clones templates for the rest, so these lists hold only rows this class created.
	/// </summary>
	private List<Transform> tfRank0 = new List<Transform> ();
	private List<Transform> tfRank1 = new List<Transform> ();
	private List<Transform> tfRank2 = new List<Transform> ();
	private List<Transform> tfRank3 = new List<Transform> ();
	private List<Transform> tfRank4 = new List<Transform> ();
	private List<Transform> tfRank5 = new List<Transform> ();
	/// <summary>
	/// Stage panel hidden when the selection panel opens, and restored by ClickCloseSet.
	/// </summary>
	private GameObject goBack;
	
	// Use this for initialization
	void Start () 
	{
		// Remarks from two fixed base entries fill the first two labels.
		Base_Data tempBaseData = Client.GameFileData.BaseData.baseDatas.FirstOrDefault (c => c.base_id == 39306);
		labels [0].text = tempBaseData.base_remarks;
		tempBaseData = Client.GameFileData.BaseData.baseDatas.FirstOrDefault (c => c.base_id == 39308);
		labels [1].text = tempBaseData.base_remarks;
		
		// Each registration names a handler and its parameter types so incoming messages for these
		// commands are dispatched to this instance.
		Env.TheU3DClient.RegisterInvokeInstance (null, this, "GetUnionWarfarePlan", new Type[] { typeof(bool) });
		Env.TheU3DClient.RegisterInvokeInstance (null, this, "UpdateUnionIntegralMatch", new Type[] { typeof(Union_Warfare_Msg) });
		Env.TheU3DClient.RegisterInvokeInstance (null, this, "UpdateUnionEliminationMatch", new Type[] { typeof(Union_Warfare_Msg) });
		Env.TheU3DClient.RegisterInvokeInstance (null, this, "GetUnionWarfareMemberPlan", new Type[] { typeof(List<Union_Warfaare_Member_Plan>) });
		Env.TheU3DClient.RegisterInvokeInstance (null, this, "GetUnionWarfareWinerList", new Type[] { typeof(List<Union_Warfare_Result>) });
		Env.TheU3DClient.RegisterInvokeInstance (null, this, "GetUnionWarfareMember", new Type[] { typeof(List<long>) });
		Env.TheU3DClient.RegisterInvokeInstance (null, this, "AddUnionWarfareMember", new Type[] { typeof(long) });
		Env.TheU3DClient.RegisterInvokeInstance (null, this, "RemoveUnionWarfareMember", new Type[] { typeof(long) });
		Env.TheU3DClient.RegisterInvokeInstance (null, this, "GetUnionWarfareFightData", new Type[] { typeof(Fight_Msg) });
	}
	
	void OnEnable()
	{
		// Requests the schedule (command 210) every time the panel becomes active;
		// GetUnionWarfarePlan, tagged 210, handles the reply.
		Env.TheU3DClient.BeginInvokeServiceService (210);
	}

#region button
	void ClickCloseUnPk()
	{
		// Hides the whole panel; the next enable sends command 210 again through OnEnable.
		gameObject.SetActive (false);
	}
	
	void ClickBtnWarLog()
	{
		gos [3].SetActive (true);
	}
	
	void ClickCloseWarLog()
	{
		gos [3].SetActive (false);
	}
	
	void ClickBtnR2Check(GameObject go)
	{
		int id;
		// The parent's name holds the fixture id written by RefreshItemRank2; a name that does not
		// parse sends nothing.
		if(int.TryParse(go.transform.parent.name,out id))
		{
			Env.TheU3DClient.BeginInvokeServiceService (211,id);
		}
	}
	
	void ClickCloseGo4()
	{
		gos [4].SetActive (false);
	}
	
	void ClickBtnR3Check(GameObject go)
	{
		long fightid;
		// The parent's name is the fight id written by RefreshItemRank3; GetUnionWarfareFightData,
		// tagged 216, handles the reply.
		if(long.TryParse(go.transform.parent.name,out fightid))
		{
			Env.TheU3DClient.BeginInvokeServiceService (216,fightid);
		}
	}
	
	void ClickBtnRule()
	{
		gos [5].SetActive (true);
	}
	
	void ClickCloseRule()
	{
		gos [5].SetActive (false);
	}
	
	void ClickBtnWiner()
	{
		// RefreshRank4 draws the reply and opens gos[6].
		Env.TheU3DClient.BeginInvokeServiceService (212);
	}
	
	void ClickCloseWiner()
	{
		gos [6].SetActive (false);
	}
	
	void ClickBtnSet()
	{
		// GetUnionWarfareMember handles the reply: it replaces the chosen list and opens the
		// selection panel.
		Env.TheU3DClient.BeginInvokeServiceService (215);
	}
	void ClickBtnView(GameObject go)
	{
		long roleid;
		// RefreshItemRank5 names each row with the member's login id, which is parsed here.
		if(long.TryParse(go.transform.parent.name,out roleid))
		{
			// Requests another role's data and runs the wait coroutine, with
			// MemberItemScript.SetWaitOtherRoleDataEnd passed as its end callback.
			Env.TheU3DClient.BeginInvokeServiceService (88, roleid);
			StartCoroutine (SceneControl.WaitDataCamera.GetComponent<WaitDataControl> ().WaitOtherRoleData (MemberItemScript.SetWaitOtherRoleDataEnd));
		}
	}
	void ClickBtnAdd(GameObject go)
	{
		long roleid;
		if(long.TryParse(go.transform.parent.name,out roleid))
		{
			// The reply, a long id, goes to AddUnionWarfareMember, which edits the local list and
			// redraws rows.
			Env.TheU3DClient.BeginInvokeServiceService (213, roleid);
		}
	}
	
	void ClickBtnRemove(GameObject go)
	{
		long roleid;
		if(long.TryParse(go.transform.parent.name,out roleid))
		{
			// The reply goes to RemoveUnionWarfareMember, which drops the id locally when present.
			Env.TheU3DClient.BeginInvokeServiceService (214, roleid);
		}
	}
	
	void ClickCloseSet()
	{
		// goBack is set by GetUnionWarfareMember, so that reply must arrive before this close
		// handler runs.
		gos [7].SetActive (false);
		goBack.SetActive (true);
	}
#endregion
#region GameService
	/// <summary>
	/// 获取公会竞赛赛程
	/// </summary>
	/// <param name="begin">竞赛是否已开始.</param>
	[CommandID(210)]
	[MethodType(MethodTypeEnum.Request)]
	public void GetUnionWarfarePlan(bool begin)
	{
		// After the competition has begun nothing changes here; only a not-begun reply switches to
		// the no-ranking view and hides the others.
		if (begin) {
			return;
		}
		gos[0].SetActive(true);
		gos[1].SetActive(false);
		gos[2].SetActive(false);
		gos[7].SetActive(false);
	}
	
	/// <summary>
	/// 积分赛
	/// </summary>
	/// <param name="mUnWarMsg">Un war message.</param>
	[CommandID(127)]
	[MethodType(MethodTypeEnum.Notify)]
	public void UpdateUnionIntegralMatch(Union_Warfare_Msg mUnWarMsg)
	{
		// With no ranking there is nothing to draw, so this falls back to the no-ranking view.
		if (mUnWarMsg.unionWarfareTeamsRank == null) {
			GetUnionWarfarePlan(false);
			return;
		}
		// Both lists are kept because RefreshRank1 and RefreshRank2 resolve union names from the
		// ranking.
		unionWarfareTeamsRank = mUnWarMsg.unionWarfareTeamsRank;
		unionWarfarePlan = mUnWarMsg.unionWarfarePlan;
		RefreshRank0 ();
		RefreshRank1 ();
		gos[0].SetActive(false);
		gos[1].SetActive(true);
		gos[2].SetActive(false);
		gos[7].SetActive(false);
		// With no member list, Btn3 is greyed and its collider disabled. Otherwise the list is
		// cached in MyBpInfo, where RefreshRank5 and RefreshUnMember read it.
		if (mUnWarMsg.unionMembers == null) {
			gos [1].transform.FindChild ("Btns/Btn3").collider.enabled = false;
			gos [1].transform.FindChild ("Btns/Btn3/Background").GetComponent<UISprite> ().color = Color.black;
		} else {
			MyBpInfo.unionMembers = mUnWarMsg.unionMembers;
			gos [1].transform.FindChild ("Btns/Btn3").collider.enabled = true;
			gos [1].transform.FindChild ("Btns/Btn3/Background").GetComponent<UISprite> ().color = Color.white;
		}
		// RefreshRank2 always switches gos[3] on, so the begin check after it decides whether
		// gos[3] stays visible.
		RefreshRank2 ();
		if (mUnWarMsg.begin) {
			gos [3].SetActive (true);
		} else {
			gos [3].SetActive (false);
		}
	}
	
	/// <summary>
	/// 淘汰赛
	/// </summary>
	[CommandID(128)]
	[MethodType(MethodTypeEnum.Notify)]
	public void UpdateUnionEliminationMatch(Union_Warfare_Msg mUnWarMsg)
	{
		if (mUnWarMsg.unionWarfareTeamsRank == null) {
			GetUnionWarfarePlan(false);
			return;
		}
		unionWarfareTeamsRank = mUnWarMsg.unionWarfareTeamsRank;
		unionWarfarePlan = mUnWarMsg.unionWarfarePlan;
		// Names fill bracket slots in ranking order, so that order fixes the pairings in
		// RefreshEmnWin. Unused slots, including slot 8 when there are at most eight unions, are
		// blanked next.
		for (int i = 0; i < unionWarfareTeamsRank.Count; i++) {
			emnUnion[i].text = unionWarfareTeamsRank[i].union_name;
		}
		for (int i = unionWarfareTeamsRank.Count; i < emnUnion.Length; i++) {
			emnUnion[i].text = string.Empty;
		}
		// This may then put the final's winner into slot 8.
		RefreshEmnWin ();
		gos[0].SetActive(false);
		gos[1].SetActive(false);
		gos[2].SetActive(true);
		gos[7].SetActive(false);
		if (mUnWarMsg.unionMembers == null) {
			gos [2].transform.FindChild ("Btn3").collider.enabled = false;
			gos [2].transform.FindChild ("Btn3/Background").GetComponent<UISprite> ().color = Color.black;
		} else {
			MyBpInfo.unionMembers = mUnWarMsg.unionMembers;
			gos [2].transform.FindChild ("Btn3").collider.enabled = true;
			gos [2].transform.FindChild ("Btn3/Background").GetComponent<UISprite> ().color = Color.white;
		}
		// As in the points stage, the begin flag below overrides the gos[3] state that
		// RefreshRank2 leaves.
		RefreshRank2 ();
		if (mUnWarMsg.begin) {
			gos [3].SetActive (true);
		} else {
			gos [3].SetActive (false);
		}
	}
	
	/// <summary>
	/// 得到各个场次人员
	/// </summary>
	/// <param name="mUnWarMbPlans">Member plans.</param>
	[CommandID(211)]
	[MethodType(MethodTypeEnum.Request)]
	public void GetUnionWarfareMemberPlan(List<Union_Warfaare_Member_Plan> mUnWarMbPlans)
	{
		RefreshRank3 (mUnWarMbPlans);
	}
	
	/// <summary>
	/// 获取获奖记录
	/// </summary>
	/// <param name="mUnWarResults">Win list.</param>
	[CommandID(212)]
	[MethodType(MethodTypeEnum.Request)]
	public void GetUnionWarfareWinerList(List<Union_Warfare_Result> mUnWarResults)
	{
		RefreshRank4 (mUnWarResults);
	}
	
	/// <summary>
	/// 获取公会竞赛成员
	/// </summary>
	/// <param name="mUnionWarfareMember">Union warfare members.</param>
	[CommandID(215)]
	[MethodType(MethodTypeEnum.Request)]
	public void GetUnionWarfareMember(List<long> mUnionWarfareMember)
	{
		// The reply replaces the whole list; later Add and Remove replies edit it in place.
		unionWarfareMember = mUnionWarfareMember;
		RefreshRank5 ();
		RefreshUnMember ();
		// Whichever stage panel is visible is hidden and remembered. When gos[1] is inactive,
		// gos[2] is taken, even if it is not showing either.
		if (gos [1].activeSelf) {
			goBack = gos [1];
			gos [1].SetActive (false);
		} else {
			goBack = gos [2];
			gos [2].SetActive (false);
		}
		gos [7].SetActive (true);
	}
	
	/// <summary>
	/// 添加公会竞赛角色
	/// </summary>
	/// <param name="mAddID">Added role id.</param>
	[CommandID(213)]
	[MethodType(MethodTypeEnum.Request)]
	public void AddUnionWarfareMember(long mAddID)
	{
		// Ids of zero or less and ids already listed are ignored, so a repeated reply adds no
		// duplicate.
		if (mAddID > 0 && !unionWarfareMember.Contains (mAddID)) {
			unionWarfareMember.Add (mAddID);
			RefreshRank5 ();
			RefreshUnMember ();
		}
	}
	
	/// <summary>
	/// 移除公会竞赛角色
	/// </summary>
	/// <param name="mRemoveID">Removed role id.</param>
	[CommandID(214)]
	[MethodType(MethodTypeEnum.Request)]
	public void RemoveUnionWarfareMember(long mRemoveID)
	{
		// Only a positive id already in the list is removed; any other reply leaves the rows as
		// they are.
		if (mRemoveID > 0 && unionWarfareMember.Contains (mRemoveID)) {
			unionWarfareMember.Remove (mRemoveID);
			RefreshRank5 ();
			RefreshUnMember ();
		}
	}
	
	/// <summary>
	/// 公会竞赛战斗数据返回
	/// </summary>
	/// <param name="fightMsg">Fight message.</param>
	[CommandID(216)]
	[MethodType(MethodTypeEnum.Request)]
	public void GetUnionWarfareFightData(Fight_Msg fightMsg)
	{
		int outIndex = 0;
		// The payload is read from offset 0; a null result returns without leaving the panel.
		PkData pkData = Serialization.DeserializeFrom<PkData> (fightMsg.msg, 0, out outIndex);
		if (pkData == null) {
			return;
		}
		// Static battle fields are reset and the current level name recorded before the fight data
		// is queued for the Battle scene.
		BattleControl.backSceneName = Application.loadedLevelName;
		BattleControl.battleBonus = null;
		BattleControl.isWin = 0;	
		BattleControl.ListPkData.Add(pkData);
		SceneControl.WaitDataCamera.GetComponent<WaitDataControl> ().LoadBegin ("Battle", 1.0f);
		// BackBpPk runs on a later scene start and turns this panel back on after the battle.
		SceneControl.AddStartDelegate(BackBpPk);
	}
	
#endregion
	
#region refresh
	/// <summary>
	/// 刷新积分排行
	/// </summary>
	private void RefreshRank0()
	{
		// Rows past the new count are destroyed. RemoveAt shifts the next row into index i, so i--
		// re-checks that index. For example, 5 rows and 3 ranks refresh indices 0 to 2, then
		// remove at index 3 twice, leaving 3 rows.
		for (int i = 0; i < tfRank0.Count; i++) {
			if (i < unionWarfareTeamsRank.Count) {
				RefreshItemRank0 (tfRank0[i],unionWarfareTeamsRank[i]);
			} else {
				Destroy(tfRank0[i].gameObject);
				tfRank0.RemoveAt(i);
				i--;
			}
		}
		// Missing rows are cloned from template gos[8] under grids[0], keeping the template's
		// local scale and position until the grid repositions them.
		for (int i = tfRank0.Count; i < unionWarfareTeamsRank.Count; i++) {
			Transform tf = Instantiate(gos [8].transform) as Transform;
			tf.parent = grids [0].transform;
			tf.localScale = Vector3.one;
			tf.localPosition = gos [8].transform.localPosition;
			RefreshItemRank0 (tf, unionWarfareTeamsRank[i]);
			tfRank0.Add (tf);
		}
		// Asks the UIGrid to lay its children out again.
		grids [0].repositionNow = true;
	}
	
	/// <summary>
	/// 刷新积分排行子项
	/// </summary>
	/// <param name="tf">Tf.</param>
	/// <param name="mUnionWarfareTeamsRank">Teams rank.</param>
	private void RefreshItemRank0(Transform tf,Union_Warfare_Teams_Rank mUnionWarfareTeamsRank)
	{
		// Rank 2 with score 40 shows "2", the union name and "积分：40".
		tf.FindChild ("Label0").GetComponent<UILabel> ().text = mUnionWarfareTeamsRank.rank.ToString();
		tf.FindChild ("Label1").GetComponent<UILabel> ().text = mUnionWarfareTeamsRank.union_name;
		tf.FindChild ("Label2").GetComponent<UILabel> ().text = "积分：" + mUnionWarfareTeamsRank.score;
	}
	
	/// <summary>
	/// 刷新赛程
	/// </summary>
	private void RefreshRank1()
	{
		// Same pooling as RefreshRank0, over the fixture plan, with template gos[9] under
		// grids[1].
		for (int i = 0; i < tfRank1.Count; i++) {
			if (i < unionWarfarePlan.Count) {
				RefreshItemRank1 (tfRank1[i],unionWarfarePlan[i]);
			} else {
				Destroy(tfRank1[i].gameObject);
				tfRank1.RemoveAt(i);
				i--;
			}
		}
		for (int i = tfRank1.Count; i < unionWarfarePlan.Count; i++) {
			Transform tf = Instantiate(gos [9].transform) as Transform;
			tf.parent = grids [1].transform;
			tf.localScale = Vector3.one;
			tf.localPosition = gos [9].transform.localPosition;
			RefreshItemRank1 (tf, unionWarfarePlan[i]);
			tfRank1.Add (tf);
		}
		grids [1].repositionNow = true;
	}
	
	/// <summary>
	/// 刷新赛程子项
	/// </summary>
	/// <param name="tf">Tf.</param>
	/// <param name="mUnionWarfarePlan">Plan.</param>
	private void RefreshItemRank1(Transform tf,Union_Warfare_Plan mUnionWarfarePlan)
	{
		string name = string.Empty;
		// An empty Guid marks a missing side and shows a blank name; any other id is looked up in
		// the stored ranking.
		if (mUnionWarfarePlan.union_id != Guid.Empty) {
			name = unionWarfareTeamsRank.Find (c => c.union_id == mUnionWarfarePlan.union_id).union_name;
		}
		tf.FindChild ("Label0").GetComponent<UILabel> ().text = name;
		if (mUnionWarfarePlan.opponent_union_id != Guid.Empty) {
			name = unionWarfareTeamsRank.Find (c => c.union_id == mUnionWarfarePlan.opponent_union_id).union_name;
		} else {
			name = string.Empty;
		}
		tf.FindChild ("Label1").GetComponent<UILabel> ().text = name;
	}
	/// <summary>
	/// 刷新战报
	/// </summary>
	private void RefreshRank2()
	{
		// The day label comes from the first ranked entry's show start time, so the ranking needs
		// at least one entry.
		switch (unionWarfareTeamsRank [0].show_start_time.DayOfWeek) {
		case System.DayOfWeek.Sunday:
			labels[2].text = "比赛进程：周日";
			break;
		case System.DayOfWeek.Monday:
			labels[2].text = "比赛进程：周一";
			break;
		case System.DayOfWeek.Tuesday:
			labels[2].text = "比赛进程：周二";
			break;
		case System.DayOfWeek.Wednesday:
			labels[2].text = "比赛进程：周三";
			break;
		case System.DayOfWeek.Thursday:
			labels[2].text = "比赛进程：周四";
			break;
		case System.DayOfWeek.Friday:
			labels[2].text = "比赛进程：周五";
			break;
		case System.DayOfWeek.Saturday:
			labels[2].text = "比赛进程：周六";
			break;
		default:
			break;
		}
		// Same pooling as RefreshRank0, with template gos[10] under grids[2].
		for (int i = 0; i < tfRank2.Count; i++) {
			if (i < unionWarfarePlan.Count) {
				RefreshItemRank2 (tfRank2[i],unionWarfarePlan[i]);
			} else {
				Destroy(tfRank2[i].gameObject);
				tfRank2.RemoveAt(i);
				i--;
			}
		}
		for (int i = tfRank2.Count; i < unionWarfarePlan.Count; i++) {
			Transform tf = Instantiate(gos [10].transform) as Transform;
			tf.parent = grids [2].transform;
			tf.localScale = Vector3.one;
			tf.localPosition = gos [10].transform.localPosition;
			RefreshItemRank2 (tf, unionWarfarePlan[i]);
			tfRank2.Add (tf);
		}
		grids [2].repositionNow = true;
		// The callers' begin checks later decide this popup's final state.
		gos [3].SetActive (true);
	}
	
	/// <summary>
	/// 刷新战报子项
	/// </summary>
	/// <param name="tf">Tf.</param>
	/// <param name="mUnionWarfarePlan">Plan.</param>
	private void RefreshItemRank2(Transform tf,Union_Warfare_Plan mUnionWarfarePlan)
	{
		// ClickBtnR2Check parses this fixture id from the row name when Btn0 is clicked.
		tf.name = mUnionWarfarePlan.id.ToString ();
		string name = string.Empty;
		if (mUnionWarfarePlan.union_id != Guid.Empty) {
			name = unionWarfareTeamsRank.Find (c => c.union_id == mUnionWarfarePlan.union_id).union_name;
		}
		tf.FindChild ("Label0").GetComponent<UILabel> ().text = name;
		if (mUnionWarfarePlan.opponent_union_id != Guid.Empty) {
			name = unionWarfareTeamsRank.Find (c => c.union_id == mUnionWarfarePlan.opponent_union_id).union_name;
		} else {
			name = string.Empty;
		}
		tf.FindChild ("Label1").GetComponent<UILabel> ().text = name;
		// State 0 means not started and disables Btn0. State 1 (started) and any other value
		// (ended) both enable it.
		if (mUnionWarfarePlan.state == 0) {
			tf.FindChild("Label2").GetComponent<UILabel>().text = "未开赛";
			tf.FindChild("Btn0").collider.enabled = false;
			tf.FindChild("Btn0/Background").GetComponent<UISprite>().color = Color.black;
		} else if (mUnionWarfarePlan.state == 1){
			tf.FindChild("Label2").GetComponent<UILabel>().text = "已开赛";
			tf.FindChild("Btn0").collider.enabled = true;
			tf.FindChild("Btn0/Background").GetComponent<UISprite>().color = Color.white;
		} else {
			tf.FindChild("Label2").GetComponent<UILabel>().text = "已结束";
			tf.FindChild("Btn0").collider.enabled = true;
			tf.FindChild("Btn0/Background").GetComponent<UISprite>().color = Color.white;
		}
		// Points Btn0's message at this object, so the click reaches the handlers here.
		tf.FindChild ("Btn0").GetComponent<UIButtonMessage> ().target = gameObject;
	}
	
	/// <summary>
	/// 刷新场次人员
	/// </summary>
	private void RefreshRank3(List<Union_Warfaare_Member_Plan> mUnWarMbPlans)
	{
		// sorce0 counts wins for the member side (is_win 1) and sorce1 wins for the opponent side
		// (is_win 0); any other value adds to neither.
		int sorce0 = 0;
		int sorce1 = 0;
		// The summary row appended by the previous call is still in tfRank3, so it is reused or
		// destroyed here like any other row.
		for (int i = 0; i < tfRank3.Count; i++) {
			if (i < mUnWarMbPlans.Count) {
				RefreshItemRank3 (tfRank3[i],mUnWarMbPlans[i], ref sorce0, ref sorce1);
			} else {
				Destroy(tfRank3[i].gameObject);
				tfRank3.RemoveAt(i);
				i--;
			}
		}
		for (int i = tfRank3.Count; i < mUnWarMbPlans.Count; i++) {
			Transform tf = Instantiate(gos [11].transform) as Transform;
			tf.parent = grids [3].transform;
			tf.localScale = Vector3.one;
			tf.localPosition = gos [11].transform.localPosition;
			RefreshItemRank3 (tf, mUnWarMbPlans[i], ref sorce0, ref sorce1);
			tfRank3.Add (tf);
		}
		// An extra row from the same template shows the totals; results 1, 0, 1 give "总比分：   2"
		// against 1. It is added to tfRank3 so the next call recycles it.
		Transform tf2 = Instantiate(gos [11].transform) as Transform;
		tf2.parent = grids [3].transform;
		tf2.localScale = Vector3.one;
		tf2.localPosition = gos [11].transform.localPosition;
		tf2.FindChild("Label0").GetComponent<UILabel>().text = "总比分：   " + sorce0;
		tf2.FindChild("Label1").GetComponent<UILabel>().text = sorce1.ToString();
		tfRank3.Add (tf2);
		grids [3].repositionNow = true;
		gos [4].SetActive (true);
	}
	
	/// <summary>
	/// 刷新场次人员子项
	/// </summary>
	/// <param name="tf">Tf.</param>
	/// <param name="mUnWarMbPlan">Member plan.</param>
	private void RefreshItemRank3(Transform tf, Union_Warfaare_Member_Plan mUnWarMbPlan, ref int sorce0, ref int sorce1)
	{
		// The fight id in the name lets ClickBtnR3Check request that fight's data.
		tf.name = mUnWarMbPlan.fight_id.ToString ();
		if (mUnWarMbPlan.member != null) {
			tf.FindChild ("Label0").GetComponent<UILabel> ().text = mUnWarMbPlan.member.role_name;
		} else {
			tf.FindChild ("Label0").GetComponent<UILabel> ().text = string.Empty;
		}
		if (mUnWarMbPlan.opponentMember != null) {
			tf.FindChild ("Label1").GetComponent<UILabel> ().text = mUnWarMbPlan.opponentMember.role_name;
		} else {
			tf.FindChild ("Label1").GetComponent<UILabel> ().text = string.Empty;
		}
		if (mUnWarMbPlan.is_win == 1) {
			tf.FindChild ("Sprite1").gameObject.SetActive (true);
			tf.FindChild ("Sprite2").gameObject.SetActive (false);
			sorce0++;
		} else if (mUnWarMbPlan.is_win == 0) {
			tf.FindChild ("Sprite1").gameObject.SetActive (false);
			tf.FindChild ("Sprite2").gameObject.SetActive (true);
			sorce1++;
		} else {
			tf.FindChild ("Sprite1").gameObject.SetActive (false);
			tf.FindChild ("Sprite2").gameObject.SetActive (false);
		}
		// Btn0 shows only when is_win is not -1 and both members are present.
		if (mUnWarMbPlan.is_win == -1 || mUnWarMbPlan.member == null || mUnWarMbPlan.opponentMember == null) {
			tf.FindChild ("Btn0").gameObject.SetActive (false);
		} else {
			tf.FindChild ("Btn0").gameObject.SetActive (true);
		}
		tf.FindChild ("Btn0").GetComponent<UIButtonMessage> ().target = gameObject;
	}
	
	/// <summary>
	/// 刷新获奖记录
	/// </summary>
	/// <param name="mUnWarResults">Win list.</param>
	private void RefreshRank4(List<Union_Warfare_Result> mUnWarResults)
	{
		// Same pooling with template gos[12] under grids[4]; the winners popup gos[6] opens once
		// the rows are ready.
		for (int i = 0; i < tfRank4.Count; i++) {
			if (i < mUnWarResults.Count) {
				RefreshItemRank4 (tfRank4[i],mUnWarResults[i]);
			} else {
				Destroy(tfRank4[i].gameObject);
				tfRank4.RemoveAt(i);
				i--;
			}
		}
		for (int i = tfRank4.Count; i < mUnWarResults.Count; i++) {
			Transform tf = Instantiate(gos [12].transform) as Transform;
			tf.parent = grids [4].transform;
			tf.localScale = Vector3.one;
			tf.localPosition = gos [12].transform.localPosition;
			RefreshItemRank4 (tf, mUnWarResults[i]);
			tfRank4.Add (tf);
		}
		grids [4].repositionNow = true;
		gos [6].SetActive (true);
	}
	
	/// <summary>
	/// 刷新获奖记录子项
	/// </summary>
	/// <param name="tf">Tf.</param>
	/// <param name="mUnWarResult">Result.</param>
	private void RefreshItemRank4(Transform tf,Union_Warfare_Result mUnWarResult)
	{
		// An id of 3 gives "第3届".
		tf.FindChild ("Label0").GetComponent<UILabel> ().text = "第" + mUnWarResult.id + "届";
		tf.FindChild ("Label1").GetComponent<UILabel>().text = mUnWarResult.union_name;
	}
	
	/// <summary>
	/// 刷新成员列表
	/// </summary>
	void RefreshRank5()
	{
		// Chosen members get key -1 and sort before everyone else, who follow by rank. OrderBy is
		// stable, so chosen members keep their list order. Ranks 5, 2, 9 with the rank-9 member
		// chosen give 9, 2, 5.
		List<UnionMember> tempUMs = MyBpInfo.unionMembers.OrderBy (c => {
			if (unionWarfareMember.Contains(c.role_union_member.union_login_id)) {
				return -1;
			} else {
				return c.rank;
			}
		}).ToList ();
		// Same pooling with template gos[13] under grids[5].
		for (int i = 0; i < tfRank5.Count; i++) {
			if (i < tempUMs.Count) {
				RefreshItemRank5 (tfRank5[i],tempUMs[i]);
			} else {
				Destroy(tfRank5[i].gameObject);
				tfRank5.RemoveAt(i);
				i--;
			}
		}
		for (int i = tfRank5.Count; i < tempUMs.Count; i++) {
			Transform tf = Instantiate(gos [13].transform) as Transform;
			tf.parent = grids [5].transform;
			tf.localScale = Vector3.one;
			tf.localPosition = gos [13].transform.localPosition;
			RefreshItemRank5 (tf, tempUMs[i]);
			tfRank5.Add (tf);
		}
		grids [5].repositionNow = true;
	}
	/// <summary>
	/// The row name carries the login id that the view, add and remove handlers and RefreshUnMember
	/// parse back.
	/// </summary>
	void RefreshItemRank5(Transform tf, UnionMember mUnMember)
	{
		tf.name = mUnMember.role_union_member.union_login_id.ToString ();
		tf.FindChild ("Label0").GetComponent<UILabel> ().text = mUnMember.role_name;
		tf.FindChild ("Label1").GetComponent<UILabel> ().text = "Lv" + mUnMember.role_level;
		tf.FindChild ("Label2").GetComponent<UILabel> ().text = "竞技场" + mUnMember.rank;
		tf.FindChild ("Btn0").GetComponent<UIButtonMessage> ().target = gameObject;
		tf.FindChild ("Btn1").GetComponent<UIButtonMessage> ().target = gameObject;
		tf.FindChild ("Btn2").GetComponent<UIButtonMessage> ().target = gameObject;
	}
	
	/// <summary>
	/// 刷新胜负
	/// </summary>
	private void RefreshEmnWin()
	{
		// Groups fixtures by plan_id in order of first appearance: group 0 is the first round, 1
		// the second round and 2 the final.
		IGrouping<long, Union_Warfare_Plan>[] tempUWPs = unionWarfarePlan.GroupBy (c => c.plan_id).ToArray ();
		// winUnion0[i] holds the winner of first-round pairing i (ranking entries i and 7 - i),
		// and stays null while undecided.
		Union_Warfare_Teams_Rank[] winUnion0 = new Union_Warfare_Teams_Rank[4];
		if (tempUWPs.Length > 0) {
			Union_Warfare_Plan[] warPlans = tempUWPs [0].ToArray ();
			for (int i = 0; i < 4; i++) {
				// Only finished fixtures (state 2) count. The first check looks for entry i
				// winning as the home side; the second looks for entry 7 - i winning as the
				// opponent, with is_win 0. For i = 0, entries 0 and 7 toggle win[0] or win[7].
				// Entries up to index 7 are read, so the ranking needs eight.
				bool hasWin = CommonMethod.Contains (warPlans, c => c.union_id == unionWarfareTeamsRank [i].union_id && c.is_win == 1 && c.state == 2);
				if (hasWin) {
					win [i].SetActive (true);
					win [7 - i].SetActive (false);
					winUnion0 [i] = unionWarfareTeamsRank [i];
				} else {
					win [i].SetActive (false);
					hasWin = CommonMethod.Contains (warPlans, c => c.opponent_union_id == unionWarfareTeamsRank [7 - i].union_id && c.is_win == 0 && c.state == 2);
					if (hasWin) {
						win [7 - i].SetActive (true);
						winUnion0 [i] = unionWarfareTeamsRank [7 - i];
					} else {
						win [7 - i].SetActive (false);
					}
				}
			}
		}
		if (tempUWPs.Length > 1) {
			Union_Warfare_Plan[] warPlans = tempUWPs [1].ToArray ();
			// The second round pairs first-round winners i and 3 - i; for i = 0, winUnion0[0]
			// meets winUnion0[3], toggling win[8] or win[11].
			for (int i = 0; i < 2; i++) {
				bool hasWin = CommonMethod.Contains (warPlans, c => winUnion0 [i] != null 
				                                     && c.union_id == winUnion0 [i].union_id && c.is_win == 1 && c.state == 2);
				if (hasWin) {
					win [i + 8].SetActive (true);
					win [3 - i + 8].SetActive (false);
				} else {
					win [i + 8].SetActive (false);
					hasWin = CommonMethod.Contains (warPlans, c => winUnion0 [3 - i] != null 
					                            && c.opponent_union_id == winUnion0 [3 - i].union_id && c.is_win == 0 && c.state == 2);
					if (hasWin) {
						win [3 - i + 8].SetActive (true);
					} else {
						win [3 - i + 8].SetActive (false);
					}
				}
			}
		}
		if (tempUWPs.Length > 2) {
			// Only the first fixture of the third group is read; is_win 1 names the home union,
			// and any other value names the opponent.
			Union_Warfare_Plan tempUWP = tempUWPs [2].ToArray () [0];
			if (tempUWP.state == 2) {
				if (tempUWP.is_win == 1) {
					emnUnion [8].text = unionWarfareTeamsRank.Find (c => c.union_id == tempUWP.union_id).union_name;
				} else {
					emnUnion [8].text = unionWarfareTeamsRank.Find (c => c.union_id == tempUWP.opponent_union_id).union_name;
				}
			} else {
				// An unfinished final blanks the winner slot.
				emnUnion [8].text = string.Empty;
			}
		}
	}
	
	void RefreshUnMember()
	{
		// Chosen rows show Btn2 and hide Btn1, and others the reverse; each row name must parse as
		// a long, as RefreshItemRank5 writes it.
		foreach (Transform tf in tfRank5) {
			if (unionWarfareMember.Contains(long.Parse(tf.name))) {
				tf.FindChild ("Btn1").gameObject.SetActive (false);
				tf.FindChild ("Btn2").gameObject.SetActive (true);
			} else {
				tf.FindChild ("Btn1").gameObject.SetActive (true);
				tf.FindChild ("Btn2").gameObject.SetActive (false);
			}
		}
		// Fills slots in selection order. A slot with no chosen id, or whose id is missing from
		// MyBpInfo.unionMembers, gets its sprite atlas and name cleared.
		for (int i = 0; i < members.Length; i++) {
			if (unionWarfareMember != null && i < unionWarfareMember.Count) {
				UnionMember tempUM = MyBpInfo.unionMembers.Find(c => c.role_union_member.union_login_id == unionWarfareMember[i]);
				if (tempUM != null){
					CommonMethod.SetSprite((GameDataType)tempUM.role_profession, tempUM.role_sex, members[i].FindChild("Sprite1").GetComponent<UISprite>(), tempUM.role_equip_fashion, null);
					members[i].FindChild("Label0").GetComponent<UILabel>().text = tempUM.role_name;
					continue;
				}
			}
			members[i].FindChild("Sprite1").GetComponent<UISprite>().atlas = null;
			members[i].FindChild("Label0").GetComponent<UILabel>().text = string.Empty;
		}
	}
#endregion
	void BackBpPk()
	{
		// SceneControl's start delegate runs this after a battle, turning SceneControl.BpPK back
		// on.
		SceneControl.BpPK.SetActive (true);
	}
}
