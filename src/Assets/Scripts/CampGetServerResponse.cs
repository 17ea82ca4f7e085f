/*
 * Receives camp-battle pushes from the server (kill reports, troop and HP percentages, member
 * lists and single member changes) and draws them into NGUI widgets. Each handler first writes the
 * data into static caches that outlive this component, then draws only when the "Home" scene is
 * loaded, the component is enabled and SceneControl.CampValue is set. Start replays all three
 * caches, so data that arrived while the panel was absent still appears once it is built. Member
 * rows are created once and later only activated or deactivated, and SetNumText counts the active
 * rows on each side.
 */
using UnityEngine;
using System.Security;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using GameServer.Model;
using GameServer.Service;
using GameServer.ShareModel;
using Client;
using GameLib.GameService;

public class CampGetServerResponse : MonoBehaviour {
	/// <summary>
	/// Running index used to name report rows; the fourth row created gets the name "03" from the
	/// "00" format.
	/// </summary>
	private int CampReportNum = 0;
	private GameObject clone;
	private GameObject prefab;
	private Transform temScrollBar;
	private GameObject cloneMember;
	private GameObject prefabMember;
	private Transform parentC;
	private Transform parentH;
	private UILabel HText;
	private UILabel CText;

	public static bool IsCampEnd = false;
	/// <summary>
	/// These three caches are static, so they persist across instances, and Start rebuilds the view
	/// from them.
	/// </summary>
	public static List<MYCampReport> mYCampReports = new List<MYCampReport>();
	public static NowCampBossHP nowCampBossHP = new NowCampBossHP();
	public static Dictionary<string, CampMember> NowCampMembers = new Dictionary<string, CampMember>();
	/// <summary>
	/// Set in Start and OnEnable and cleared in OnDisable; every handler reads it before drawing.
	/// </summary>
	private bool startBool;
	private void Awake () {
		// Handlers are registered by method name and parameter types, so these type arrays must
		// stay in step with the signatures of the methods below.
		Env.TheU3DClient.RegisterInvokeInstance(null, this, "CampReport", new System.Type[] {typeof(System.String), typeof(System.String), typeof(System.Int32), typeof(System.Int32), typeof(System.Int32), typeof(System.Int32)}); 
		Env.TheU3DClient.RegisterInvokeInstance(null, this, "CampBossHP", new System.Type[] {typeof(System.Int32), typeof(System.Int32), typeof(System.Int32), typeof(System.Int32)}); 
		Env.TheU3DClient.RegisterInvokeInstance(null, this, "CampMembers", new System.Type[] {typeof(List<GameServer.ShareModel.CampMember>)}); 
		Env.TheU3DClient.RegisterInvokeInstance(null, this, "CampMember", new System.Type[] {typeof(GameServer.ShareModel.CampMember)}); 
		// The "text" and "List" children are templates; clones are parented beside them so the
		// same UITable or UIGrid lays them out.
		prefab = transform.Find("Mid/Texts/text").gameObject;
		temScrollBar = transform.Find("Mid/Scroll Bar");
		prefabMember = transform.Find("Lists/Lists/C/List").gameObject;
		parentC = transform.Find("Lists/Lists/C");
		parentH = transform.Find("Lists/Lists/H");
		HText = transform.Find("Lists/BG/HText").GetComponent<UILabel>();
		CText = transform.Find("Lists/BG/CText").GetComponent<UILabel>();
	}
	private void Start () {
		for (int i = 0; i < mYCampReports.Count; i++) {
			SetMyCampReport(mYCampReports[i]);
		}
		// An all-zero cache counts as nothing received, so the bars stay as they are until some
		// value arrives.
		if (nowCampBossHP.HTroops != 0 || nowCampBossHP.HHP != 0 || nowCampBossHP.CTroops != 0 || nowCampBossHP.CHP != 0) {
			SetHp(nowCampBossHP.HTroops, nowCampBossHP.HHP, "H");
			SetHp(nowCampBossHP.CTroops, nowCampBossHP.CHP, "C");
		}
		foreach (KeyValuePair<string, CampMember> CampMembers in NowCampMembers) {
			SetCampMember(CampMembers.Value);
		}
		SetNumText();
		startBool = true;

		// Runs after the rows above are added; after 0.3 s it moves a scroll bar whose alpha is
		// not zero to the end, where the newest report sits.
		StartCoroutine("ScrollBarWait");
	}
	private void OnDisable()
	{
		startBool = false;
	}
	private void OnEnable()
	{
		startBool = true;
	}
	IEnumerator ScrollBarWait()
	{
		yield return new WaitForSeconds(0.3f);
		if (temScrollBar.GetComponent<UIScrollBar>().alpha != 0) {
			temScrollBar.GetComponent<UIScrollBar>().scrollValue = 1;
		}
	}
	[CommandID(101)]
	[MethodType(MethodTypeEnum.MultiReturn)]
	public void CampReport(string name1, string name2, int type, int nReputation, int nGold, int num)
	{
		// The report is cached before the display gate, so a report that is not drawn now is still
		// replayed by Start.
		MYCampReport MYCampReport = new MYCampReport();
		MYCampReport.name1 = name1;
		MYCampReport.name2 = name2;
		MYCampReport.type = type;
		MYCampReport.nReputation = nReputation;
		MYCampReport.nGold = nGold;
		MYCampReport.num = num;
		mYCampReports.Add(MYCampReport);

		if(Application.loadedLevelName != "Home" || !startBool || SceneControl.CampValue == null)
		{
			return;
		}

		SetMyCampReport(MYCampReport);
	}
	private void SetMyCampReport(MYCampReport mYCampReport) {
		clone = Instantiate (prefab) as GameObject;
		clone.SetActive (true);
		Transform cloneTransform = clone.transform;
		// Sharing the template's parent lets the Reposition call at the end of this method place
		// the new row in the list.
		cloneTransform.parent = prefab.transform.parent;
		cloneTransform.localScale = Vector3.one;
		cloneTransform.localPosition = Vector3.zero;
		cloneTransform.name = CampReportNum.ToString("00");
		CampReportNum++;

		string player1Color, player2Color;
		// The local player always gets player1Color and the other name gets player2Color;
		// camp_side 0 or any other value only swaps which of the two color tags that is.
		if(CampScript.roleCampFight.camp_side == 0)
		{
			player1Color = "[b01d10]";
			player2Color = "[395ab4]";
		}else{
			player1Color = "[395ab4]";
			player2Color = "[b01d10]";
		}

		// If name1 is not the local role name, the local player is taken to be name2, so the "you"
		// label moves to Text2.
		if (mYCampReport.name1 == Client.GameRoleData.RoleData.roleInfo.role_name) {
			cloneTransform.Find ("Text/Text0").GetComponent<UILabel> ().text = player1Color + "【你】";
			cloneTransform.Find ("Text/Text2").GetComponent<UILabel> ().text = player2Color + "【" + mYCampReport.name2 + "】";
		} else {
			cloneTransform.Find ("Text/Text0").GetComponent<UILabel> ().text = player2Color + "【" + mYCampReport.name1 + "】";
			cloneTransform.Find ("Text/Text2").GetComponent<UILabel> ().text = player1Color + "【你】";
		}

		if(mYCampReport.type == 0) {
			cloneTransform.Find ("Text/Text1").GetComponent<UILabel> ().text = "击败了";
			cloneTransform.Find ("Text/Text3").GetComponent<UILabel> ().text = "已";
		}
		else
		{
            cloneTransform.Find("Text/Text1").GetComponent<UILabel>().text = "终结了";
			cloneTransform.Find ("Text/Text3").GetComponent<UILabel> ().text = "的";
		}

		// A streak above 1 fills Text3 with the count, for example num 3 gives "3" plus the streak
		// suffix; otherwise Text3 is emptied.
		if(mYCampReport.num > 1)
		{
			cloneTransform.Find ("Text/Text3").GetComponent<UILabel> ().text = mYCampReport.num + "连杀";
		}
		else
		{
			cloneTransform.Find ("Text/Text3").GetComponent<UILabel> ().text = string.Empty;
		}

		// The reward line is shown only when both gold and reputation are positive; a zero in
		// either hides Text4.
		if(mYCampReport.nReputation > 0 && mYCampReport.nGold > 0)
		{
			cloneTransform.Find ("Text4").GetComponent<UILabel> ().text = "[f9e492]获得[-] " + mYCampReport.nGold + "金币 [ffa200]" + mYCampReport.nReputation + "声望[-]";
		}
		else
		{
			cloneTransform.Find ("Text4").gameObject.SetActive (false);
		}

		// The inner table lays out the sentence fragments first, so the outer table then sees the
		// row's final size.
		cloneTransform.Find ("Text").GetComponent<UITable> ().Reposition ();
		prefab.transform.parent.GetComponent<UITable> ().Reposition ();
	}
	[CommandID(103)]
	[MethodType(MethodTypeEnum.MultiReturn)]
	public void CampBossHP(int HTroops, int CTroops, int HHP, int CHP)
	{
		// The cache is written even when nothing is drawn, so Start, and CampWar's troop check,
		// always see the latest values.
		nowCampBossHP.HTroops = HTroops;
		nowCampBossHP.CTroops = CTroops;
		nowCampBossHP.HHP = HHP;
		nowCampBossHP.CHP = CHP;
		
		if(Application.loadedLevelName != "Home" || !startBool || SceneControl.CampValue == null)
		{
			return;
		}
		
		SetHp(HTroops, HHP, "H");
		SetHp(CTroops, CHP, "C");
	}
	/// <summary>
	/// Fills the "UP/H" or "UP/C" bar. While Troops is above 0 it shows troops (for example 40
	/// gives "40%" and fill 0.4). Otherwise it shows HP (for example 75 gives fill 0.75) and
	/// activates the "Z" child.
	/// </summary>
	private void SetHp(int Troops, int HP, string str) 
	{
		if (Troops > 0) {
			transform.Find ("UP/" + str + "/Text").GetComponent<UILabel> ().text = "兵力";
			transform.Find ("UP/" + str + "/Percentage").GetComponent<UILabel> ().text = Troops + "%";
			transform.Find ("UP/" + str + "/Num").GetComponent<UISprite> ().fillAmount = Troops / 100f;
		} else {
			transform.Find ("UP/" + str + "/Text").GetComponent<UILabel> ().text = "血量";
			transform.Find ("UP/" + str + "/Percentage").GetComponent<UILabel> ().text = HP + "%";
			transform.Find ("UP/" + str + "/Num").GetComponent<UISprite> ().fillAmount = HP / 100f;
			transform.Find ("UP/" + str + "/Z").gameObject.SetActive(true);
		}
	}
	[CommandID(104)]
	[MethodType(MethodTypeEnum.MultiReturn)]
	public void CampMembers(List<CampMember> campMembers)
	{
		// The list replaces the whole cache; if a name repeats, the first entry is kept.
		NowCampMembers.Clear ();
		for (int i = 0; i < campMembers.Count; i++) {
			if(!NowCampMembers.ContainsKey(campMembers[i].strName))
			{
				NowCampMembers.Add(campMembers[i].strName, campMembers[i]);
			}
		}
		
		if(Application.loadedLevelName != "Home" || !startBool || SceneControl.CampValue == null)
		{
			return;
		}
		
		// This loop walks the incoming list rather than the cache, but SetCampMember finds rows
		// that already exist by name, so a repeat only updates the same row.
		for (int i = 0; i < campMembers.Count; i++) {
			SetCampMember(campMembers[i]);
		}
		SetNumText();
	}
	[CommandID(105)]
	[MethodType(MethodTypeEnum.MultiReturn)]
	public void CampMember(CampMember campMembers)
	{
		// A known name is removed only when it is flagged as leaving; otherwise the stored entry
		// is left as it is. An unknown name is added whatever its flag.
		if(NowCampMembers.ContainsKey(campMembers.strName))
		{
			if(campMembers.isLeave == 1)
			{
				NowCampMembers.Remove(campMembers.strName);
			}
		}
		else
		{
			NowCampMembers.Add(campMembers.strName, campMembers);
		}
		
		if(Application.loadedLevelName != "Home" || !startBool || SceneControl.CampValue == null)
		{
			return;
		}
		
		SetCampMember(campMembers);
		SetNumText();
	}
	/// <summary>
	/// Only active children are counted, because members who leave are deactivated, not destroyed.
	/// </summary>
	private void SetNumText()
	{
		int NumH = 0;
		for (int i = 0; i < parentH.childCount; i++) {
			if(parentH.GetChild(i).gameObject.activeSelf)
			{
				NumH++;
			}
		}
		HText.text = "参战成员(" + NumH + "人)";

		int NumC = 0;
		for (int i = 0; i < parentC.childCount; i++) {
			if(parentC.GetChild(i).gameObject.activeSelf)
			{
				NumC++;
			}
		}
		CText.text = "参战成员(" + NumC + "人)";
	}
	/// <summary>
	/// Rows are looked up and named by (1000 - level) padded to three digits plus the name. For
	/// example, level 85 "Bob" becomes "915Bob", so name order puts higher levels first.
	/// </summary>
	private void SetCampMember(CampMember campMembers)
	{
		Transform CampMemberGameObject;
		// nMemberType 0 selects the H list; any other value selects the C list.
		if(campMembers.nMemberType == 0)
		{
			CampMemberGameObject = parentH.Find((1000 - campMembers.nLevel).ToString("000") + campMembers.strName);
		}
		else
		{
			CampMemberGameObject = parentC.Find((1000 - campMembers.nLevel).ToString("000") + campMembers.strName);
		}
		
		// An existing row is only shown or hidden according to isLeave, then its grid is re-laid
		// out.
		if(CampMemberGameObject != null)
		{
			if(campMembers.isLeave == 1)
			{
				CampMemberGameObject.gameObject.SetActive(false);
			}else{
				CampMemberGameObject.gameObject.SetActive(true);
			}
			if(campMembers.nMemberType == 0)
			{
				parentH.GetComponent<UIGrid>().Reposition();
			}
			else
			{
				parentC.GetComponent<UIGrid>().Reposition();
			}
			return;
		}
		
		cloneMember = Instantiate (prefabMember) as GameObject;
		cloneMember.SetActive (true);
		Transform cloneTransform = cloneMember.transform;
		if(campMembers.nMemberType == 0)
		{
			cloneTransform.parent = parentH;
			// Linking the row to its list's UIDraggablePanel lets drags on the row scroll that
			// list.
			cloneTransform.GetComponent<UIDragPanelContents>().draggablePanel = parentH.GetComponent<UIDraggablePanel>();
		}
		else
		{
			cloneTransform.parent = parentC;
			cloneTransform.GetComponent<UIDragPanelContents>().draggablePanel = parentC.GetComponent<UIDraggablePanel>();
		}
		cloneTransform.localScale = Vector3.one;
		cloneTransform.localPosition = Vector3.zero;
		cloneTransform.name = (1000 - campMembers.nLevel).ToString("000") + campMembers.strName;
		cloneTransform.Find ("Level").GetComponent<UILabel> ().text = campMembers.nLevel.ToString();
		cloneTransform.Find ("Name").GetComponent<UILabel> ().text = campMembers.strName.ToString();
		
		if(campMembers.nMemberType == 0)
		{
			parentH.GetComponent<UIGrid>().Reposition();
		}
		else
		{
			parentC.GetComponent<UIGrid>().Reposition();
		}
	}

	/// <summary>
	/// One kill report as received by CampReport; instances are kept in mYCampReports and replayed
	/// in Start.
	/// </summary>
	public class MYCampReport{
		public string name1;
		public string name2;
		public int type;
		public int nReputation;
		public int nGold;
		public int num;
	}
	/// <summary>
	/// Latest troop and HP percentages for the two sides, as set by CampBossHP.
	/// </summary>
	public class NowCampBossHP {
		public int HTroops;
		public int CTroops;
		public int HHP;
		public int CHP;
	}
}
