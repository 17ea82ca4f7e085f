/*
 * Handles the revenge list in the PK hall. A click sends request 65, and the reply, registered in
 * Start, lands in GetRevengeList. That method keeps the results and fills the Enemys children of
 * RevengePanel, named "0", "1", …, with each role_name. Buttons inside those rows read their
 * parent's name back as an index into the kept results, sending command 124 with pk_id or command
 * 66 with pk_result_id. A negative reply to 124 shows a message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Client;
using GameLib.GameModel;
using GameLib.Utils;

using CommonModel;
using GameLib.GameService;
using GameServer.Service;
using GameServer.Model;
using GameServer.ShareModel;
using Client.Gui;
using Client.Gui.Base;
using Client.Gui.Panel;
using Client.Gui.Panel.Acquire;
using Client.Gui.Panel.Battle;
using Client.Gui.Panel.Bag;
using Client.Gui.Panel.Category;
using Client.Gui.Panel.Chat;
using Client.Gui.Panel.Copy;
using Client.Gui.Panel.Home;
using Client.Gui.Panel.Login;
using Client.Gui.Panel.Mail;
using Client.Gui.Panel.Main;
using Client.Gui.Panel.Mall;
using Client.Gui.Panel.Match;
using Client.Gui.Panel.Party;
using Client.Gui.Panel.Purser;
using Client.Gui.Panel.Revenge;
using Client.Gui.Panel.Rule;
using Client.Gui.Panel.Setting;
using Client.Gui.Panel.Shop;
using Client.Gui.Panel.Skill;
using Client.Gui.Panel.Tavern;
using Client.Gui.Panel.Team;
using Client.Gui.Panel.Task;
using Client.Gui.Panel.Trade;
using Client.Gui.Panel.Treasure;
using Client.Gui.Panel.Vip;
using Client.Gui.Panel.Assistant;
using Client.Gui.Panel.Adventure;
using Client.Gui.Panel.Achievement;
using Client.Gui.Panel.Treasure.Lottery;
using Client.Gui.Panel.Worship;

public class RevengeController : MonoBehaviour
{
		/// <summary>
		/// Results of the last list reply, indexed like the Enemys rows. It is null before any
		/// non-null reply and empty after a null reply that follows a filled one.
		/// </summary>
		private List<PK_Result> pKResult;

		// Initialize GUI and register callback function
		void Start ()
		{
				// Both replies must be registered before the matching requests are sent, which
				// happens here on Start.
				Client.Env.TheU3DClient.RegisterInvokeInstance (null, this, "GetRevengeList", new Type[] {typeof( PK_Result[])});
				
				Client.Env.TheU3DClient.RegisterInvokeInstance (null, this, "WatchPkHallMsg", new Type[] {typeof (int)});
		}

		[MethodType (GameLib.GameService.MethodTypeEnum.Response)][CommandID(124)]
		public void WatchPkHallMsg (int data)
		{
						if (data < 0) {
								SceneControl.ShowMessage.GetComponent<ShowMessage> ().Show ("查看失败");
						}
		
		}

		[MethodType (GameLib.GameService.MethodTypeEnum.Response)][CommandID(65)]
		public void GetRevengeList (PK_Result[] data)
		{
			// Clearing the old list first means a null reply leaves no entries from an earlier
			// list for the row buttons to index.
			if(pKResult != null){
				pKResult.Clear();				
			}
			if(data != null) {
				pKResult = data.ToList();
			}
				Transform RevengePanel = SceneControl.RevengePanel.transform;
				RevengePanel.gameObject.SetActive (true);
				// A null reply shows BG/Text and hides Enemys instead of filling rows.
				if (data == null) {
						RevengePanel.FindChild ("BG").FindChild ("Text").gameObject.SetActive (true);
						RevengePanel.FindChild ("Enemys").gameObject.SetActive (false);
				} else {
						RevengePanel.FindChild ("BG").FindChild ("Text").gameObject.SetActive (false);
						RevengePanel.FindChild ("Enemys").gameObject.SetActive (true);
						// Row i shows data[i] and rows from data.Length upward are hidden, so
						// Enemys must hold a child named for every result index.
						for (int i=0; i<data.Length; i++) {
								RevengePanel.FindChild ("Enemys").FindChild (i.ToString ()).gameObject.SetActive (true);
								RevengePanel.FindChild ("Enemys").FindChild (i.ToString () ).FindChild ("Label").GetComponent<UILabel> ().text = data [i].role_name + Client.ChineseScript.PKRevenge1;
						}
						for(int i= data.Length; i<RevengePanel.FindChild ("Enemys").childCount; i++){
							RevengePanel.FindChild ("Enemys").FindChild (i.ToString () ).gameObject.SetActive (false);
						}
				}
		}



		// Click callback function of revenge button
		void OnClickRevenge ()
		{
				Client.Env.TheU3DClient.BeginInvokeServiceService (65, new object[] {});
		}

		// Click callback function of watch button
		void OnClickRevengeLookButton (GameObject gameObject)
		{
				// The button's parent is the row, whose name is its index into pKResult; pk_id is
				// cast to int for the request.
				Client.Env.TheU3DClient.BeginInvokeServiceService (124, new object[] {(int)pKResult[int.Parse(gameObject.transform.parent.name)].pk_id});
		}
		// Click callback function of revenge button
		void OnClickRevengeButton (GameObject gameObject)
		{
				// The same row-name lookup as the watch button, sending pk_result_id with command
				// 66.
				Client.Env.TheU3DClient.BeginInvokeServiceService (66, new object[] {pKResult[int.Parse(gameObject.transform.parent.name)].pk_result_id});
			
		}

		//关闭按钮
		void CloseRevengePanel()
		{
				SceneControl.RevengePanel.SetActive(false);
		}
}
