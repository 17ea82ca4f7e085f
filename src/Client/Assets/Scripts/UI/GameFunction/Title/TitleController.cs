/*
 * Title selection panel. It lists the role's titles sorted by id, shows the name, condition and
 * attributes of the chosen title, and on close sends the choice with command 220. Awake registers
 * this instance's SetTitle for invocation, and SetTitle carries CommandID 220. A negative id there
 * shows a failure message. Otherwise the role's title is stored, the panel closes and the player's
 * model in the PK hall gets the title.
 */
using UnityEngine;
using Client;
using GameServer.Model;
using System.Linq;
using System.Collections.Generic;
using GameLib.GameService;
public class TitleController: MonoBehaviour
{
	public UILabel TitleName;
	public UISprite TitleSprite;
	public UILabel TitleAttribute;
	public UILabel TitleCondition;
	public Transform TitleList;
	public GameObject TitlePrefab;

	private int currTitleID = 0;
	/// <summary>
	/// Setting CurrTitleID always redraws the detail area, even when the id is unchanged.
	/// TitleObject sets it to 0 when the current title is unchecked.
	/// </summary>
	public int CurrTitleID
	{
		get{ return currTitleID;}
		set{ currTitleID = value;UpdateCurrTitle(currTitleID);}
	}


	void Awake()
	{
		Env.TheU3DClient.RegisterInvokeInstance(null, this, "SetTitle",new System.Type[]{typeof(int)});
	}

	void OnEnable()
	{
		UpdateInfo();
	}

	[CommandID(220)]
	[MethodType(MethodTypeEnum.Service)]
	public void SetTitle(int titleId)
	{
		// Negative ids count as failure and leave the role data unchanged.
		if(titleId < 0)
		{
			SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("操作失败.");
			return;
		}
		GameRoleData.RoleData.roleInfo.role_title = titleId;
		this.gameObject.SetActive(false);
		// The local player is looked up in the hall dictionary by the role's login_id.
		HallPlayerDictionary toHallPlayerObject = SceneControl.SceneControlSelf.GetComponent<PKHallControllerNew>().HallPlayersDictionary[GameRoleData.RoleData.roleInfo.login_id];
		SceneControl.SceneControlSelf.GetComponent<PKHallControllerNew>().SetTitle(titleId,toHallPlayerObject.PlayerPrefab);
	}



	void UpdateInfo()
	{
		UpdateTitleList();
	}

	void UpdateCurrTitle(int title_id)
	{
		Client.GeneralFunction.SetTitleSprite(title_id,TitleSprite);
		// With no matching base title, the condition is empty and the name falls back to a fixed
		// placeholder.
		Base_Title baseTitle = GameFileData.BaseData.baseTitle.FirstOrDefault(c=>c.title_id == title_id);
		TitleCondition.text = baseTitle == null ? string.Empty : baseTitle.title_condition;
		TitleName.text = baseTitle == null ? "无" : baseTitle.title_name;

		List<Base_Title_Attribute> baseItems = GameFileData.BaseData.baseTitleAttributes.Where(c=>c.title_id == title_id).ToList();
		string AttributeStr = string.Empty;
		// Each attribute is written as label+value, then a separator: a newline after indexes 2,
		// 4, 6 and so on, five spaces otherwise. For example, four attributes give "A+1     B+2
		// C+3\nD+4     ", so the first line holds three entries and later lines two.
		for(int Index = 0;Index<baseItems.Count;Index++)
		{
			AttributeStr += BaptizeController.AttributeLabel[baseItems[Index].title_attribute_type] + "+" + baseItems[Index].title_attribute_value;
			if( Index != 0 && Index%2 == 0)
			{
				AttributeStr += "\n";
			}
			else
			{
				AttributeStr += "     ";
			}
		}
		TitleAttribute.text = AttributeStr;
	}

	void UpdateTitleList()
	{
		// The shared role title list is replaced with a copy sorted by id, so row order follows
		// title_id.
		Client.GameRoleData.RoleData.roleTitle = Client.GameRoleData.RoleData.roleTitle.OrderBy(c=>c.title_id).ToList();
		int Index = 0;
		for(;Index<GameRoleData.RoleData.roleTitle.Count;Index++)
		{
			Transform TitleObject = TitleList.FindChild("Title"+Index.ToString("00"));
			if(TitleObject == null)
			{
				GameObject temp = (GameObject)Instantiate(TitlePrefab);
				temp.name = "Title"+Index.ToString("00");
				TitleObject = temp.transform;
				TitleObject.parent = TitleList;
				TitleObject.localPosition = Vector3.zero;
				TitleObject.localScale = Vector3.one;
				TitleObject.GetComponent<TitleObject>().titleController = this;
				// New rows share TitleList as their radio root, so checking one row unchecks the
				// others.
				TitleObject.GetComponent<UICheckbox>().radioButtonRoot = TitleList;
			}
			TitleObject.GetComponent<TitleObject>().RoleTitleData =  GameRoleData.RoleData.roleTitle[Index];
		}
		for(;Index<TitleList.childCount;Index++)
		{
			TitleList.FindChild("Title"+Index.ToString("00")).GetComponent<TitleObject>().RoleTitleData = null;
		}

		TitleList.GetComponent<UIGrid>().Reposition();
		// Dragging is enabled from six titles up.
		TitleList.GetComponent<UIDraggablePanel>().enabled = GameRoleData.RoleData.roleTitle.Count >= 6;
	}

	/// <summary>
	/// Closing sends the chosen id instead of hiding the panel; SetTitle hides it when the id is
	/// not negative.
	/// </summary>
	void OnClickClose()
	{
		Env.TheU3DClient.BeginInvokeServiceService(220,new object[]{CurrTitleID});
	}
}
