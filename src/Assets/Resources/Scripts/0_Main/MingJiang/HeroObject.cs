/*
 * Shows one hero slot in a paged list. Assigning HeroData looks up the player's owned baby record,
 * the player's hero record and the static baby definition, then redraws the slot, or hides it when
 * the data is null. With no owned baby the slot shows the get button; with a baby but no hero
 * record it shows the fight button; with both it shows neither button but reveals the name. A
 * click hands the static baby definition to the detail panel and the introduction view.
 */
using System.Linq;
using UnityEngine;
using Client;
using GameServer.Model;
using GameServer.ShareModel;

public class HeroObject : MonoBehaviour
{
	Role_Baby roleBaby;
	Role_Mingjiang roleHero;
	Base_Baby baseData;
	Base_Mingjiang heroData;
	
	public Base_Mingjiang HeroData {
		get { return heroData; }
		set {
			heroData = value;
			if (heroData == null) {
				this.roleBaby = null;
				this.roleHero = null;
				this.baseData = null;
			} else {
				// The owned baby and the static baby are matched on both type id and gradation, so
				// the same type at another gradation does not match. FirstOrDefault leaves the
				// field null when nothing matches.
				this.roleBaby = Client.GameRoleData.RoleData.roleBabys.FirstOrDefault (c => c.baby_type_id == heroData.baby_type_id && c.baby_gradation == heroData.baby_gradation);
				this.roleHero = Client.GameRoleData.RoleData.roleMingjiang.FirstOrDefault (c => c.mingjiang_id == heroData.id);
				this.baseData = Client.GameFileData.BaseData.baseBabys.FirstOrDefault (c => c.baby_type_id == heroData.baby_type_id && c.baby_gradation == heroData.baby_gradation);
			}
			UpdateInfo ();
		}
	}
	void UpdateInfo ()
	{
		if (HeroData == null) {
			this.gameObject.SetActive (false);
			return;
		}
		this.gameObject.SetActive (true);
		
		CommonMethod.SetSprite (GameDataType.BabyHead, HeroData.baby_type_id, HeroIcon, HeroData.baby_gradation);
		HeroName.text = baseData.baby_name;
		Property.text = "全军:";
		// Only the first positive bonus in this fixed order is shown. With reward_ATC 5 and
		// reward_HP 100, only the attack bonus appears. If no bonus is positive, the label keeps
		// just its prefix.
		if (HeroData.reward_AGL > 0) {
			Property.text += "闪避+" + HeroData.reward_AGL;
		} else if (HeroData.reward_ATC > 0) {
			Property.text += "攻击+" + HeroData.reward_ATC;
		} else if (HeroData.reward_BLK > 0) {
			Property.text += "格挡+" + HeroData.reward_BLK;
		} else if (HeroData.reward_CRI > 0) {
			Property.text += "暴击+" + HeroData.reward_CRI;
		} else if (HeroData.reward_DEF > 0) {
			Property.text += "防御+" + HeroData.reward_DEF;
		} else if (HeroData.reward_HIT > 0) {
			Property.text += "命中+" + HeroData.reward_HIT;
		} else if (HeroData.reward_HP > 0) {
			Property.text += "生命+" + HeroData.reward_HP;
		} else if (HeroData.reward_SPD > 0) {
			Property.text += "速度+" + HeroData.reward_SPD;
		} else if (HeroData.reward_TGN > 0) {
			Property.text += "韧性+" + HeroData.reward_TGN;
		}
		if (roleBaby == null) {
			State.gameObject.SetActive (true);
			State.spriteName = "weizhaomu";
			BtnGet.SetActive (true);
			BtnFight.SetActive (false);
			HeroName.gameObject.SetActive (false);
		} else if (roleHero == null) {
			State.gameObject.SetActive (true);
			State.spriteName = "weijihuo";
			BtnGet.SetActive (false);
			BtnFight.SetActive (true);
			HeroName.gameObject.SetActive (false);
		} else {
			State.gameObject.SetActive (true);
			State.spriteName = "yijihuo";
			BtnGet.SetActive (false);
			BtnFight.SetActive (false);
			HeroName.gameObject.SetActive (true);
		}
	}
	void OnClick ()
	{
			if (MingJiangHeroPanelController.mInstance != null) {
				MingJiangHeroPanelController.mInstance.CurrHeroData = baseData;
			}
            SceneControl.Introduction.GetComponent<IntroductionControl>().RefreshData(baseData);
	}
	public UISprite HeroIcon;
	public UILabel HeroName;
	public UILabel Property;
	public UISprite State;
	public GameObject BtnGet;
    public GameObject BtnFight;
	void OnClickGet()
	{
		SceneControl.EnlistPanel.SetActive(true);
		MingJiangController.mInstance.OnClickClose();
	}
	void OnClickFight()
	{
        // The combine panel's current page is saved first. BackMingJiang is then registered with
        // SceneControl.AddStartDelegate so the hero panel can be reopened.
        Client.Env.TheU3DClient.BeginInvokeServiceService(143, HeroData.id);
		//同时设定显示为组合录的第几页,返回时要用
		if(HeroCombineController.mInstance!=null)
		{
			HeroCombineController.showNum=HeroCombineController.mInstance.currPage;
		}
		SceneControl.AddStartDelegate(MingJiangController.BackMingJiang);
	}
}
