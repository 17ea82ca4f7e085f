/*
 * Drives the PK hall scene. Start publishes the scene's cameras and panels through the static
 * SceneControl fields, taken from fixed child paths, and registers server handlers by method name.
 * Update pumps the network client once per frame, returns to the Login scene on lost or unfinished
 * connections, and otherwise shows or ends the waiting screen. It then routes input: while any
 * window under WindowCamera's Anchor is active, the background and home UI cameras stop handling
 * input so clicks reach only the window.
 */
using UnityEngine;
using System;
using GameLib.GameService;
using GameServer.Service;
using Client;

public class PKHallRoot : SceneControl {
	
	private int windowAnchorChildCount;
	public GameObject MatchingPanel;
	public GameObject Portal;
	
	public static UnityEngine.Vector3 BackPos = UnityEngine.Vector3.zero;
	public static bool PKOpen = false;
	
	
	void Start () {
		
		// Resets SceneControl's delegate list and makes this object SceneControlSelf, which other
		// scripts look up for shared components such as PKHallControllerNew.
		SceneControl.ClearDelegate();
		SceneControl.SceneControlSelf = gameObject;

		SceneControl.BackCamera = transform.Find("Back/BackCamera").gameObject;
		SceneControl.HomeUICamera = transform.Find("HomeUICamera").gameObject;
		SceneControl.PopUpPanel = transform.FindChild("PopUpCamera/Anchor/PopUpPanel").gameObject;
		SceneControl.ShowMessage = transform.FindChild("PopUpCamera/Anchor/PopUpPanel/ShowMessage").gameObject;
		SceneControl.WindowCamera = transform.Find("WindowCamera").gameObject;
		MatchingPanel = SceneControl.WindowCamera.transform.FindChild("Anchor/MatchingPanel").gameObject;
		SceneControl.RevengePanel = SceneControl.WindowCamera.transform.FindChild("Anchor/RevengePanel").gameObject;
		SceneControl.CharacterPanel = SceneControl.WindowCamera.transform.FindChild("Anchor/Character").gameObject;
		SceneControl.Introduction = SceneControl.WindowCamera.transform.FindChild("Anchor/Introduction").gameObject;
		Portal = transform.Find("Back/Anchor/MainPanel/Portal").gameObject;
		SceneControl.WaitDataCamera = transform.FindChild("WaitDataCamera").gameObject;
		SceneControl.ForgePanel = SceneControl.WindowCamera.transform.FindChild("Anchor/ForgePanel").gameObject;
		SceneControl.ItemStore = SceneControl.WindowCamera.transform.FindChild("Anchor/ItemStore").gameObject;
		SceneControl.BackpackPanel = SceneControl.WindowCamera.transform.FindChild("Anchor/Backpack").gameObject;
		SceneControl.PKRank = SceneControl.WindowCamera.transform.FindChild("Anchor/PKRank").gameObject;
		
		Client.Env.TheU3DClient.RegisterInvokeInstance(null,this,"ServerSendUpdateMoney",new Type[]{typeof(long),typeof(int),typeof(int),typeof(int)});
		Client.Env.TheU3DClient.RegisterInvokeInstance(null,this,"ServerSendShowMessage",new Type[]{typeof(string)});
		Client.Env.TheU3DClient.RegisterInvokeInstance(null,this,"RoleUpgrade",new Type[]{typeof(int),typeof(int)});
		Client.Env.TheU3DClient.RegisterInvokeInstance(null,this,"SendApply",new Type[]{typeof(int)});

	}

	void Update () {
		// Run advances the client each frame and reports its status; a status the switch does not
		// list leaves the waiting screen untouched.
		ClientStatus CS = Client.Env.TheU3DClient.Run();
		switch (CS)
		{
		case ClientStatus.WaitServerConnect:
			UnityEngine.Application.LoadLevel("Login");
			break;
		// Both the login and character-creation waits show the waiting screen, passing 2f.
		case ClientStatus.WaitLogin:
			SceneControl.WaitDataCamera.GetComponent<WaitDataControl>().WaitData(2f);
			break;
		case ClientStatus.WaitCreateInit:
			SceneControl.WaitDataCamera.GetComponent<WaitDataControl>().WaitData(2f);
			break;
		case ClientStatus.WaitNormal:
			UnityEngine.Application.LoadLevel("Login");
			break;
		case ClientStatus.NoNetwork:
			UnityEngine.Application.LoadLevel("Login");
			break;
		case ClientStatus.Normal:
			SceneControl.WaitDataCamera.GetComponent<WaitDataControl>().WaitDataEnd(null);
			break;
		}

		// Counted afresh every frame: three open windows give 3, none gives 0.
		windowAnchorChildCount = 0;
		for( int i = 0 ; i < SceneControl.WindowCamera.transform.FindChild("Anchor").childCount; i++ ){
			if(SceneControl.WindowCamera.transform.FindChild("Anchor").GetChild(i).gameObject.activeSelf)
				windowAnchorChildCount++;
		}

		// WindowCamera stays enabled in both branches; only the background and home cameras
		// toggle.
		if(windowAnchorChildCount > 0){
			SceneControl.BackCamera.GetComponent<UICamera>().enabled = false;
			SceneControl.HomeUICamera.GetComponent<UICamera>().enabled = false;
			SceneControl.WindowCamera.GetComponent<UICamera>().enabled = true;
		}else{
			SceneControl.BackCamera.GetComponent<UICamera>().enabled = true;
			SceneControl.HomeUICamera.GetComponent<UICamera>().enabled = true;
			SceneControl.WindowCamera.GetComponent<UICamera>().enabled = true;
		}


	}
}
