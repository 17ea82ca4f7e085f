/*
 * Builds the list of copies for the copy group whose group_type is 5, one cloned row per
 * Base_Copy, showing the boss drop item, the name and a background picture. On each enable it
 * recomputes which rows are locked by level or by an unpassed prerequisite copy and which are
 * already passed, and keeps the text that blocks each row in nShowMessage, keyed by the two-digit
 * copy id. A row click either shows that text or sends command 217 to start the copy, and
 * StartWarCopy appends the server's result to the role's war-copy list. A server reply to command
 * 129 fills BattleControl with the pk data and begins loading the Battle scene.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Client;
using GameServer.Model;
using GameServer.ShareModel;
using GameLib.GameService;
using GameServer.Service;

public class BigBattleScript : MonoBehaviour
{
	private GameObject BattleListClone;
	private Dictionary<string, string> nShowMessage = new Dictionary<string, string>();
	private List<Base_Copy> baseCopy;
	private Transform BattleList;
	private Transform ScrollBar;

	private int groupId;
	
	void Awake ()
	{
		// Both handlers are registered by name with their parameter types so that server replies
		// for commands 129 and 217 reach this instance.
		Client.Env.TheU3DClient.RegisterInvokeInstance(null, this, "ReceivePkDataInBigBattle", typeof(PkData), typeof(List<ItemValue>));
		Client.Env.TheU3DClient.RegisterInvokeInstance(null, this, "StartWarCopy", typeof(Role_War_Copy));
		BattleList = transform.Find("BattleList");
		ScrollBar = transform.Find("ScrollBar");
		// SetBattleListPos in OnEnable reads baseCopy and the rows built here, and Unity calls
		// Awake before the first OnEnable, so the rows exist by then.
		SetBattleList();
	}

	[CommandID(129)]
    [MethodType(MethodTypeEnum.Instantly)]
	public void ReceivePkDataInBigBattle(PkData mPkData, List<ItemValue> battleBonus)
    {
		if(mPkData == null)
		{
			return;
		}
        BattleControl.backSceneName = Application.loadedLevelName;
        BattleControl.battleBonus = battleBonus;
		// The result is decided by comparing the logged-in role's login_id with nWinID: 1 if they
		// match, -1 otherwise.
		if (GameRoleData.RoleData.roleInfo.login_id == mPkData.nWinID)
		{
			BattleControl.isWin = 1;
		}
		else
		{
			BattleControl.isWin = -1;
		}

		BattleControl.ListPkData.Add(mPkData);
		SceneControl.WaitDataCamera.GetComponent<WaitDataControl>().LoadBegin("Battle");
		SceneControl.unLoadAssets.Add(Resources.Load("BigBattle/bigBattle", typeof(UIAtlas)));
		SceneControl.unLoadAssets.Add(Resources.Load("BigBattle/bigBattleBack1", typeof(UIAtlas)));
		SceneControl.unLoadAssets.Add(Resources.Load("BigBattle/bigBattleBack2", typeof(UIAtlas)));
    }

	void OnEnable()
	{
		SetBattleListPos ();
	}

	void Start ()
	{
	}

	void OnDisable()
	{
	}

	void SetBattleList()
	{
		if(BattleListClone == null)
		{
			BattleListClone = Resources.Load("BigBattle/aBattle", typeof(GameObject)) as GameObject;
		}

		// Expects base data to hold a copy group with group_type 5; its base_group_id selects the
		// copies and is also what command 217 sends.
		groupId = GameFileData.BaseData.baseCopyGroup.FirstOrDefault(c => c.group_type == 5).base_group_id;
		baseCopy = GameFileData.BaseData.baseCopys.Where(c => c.group_id == groupId).ToList();
		for(int i = 0; i < baseCopy.Count; i++)
		{
			GameObject newObj = Instantiate(BattleListClone) as GameObject;
			newObj.transform.parent = BattleList;
			newObj.transform.localScale = Vector3.one;
			newObj.transform.GetComponent<UIButtonMessage>().target = gameObject;
			// Formats the copy id with two digits (7 becomes "07"). That name keys nShowMessage,
			// is looked up by BattleList.Find in SetBattleListPos, and is parsed back to the copy
			// id in GoABattle.
			newObj.name = baseCopy[i].copy_id.ToString("00");
			Transform child = newObj.transform.Find("Before");

            Base_Copy_Sort model = GameFileData.BaseData.baseCopySorts.FirstOrDefault(c => c.group_id == baseCopy[i].group_id && c.copy_id == baseCopy[i].copy_id);
            // Splitting on both separators gives a flat list whose even indices are monster ids.
            // For example "101,1;102,1" gives 101 and 102 to check, and the last one with
            // monster_type 1 becomes monsterId.
            string[] monsters = model.sort_monster.Split(';', ',');
            int monsterId = -1;
			for (int j = 0; j < monsters.Length; j+=2)
			{
				Base_Monster mBase_Monster = 
					GameFileData.BaseData.baseMonsters.FirstOrDefault(c => c.monster_id == int.Parse(monsters[j]));
				if (mBase_Monster.monster_type == 1)
				{
                    monsterId = mBase_Monster.monster_id;
				}
			}

            // The chosen monster id is used as drop_id, together with drop_type 0 and the player's
            // profession, so the reward item shown depends on the profession; item_value becomes
            // the count label.
            Base_Drop baseDrop = GameFileData.BaseData.baseDrops.FirstOrDefault(c => c.drop_id == monsterId &&
                c.drop_type == 0 &&
				c.player_profession == GameRoleData.RoleData.roleInfo.role_profession);
            Base_Item baseItem = GameFileData.BaseData.baseItems.FirstOrDefault(c => c.item_id == baseDrop.item_id);
			child.Find("Item").GetComponent<OnClickItem>().NbaseItem = baseItem;
            CommonMethod.SetSprite((GameDataType)baseItem.item_type, baseItem.item_id, child.FindChild("Item/Movable/Icon").GetComponent<UISprite>(), -1, null);
            child.FindChild("Item/Movable/Label").GetComponent<UILabel>().text = baseDrop.item_value.ToString();

            child.Find("Name").GetComponent<UILabel>().text = baseCopy[i].introduction;
            // The atlas path is built from copy_floor_type, so floor type 2 loads
            // "BigBattle/bigBattleBack2"; the sprite name is "B" plus copy_scene.
            child.Find("Picture").GetComponent<UISprite>().atlas = Resources.Load<UIAtlas>("BigBattle/bigBattleBack"+baseCopy[i].copy_floor_type);
            child.Find("Picture").GetComponent<UISprite>().spriteName = "B" + baseCopy[i].copy_scene;
			// Each row starts with no blocking text until SetBattleListPos fills it.
			// Dictionary.Add throws if two copies in the group share an id.
			nShowMessage.Add(newObj.name, string.Empty);
		}
		BattleList.GetComponent<UITable>().Reposition();
	}

	void SetBattleListPos()
	{
		// copy_condition splits into a required level at index 0 and a prerequisite group id and
		// copy id at indices 1 and 2, where "-1" means there is none. For example "30;5,2" means
		// level 30 and copy 2 of group 5.
		for (int i = 0; i < baseCopy.Count; i++)
		{
			Transform before = BattleList.Find(baseCopy[i].copy_id.ToString("00")+"/Before");
			string[] condition = baseCopy[i].copy_condition.Split(';', ',');
			// The level is checked first, and the prerequisite is only checked once the level is
			// reached, so a row below the level shows only the level text.
			if (int.Parse(condition[0]) > GameRoleData.RoleData.roleInfo.role_level)
			{
				before.Find("Picture").GetComponent<UISprite>().color = Color.black;
				before.Find("Name").GetComponent<UILabel>().text = baseCopy[i].introduction+"("+condition[0]+"级开放)";
				nShowMessage[baseCopy[i].copy_id.ToString("00")] = condition[0]+"级开放";
			}
			else
			{
				before.Find("Picture").GetComponent<UISprite>().color = Color.white;
				before.Find("Name").GetComponent<UILabel>().text = baseCopy[i].introduction;
				nShowMessage[baseCopy[i].copy_id.ToString("00")] = string.Empty;
				if (condition[1] != "-1" && condition[2] != "-1")
				{
					// A prerequisite counts as met when the role's war-copy list holds an entry
					// with that group and copy id.
					if (GameRoleData.RoleData.roleWarCopy != null &&
					    GameRoleData.RoleData.roleWarCopy.FirstOrDefault(c => c.group_id == int.Parse(condition[1]) && 
					                                                          c.copy_id == int.Parse(condition[2])) != null)
					{
						before.Find("Picture").GetComponent<UISprite>().color = Color.white;
						nShowMessage[baseCopy[i].copy_id.ToString("00")] = string.Empty;
					}
					else
					{
						before.Find("Picture").GetComponent<UISprite>().color = Color.black;
						// The prerequisite's name is looked up only in baseCopy, which holds this
						// group's copies, so the prerequisite has to belong to the same group.
						string frontCopyName = 
							baseCopy.FirstOrDefault(c => c.group_id == int.Parse(condition[1]) && 
							                             c.copy_id == int.Parse(condition[2])).introduction;
						nShowMessage[baseCopy[i].copy_id.ToString("00")] = "通关"+frontCopyName+"后开放";
					}
				}
			}
		}
		
		if(GameRoleData.RoleData.roleWarCopy == null)
		{
			return;
		}
		for (int i = 0; i < GameRoleData.RoleData.roleWarCopy.Count; i ++)
		{
			Transform copy = BattleList.Find(GameRoleData.RoleData.roleWarCopy[i].copy_id.ToString("00"));
			// Passed rows in this group show the Pass texture and get non-empty text, so GoABattle
			// shows that text instead of starting them again.
			if (copy != null && GameRoleData.RoleData.roleWarCopy[i].group_id == groupId)
			{
				copy.Find("Before/Pass").GetComponent<UITexture>().alpha = 1;
				nShowMessage[copy.name] = "已挑战";
			}
		}
		// The target row is the number of copies passed in this group plus one, the next copy to
		// play.
		StartCoroutine(WaitEnter(ReturnScrollBarValue(GameRoleData.RoleData.roleWarCopy.Where(c => c.group_id == groupId).Count() + 1, baseCopy.Count)));
	}

	IEnumerator WaitEnter(float n)
	{
		yield return new WaitForEndOfFrame();
		ScrollBar.GetComponent<UIScrollBar>().scrollValue = n;
	}
	
	void Close()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Reached through the UIButtonMessage that SetBattleList points at this object. The parameter
	/// is the clicked row, not this component's own object.
	/// </summary>
	void GoABattle(GameObject gameObject)
	{
		if (nShowMessage[gameObject.name] != string.Empty)
		{
			SceneControl.ShowMessage.GetComponent<ShowMessage>().Show(nShowMessage[gameObject.name]);
			return;
		}
		Env.TheU3DClient.BeginInvokeServiceService(217, groupId, int.Parse(gameObject.name));
	}

	[MethodType(MethodTypeEnum.WaitResult)]
	[CommandID(217)]
	public void StartWarCopy(Role_War_Copy mRoleWarCopy)
	{
		// Only a non-null result is stored; the rows reflect it the next time OnEnable runs
		// SetBattleListPos.
		if(mRoleWarCopy != null)
		{
			GameRoleData.RoleData.roleWarCopy.Add(mRoleWarCopy);
		}
	}

	/// <summary>
	/// Maps a 1-based row number to a scroll value between 0 and 1. Rows up to 2 give 0 and rows at
	/// total-2 or later give 1. The middle branch is reached only when total is 6 or more, so its
	/// denominator is at least 3. For example, total 10 and num 5 give 1/7*3 ≈ 0.43.
	/// </summary>
	private float ReturnScrollBarValue(float num, float total)
	{
		if(num <= 2)
		{
			return 0;
		}
		else if(num >= total - 2)
		{
			return 1;
		}
		else
		{
			return 1 / (total - 3) * (num - 2);
		}

	}
}
