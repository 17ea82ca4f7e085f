/*
 * Handles clicks on hall avatars and on the buttons of the menu they open. An avatar's GameObject
 * name is its login id, so a click parses it into OtherPlayerLoginId, which the later menu buttons
 * use for their server requests. Clicking toggles the shared LookOther menu: it opens on the
 * avatar if the panel is hidden, and otherwise animates shut. Most button actions close the menu
 * at once through CloseRightNow.
 */
using UnityEngine;
using System.Collections;
using Client;

public class LookOtherPlayerController : MonoBehaviour {
	private GameObject LookOtherPanel;

	public long OtherPlayerLoginId;

	void Start () {
		LookOtherPanel = SceneControl.LookOtherPanel;
	}
	
	void OnClickOtherPlayer(GameObject gameObject){
		// Ignores the local player's own avatar, whose name is the local login id.
		if (gameObject.name != GameRoleData.RoleData.roleInfo.login_id.ToString())
		{
			OtherPlayerLoginId = long.Parse(gameObject.name);
			// With the panel already showing, a click on any avatar closes the menu instead of
			// moving it.
			if(!LookOtherPanel.activeSelf){
				LookOtherPanel.SetActive(true);
				LookOtherPanel.transform.FindChild("LookOther").GetComponent<LookOtherController>().OtherPlayer = gameObject;
				LookOtherPanel.transform.FindChild("LookOther").GetComponent<LookOtherController>().Open();
			}else{
				LookOtherPanel.transform.FindChild("LookOther").GetComponent<LookOtherController>().OtherPlayer = null;
				LookOtherPanel.transform.FindChild("LookOther").GetComponent<LookOtherController>().Close();
			}
		}
	}
	
	void OnClickOtherPlayerTOBeFriend(){
		Env.TheU3DClient.BeginInvokeServiceService(75,SceneControl.SceneControlSelf.GetComponent<PKHallControllerNew>().HallPlayersDictionary[OtherPlayerLoginId].hallPlayer.strName);
		LookOtherPanel.transform.FindChild("LookOther").GetComponent<LookOtherController>().CloseRightNow();
	}
	
	void OnClickOtherPlayerTOPK (){
		Env.TheU3DClient.BeginInvokeServiceService(62,OtherPlayerLoginId);
	}
	
	void OnClickOtherPlayerTOSee (){
		// For another player the character panel opens only once WaitOtherRoleData calls back; for
		// the local player its own data is copied into the other-role slots and the panel opens
		// straight away.
		if (OtherPlayerLoginId != GameRoleData.RoleData.roleInfo.login_id)
		{
			Env.TheU3DClient.BeginInvokeServiceService(88,OtherPlayerLoginId);
			
			StartCoroutine(SceneControl.WaitDataCamera.GetComponent<WaitDataControl>().WaitOtherRoleData(this.SetWaitOtherRoleDataEnd));
		}
		else
		{
			GameRoleData.RoleData.otherRoleInfo = GameRoleData.RoleData.roleInfo;
			GameRoleData.RoleData.otherRoleBabys = GameRoleData.RoleData.roleBabys;
			GameRoleData.RoleData.otherRoleEquipments = GameRoleData.RoleData.roleEquipments;
			SetWaitOtherRoleDataEnd();
		}
	}
	
	/// <summary>
	/// Shows the character panel in view-other mode with its close button, then closes the menu.
	/// </summary>
	private void SetWaitOtherRoleDataEnd()
	{
		SceneControl.CharacterPanel.GetComponent<CharacterControl>().isShowOther = true;
		SceneControl.CharacterPanel.SetActive(true);
		SceneControl.CharacterPanel.transform.localPosition = new Vector3(0,0,-20);
		SceneControl.CharacterPanel.transform.FindChild("Buttons/Close").gameObject.SetActive(true);
		
		LookOtherPanel.transform.FindChild("LookOther").GetComponent<LookOtherController>().CloseRightNow();
	}
	
	void OnClickOtherPlayerTOWhisper (){
		SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("功能暂未开放");
	}
	IEnumerator Wait(){
		
		while(!SceneControl.ChatPanel.GetComponent<ChatPanelController>().StartBool)
			yield return null;
		ChatRoot.ChatRootSelf.GetComponent<ChatRoot>().AddMyFriend(OtherPlayerLoginId,SceneControl.SceneControlSelf.GetComponent<PKHallControllerNew>().HallPlayersDictionary[OtherPlayerLoginId].hallPlayer.strName);
	}
	
	void OnClickOtherPlayerTOSendFlowers () {
		SceneControl.SendFlowersPanel.GetComponent<SendFlowersScript>().nLoginID = OtherPlayerLoginId;
		SceneControl.SendFlowersPanel.SetActive(true);
		LookOtherPanel.transform.FindChild("LookOther").GetComponent<LookOtherController>().CloseRightNow();
	}
}
