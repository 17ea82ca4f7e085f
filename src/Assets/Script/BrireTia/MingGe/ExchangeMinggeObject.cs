/*
 * Renders one exchangeable entry and handles its exchange click. Refresh writes the name with a
 * quality color prefix, the piece cost and a per-level property line. OnClickExchange sends the
 * request only when the player's piece count covers the cost; otherwise it shows a message.
 */
using UnityEngine;
using Client;
using GameServer.Model;

public class ExchangeMinggeObject : MonoBehaviour {
	public Base_Mingge baseMingge;
	public UILabel minggeName;
	public UILabel minggeProperty;
	public UILabel needPiece;
	
	public void Refresh()
	{
		if(baseMingge!=null)
		{
			minggeName.text = TrailTowerController.GetItemQualityColor(baseMingge.mingge_quality) + baseMingge.mingge_name;
			needPiece.text = baseMingge.mingge_piece_num + "碎片";
			int value = 0;
			string property = string.Empty;
			// Only the first positive stat in this order is shown. If no stat is positive, the
			// line shows value 0 with an empty property name.
			if(baseMingge.mingge_ATC > 0)
			{
				value = baseMingge.mingge_ATC;
				property = "攻击";
			}
			else if(baseMingge.mingge_DEF > 0)
			{
				value = baseMingge.mingge_DEF;
				property = "防御";
			}
			else if(baseMingge.mingge_ATS > 0)
			{
				value = baseMingge.mingge_ATS;
				property = "魔攻";
			}
			else if(baseMingge.mingge_ADF > 0)
			{
				value = baseMingge.mingge_ADF;
				property = "魔防";
			}
			else if(baseMingge.mingge_SPD > 0)
			{
				value = baseMingge.mingge_SPD;
				property = "速度";
			}
			else if(baseMingge.mingge_CHM > 0)
			{
				value = baseMingge.mingge_CHM;
				property = "魅力";
			}
			else if(baseMingge.mingge_AGL > 0)
			{
				value = baseMingge.mingge_AGL;
				property = "闪避";
			}
			else if(baseMingge.mingge_CRI > 0)
			{
				value = baseMingge.mingge_CRI;
				property = "暴击";
			}
			else if(baseMingge.mingge_BLK > 0)
			{
				value = baseMingge.mingge_BLK;
				property = "格挡";
			}
			else if(baseMingge.mingge_CTR > 0)
			{
				value = baseMingge.mingge_CTR;
				property = "反击";
			}
			else if(baseMingge.mingge_TGN > 0)
			{
				value = baseMingge.mingge_TGN;
				property = "韧性";
			}
			else if(baseMingge.mingge_HIT > 0)
			{
				value = baseMingge.mingge_HIT;
				property = "命中";
			}
			else if(baseMingge.mingge_HP > 0)
			{
				value = baseMingge.mingge_HP;
				property = "血量";
			}
			else if(baseMingge.mingge_MP > 0)
			{
				value = baseMingge.mingge_MP;
				property = "魔法";
			}
			minggeProperty.text = "每升一级增加" + value + "点" + property + "属性";
		}
	}
	void OnClickExchange()
	{
		// The cached piece count is compared with the cost before any request is sent, so an equal
		// count is enough.
		if(Client.GameRoleData.RoleData.roleInfoOther.role_mingge_piece >= baseMingge.mingge_piece_num)
		{
            Client.Env.TheU3DClient.BeginInvokeServiceService(28, baseMingge.mingge_id);
		}
		else
			SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("碎片不足.");
    }
}
