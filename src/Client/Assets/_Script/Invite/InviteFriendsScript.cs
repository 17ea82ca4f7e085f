/*
 * Shows a grid of friends to invite, reusing existing item copies for each new list. The panel
 * closes itself when a Relation reply reports success.
 */
using UnityEngine;
using System.Collections.Generic;
using GameServer.ShareModel;
using GameLib.GameService;

public class InviteFriendsScript : MonoBehaviour {
	public InviteItemScript itemTemplet;
	public UIGrid itemGrid;
	private List<InviteItemScript> items = new List<InviteItemScript>();
	// Use this for initialization
	void Start () {
		Client.Env.TheU3DClient.RegisterInvokeInstance(null, this, "AskFriendToRanks", new System.Type[]{typeof(bool)});
	}
	
	public void RefreshInfo(List<FriendInformation> mFriendInformations)
	{
		// Existing items are refreshed in order. For example, with 5 items and 3 friends, items 3
		// and 4 are destroyed. After each RemoveAt, i-- makes the loop recheck the element that
		// moved into slot i.
		for (int i = 0; i < items.Count; i++)
		{
			if (i < mFriendInformations.Count)
			{
				items[i].RefreshInfo(mFriendInformations[i]);
			}
			else
			{
				Destroy(items[i].gameObject);
				items.RemoveAt(i);
				i--;
			}
		}
		// Clones the template once for each friend beyond the reused items, then repositions the
		// grid so all rows line up.
		for (int i = items.Count; i < mFriendInformations.Count; i++)
		{
			Transform t = Instantiate(itemTemplet.transform) as Transform;
			t.parent = itemGrid.transform;
			t.localScale = Vector3.one;
			t.localPosition = itemTemplet.transform.localPosition;
			t.GetComponent<InviteItemScript>().RefreshInfo(mFriendInformations[i]);
			items.Add(t.GetComponent<InviteItemScript>());
		}
		itemGrid.Reposition();
	}
	
	void ClickClose()
	{
		gameObject.SetActive(false);
	}

	[CommandID((int)CloudServiceMethodEnum.Relation)]
	[MethodType(MethodTypeEnum.Single)]
	public void AskFriendToRanks (bool sucess) 
	{
		if (sucess)
		{
			ClickClose();
		}
	}
}
