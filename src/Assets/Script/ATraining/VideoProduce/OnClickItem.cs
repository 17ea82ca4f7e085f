/*
 * Clicking opens the shared introduction panel for the item held in NbaseItem, which
 * BigBattleScript sets for each row, with no buttons.
 */
using UnityEngine;
using Client;
using GameServer.Model;

public class OnClickItem : MonoBehaviour
{

	public Base_Item NbaseItem;

	void Start ()
	{
	}

	void OnClick()
	{
		SceneControl.Introduction.GetComponent<IntroductionControl>().RefreshData(NbaseItem, IntroductionButtonType.Null,IntroductionButtonType.Null,false);
	}
}
