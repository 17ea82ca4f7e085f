/*
 * Fills one invite row with the friend's name, "Lv" level and portrait through
 * CommonMethod.SetSprite. ClickBtnInvite sends a Relation request with the stored nLoginID, so
 * RefreshInfo must run first.
 */
using UnityEngine;
using GameServer.ShareModel;
using GameLib.GameService;
using Client;

public class InviteItemScript : MonoBehaviour {
	public UILabel[] labels;
	public UISprite[] sprites;
	private FriendInformation friendInformation;
	
	public void RefreshInfo (FriendInformation mFriendInformation)
	{
		friendInformation = mFriendInformation;
		labels[0].text = friendInformation.strName;
		labels[1].text = "Lv"+friendInformation.nLevel;
		CommonMethod.SetSprite((GameDataType)mFriendInformation.profession, mFriendInformation.sex, sprites[0],mFriendInformation.fashion,null);
	}
	void ClickBtnInvite()
	{
		Client.Env.TheU3DClient.BeginInvokeServiceService((int)CloudServiceMethodEnum.Relation, friendInformation.nLoginID);
	}
}
