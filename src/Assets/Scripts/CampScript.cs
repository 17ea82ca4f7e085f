/*
 * Shows the player's camp-fight record and inspire level, and handles buying inspires and starting
 * battles. The static roleCampFight holds the latest fight data and is also read by
 * CampGetServerResponse and CampWar for camp_side. A battle push (102) fills BattleControl, loads
 * the "Battle" scene and hands BackCamp to SceneControl. BackCamp sets IsCampFightBack and
 * reactivates the camp panel. OnEnable then redraws from the cached data instead of sending
 * request 149 again. Closing the panel sends request 153 and clears the shared member cache.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using GameServer.Service;
using GameServer.Model;
using GameServer.ShareModel;
using GameLib.GameService;
using Client;

public class CampScript : MonoBehaviour {

    public static Role_CampFight roleCampFight;
    /// <summary>
    /// Static so it survives the scene change to and from battle; BackCamp sets it and
    /// CloseCampPanel clears it.
    /// </summary>
    private static bool IsCampFightBack = false;

    private void Awake() {
		Env.TheU3DClient.RegisterInvokeInstance (null, this, "EnterCampFight", new System.Type[] {typeof(Role_CampFight)});
		Env.TheU3DClient.RegisterInvokeInstance (null, this, "CampPK", new System.Type[] {typeof(PkData), typeof(List<GameServer.ShareModel.ItemValue>)});
		Env.TheU3DClient.RegisterInvokeInstance (null, this, "CampFightGet", new System.Type[] {typeof(Role_CampFight)});
		Env.TheU3DClient.RegisterInvokeInstance (null, this, "CampInspire", new System.Type[] {typeof(bool)});
	}
	private void Start() {
	}

    void OnEnable()
    {
        // Nothing loads until CampReadyScript has marked the player as entered.
        if (!CampReadyScript.IsEnterCampBool)
            return;

        if(IsCampFightBack)
        {
            SetCampFight(roleCampFight);
        }else {
            Env.TheU3DClient.BeginInvokeServiceService(149);
        }
    }

    [CommandID(149)]
	[MethodType(MethodTypeEnum.SingleReturn)]
	public void EnterCampFight(Role_CampFight retValue)
	{
        roleCampFight = retValue;
		SetCampFight (retValue);
	}
	[CommandID(152)]
	[MethodType(MethodTypeEnum.SingleReturn)]
	public void CampInspire(bool retValue)
	{
		if (retValue) {
			// On success the count is bumped locally instead of being fetched again, then the
			// panel is redrawn.
			roleCampFight.inspire_count += 1;
			SetCampFight(roleCampFight);
		}
	}

	[CommandID(102)]
	[MethodType(MethodTypeEnum.MultiReturn)]
	public void CampPK(PkData mPkData, List<ItemValue> battleBonus)
	{
		if (mPkData == null) {
            return;
        }

        // BackCamp is handed to SceneControl before the battle load begins, and it restores the
        // camp panel afterwards.
        SceneControl.AddStartDelegate(BackCamp);

        BattleControl.showBtnClose = false;
        BattleControl.backSceneName = Application.loadedLevelName;
        BattleControl.battleBonus = battleBonus;

        // A win is recorded only when the local login_id matches nWinID; every other result is
        // stored as -1.
        if (Client.GameRoleData.RoleData.roleInfo.login_id == mPkData.nWinID)
            BattleControl.isWin = 1;
        else
            BattleControl.isWin = -1;

        BattleControl.ListPkData.Add(mPkData);
        // The PK data is appended before the "Battle" scene load starts.
        SceneControl.WaitDataCamera.GetComponent<WaitDataControl>().LoadBegin("Battle", 1f);
    }
	[CommandID(106)]
	[MethodType(MethodTypeEnum.MultiReturn)]
	public void CampFightGet(Role_CampFight retValue)
	{
		// The data is only stored here; the screen shows it the next time SetCampFight runs.
		roleCampFight = retValue;
	}

	private void SetCampFight(Role_CampFight roleCampFight) {
		// Looks up the type-1 inspire row for the current count; with no row, the bonus is shown
		// as +0%.
		Base_Inspire CampInspire = 
			Client.GameFileData.BaseData.baseInspires.FirstOrDefault(c => c.inspire_count == roleCampFight.inspire_count && 
		                                                         c.inspire_type == 1);
		if (CampInspire == null) {
			transform.Find("Mid/Inspire").GetComponent<UILabel>().text = "鼓舞：战力+0%";
		}else{
			transform.Find("Mid/Inspire").GetComponent<UILabel>().text = "鼓舞：战力+" + CampInspire.inspire_add + "%";
		}
		
		// The row for count + 1 is the next purchase. With none, the button is disabled and
		// blacked out; otherwise its price and currency sprite are shown.
		Base_Inspire NextCampInspire = 
			Client.GameFileData.BaseData.baseInspires.FirstOrDefault(c => c.inspire_count == roleCampFight.inspire_count + 1 && 
		                                                         c.inspire_type == 1);
		Transform mInspire = transform.Find("Mid/Down/Inspire");
		if(NextCampInspire == null)
		{
			mInspire.GetComponent<BoxCollider>().enabled = false;
			mInspire.Find("GameObject").gameObject.SetActive(false);
			mInspire.Find("Label").GetComponent<UILabel>().text = string.Empty;
			mInspire.Find("Background").GetComponent<UISprite>().color = Color.black;
		}else{
			mInspire.Find ("Label").GetComponent<UILabel> ().text = Client.CommonMethod.SwapNum(NextCampInspire.inspire_price);
			mInspire.Find ("GameObject/Background").GetComponent<UISprite> ().spriteName = Client.GeneralFunction.GetMoneySpriteName(NextCampInspire.money_type, true);
		}

		transform.Find ("Mid/Down/Num0").GetComponent<UILabel> ().text = roleCampFight.max_win_count.ToString();
		transform.Find ("Mid/Down/Num1").GetComponent<UILabel> ().text = roleCampFight.now_win_count.ToString();
		transform.Find ("Mid/Down/Text0").GetComponent<UILabel> ().text = "累计声望：" + Client.CommonMethod.SwapNum(roleCampFight.camp_reputation);
		transform.Find ("Mid/Down/Text1").GetComponent<UILabel> ().text = "累计金币：" + Client.CommonMethod.SwapNum(roleCampFight.camp_gold);
	}

    void BackCamp()
    {
        IsCampFightBack = true;
        SceneControl.CampPanel.SetActive(true);
    }

	/// <summary>
	/// Tells the server the player is leaving (153) and clears the member cache, so the next visit
	/// starts from a fresh list.
	/// </summary>
	void CloseCampPanel(){
        IsCampFightBack = false;
        Env.TheU3DClient.BeginInvokeServiceService(153);
		CampGetServerResponse.NowCampMembers.Clear ();
		gameObject.SetActive (false);
	}

	void OnClickInspire(){
		Base_Inspire NextCampInspire = 
			Client.GameFileData.BaseData.baseInspires.FirstOrDefault(c => c.inspire_count == roleCampFight.inspire_count + 1 && 
		                                                         c.inspire_type == 1);
		
		// Request 152 is sent only when doYouHaveMoney returns an empty string; its reply comes
		// back to CampInspire.
		string DY = Client.GeneralFunction.doYouHaveMoney(NextCampInspire.money_type, NextCampInspire.inspire_price);
		if (DY == string.Empty) {
			Env.TheU3DClient.BeginInvokeServiceService(152);
		}
	}
}
