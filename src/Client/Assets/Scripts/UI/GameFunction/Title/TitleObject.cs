/*
 * One title row. Its setter resolves the base title for the role title, hides the row on null,
 * shows the name and sprite, and checks the row when it is the role's current title. Clicking
 * reports the check state to titleController.
 */
using UnityEngine;
using Client;
using GameServer.Model;
using System.Linq;
public class TitleObject: MonoBehaviour
{
	public TitleController titleController;
	private Role_Title roleTitleData;
	public Role_Title RoleTitleData
	{
		get{ return roleTitleData;}
		set{
			roleTitleData = value;
			if(roleTitleData != null)
			{
				// Each role title needs a base entry, since UpdateInfo reads its name and id
				// directly.
				BaseTitleData = GameFileData.BaseData.baseTitle.FirstOrDefault(c=>c.title_id == roleTitleData.title_id);
			}
			else
			{
				BaseTitleData = null;
			}
			UpdateInfo();
		}
	}
	private Base_Title BaseTitleData;
	public UICheckbox check;
	public UILabel TitleName;
	public UISprite TitleSprite;
	void UpdateInfo()
	{
		if(RoleTitleData == null)
		{
			gameObject.SetActive(false);
			return ;
		}
		gameObject.SetActive(true);

		TitleName.text = BaseTitleData.title_name;
		Client.GeneralFunction.SetTitleSprite(BaseTitleData,TitleSprite);

		if(GameRoleData.RoleData.roleInfo.role_title == BaseTitleData.title_id)
		{
			check.Set(true);
		}
	}


	/// <summary>
	/// Checking selects this title. Unchecking resets CurrTitleID to 0 only if this row held the
	/// current id.
	/// </summary>
	void OnClickCheck()
	{
		if(check.isChecked)
		{
			titleController.CurrTitleID = BaseTitleData.title_id;
		}
		else
		{
			if(titleController.CurrTitleID == BaseTitleData.title_id)
				titleController.CurrTitleID = 0;
		}
	}
}
