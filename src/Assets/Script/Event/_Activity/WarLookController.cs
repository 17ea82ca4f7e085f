/*
 * Fills a fight-result view from an array of paired fights. The header shows the two group names
 * taken from the first fight, and each row i shows both player names with the win marker on one
 * side. Close hides this view and shows the war panel again.
 */
using UnityEngine;
using System.Linq;
using GameServer.Model;

public class WarLookController : MonoBehaviour {
	Group_Player_Fight [] groupPlayerFight;
	public void SetFight(Group_Player_Fight [] retValue)
	{
		groupPlayerFight=retValue;
		// Both group names come from element 0 only, so SetFight needs at least one fight. If no
		// base group matches an id, SetCompany receives null.
		Base_Group base_Group= Client.GameFileData.BaseData.baseGroups.FirstOrDefault(c=>c.group_id== groupPlayerFight[0].player1_group_id);
		SetCompany(transform.FindChild("Name/Name0"),base_Group);
		Base_Group base_Group1= Client.GameFileData.BaseData.baseGroups.FirstOrDefault(c=>c.group_id== groupPlayerFight[0].player2_group_id);
		SetCompany(transform.FindChild("Name/Name1"),base_Group1);
		for(int i=0;i<groupPlayerFight.Length;i++)
		{
			SetUnion(i);
		}
	}
	void SetUnion(int i)
	{
		transform.FindChild("Union0/Item"+i+"/Name").GetComponent<UILabel>().text=groupPlayerFight[i].player1_name;
		transform.FindChild("Union1/Item"+i+"/Name").GetComponent<UILabel>().text=groupPlayerFight[i].player2_name;
		// Only the value 1 marks player 1 as the winner. Any other value puts the marker on player
		// 2, so each row always shows exactly one marker.
		if(groupPlayerFight[i].player1_is_win==1)
		{
			transform.FindChild("Union0/Item"+i+"/Sheng").gameObject.SetActive(true);
			transform.FindChild("Union1/Item"+i+"/Sheng").gameObject.SetActive(false);
		}
		else
		{
			transform.FindChild("Union1/Item"+i+"/Sheng").gameObject.SetActive(true);
			transform.FindChild("Union0/Item"+i+"/Sheng").gameObject.SetActive(false);
		}
	}
	void SetCompany(Transform Company ,Base_Group group)
	{
		Company.GetComponent<UILabel>().text = group.group_name;
	}
	void Close()
	{
		this.gameObject.SetActive(false);
		SceneControl.WarPanel.SetActive(true);
	}
}
