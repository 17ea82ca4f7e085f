/*
 * Shows the send-flowers panel for one player identified by nLoginID: a row for each flower offer,
 * the target's name, level and flower total, and up to five recent gift records. Offers are sorted
 * by flower_num in Awake, so each Send row index matches a position in baseFlowers. OnEnable
 * requests the target's data with command 161 and, unless a send is already known, whether one was
 * made with command 193. The replies come back to PlayerFlower and IsSendFlower, which are
 * registered in Awake. Send issues command 160, and its reply in SendFlowers reports the outcome,
 * reloads the data on success and greys the send buttons.
 */
using UnityEngine;
using Client;
using GameLib.GameService;
using GameLib.BetterSerialize;
using GameServer.Model;
using System.Linq;
using GameServer.ShareModel;
using System;
using GameDataType = Client.GameDataType;

public class SendFlowersScript : MonoBehaviour {

	Transform Object;

	Base_Flower[] baseFlowers;

	public long nLoginID;

	Base_Flower baseFlower;

	bool IsSendFlowerBool = false;

	void Awake () {

		Object = this.transform.Find ("Object");

		// Sorting ascending by flower_num makes Send0 the offer with the fewest flowers, and Start
		// and Send both index this array by row number.
		baseFlowers = 	Client.GameFileData.baseData.baseFlowers.OrderBy (c => c.flower_num).ToArray();

		Env.TheU3DClient.RegisterInvokeInstance (null , this , "PlayerFlower" , new Type[]{typeof(FlowersData)});

		Env.TheU3DClient.RegisterInvokeInstance (null , this , "SendFlowers" , new Type[]{typeof(int)});

		Env.TheU3DClient.RegisterInvokeInstance (null , this , "IsSendFlower" , new Type[]{typeof(bool)});

	}

	void Start () {

		for(int i = 0 ; i < baseFlowers.Length ; i ++)
		{
			Object.Find("Send" + i +"/Label").GetComponent<UILabel>().text = "获得声望+" + baseFlowers[i].flower_reputation;

			// Price labels for currency type 14002 start with an NGUI colour tag, and the next
			// line appends to whatever text the label already holds.
			if(baseFlowers[i].price_type == 14002)
			{
				Object.Find("Send" + i+ "/Money").GetComponent<UILabel>().text = "[ffcc52]";
			}

			Object.Find("Send" + i + "/Money").GetComponent<UILabel>().text = Object.Find("Send" + i + "/Money").GetComponent<UILabel>().text +"消耗" + baseFlowers[i].flower_price + GeneralFunction.GetMoneySpriteName (baseFlowers[i].price_type);

			Object.Find("Send" + i+ "/Name").GetComponent<UILabel>().text = baseFlowers[i].flower_num + "朵鲜花";

			Object.Find("Send" + i+ "/Icon").GetComponent<UISprite>().spriteName = baseFlowers[i].flower_sprite;

			Object.Find("Send" + i+ "/Icon").GetComponent<UISprite>().MakePixelPerfect();

		}

	}

	void SetSendButton()
	{
		// Greys the three send buttons and disables their colliders, but only once a send has been
		// recorded.
		if(IsSendFlowerBool)
		{
			for(int i = 0 ; i < 3 ; i ++)
			{
				Object.Find("Send" + i +"/Send/Background").GetComponent<UISprite>().color = Color.black;

				Object.Find("Send" + i +"/Send/Label").GetComponent<UILabel>().color = Color.white;

				Object.Find("Send" + i +"/Send/Label").GetComponent<UILabel>().effectColor = Color.black;

				Object.Find("Send" + i +"/Send").GetComponent<BoxCollider>().enabled = false;
			}
		}
	}

	void OnEnable()
	{
		// The target's data is fetched on every enable. The sent-today query is skipped once
		// IsSendFlowerBool is true, and the buttons are greyed straight away instead.
		Env.TheU3DClient.BeginInvokeServiceService (161 , nLoginID);

		if(! IsSendFlowerBool)
		{
			Env.TheU3DClient.BeginInvokeServiceService (193);
		}
		else
		{
			SetSendButton ();
		}
	}

	[CommandID(193), MethodType(MethodTypeEnum.Sync)]

	public void IsSendFlower(bool retValue)
	{
		// A false reply only stores the flag; the buttons are not changed here.
		IsSendFlowerBool = retValue;

		if(retValue)
		{
			SetSendButton ();

		}
	}

	[CommandID(161), MethodType(MethodTypeEnum.Sync)]

	public void PlayerFlower(FlowersData retValue)
	{

		Object.Find ("Game/Label0").GetComponent<UILabel> ().text = "Lv." + retValue.nLevel + " " + retValue.strName;

		Object.Find ("Game/Label1").GetComponent<UILabel> ().text = "鲜花总数：" + retValue.nFlowerNum;

		Object.Find ("Game/Game/I").GetComponent<UISprite> ().spriteName = "13001-" + retValue.nSex;

		Object.Find ("Game/Game/I").GetComponent<UISprite> ().MakePixelPerfect ();

		// All five record rows are hidden and their times cleared first, so rows beyond the new
		// record count stay empty.
		for(int i = 0 ; i < 5 ; i ++)
		{
			Object.Find ("object" + i + "/Text").gameObject.SetActive (false);

			Object.Find ("object" + i + "/Time").GetComponent<UILabel>().text = string.Empty;
		}
		if (retValue.records == null)
			return;

		for(int i = 0 ; i < retValue.records.Count ; i ++)
		{
			Object.Find ("object" + i + "/Text").gameObject.SetActive (true);

			Object.Find ("object" + i + "/Text/Label0").GetComponent<UILabel>().text = retValue.records[i].send_name + ":[f9e492]赠送";

			baseFlower = Client.GameFileData.baseData.baseFlowers.FirstOrDefault(c => c.id == retValue.records[i].flower_id);

			// send_announce equal to 1 prefixes the flower count with a colour tag.
			if(baseFlower.send_announce == 1)
			{
				Object.Find("object" + i + "/Text/Label2").GetComponent<UILabel>().text = "[ffcc52]";
			}
			else
			{
				Object.Find("object" + i + "/Text/Label2").GetComponent<UILabel>().text = string.Empty;
			}

			Object.Find("object" + i + "/Text/Label2").GetComponent<UILabel>().text = Object.Find("object" + i + "/Text/Label2").GetComponent<UILabel>().text + baseFlower.flower_num + "朵鲜花";


			// The table is repositioned after its label texts change.
			Object.Find ("object" + i + "/Text").GetComponent<UITable>().Reposition();

			Object.Find("object" + i + "/Text/Label1/Sprite").GetComponent<UISprite>().spriteName = baseFlower.flower_sprite;

			Object.Find("object" + i + "/Text/Label1/Sprite").GetComponent<UISprite>().MakePixelPerfect();
			
			// Elapsed time is shown only for records in the past, using the largest non-zero unit.
			// For example, 1 day 5 hours gives 1天前 and 40 minutes gives 40分钟前, while under a
			// second leaves just 前.
			if(DateTime.Compare(DateTime.Now , retValue.records[i].send_time) > 0)
			{
			
				TimeSpan nowTime = new TimeSpan(DateTime.Now.Ticks);
				
				TimeSpan limitTime = new TimeSpan (retValue.records[i].send_time.Ticks);
				
				TimeSpan ts = nowTime.Subtract(limitTime).Duration();
				
				string text = string.Empty;
				
				if(ts.Days > 0)
				{
					text = text + ts.Days + "天";
				}
				else if(ts.Hours > 0)
				{
					text = text + ts.Hours + "小时";
				}
				else if(ts.Minutes > 0)
				{
					text = text + ts.Minutes + "分钟";
				}
				else if(ts.Seconds > 0)
				{
					text = text + ts.Seconds + "秒";
				}
				
				Object.Find("object"+ i + "/Time").GetComponent<UILabel>().text = text + "前";
			}         
			
		}
	}

	[CommandID(160), MethodType(MethodTypeEnum.Sync)]

	public void SendFlowers(int retValue)
	{
		// Reply codes 0 to 3 map to player not found, already sent today, not enough money and
		// success, and any other value shows a failure message.
		if(retValue == 0)
		{
			SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("该玩家不存在");
		}
		else if(retValue == 1)
		{
			SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("今天已送过");
		}
		else if(retValue == 2)
		{
			SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("金钱不足");
		}
		else if(retValue == 3)
		{

			// Success reloads the target's data and disables further sending.
			Env.TheU3DClient.BeginInvokeServiceService (161 , nLoginID);

			SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("送花成功");

			IsSendFlowerBool = true;

			SetSendButton();

		}
		else
		{
			SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("送花失败");
		}
	}


	void Send(GameObject gameObject)
	{

		// The row index comes from the parent object's name after its first four characters, so
		// Send2 gives 2.
		int num = int.Parse(gameObject.transform.parent.name.Substring(4));

		// Row 2 requires a non-zero role_vip.
		if(num == 2)
		{
			if(Client.GameRoleData.RoleData.roleInfo.role_vip == 0)
			{
				SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("VIP1才可赠送");

				return;
			}
		}

		// A non-empty result from doYouHaveMoney stops the send.
		if(GeneralFunction.doYouHaveMoney(baseFlowers[num].price_type , baseFlowers[num].flower_price) != string.Empty)
		{
			return;
		}

		// The request identifies the offer by its flower_num rather than by row index or id.
		Env.TheU3DClient.BeginInvokeServiceService (160 , nLoginID , baseFlowers[num].flower_num);

	}

	void CloseSendFlowersPanel()
	{
		this.gameObject.SetActive(false);
	}

}
