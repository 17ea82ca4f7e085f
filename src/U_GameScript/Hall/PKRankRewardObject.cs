/*
 * Shows one rank bracket's rewards in a row. Assigning Data refreshes the row at once, and null
 * hides it. The refresh resets the three reward panels, picks a rank icon from the GameObject's
 * own name, then walks the rows. Each row rewrites the rank label and turns on the panel its
 * reward_type selects, writing the value into that panel's "Value" child label.
 */
using UnityEngine;
using System.Collections.Generic;
using GameServer.Model;
using Client;

public class PKRankRewardObject : MonoBehaviour {


	private List<Base_PK_Rank_Reward> data;

	public UILabel Label;
	public GameObject GoldPanel;
	public GameObject GoldIngotPanel;
	public GameObject ItemPanel;
	public UISprite Icon;

	/// <summary>
	/// The setter always calls UpdateInfo, so assigning the same list again still redraws the row.
	/// </summary>
	public List<Base_PK_Rank_Reward> Data
	{
		get{ return data; }
		set{ 
			data = value;
			UpdateInfo();
		}
	}

	void UpdateInfo()
	{
		if(Data == null)
		{
			this.gameObject.SetActive(false);
		}
		else
		{
			this.gameObject.SetActive(true);
			GoldPanel.SetActive(false);
			GoldIngotPanel.SetActive(false);
			ItemPanel.SetActive(false);

			// Names come from the owner's index: "00"–"02" use a sprite of the same name, "03" and
			// "04" share sprite "03", and later rows get no icon.
			if(gameObject.name == "00" || gameObject.name == "01" || gameObject.name == "02"){
				Icon.gameObject.SetActive(true);
				Icon.spriteName = gameObject.name;
				Icon.MakePixelPerfect();
			}else if(gameObject.name == "03" || gameObject.name == "04"){
				Icon.gameObject.SetActive(true);
				Icon.spriteName = "03";
				Icon.MakePixelPerfect();
			}else{
				Icon.gameObject.SetActive(false);
			}
			
			foreach(Base_PK_Rank_Reward b in Data)
			{
				// The label is rewritten for every row, so the last row's range is shown. Low 4
				// and top 10 give 第04-10名; low 1 and top 1 give 第01名.
				Label.text = "第" + b.pk_rank_low.ToString("00") + (b.pk_rank_low == b.pk_rank_top ? "名" : "-" + b.pk_rank_top.ToString("00") + "名");
				// Rows that map to the same panel overwrite its value, so the last such row wins.
				if(b.reward_type == 14004)
				{
					ItemPanel.SetActive(true);
					ItemPanel.transform.FindChild("Value").GetComponent<UILabel>().text = CommonMethod.SwapNum(b.reward_value);
				}
				else if(b.reward_type == 14003)
				{
					ItemPanel.SetActive(true);
					ItemPanel.transform.FindChild("Value").GetComponent<UILabel>().text = CommonMethod.SwapNum(b.reward_value);
				}
				else if(b.reward_type == 14007)
				{
					ItemPanel.SetActive(true);
					ItemPanel.transform.FindChild("Value").GetComponent<UILabel>().text = CommonMethod.SwapNum(b.reward_value);
				}
				else if(b.reward_type == 14001)
				{
					GoldPanel.SetActive(true);
					GoldPanel.transform.FindChild("Value").GetComponent<UILabel>().text = CommonMethod.SwapNum(b.reward_value); 
				}
				else if(b.reward_type == 14002)
				{
					GoldIngotPanel.SetActive(true);
					GoldIngotPanel.transform.FindChild("Value").GetComponent<UILabel>().text = CommonMethod.SwapNum(b.reward_value); 
				}
				else if(b.reward_type == 14005)
				{
					ItemPanel.SetActive(true);
					ItemPanel.transform.FindChild("Value").GetComponent<UILabel>().text = CommonMethod.SwapNum(b.reward_value);
				}
				else if(b.reward_type == 14006)
				{
					ItemPanel.SetActive(true);
					ItemPanel.transform.FindChild("Value").GetComponent<UILabel>().text = CommonMethod.SwapNum(b.reward_value);
				}
				else
				{
					// Any reward_type not listed above shows reward_item_id instead of the
					// formatted reward_value.
					ItemPanel.SetActive(true);
					ItemPanel.transform.FindChild("Value").GetComponent<UILabel>().text = b.reward_item_id.ToString();
				}
			}
		}
	}
}
