/*
 * Shows a paged grid of heroes filtered by quality, plus a detail area for one selected hero. The
 * quality checkboxes call the gradation handlers, which set currType and reload page 1, while the
 * page buttons move currPage by one. UpdateHeroList fills each HeroObject slot from the static
 * hero table. Setting CurrHeroData, which HeroObject clicks do, redraws the detail area. perNum is
 * taken from the slot count in OnEnable, so OnEnable has to run before any list update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using GameServer.Model;
using GameServer.ShareModel;
using Client;

public class MingJiangHeroPanelController : MonoBehaviour
{
	public static int currCheck = 0;
	Base_Baby currHeroData = null;
	public UICheckbox[] Checks;
	public UISprite HeroIcon;
	public UILabel HeroName;
	public UILabel HeroIntroduce;
	
	public GameServer.ShareModel.Quality currType = Quality.First;
	public List<HeroObject> heroObjects;
	public UILabel labelPage;
	public int currPage = 1;
	private int totalPage;
	private int perNum;
	
	public Base_Baby CurrHeroData {
		get { return currHeroData; }
		set {
			currHeroData = value;
			UpdateHeroInfo ();
		}
	}
	public static MingJiangHeroPanelController mInstance = null;
	
	void OnEnable()
	{
		mInstance = this;
		perNum = heroObjects.Count;
		// Checks the box stored in the static currCheck, which restores the tab that was last
		// chosen.
		Checks[currCheck].Set(true);
	}
	
	void OnDisable()
	{
		mInstance = null;
	}

	/// <summary>
	/// A page of 0 or less means the current page, and Quality.Piece means "use currType".
	/// </summary>
	public void UpdateHeroList (int nPage = -1, Quality gradation = Quality.Piece)
	{
		if (nPage <= 0) {
			nPage = currPage;
		}
		if (gradation == Quality.Piece) {
			gradation = currType;
		}
        List<Base_Mingjiang> objList = new List<Base_Mingjiang>();
        if (Client.GameFileData.BaseData.baseMingjiang != null)
        {
            objList = Client.GameFileData.BaseData.baseMingjiang.Where(c => c.baby_gradation == (int)gradation).OrderBy(c => c.mingjiang_page).ToList();
        }

		// This is ceiling division. With 8 slots and 17 heroes, (17-1)/8+1 gives 3 pages. With no
		// heroes, (0-1)/8 truncates to 0, so there is 1 page of empty slots.
		totalPage = (objList.Count - 1) / perNum + 1;
		// Out-of-range requests, such as Left on page 1, return early and leave the page and the
		// slots unchanged.
		if (nPage < 1 || nPage > totalPage)
			return;
		int nMin = (nPage - 1) * perNum;
		// Walks the indices of one page, and k % perNum maps each index to its slot. Page 3 with 8
		// slots covers indices 16..23 and fills slots 0..7. Indices past the end of the list blank
		// their slots.
		for (int k = nMin; k <= nPage * perNum - 1; k++) {
			if (k < objList.Count) {
				heroObjects [k % perNum].HeroData = objList [k];
			} else {
				heroObjects [k % perNum].HeroData = null;
			}
		}
		currPage = nPage;
		labelPage.text = currPage + "/" + totalPage;
	}
	void UpdateHeroInfo ()
	{
		if (CurrHeroData == null) {
			HeroIcon.gameObject.SetActive (false);
			HeroName.text = string.Empty;
			HeroIntroduce.text = string.Empty;
		} else {
			HeroIcon.gameObject.SetActive (true);
			CommonMethod.SetSprite (GameDataType.BabyHead, CurrHeroData.baby_type_id, HeroIcon, CurrHeroData.baby_gradation);
			this.HeroName.text = CurrHeroData.baby_name;
			this.HeroIntroduce.text = CurrHeroData.introducetion;
		}
	}
	/// <summary>
	/// Each gradation handler runs on both check and uncheck. Checking switches the quality,
	/// restarts at page 1, highlights the label and stores the tab index. Unchecking only restores
	/// the label color.
	/// </summary>
	void OnClickGradationFirst (bool value)
	{
		if (value) {
			currType = Quality.First;
			UpdateHeroList (1, currType);
			Checks [0].transform.FindChild ("Label").GetComponent<UILabel> ().color = (new UnityEngine.Color(0.98039216f, 0.9607843f, 0.84705883f));
			currCheck = 0;
		} else {
			Checks[0].transform.FindChild("Label").GetComponent<UILabel>().color = new UnityEngine.Color(0.77254903f,0.6784314f,0.4745098f);
		}
	}
	void OnClickGradationSecond (bool value)
	{
		if (value) {
			currType = Quality.Second;
			UpdateHeroList (1, currType);
			Checks [1].transform.FindChild ("Label").GetComponent<UILabel> ().color = (new UnityEngine.Color(0.98039216f, 0.9607843f, 0.84705883f));
			currCheck = 1;
		} else {
			Checks[1].transform.FindChild("Label").GetComponent<UILabel>().color = new UnityEngine.Color(0.77254903f,0.6784314f,0.4745098f);
		}
	}
	void OnClickGradationThird (bool value)
	{
		if (value) {
			currType = Quality.Third;
			UpdateHeroList (1, currType);
			Checks [2].transform.FindChild ("Label").GetComponent<UILabel> ().color = (new UnityEngine.Color(0.98039216f, 0.9607843f, 0.84705883f));
			currCheck = 2;
		} else {
			Checks[2].transform.FindChild("Label").GetComponent<UILabel>().color = new UnityEngine.Color(0.77254903f,0.6784314f,0.4745098f);
		}
	}
	void OnClickGradationFourth (bool value)
	{
		if (value) {
			currType = Quality.Fourth;
			UpdateHeroList (1, currType);
			Checks [3].transform.FindChild ("Label").GetComponent<UILabel> ().color = (new UnityEngine.Color(0.98039216f, 0.9607843f, 0.84705883f));
			currCheck = 3;
		} else {
			Checks[3].transform.FindChild("Label").GetComponent<UILabel>().color = new UnityEngine.Color(0.77254903f,0.6784314f,0.4745098f);
		}
	}
	/// <summary>
	/// The buttons are told apart by GameObject name. UpdateHeroList ignores pages that are out of
	/// range.
	/// </summary>
	void OnClickPage (GameObject go)
	{
		if (go.name == "Left") {//页数小
			UpdateHeroList (currPage - 1);
		} else if (go.name == "Right") {
			UpdateHeroList (currPage + 1);
		}
	}
}
