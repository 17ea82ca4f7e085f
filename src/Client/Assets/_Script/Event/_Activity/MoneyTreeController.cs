/*
 * Runs a money-tree panel. Start registers RollAMoneyTree for Manor replies and draws the panel.
 * GetMoney checks the ingot balance and remaining rolls before sending a Manor request. A positive
 * reply plays the leaf particles and tree animation, shows the gold gained and redraws the panel
 * with an animated experience bar. After three seconds it resets the tree texture and announces a
 * new level if one was reached. Close stops that coroutine and resets the effects before hiding
 * the panel.
 */
using UnityEngine;
using System.Collections;
using GameLib.GameService;
using Client;
using GameServer.Model;
using System.Linq;

public class MoneyTreeController : MonoBehaviour {

	bool getMoneyBool=false;
	Base_Money_Tree baseMoneyTree;
	/// <summary>
	/// Rolls left today, equal to the VIP level's total_count minus daily_count. GetMoney refuses
	/// to send a request at zero or below.
	/// </summary>
	int MoneytreeCount;
	ParticleSystem Particles;
	string treeRollCost;

	void Start()
	{
		Particles = transform.FindChild("3DCamera").FindChild("CFXM3_FallingLeaves").GetComponent<ParticleSystem>();
		// The handler is registered by name with one int parameter. The attributes on
		// RollAMoneyTree tie it to Manor replies.
		Env.TheU3DClient.RegisterInvokeInstance(null, this, "RollAMoneyTree", new System.Type[]{typeof(int)});
		SetUp(false);
	}
	[CommandID((int)CloudServiceMethodEnum.Manor)]
	[MethodType(MethodTypeEnum.Single)]
	public void RollAMoneyTree (int retValue)
	{

		// retValue is the gold gained. Zero or a negative value shows the failure message.
		if (retValue > 0)
		{
			Particles.Play();
			transform.FindChild("BG").FindChild("Texture").GetComponent<Animator>().enabled=true;
			// The coroutine is started by name because StopCoroutine with a string, as used in
			// Close, can only stop coroutines started that way.
			StartCoroutine("RollAMoneyTreeEnd",retValue);
		}
		else
		{
			SceneControl.ShowMessage.GetComponent<ShowMessage>().Show(ChineseScript.DoFailed);
		}
	}
	IEnumerator RollAMoneyTreeEnd (int retValue)
	{
		SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("得到"+retValue+ChineseScript.Gold);
		// SetUp(true) runs ExpUp, which sets UpLv when the level label lags the tree level. UpLv
		// is read after the three-second wait.
		SetUp(true);
		yield return new WaitForSeconds(3);
		transform.FindChild("BG").FindChild("Texture").GetComponent<Animator>().enabled=false;
		transform.FindChild("BG").FindChild("Texture").localPosition=new Vector3(0,42.6f,-7f);
		transform.FindChild("BG").FindChild("Texture").localRotation=Quaternion.Euler(0,0,0);
		if(UpLv)
		{
			UpLv=false;
			SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("恭喜你的摇钱树升到了"+GameRoleData.RoleData.roleMoneyTree.tree_level+"级");
		}
	}

	void GetMoney()
	{
		// treeRollCost is parsed on every click. SetUp must have run first to set it.
		if (GameRoleData.RoleData.roleInfo.role_gold_ingot >= int.Parse(treeRollCost))
		{
			if(MoneytreeCount>0)
			{
				Env.TheU3DClient.BeginInvokeServiceService((int)CloudServiceMethodEnum.Manor);
			}else{
				SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("剩余次数不足");
				SceneControl.PopUpPanel.GetComponent<PopUpController>().Open("升级VIP可增加购买次数哦！", OnVIPBtn, true);
			}
		}
		else
		{
			SceneControl.ShowMessage.GetComponent<ShowMessage>().Show(ChineseScript.NotEnoughIngot);
		}
	}
	
	void OnVIPBtn()
	{
		SceneControl.VIPPanel.SetActive(true);
		Close();
	}

	public void SetUp (bool upBool=false)
	{
		// base_value is a slash-separated cost list indexed by daily_count, and past the end the
		// last cost is reused. For example, with "10/20/50", daily_count 1 gives "20" and
		// daily_count 5 gives "50".
		string[] base_money_tree_cost=Client.GameFileData.BaseData.baseDatas.FirstOrDefault(c=>c.base_id==(int)BaseDataType.OtherCost).base_value.Split('/');
		if(GameRoleData.RoleData.roleMoneyTree.daily_count+1 > base_money_tree_cost.Length)
		{
			treeRollCost=base_money_tree_cost[base_money_tree_cost.Length-1];
		}else{
			treeRollCost=base_money_tree_cost[GameRoleData.RoleData.roleMoneyTree.daily_count];
		}
		transform.FindChild("Text").GetComponent<UILabel>().text = "[fac503]花费" + treeRollCost + ChineseScript.GoldIngot+"[-]";
		
		//剩余
		MoneytreeCount=Client.GameFileData.BaseData.baseVipExtraReward.FirstOrDefault(c=>c.vip_level==Client.GameRoleData.RoleData.roleInfo.role_vip&&c.base_type==(int)Money_Tree.Max_Money_Tree).total_count-GameRoleData.RoleData.roleMoneyTree.daily_count;
		transform.FindChild("Text").GetComponent<UILabel>().text+="  剩余次数:"+MoneytreeCount;
		
		//追加提示
		if(Client.GameFileData.BaseData.baseVipExtraReward.FirstOrDefault(c=>c.vip_level==Client.GameRoleData.RoleData.roleInfo.role_vip+1&&c.base_type==(int)Money_Tree.Max_Money_Tree)!=null)
		{
			// This is the difference between the next VIP level's total_count and the current
			// one's. For example, 15 - 10 shows 5 extra chances.
			int AddMoneytreeCount=Client.GameFileData.BaseData.baseVipExtraReward.FirstOrDefault(c=>c.vip_level==Client.GameRoleData.RoleData.roleInfo.role_vip+1&&c.base_type==(int)Money_Tree.Max_Money_Tree).total_count - 
				Client.GameFileData.BaseData.baseVipExtraReward.FirstOrDefault(c=>c.vip_level==Client.GameRoleData.RoleData.roleInfo.role_vip&&c.base_type==(int)Money_Tree.Max_Money_Tree).total_count;
			transform.FindChild("Text").GetComponent<UILabel>().text+="  ([d87d41]VIP"+(GameRoleData.RoleData.roleInfo.role_vip+1)+"[-]可多获得"+AddMoneytreeCount+"次机会)";
		}

		//金币数
		baseMoneyTree = Client.GameFileData.baseData.baseMoneyTree.FirstOrDefault(c=>GameRoleData.RoleData.roleMoneyTree.tree_level==c.tree_level);
		transform.FindChild("Label").GetComponent<UILabel>().text = "获得:[ffffff]"+baseMoneyTree.tree_roll_money.SwapNum()+"金币";

		//经验条
		if(upBool)
		{
			StartCoroutine(ExpUp());
		}
		else{
			// Fill is the tree's experience divided by the level's requirement. The Inner marker's
			// y is fill times 190, so it follows the bar.
			transform.FindChild("Level/Tiao").GetComponent<UISprite>().fillAmount= (float)GameRoleData.RoleData.roleMoneyTree.tree_exp/(float)baseMoneyTree.tree_exp;
			transform.FindChild("Level/Inner").localPosition=new Vector3(0,transform.FindChild("Level/Tiao").GetComponent<UISprite>().fillAmount*190f,0);
			transform.FindChild("Level/Lv").GetComponent<UILabel>().text=GameRoleData.RoleData.roleMoneyTree.tree_level+"";
		}
	}
	/// <summary>
	/// Set by ExpUp when levels were crossed, and cleared by RollAMoneyTreeEnd after announcing the
	/// new level.
	/// </summary>
	bool UpLv=false;
	IEnumerator ExpUp()
	{
		UILabel Lv=transform.FindChild("Level/Lv").GetComponent<UILabel>();
		// For each level the label lags behind, the bar fills in steps of 0.0125 every 0.025 s (80
		// steps, about 2 s), the label goes up by one and the bar resets to 0.
		while(int.Parse(Lv.text)<GameRoleData.RoleData.roleMoneyTree.tree_level)
		{
			UpLv=true;
			while(transform.FindChild("Level/Tiao").GetComponent<UISprite>().fillAmount<1f)
			{
				transform.FindChild("Level/Tiao").GetComponent<UISprite>().fillAmount=transform.FindChild("Level/Tiao").GetComponent<UISprite>().fillAmount+0.0125f;
				transform.FindChild("Level/Inner").localPosition=new Vector3(0,transform.FindChild("Level/Tiao").GetComponent<UISprite>().fillAmount*190f,0);
				yield return new WaitForSeconds(0.025f);
			}
			Lv.text=(int.Parse(Lv.text)+1)+"";
			transform.FindChild("Level/Tiao").GetComponent<UISprite>().fillAmount=0f;
			transform.FindChild("Level/Inner").localPosition=new Vector3(0,transform.FindChild("Level/Tiao").GetComponent<UISprite>().fillAmount*190f,0);
			yield return new WaitForEndOfFrame();
		}

		// The bar then rises to the current ratio. It can pass that ratio by up to one step.
		while(transform.FindChild("Level/Tiao").GetComponent<UISprite>().fillAmount<(float)GameRoleData.RoleData.roleMoneyTree.tree_exp/(float)baseMoneyTree.tree_exp)
		{
			transform.FindChild("Level/Tiao").GetComponent<UISprite>().fillAmount=transform.FindChild("Level/Tiao").GetComponent<UISprite>().fillAmount+0.0125f;
			transform.FindChild("Level/Inner").localPosition=new Vector3(0,transform.FindChild("Level/Tiao").GetComponent<UISprite>().fillAmount*190f,0);
			yield return new WaitForSeconds(0.025f);
		}
	}
	void Close()
	{
		// Only the name-started coroutine is stopped here. The texture is reset to the same values
		// that RollAMoneyTreeEnd uses.
		StopCoroutine("RollAMoneyTreeEnd");
		Particles.Stop();
		Particles.Clear();
		transform.FindChild("BG").FindChild("Texture").GetComponent<Animator>().enabled=false;
		transform.FindChild("BG").FindChild("Texture").localPosition=new Vector3(0,42.6f,-7f);
		transform.FindChild("BG").FindChild("Texture").localRotation=Quaternion.Euler(0,0,0);
		this.gameObject.SetActive(false);
	}
}
