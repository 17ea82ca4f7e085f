/*
 * Drives the gem merge panel, where three copies of a gem combine into the next gem.
 * ChooseMyCompoundGem fills the three input slots, the result slot and the cost from pack and base
 * data, and caches packGem, myGem, myNextGem and moneyMoney for the click handlers.
 * OnClickCompound checks the count and the funds, then sends command 8. When ComposeJewel gets a
 * true reply, it refreshes the panel for the same gem id, updates the gem panel and plays a merge
 * effect for 3 seconds.
 */
using System.Linq;
using UnityEngine;
using Client;
using GameServer.Model;
using GameServer.ShareModel;
using GameServer.Service;
using GameLib.GameService;

public class CompoundController : MonoBehaviour
{
	public GameObject CompoundButton;

	public GameObject Gem;

	public GameObject GemAfter;

	public GameObject Money;

    public GameObject Effect;

	private int myCompoundGemID;

	private Base_Data moneyMoney;

	private Role_Pack packGem;

	private Base_Item myGem;

	private Base_Item myNextGem;

	void Start ()
	{
		Client.Env.TheU3DClient.RegisterInvokeInstance(null, this, "ComposeJewel", typeof(bool));
	}

	void OnEnable()
	{
		ChooseMyCompoundGem(-1);
	}
	
	[CommandID(8)]
	[MethodType(MethodTypeEnum.WaitResult)]
	public void ComposeJewel(bool retValue)
	{
		if (retValue)
		{
            // Selecting the same id again redraws the panel from the pack after the merge; if
            // fewer than three gems remain, the slots fill only partly and the cost shows "--".
            ChooseMyCompoundGem(myCompoundGemID);
            SceneControl.GemPanel.transform.GetComponent<GemController>().UpdateGemPanelWithPageNum();

            GameObject effect = (GameObject)Instantiate(Effect);
            effect.transform.parent = SceneControl.CompoundPanel.transform;
            effect.transform.localPosition = new Vector3(0, -67, -5);
            effect.transform.localScale = new Vector3(12, 1, 12);
            Destroy(effect, 3f);
			
			SceneControl.ShowMessage.GetComponent<ShowMessage>().Show(ChineseScript.ComposeJewel);
		}
	}

	public void ChooseMyCompoundGem(int chooseMyCompoundGemID)
	{
		myCompoundGemID = chooseMyCompoundGemID;
		packGem = GeneralFunction.GetPackItem(chooseMyCompoundGemID, ItemType.ITEM_JEWEL);
		// myNextGem is reset before the lookup so that a gem not in the pack leaves
		// OnClickCompound blocked.
		myNextGem = null;
		if(packGem != null)
		{
			myGem = GeneralFunction.GetMyItem(chooseMyCompoundGemID);
			myNextGem = GeneralFunction.GetNextGem(myGem);
			if(myNextGem != null)
			{
				if (packGem.item_num >= 3)
				{
					for (int i = 0; i < 3; i++)
					{
						GeneralFunction.SetMyGemParts(Gem.transform.FindChild("Gem"+i), myGem);
					}
					
					// The cost row id is 21001 plus the gem level minus one, so a level-1 gem
					// reads 21001 and a level-3 gem reads 21003. base_type then picks the currency
					// icon; any other type leaves the icon and label as they were.
					moneyMoney = GeneralFunction.GetBaseData(21001+myGem.item_level-1);
					
					if(moneyMoney.base_type == 14001)
					{
						Money.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "99";
						Money.transform.FindChild("Money").GetComponent<UILabel>().text = moneyMoney.base_value.ToString();
					}
					else if (moneyMoney.base_type == 14002)
					{
						Money.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "130";
						Money.transform.FindChild("Money").GetComponent<UILabel>().text = "[ffcc52]" + moneyMoney.base_value.ToString();
					}
				}
				else 
				{
					// With fewer than three gems, the first item_num slots show the gem and the
					// rest are emptied.
					for (int i = 0; i < packGem.item_num; i++)
					{
						GeneralFunction.SetMyGemParts(Gem.transform.FindChild("Gem"+i), myGem);
					}
					for (int i = packGem.item_num; i < 3; i++)
					{
						GeneralFunction.SetMyGemPartsNone(Gem.transform.FindChild("Gem"+i));
					}
					
					moneyMoney = null;
					Money.transform.FindChild("Money").GetComponent<UILabel>().text = "--";
				}
				GeneralFunction.SetMyGemParts(GemAfter.transform, myNextGem);
			}
			else 
			{
				SetGemNone();
				SceneControl.ShowMessage.GetComponent<ShowMessage>().Show(ChineseScript.GemStrengthenedToLimit);
			}
		}
		else
		{
			SetGemNone();
		}
	}

	private void SetGemNone()
	{
		for (int i = 0; i < 3; i++)
		{
			GeneralFunction.SetMyGemPartsNone(Gem.transform.FindChild("Gem"+i));
			GeneralFunction.SetMyGemPartsNone(GemAfter.transform);
			Money.transform.FindChild("Money").GetComponent<UILabel>().text = "--";
		}
	}

	void OnClickCompound()
	{
		// This guard matches the only case in which moneyMoney is set (three or more gems and a
		// next gem exists), so moneyMoney is filled before base_value is parsed below.
		if(packGem == null || packGem.item_num < 3 || myNextGem == null)
		{
			SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("请选择宝石");
			return;
		}
		
		string info = GeneralFunction.doYouHaveMoney(moneyMoney.base_type, int.Parse(moneyMoney.base_value));
		
		// The request goes out only when doYouHaveMoney returns an empty message; otherwise
		// nothing is sent from here.
		if(info == string.Empty)
		{
			Env.TheU3DClient.BeginInvokeServiceService(8, myCompoundGemID);
		}
	}

	/// <summary>
	/// The clicked object is not used; any slot shows the selected pack gem.
	/// </summary>
	void OnClickGem(GameObject game)
	{
		if (packGem != null)
		{
			Base_Item baseItem = GameFileData.BaseData.baseItems.FirstOrDefault(c => c.item_id == packGem.item_id);
			SceneControl.Introduction.GetComponent<IntroductionControl>().RefreshData(baseItem,IntroductionButtonType.Null,IntroductionButtonType.Null,false);
		}
	}

	void OnClickGemAfter()
	{
		if (myNextGem != null)
		{
			Base_Item baseItem = GameFileData.BaseData.baseItems.FirstOrDefault(c => c.item_id == myNextGem.item_id);
			SceneControl.Introduction.GetComponent<IntroductionControl>().RefreshData(baseItem,IntroductionButtonType.Null,IntroductionButtonType.Null,false);
		}
	}
}
