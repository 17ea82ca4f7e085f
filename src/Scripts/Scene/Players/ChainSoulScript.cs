/*
 * Shows a soul-melting panel for the player's character and their babies, and sends melting
 * requests to the server. OnEnable builds the head buttons, then RefreshItems shows the selected
 * entry's soul stats, experience bar, cost and three progress balls. Clicking a head sets
 * CheckIndex, and its setter refreshes only when the value changes. Temper reads the
 * mBaseMeltingSoul and cost fields that RefreshItems left behind, then sends command 231 with
 * CheckIndex. The reply arrives in MeltingSoul, registered in Awake, which stores the new soul
 * data, plays level-up and crit effects and refreshes the view.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using Client;
using GameLib.GameService;
using GameServer.Model;

public class ChainSoulScript : MonoBehaviour {

	#region param

	/// <summary>
	/// Table row for the selected entry's current soul level. RefreshItems sets it; Temper and
	/// BeastUP read it. BeastUP diffs the next row against it, so it must still hold the old row
	/// when MeltingSoul calls BeastUP.
	/// </summary>
	private Base_Melting_Soul mBaseMeltingSoul;

	private UISprite picture;
	/// <summary>
	/// Finds the sprite on first access and caches it in picture.
	/// </summary>
	private UISprite Picture { get { if (picture == null)picture = transform.FindChild("Content/Picture/Picture").GetComponent<UISprite>(); return picture; } }

	/// <summary>
	/// The player's current stock of the soul colour the current level costs, not the price.
	/// SetContent sets it; if the cost type matches none of the three colours, the previous value
	/// stays.
	/// </summary>
	private int cost;

	/// <summary>
	/// -1 selects the character; any other value is a role_baby_id taken from a head button's name.
	/// </summary>
	int checkIndex = -1;
	public int CheckIndex {
		get { return checkIndex; }
		set {
			if (value != checkIndex) {
				checkIndex = value;
				RefreshItems();
			}
		}
	}

	#endregion

	#region end

	private void Awake() {
		// Registers this instance so the reply to command 231 is dispatched to MeltingSoul. The
		// type array must match MeltingSoul's parameters in order.
		Env.TheU3DClient.RegisterInvokeInstance(null, this, "MeltingSoul", new Type[] { typeof(Role_Soul), typeof(int), typeof(int), typeof(int), typeof(int), typeof(bool) });
	}

	// Use this for initialization
	private void Start() {
	}

	#endregion

	private void OnEnable() {
		// Heads are rebuilt on every open because OnDisable destroys the extra clones.
		SetHeadSprites();
		RefreshItems();
	}

	private void Close() {
		gameObject.SetActive(false);
	}

	private void OnDisable() {
		// Removes the clones SetOtherHead made, so reopening the panel does not stack duplicate
		// heads.
		foreach (Transform child in transform.FindChild("Buttons/Babys/Other")) {
			Destroy(child.gameObject);
		}
	}

	private void SetHeadSprites() {
		// -1 means no fashion item; otherwise the fashion item's equip_type_id changes the
		// character icon.
		int do_equip = -1;
		if (GameRoleData.RoleData.roleInfo.role_equip_fashion > 0) {
			Role_Equipment re = GameRoleData.RoleData.roleEquipments.FirstOrDefault(c => c.role_equip_id == GameRoleData.RoleData.roleInfo.role_equip_fashion);
			do_equip = re.equip_type_id;
		}
		CommonMethod.SetSprite((GameDataType)GameRoleData.RoleData.roleInfo.role_profession, GameRoleData.RoleData.roleInfo.role_sex, transform.FindChild("Buttons/Character/Icon").GetComponent<UISprite>(), do_equip);

		List<Role_Baby> outBabys = new List<Role_Baby>();
		List<Role_Baby> inBabys = new List<Role_Baby>();
		foreach (Role_Baby rb in GameRoleData.RoleData.roleBabys) {
			// Babies in babyFormation take the fixed slots first, in roleBabys order.
			if (GameRoleData.RoleData.babyFormation.Contains(c => c.nBabyID == rb.role_baby_id)) {
				outBabys.Add(rb);
			} else {
				inBabys.Add(rb);
			}
		}
		// Four fixed slots. Formation babies go in by index, then other babies are taken from the
		// front of inBabys. An unused slot is blanked, its checkbox disabled and it is named "b",
		// which OnCheckClick cannot parse. Example: 2 in formation and 5 others puts the first two
		// others in slots 2 and 3, and the remaining 3 go to SetOtherHead.
		for (int i = 0; i < 4; i++) {
			Transform mChild = transform.FindChild("Buttons/Babys").GetChild(i);
			if (outBabys.Count > i) {
				Role_Baby rb = outBabys[i];
				CommonMethod.SetSprite(GameDataType.BabyHead, rb.baby_type_id, mChild.FindChild("Icon").GetComponent<UISprite>(), rb.baby_gradation, mChild.FindChild("Background").GetComponent<UISprite>());
				mChild.GetComponent<UICheckbox>().enabled = true;
				mChild.name = rb.role_baby_id.ToString();
			} else if (inBabys.Count > 0) {
				Role_Baby rb = inBabys[0];
				CommonMethod.SetSprite(GameDataType.BabyHead, rb.baby_type_id, mChild.FindChild("Icon").GetComponent<UISprite>(), rb.baby_gradation, mChild.FindChild("Background").GetComponent<UISprite>());
				mChild.GetComponent<UICheckbox>().enabled = true;
				mChild.name = rb.role_baby_id.ToString();
				inBabys.RemoveAt(0);
			} else {
				CommonMethod.SetSprite(GameDataType.Null, 0, mChild.FindChild("Icon").GetComponent<UISprite>());
				mChild.FindChild("Background").GetComponent<UISprite>().spriteName = "putongkuang";
				mChild.GetComponent<UICheckbox>().enabled = false;
				mChild.name = "b";
			}
		}
		if (inBabys.Count > 0) {
			StartCoroutine(SetOtherHead(inBabys));
		}
	}

	/// <summary>
	/// Clones slot 0 once per leftover baby, one per frame, under Babys/Other, stacking 90 units
	/// apart. babyNum starts at 4, so the first clone sits at y = -360, the next at -450.
	/// </summary>
	public IEnumerator SetOtherHead(List<Role_Baby> mBabys) {
		Transform templet = transform.FindChild("Buttons/Babys").GetChild(0);
		int babyNum = 4;
		for (int i = 0, max = mBabys.Count; i < max; i++) {
			yield return new WaitForEndOfFrame();
			babyNum++;
			Transform clone = Instantiate(templet) as Transform;
			clone.parent = templet.parent.FindChild("Other");
			clone.localScale = templet.localScale;
			clone.localPosition = new Vector3(0, -90 * (babyNum - 1), 0);
			clone.name = mBabys[i].role_baby_id.ToString();
			clone.GetComponent<UICheckbox>().enabled = true;
			UISprite headSprite = clone.FindChild("Icon").GetComponent<UISprite>();
			CommonMethod.SetSprite(GameDataType.BabyHead, mBabys[i].baby_type_id, headSprite, mBabys[i].baby_gradation, clone.FindChild("Background").GetComponent<UISprite>());
		}
	}

	/// <summary>
	/// -1 shows the character's soul data and a profession-sex sprite; otherwise the baby with that
	/// role_baby_id is looked up and its body sprite shown.
	/// </summary>
	private void RefreshItems() {
		if (CheckIndex == -1) {
			mBaseMeltingSoul = GameFileData.BaseData.baseMeltingSouls.FirstOrDefault(
				c => c.melting_soul_id == GameRoleData.RoleData.roleInfo.melting_soul_id);
			SetContent(mBaseMeltingSoul, (int)GameRoleData.RoleData.roleInfo.melting_soul_exp);
			Picture.atlas = Resources.Load<UIAtlas>("Common/Atlases/Player");
			Picture.spriteName = GameRoleData.RoleData.roleInfo.role_profession + "-" + GameRoleData.RoleData.roleInfo.role_sex;
			Picture.MakePixelPerfect();
		} else {
			Role_Baby roleBaby = GameRoleData.RoleData.roleBabys.FirstOrDefault(c => c.role_baby_id == CheckIndex);
			mBaseMeltingSoul = GameFileData.BaseData.baseMeltingSouls.FirstOrDefault(
				c => c.melting_soul_id == roleBaby.melting_soul_id);
			SetContent(mBaseMeltingSoul, (int)roleBaby.melting_soul_exp);
			// 确定精灵名
			CommonMethod.SetSprite(GameDataType.BabyBody, roleBaby.baby_type_id, Picture);
		}

	}
	/// <summary>
	/// Fills six stat labels, the experience text and the bar. The bar's fill is exp divided by
	/// level_up_exp, so 30 of 120 gives 0.25. The price label and stock label are then chosen by
	/// cost type, and the balls by melting_soul_type.
	/// </summary>
	private void SetContent(Base_Melting_Soul mBaseMeltingSoul, int melting_soul_exp) {
		transform.Find("Content/Attribute/Label0").GetComponent<UILabel>().text = "攻击:" + mBaseMeltingSoul.add_ATC;
		transform.Find("Content/Attribute/Label1").GetComponent<UILabel>().text = "生命:" + mBaseMeltingSoul.add_HP;
		transform.Find("Content/Attribute/Label2").GetComponent<UILabel>().text = "暴击:" + mBaseMeltingSoul.add_CRI;
		transform.Find("Content/Attribute/Label3").GetComponent<UILabel>().text = "防御:" + mBaseMeltingSoul.add_DEF;
		transform.Find("Content/Attribute/Label4").GetComponent<UILabel>().text = "速度:" + mBaseMeltingSoul.add_SPD;
		transform.Find("Content/Attribute/Label5").GetComponent<UILabel>().text = "命中:" + mBaseMeltingSoul.add_HIT;
		transform.Find("Content/ProgressBar/Label").GetComponent<UILabel>().text = melting_soul_exp + "/" + mBaseMeltingSoul.level_up_exp;
		// 蓝色 15216 紫色 15217 橙色 15218
		transform.Find("Content/ProgressBar/Background").GetComponent<UISprite>().fillAmount = (float)melting_soul_exp / (float)mBaseMeltingSoul.level_up_exp;
		// Label0 shows the price per melt and Label1 shows the player's stock, which also becomes
		// cost.
		if (mBaseMeltingSoul.once_melting_cost_type == 15216) {
			transform.Find("Content/Need/Label0").GetComponent<UILabel>().text = mBaseMeltingSoul.once_melting_cost_value + "蓝魂";
			cost = GameRoleData.RoleData.roleSoul.blue_soul;
			transform.Find("Content/Need/Label1").GetComponent<UILabel>().text = cost + "蓝魂";
		} else if (mBaseMeltingSoul.once_melting_cost_type == 15217) {
			transform.Find("Content/Need/Label0").GetComponent<UILabel>().text = mBaseMeltingSoul.once_melting_cost_value + "紫魂";
			cost = GameRoleData.RoleData.roleSoul.purple_soul;
			transform.Find("Content/Need/Label1").GetComponent<UILabel>().text = cost + "紫魂";
		} else if (mBaseMeltingSoul.once_melting_cost_type == 15218) {
			transform.Find("Content/Need/Label0").GetComponent<UILabel>().text = mBaseMeltingSoul.once_melting_cost_value + "金魂";
			cost = GameRoleData.RoleData.roleSoul.golden_soul;
			transform.Find("Content/Need/Label1").GetComponent<UILabel>().text = cost + "金魂";
		}
		// Type 1 shows ball 0 partly filled. Type 2 marks ball 0 full and ball 1 partial. Type 3
		// marks both full and works on ball 2.
		if (mBaseMeltingSoul.melting_soul_type == 1) {
			SetBall("0", mBaseMeltingSoul, melting_soul_exp);
			SetBallNull("1");
			SetBallNull("2");
		} else if (mBaseMeltingSoul.melting_soul_type == 2) {
			SetBallFull("0");
			SetBall("1", mBaseMeltingSoul, melting_soul_exp);
			SetBallNull("2");
		} else if (mBaseMeltingSoul.melting_soul_type == 3) {
			SetBallFull("0");
			SetBallFull("1");
			// Ball 2 is drawn full only at level 10 with exp above level_up_exp.
			if (mBaseMeltingSoul.melting_soul_level == 10 && melting_soul_exp > mBaseMeltingSoul.level_up_exp) {
				SetBallFull("2");
			} else {
				SetBall("2", mBaseMeltingSoul, melting_soul_exp);
			}
		}
	}

	private void SetBall(string str, Base_Melting_Soul mBaseMeltingSoul, int melting_soul_exp) {
		Transform mBall = transform.Find("Content/Balls/Ball" + str);
		// Fill spreads ten levels over one ball: level 4 with 60 of 120 exp gives (3 + 0.5) / 10 =
		// 0.35.
		float f = ((mBaseMeltingSoul.melting_soul_level - 1) + (float)melting_soul_exp / (float)mBaseMeltingSoul.level_up_exp) / 10;
		mBall.Find("Ball").GetComponent<UISprite>().fillAmount = f;
		mBall.Find("BG1").GetComponent<UISprite>().alpha = 1;
		mBall.Find("BG2").GetComponent<Animator>().enabled = false;
		mBall.Find("BG2").GetComponent<UISprite>().alpha = 0;
		mBall.Find("Label").GetComponent<UILabel>().text = mBaseMeltingSoul.melting_soul_name;
	}

	/// <summary>
	/// Empty ball: no fill, both backgrounds hidden and BG2's Animator stopped. Ball 0's label is
	/// left unchanged.
	/// </summary>
	private void SetBallNull(string str) {
		Transform mBall = transform.Find("Content/Balls/Ball" + str);
		mBall.Find("Ball").GetComponent<UISprite>().fillAmount = 0;
		mBall.Find("BG1").GetComponent<UISprite>().alpha = 0;
		mBall.Find("BG2").GetComponent<Animator>().enabled = false;
		mBall.Find("BG2").GetComponent<UISprite>().alpha = 0;
		if (str == "1") {
			mBall.Find("Label").GetComponent<UILabel>().text = "天魂";
		} else if (str == "2") {
			mBall.Find("Label").GetComponent<UILabel>().text = "神魂";
		}
	}

	/// <summary>
	/// Full ball: fill 1, BG1 shown and BG2's Animator turned on. Ball 2's label is left unchanged.
	/// </summary>
	private void SetBallFull(string str) {
		Transform mBall = transform.Find("Content/Balls/Ball" + str);
		mBall.Find("Ball").GetComponent<UISprite>().fillAmount = 1;
		mBall.Find("BG1").GetComponent<UISprite>().alpha = 1;
		mBall.Find("BG2").GetComponent<UISprite>().alpha = 0;
		mBall.Find("BG2").GetComponent<Animator>().enabled = true;
		if (str == "0") {
			mBall.Find("Label").GetComponent<UILabel>().text = "地魂十阶";
		} else if (str == "1") {
			mBall.Find("Label").GetComponent<UILabel>().text = "天魂十阶";
		}
	}

	#region 按键事件

	/// <summary>
	/// "Character" selects -1; names that parse as an int select that baby. Others, such as blank
	/// slots named "b", are ignored.
	/// </summary>
	private void OnCheckClick(GameObject go) {
		if (go.name == "Character") {
			CheckIndex = -1;
		} else {
			int index;
			if (int.TryParse(go.name, out index)) {
				CheckIndex = index;
			}
		}
	}

	#endregion

	/// <summary>
	/// 释放传奇特效
	/// </summary>
	/// <param name="str"></param>
	private void Spark(string str) {
		// Loads the prefab at "Pet/" + str from Resources and places it under Content/Bao at a
		// fixed position and scale.
		GameObject effect = (GameObject)Instantiate((Resources.Load("Pet/" + str, typeof(GameObject))) as GameObject);
		effect.transform.parent = transform.Find("Content/Bao");
		effect.transform.localPosition = new Vector3(-89.6f, -65, -100);
		effect.transform.localScale = new Vector3(10, 10, 1);
	}

	/// <summary>
	/// Plays Bao1's sprite animation. After 0.5 s it sets Bao2's sprite to "×" plus the multiplier
	/// and grows its fill by 0.05 per frame, about twenty frames. After a further second it hides
	/// Bao1 and clears the fill.
	/// </summary>
	IEnumerator Bao(int retValue) {
		transform.Find("Content/Bao/Bao1/Bao1").gameObject.SetActive(true);
		transform.Find("Content/Bao/Bao1/Bao1").GetComponent<UISpriteAnimation>().Reset();
		yield return new WaitForSeconds(0.5f);
		transform.Find("Content/Bao/Bao2").GetComponent<UISprite>().spriteName = "×" + retValue;
		float time = 0;
		while (time < 1) {
			time += 0.05f;
			transform.Find("Content/Bao/Bao2").GetComponent<UISprite>().fillAmount = time;
			yield return new WaitForEndOfFrame();
		}
		yield return new WaitForSeconds(1f);
		transform.Find("Content/Bao/Bao1/Bao1").gameObject.SetActive(false);
		transform.Find("Content/Bao/Bao2").GetComponent<UISprite>().fillAmount = 0;
	}

	#region service

	/// <summary>
	/// Acts only when do_bool is true. out_role_baby_id -1 targets the character, matching the
	/// CheckIndex sent by Temper. A changed melting_soul_id counts as a level-up, so SetLL and
	/// BeastUP run before the new id is stored. BeastUP still compares against the old
	/// mBaseMeltingSoul; RefreshItems at the end reloads it.
	/// </summary>
	[CommandID(231)]
	[MethodType(MethodTypeEnum.AsynchronousMethod)]
	public void MeltingSoul(Role_Soul role_soul, int out_role_baby_id, int critMultiplier, int melting_soul_id, int melting_soul_exp, bool do_bool) {
		if (do_bool) {
			GameRoleData.RoleData.roleSoul = role_soul;
			if (out_role_baby_id == -1) {
				if (GameRoleData.RoleData.roleInfo.melting_soul_id != melting_soul_id) {
					SetLL();
					BeastUP(melting_soul_id);
				}
				GameRoleData.RoleData.roleInfo.melting_soul_id = melting_soul_id;
				GameRoleData.RoleData.roleInfo.melting_soul_exp = melting_soul_exp;

			} else {
				Role_Baby baby = GameRoleData.RoleData.roleBabys.FirstOrDefault(c => c.role_baby_id == out_role_baby_id);
				if (baby.melting_soul_id != melting_soul_id) {
					SetLL();
					BeastUP(melting_soul_id);
				}
				baby.melting_soul_id = melting_soul_id;
				baby.melting_soul_exp = melting_soul_exp;
			}

			Spark("spark3");
			// Multipliers above 1 show the crit figure.
			if (critMultiplier > 1) {
				StartCoroutine(Bao(critMultiplier));
			}

			RefreshItems();
		}
	}

	private void SetLL() {
		Transform mParent = transform.Find("Content/Attribute/LL");
		mParent.GetComponent<Animator>().Play("Base Layer.LLAnimation");
	}

	/// <summary>
	/// For each stat that rose, writes "+difference" into a fixed child of Content/UP; HIT uses
	/// child 7. Every non-empty label then starts RewardGo, staggered a third of a second apart:
	/// three labels start at 0, 0.33 and 0.67 s.
	/// </summary>
	private void BeastUP(int id) {
		Transform mParent = transform.Find("Content/UP");
		Base_Melting_Soul mNextMeltingSoul = GameFileData.BaseData.baseMeltingSouls.FirstOrDefault(c => c.melting_soul_id == id);
		if (mNextMeltingSoul.add_ATC - mBaseMeltingSoul.add_ATC > 0) {
			mParent.GetChild(0).GetComponent<UILabel>().text = "攻击+" + (mNextMeltingSoul.add_ATC - mBaseMeltingSoul.add_ATC);
		}
		if (mNextMeltingSoul.add_DEF - mBaseMeltingSoul.add_DEF > 0) {
			mParent.GetChild(1).GetComponent<UILabel>().text = "防御+" + (mNextMeltingSoul.add_DEF - mBaseMeltingSoul.add_DEF);
		}
		if (mNextMeltingSoul.add_HP - mBaseMeltingSoul.add_HP > 0) {
			mParent.GetChild(2).GetComponent<UILabel>().text = "生命+" + (mNextMeltingSoul.add_HP - mBaseMeltingSoul.add_HP);
		}
		if (mNextMeltingSoul.add_SPD - mBaseMeltingSoul.add_SPD > 0) {
			mParent.GetChild(3).GetComponent<UILabel>().text = "速度+" + (mNextMeltingSoul.add_SPD - mBaseMeltingSoul.add_SPD);
		}
		if (mNextMeltingSoul.add_CRI - mBaseMeltingSoul.add_CRI > 0) {
			mParent.GetChild(4).GetComponent<UILabel>().text = "暴击+" + (mNextMeltingSoul.add_CRI - mBaseMeltingSoul.add_CRI);
		}
		if (mNextMeltingSoul.add_HIT - mBaseMeltingSoul.add_HIT > 0) {
			mParent.GetChild(7).GetComponent<UILabel>().text = "命中+" + (mNextMeltingSoul.add_HIT - mBaseMeltingSoul.add_HIT);
		}
		float int_Wait = 0;
		foreach (UILabel item in mParent.GetComponentsInChildren<UILabel>()) {
			if (item.text != string.Empty) {
				StartCoroutine(RewardGo(item.transform, int_Wait / 3));
				int_Wait++;
			}
		}
	}

	/// <summary>
	/// Hides the label, waits, then moves it toward (0,120,0) at 150 units per second, about 0.8 s
	/// from the origin. On arrival it clears the text and returns the label to the origin, so the
	/// next BeastUP finds it empty.
	/// </summary>
	IEnumerator RewardGo(Transform oneReward, float wait) {
		Vector3 oneVector3 = new Vector3(0, 120, 0);
		oneReward.GetComponent<UILabel>().alpha = 0;
		yield return new WaitForSeconds(wait);
		oneReward.GetComponent<UILabel>().alpha = 1;
		while (oneReward.localPosition != oneVector3) {
			oneReward.localPosition = Vector3.MoveTowards(oneReward.localPosition, oneVector3, Time.deltaTime * 150);
			yield return null;
		}
		if (oneReward.localPosition == oneVector3) {
			oneReward.GetComponent<UILabel>().text = string.Empty;
			oneReward.localPosition = Vector3.zero;
		}
	}

	void Temper() {
		// First check: role level. Second: whether the stock in cost covers the price, else a
		// pop-up offers GetSoul. Only then is command 231 sent with CheckIndex.
		if (mBaseMeltingSoul.role_level_limit > GameRoleData.RoleData.roleInfo.role_level) {
			SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("锤炼灵魂需要等级" + mBaseMeltingSoul.role_level_limit, null);
			return;
		}
		if (mBaseMeltingSoul.once_melting_cost_value > cost) {
			SceneControl.PopUpPanel.GetComponent<PopUpController>().Open("前往收集将魂", new PopUpController.PopUpDelegate(this.GetSoul), true);
			return;
		}
		Env.TheU3DClient.BeginInvokeServiceService(231, CheckIndex);
	}

	/// <summary>
	/// Closes this panel and opens EnlistPanel on its GetSoul view, with EnlistHero hidden.
	/// </summary>
	private void GetSoul() {
		Close();
		SceneControl.EnlistPanel.SetActive(true);
		SceneControl.EnlistPanel.transform.Find("EnlistHero").gameObject.SetActive(false);
		SceneControl.EnlistPanel.transform.Find("GetSoul").gameObject.SetActive(true);
	}

	#endregion
}
