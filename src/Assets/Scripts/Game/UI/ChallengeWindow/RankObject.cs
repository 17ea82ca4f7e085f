/*
 * Displays one row of a PK ranking list. Assigning RankInfo stores the info and redraws the row at
 * once, so the labels always reflect the last assignment. A null info blanks the labels and hides
 * the row. Otherwise the text is formatted by rank: rank 1 also gets an avatar chosen from
 * profession and sex, and every rank shows a group name looked up by id in the base group table.
 */
using UnityEngine;
using GameServer.ShareModel;
using System.Linq;
using GameServer.Model;

public class RankObject : MonoBehaviour {

	PKRankInfo rankInfo;
	public UISprite Avatar;
	public UILabel RankNum;
	public UILabel Name;
	public UILabel Level;
	public UILabel Vip;
	public UILabel Group;
	public UILabel WinRate;
	public GameObject SpriteImperial;

	/// <summary>
	/// NGUI color tags that are prepended to label text; ranks 2–3 use the first and rank 4 onward
	/// uses the second.
	/// </summary>
	string ColorYellow = "[fecb85]";
	string ColorWhite =  "[ffffff]";
	
	public PKRankInfo RankInfo
	{
		get
		{
			return rankInfo;
		}
		set
		{
			rankInfo = value;
			UpdateInfo();
		}
	}
	
	void UpdateInfo()
	{
		if (RankInfo == null)
		{
			RankNum.text = string.Empty;	
			Name.text = string.Empty;	
			Level.text = string.Empty;	
			Vip.text = string.Empty;	
			Group.text = string.Empty;	
			WinRate.text = string.Empty;	
			// A later non-null assignment reactivates the row below.
			gameObject.SetActive(false);
			return;
		}
		else
		{
			gameObject.SetActive(true);
		}

		// Only rank 1 sets the avatar, and only rank 1 uses the "Lv." level prefix without a color
		// tag.
		if (RankInfo.nRank == 1)
		{
			Client.CommonMethod.SetSprite((Client.GameDataType)(RankInfo.nProfession), (int)RankInfo.nSex, Avatar);
			Avatar.transform.localScale = new Vector3(80,80,0);
			RankNum.text = RankInfo.nRank.ToString();	
			Name.text = RankInfo.strName;	
			Level.text = "Lv." + RankInfo.nRoleLevel;	
			Vip.text = RankInfo.nVipLevel.ToString();	

			// FirstOrDefault returns null for an unknown group id, which shows the placeholder
			// text instead.
			Base_Group group = Client.GameFileData.BaseData.baseGroups
				.Where(c => c.group_id == RankInfo.nGroupId).FirstOrDefault();
			Group.text = group == null ? "无" : group.group_name;
			WinRate.text = RankInfo.fWinRate + "%";
		}
		else if (RankInfo.nRank == 2 || RankInfo.nRank == 3)
		{
			RankNum.text = ColorYellow + RankInfo.nRank.ToString();	
			Name.text = ColorYellow + RankInfo.strName;	
			Level.text = ColorYellow + RankInfo.nRoleLevel.ToString();	
			Vip.text = ColorYellow + RankInfo.nVipLevel.ToString();	
			
			Base_Group group = Client.GameFileData.BaseData.baseGroups
				.Where(c => c.group_id == RankInfo.nGroupId).FirstOrDefault();
			Group.text = ColorYellow + (group == null ? "无" : group.group_name);
			WinRate.text = ColorYellow + RankInfo.fWinRate + "%";
		}
		else
		{
			RankNum.text = ColorWhite + RankInfo.nRank.ToString();	
			Name.text = ColorWhite + RankInfo.strName;	
			Level.text = ColorWhite + RankInfo.nRoleLevel.ToString();	
			Vip.text = ColorWhite + RankInfo.nVipLevel.ToString();	
			
			Base_Group group = Client.GameFileData.BaseData.baseGroups
				.Where(c => c.group_id == RankInfo.nGroupId).FirstOrDefault();
			Group.text = ColorWhite + (group == null ? "无" : group.group_name);
			WinRate.text = ColorWhite + RankInfo.fWinRate + "%";
		}
	}
}
