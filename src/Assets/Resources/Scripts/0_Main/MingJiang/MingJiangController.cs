/*
 * Drives the hero screen. Enabling it stores the static instance and sends a request to the
 * server. The reply arrives in GetRoleMingjiang, which replaces the cached hero and combine lists
 * and shows the info area with the remembered tab checked. Disabling it saves the checked tab in
 * the static currCheck, falling back to 0, so the next opening restores that tab.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GameLib.GameService;
using Client;
using GameServer.Model;
using GameServer.ShareModel;

public class MingJiangController : MonoBehaviour
{
	public UICheckbox Check0;
	public UICheckbox Check1;
	public static int currCheck = 0;
	public static MingJiangController mInstance = null;
	public GameObject Info;
	void Awake()
	{
        // Registers GetRoleMingjiang with its parameter types so that the client can route the
        // server reply to this instance.
        Client.Env.TheU3DClient.RegisterInvokeInstance(null, this, "GetRoleMingjiang", new Type[] { typeof(List<Role_Mingjiang>),
		typeof(List<Role_Mingjiang_Combine>)});
	}
	[MethodType(MethodTypeEnum.Initiative)]
	[CommandID(142)]
	public void GetRoleMingjiang(List<Role_Mingjiang> mingjiangData,List<Role_Mingjiang_Combine> combineData)
	{
		Client.GameRoleData.RoleData.roleMingjiang =new List<Role_Mingjiang>(mingjiangData);
		Client.GameRoleData.RoleData.roleMingjiangCombine =new List<Role_Mingjiang_Combine>(combineData);
		
		//刷新列表.
		UpdatePanel();
		
	}
	void OnEnable()
	{
		mInstance = this;
        Client.Env.TheU3DClient.BeginInvokeServiceService(142);
	}
	private void UpdatePanel()
	{
		Info.SetActive(true);
		if(currCheck==0)
			Check0.Set(true);
		else if(currCheck==1)
			Check1.Set(true);
	}
	void OnDisable()
	{
		mInstance = null;
		Info.SetActive(false);
		if(Check0.isChecked)
			currCheck=0;
		else if(Check1.isChecked)
			currCheck=1;
		else
			currCheck=0;
	}
	public void OnClickClose()
	{
		this.gameObject.SetActive(false);
	}
	public static void BackMingJiang()
	{
		SceneControl.MingJiangPanel.SetActive(true);
	}
}
