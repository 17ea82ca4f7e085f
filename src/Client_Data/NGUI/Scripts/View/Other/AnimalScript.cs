/*
 * Drives the beast training panel. On enable it loads the role's current beast and the beast named
 * by its next id from the base tables, then fills in the skill icons, level, stars, experience bar
 * and daily remaining counts. The first enable also registers this instance as the receiver of the
 * TrainBeast and DragBeastSkill service replies. Button handlers send service 135 with 1 or 2 to
 * train, and service 136 with the reordered skill ids. Skills is the shared ordered list of skill
 * id strings: SkillDrag reorders it through SkillsExchange, and it is written back to role data
 * only after service 136 replies true.
 */
using UnityEngine;
using System.Collections;
using System;
using GameLib.GameService;
using Client;
using GameLib.Log;
using System.Linq;
using System.Collections.Generic;
//培育
public class AnimalScript : MonoBehaviour {
	/// <summary>
	/// Child transforms cached in StartG; OnEnable treats Skill being null as the sign that this
	/// lookup has not run yet.
	/// </summary>
	private Transform Skill;
	private Transform Culture;
	private Transform Attribute;
	private Transform Animal;
	/// <summary>
	/// Table rows for the role's current beast and for the row named by its beast_next_id; SetBeast
	/// refreshes them and the display and effect methods read them.
	/// </summary>
	private GameServer.Model.Base_Beast baseBeast;
	private GameServer.Model.Base_Beast baseBeastNext;
	/// <summary>
	/// Skill ids as strings in display order; index i is shown in child Skill+i, which is the same
	/// index SkillDrag parses from a slot's name.
	/// </summary>
	public List<string> Skills;
	/// <summary>
	/// Numeral strings indexed 0 to 10, read by GetLevel for the tier part of a level.
	/// </summary>
	private string[] Num;
	/// <summary>
	/// One-time setup reached from the first OnEnable: it caches child transforms and builds the
	/// numeral table, then registers this instance with the client so that replies call
	/// TrainBeast(int) and DragBeastSkill(bool).
	/// </summary>
	private void StartG()
	{
		Skill=transform.Find("Skill/Skill");
		Culture=transform.Find("Culture");
		Attribute=transform.Find("Attribute");
		Animal=transform.Find("Animal");
		SetNum();
		SetBeast();
		Env.TheU3DClient.RegisterInvokeInstance(null, this, "TrainBeast", new Type[]{
			typeof(int)
		});
		Env.TheU3DClient.RegisterInvokeInstance(null, this, "DragBeastSkill", new Type[]{
			typeof(bool)
		});
	}
	//交换技能排序
	public void SkillsExchange(int x,int y)
	{
		string temString=Skills[x];
		Skills[x]=Skills[y];
		Skills[y]=temString;
	}
	void OnEnable()
	{
		// SetBeast can run before StartG because it only needs table data; every step after StartG
		// needs the cached transforms.
		SetBeast();
		if(Skill==null)
		{
			StartG();
		}
		// Skills is rebuilt from role data on every enable, so a reorder from an earlier opening
		// that was never saved is dropped.
		Skills=Client.GameRoleData.RoleData.roleBeast.beast_skill.Split(',').ToList();
		SetSkill();
		SetIntroducetion();
		// Coroutines stop when the object is deactivated, so a Bao effect cut short could leave
		// these parts showing; they are reset here.
		Culture.Find("Middle/Bao1").gameObject.SetActive(false);
		Culture.Find("Middle/Bao2").GetComponent<UISprite>().fillAmount=0f;
	}
	//设置数字
	private void SetNum()
	{
		Num=new string[11]{"零","一","二","三","四","五","六","七","八","九","十"};
	}
	//取得当前巨兽
	private void SetBeast()
	{
		baseBeast=GameFileData.BaseData.baseBeasts.FirstOrDefault(c=>c.beast_id== GameRoleData.RoleData.roleBeast.beast_id);
		baseBeastNext=GameFileData.BaseData.baseBeasts.FirstOrDefault(c=>c.beast_id== baseBeast.beast_next_id);
	}
	//设置技能
	private void SetSkill()
	{
		for(int i=0;i<Skills.Count;i++)
		{
			// Slot i gets the icon for Skills[i]; slots at or beyond Skills.Count keep whatever
			// sprite they already had.
			CommonMethod.SetSprite(GameDataType.Skill, int.Parse(Skills[i]), Skill.Find("Skill"+i+"/Icon").GetComponent<UISprite>());
		}
	}
	//设置介绍
	private void SetIntroducetion()
	{
		//修改动物图片
		if(Animal.Find("Animal").GetComponent<UISprite>().atlas.ToString() != baseBeast.beast_atlas)
		{
			// The atlas and sprite are reloaded from Resources only when the current atlas's
			// string form differs from the beast's atlas name.
			Animal.Find("Animal").GetComponent<UISprite>().atlas=Resources.Load("Animal/"+baseBeast.beast_atlas,typeof(UIAtlas)) as UIAtlas;
			Animal.Find("Animal").GetComponent<UISprite>().spriteName=baseBeast.beast_sprite;
			Animal.Find("Animal").GetComponent<UISprite>().MakePixelPerfect();
		}
		Animal.Find("Level").GetComponent<UILabel>().text=GetLevel(baseBeast.beast_level);
		Animal.Find("Name").GetComponent<UILabel>().text=baseBeast.beast_name;
		//显示星星数
		for(int i=0;i<10;i++)
		{
			// Ten star slots: slot i is lit when i is below GetStar(level % 10), so level 23
			// lights 3 stars and level 30 lights all 10.
			if(i<GetStar(baseBeast.beast_level%10))
			{
				Culture.Find("UP/Stars/"+i+"/Stars").GetComponent<UISprite>().alpha=1f;
			}
			else
			{
				Culture.Find("UP/Stars/"+i+"/Stars").GetComponent<UISprite>().alpha=0f;
			}
		}
		// Shows the next beast's level; for example, next level 24 gives tier Num[3] and 4 stars.
		Culture.Find("UP/Level").GetComponent<UILabel>().text=GetLevel(baseBeastNext.beast_level);
		//经验进度条
		Culture.Find("Middle/ExpLabel").GetComponent<UILabel>().text=GameRoleData.RoleData.roleBeast.beast_exp+"/"+baseBeast.beast_exp;
		// Fill is current exp over the beast's required exp, e.g. 30/120 gives 0.25; both values
		// are cast to float so the division is not integer division.
		Culture.Find("Middle/Exp").GetComponent<UISprite>().fillAmount=(float)GameRoleData.RoleData.roleBeast.beast_exp/(float)baseBeast.beast_exp;
		// The remaining count is total_count of the VIP reward row for the role's VIP level and
		// type 29018, minus the used gold training count; GoldCulture repeats this lookup as its
		// gate.
		Culture.Find("Left/Label").GetComponent<UILabel>().text="[d87d41]消耗:[-][fffffb]"+CommonMethod.SwapNum(baseBeast.beast_train_money)+"金币"
															  +"\n[-][f9e492]今日剩余"+(GameFileData.BaseData.baseVipExtraReward.FirstOrDefault(c=>c.vip_level==GameRoleData.RoleData.roleInfo.role_vip&&c.base_type==29018).total_count-GameRoleData.RoleData.roleInfoOther.role_beat_money_count)+"次";
		// Same as the gold line, but with row type 29019 and the ingot count; IngotCulture repeats
		// this lookup.
		Culture.Find("Right/Label").GetComponent<UILabel>().text="[d15700]消耗:[-][ffcc52]"+CommonMethod.SwapNum(baseBeast.beast_train_ingot)+"元宝"
															  +"\n[-][f9e492]今日剩余"+(GameFileData.BaseData.baseVipExtraReward.FirstOrDefault(c=>c.vip_level==GameRoleData.RoleData.roleInfo.role_vip&&c.base_type==29019).total_count-GameRoleData.RoleData.roleInfoOther.role_beat_goldingot_count)+"次";
	}
	//获取等级
	private string GetLevel(int level)
	{
		// Tier index is (level-1)/10+1, and stars come from level%10 with 0 mapped to 10. Level 23
		// gives Num[3] and 3 stars; level 20 gives Num[2] and 10 stars. Num has 11 entries, so
		// levels 1 to 100 map into it.
		return Num[(level-1)/10+1]+"阶"+GetStar(level%10)+"星";
	}
	//获取星
	private int GetStar(int n)
	{
		// A remainder of 0 is the last star of a tier, so levels 10, 20 and 30 count as 10 stars.
		if(n==0)
		{
			n=10;
		}
		return n;
	}
	//培育升级效果
	private void BeastUP()
	{
		// Children 0 to 7 of Animal/UP are the attack, defence, life, speed, crit, dodge,
		// toughness and hit labels, in that order. A label is filled only when the next beast's
		// stat is higher.
		Transform culturePanel=Animal.Find("UP");
		if(baseBeastNext.beast_ATC-baseBeast.beast_ATC>0)
		{
			culturePanel.GetChild(0).GetComponent<UILabel>().text="攻击+"+(baseBeastNext.beast_ATC-baseBeast.beast_ATC);
		}
		if(baseBeastNext.beast_DEF-baseBeast.beast_DEF>0)
		{
			culturePanel.GetChild(1).GetComponent<UILabel>().text="防御+"+(baseBeastNext.beast_DEF-baseBeast.beast_DEF);
		}
		if(baseBeastNext.beast_HP-baseBeast.beast_HP>0)
		{
			culturePanel.GetChild(2).GetComponent<UILabel>().text="生命+"+(baseBeastNext.beast_HP-baseBeast.beast_HP);
		}
		if(baseBeastNext.beast_SPD-baseBeast.beast_SPD>0)
		{
			culturePanel.GetChild(3).GetComponent<UILabel>().text="速度+"+(baseBeastNext.beast_SPD-baseBeast.beast_SPD);
		}
		if(baseBeastNext.beast_CRI-baseBeast.beast_CRI>0)
		{
			culturePanel.GetChild(4).GetComponent<UILabel>().text="暴击+"+(baseBeastNext.beast_CRI-baseBeast.beast_CRI);
		}
		if(baseBeastNext.beast_AGL-baseBeast.beast_AGL>0)
		{
			culturePanel.GetChild(5).GetComponent<UILabel>().text="闪避+"+(baseBeastNext.beast_AGL-baseBeast.beast_AGL);
		}
		if(baseBeastNext.beast_TGN-baseBeast.beast_TGN>0)
		{
			culturePanel.GetChild(6).GetComponent<UILabel>().text="韧性+"+(baseBeastNext.beast_TGN-baseBeast.beast_TGN);
		}
		if(baseBeastNext.beast_HIT-baseBeast.beast_HIT>0)
		{
			culturePanel.GetChild(7).GetComponent<UILabel>().text="命中+"+(baseBeastNext.beast_HIT-baseBeast.beast_HIT);
		}
		// Each filled label starts floating after index/3 seconds (0, 0.33, 0.67 ...), so the
		// gains rise one after another; empty labels are skipped and do not advance the index.
		float aaa=0;
		foreach(var x in culturePanel.GetComponentsInChildren<UILabel>())
		{
			if(x.text!=string.Empty)
			{
				StartCoroutine(RewardGo(x.transform,aaa/3f));
				aaa++;
			}
		}
	}
	/// <summary>
	/// Moves a label toward local (0,120,0) at 150 units per second, about 0.8 s from the origin.
	/// It then clears the text and puts the label back at the origin, so the next BeastUP starts
	/// from empty labels.
	/// </summary>
	private IEnumerator RewardGo(Transform oneReward,float wait)
	{
		Vector3 oneVector3=new Vector3(0,120,0);
		yield return new WaitForSeconds(wait);
		while(oneReward.localPosition!=oneVector3)
		{
			oneReward.localPosition=Vector3.MoveTowards(oneReward.localPosition,oneVector3,Time.deltaTime*150);
			yield return null;
		}
		if(oneReward.localPosition==oneVector3)
		{
			oneReward.GetComponent<UILabel>().text=string.Empty;
			oneReward.localPosition=Vector3.zero;
		}
	}
	/// <summary>
	/// Reply to command 135, sent by GoldCulture and IngotCulture. Values above 0 refresh the
	/// display from role data; values above 1 also use the second spark and run Bao with that value
	/// as the multiplier; any other value shows only the first spark.
	/// </summary>
	[MethodType(MethodTypeEnum.Service)]
	[CommandID(135)]
	public void TrainBeast(int retValue)
	{
		// This must run before SetBeast. When role data already holds the next beast id, baseBeast
		// and baseBeastNext still describe the old and new beast, so BeastUP can show the gains
		// between them.
		if(baseBeast.beast_next_id==GameRoleData.RoleData.roleBeast.beast_id)
		{
			BeastUP();
		}
		if(retValue>0)
		{
			SetBeast();
			//判定技能是否增加
			List<string> temSkill=GameRoleData.RoleData.roleBeast.beast_skill.Split(',').ToList();
			// Only growth is handled: when the new list is longer, its last id is appended, which
			// keeps the on-screen order of the existing skills.
			if(temSkill.Count>Skills.Count)
			{
				Skills.Add(temSkill[temSkill.Count-1]);
				SetSkill();
			}
			SetIntroducetion();
		}
		if(retValue>1)
		{
			Spark("spark2");
			StartCoroutine(Bao(retValue));
		}
		else
		{
			Spark("spark1");
		}
	}
	//技能拖拽
	[CommandID(136)]
	[MethodType(MethodTypeEnum.Service)]
	public void DragBeastSkill(bool retValue)
	{
		// Reply to command 136 from CloseAnimalPanel. On true, the current Skills order is joined
		// with commas into role data, e.g. ["5","2"] becomes "5,2", and the panel hides. On false,
		// role data is unchanged and the panel stays open.
		if(retValue)
		{
			string temString=string.Empty;
			for(int i=0;i<Skills.Count;i++)
			{
				temString+=Skills[i]+",";
			}
			// Substring drops the trailing comma left by the loop.
			GameRoleData.RoleData.roleBeast.beast_skill=temString.Substring(0,temString.Length-1);
			gameObject.SetActive(false);
		}
	}
	//暴击倍数效果
	private IEnumerator Bao(int retValue)
	{
		// Restarts the Bao1 animation and waits half a second. It then sets Bao2 to the sprite
		// named × plus the multiplier, fills it in 0.05 steps per frame (about 20 frames), holds
		// for a second and hides both.
		Culture.Find("Middle/Bao1").gameObject.SetActive(true);
		Culture.Find("Middle/Bao1").GetComponent<UISpriteAnimation>().Reset();
		yield return new WaitForSeconds(0.5f);
		Culture.Find("Middle/Bao2").GetComponent<UISprite>().spriteName="×"+retValue;
		float temAmount=0;
		while(temAmount<1)
		{
			temAmount+=0.05f;
			Culture.Find("Middle/Bao2").GetComponent<UISprite>().fillAmount=temAmount;
			yield return new WaitForEndOfFrame();
		}
		yield return new WaitForSeconds(1f);
		Culture.Find("Middle/Bao1").gameObject.SetActive(false);
		Culture.Find("Middle/Bao2").GetComponent<UISprite>().fillAmount=0f;
	}
	//火花效果
	private void Spark(string str)
	{
		// Loads the named prefab from Resources/Animal and places it under Culture/Middle at a
		// fixed local position and scale; this method does not destroy it.
		GameObject TheSpark= UnityEngine.Object.Instantiate(Resources.Load("Animal/"+str,typeof(GameObject))as GameObject)as GameObject;
		TheSpark.transform.parent=Culture.Find("Middle");
		TheSpark.transform.localPosition=new Vector3(70,-83,-100);
		TheSpark.transform.localScale=new Vector3(100f,100,1);
	}
	//查看属性
	private void OnClickLook()
	{
		// The B rows get the current beast's stats and the green A rows get the next beast's
		// stats, in the same stat order as BeastUP.
		Attribute.gameObject.SetActive(true);
		Attribute.Find("LevelName1").GetComponent<UILabel>().text=GetLevel(baseBeast.beast_level)+"  "+baseBeast.beast_name;
		Attribute.Find("LevelName2").GetComponent<UILabel>().text=GetLevel(baseBeastNext.beast_level)+"  "+baseBeast.beast_name;
		Attribute.Find("Attributes/AttributeB0/Attribute1").GetComponent<UILabel>().text="攻击   +"+baseBeast.beast_ATC;
		Attribute.Find("Attributes/AttributeB1/Attribute1").GetComponent<UILabel>().text="防御   +"+baseBeast.beast_DEF;
		Attribute.Find("Attributes/AttributeB2/Attribute1").GetComponent<UILabel>().text="生命   +"+baseBeast.beast_HP;
		Attribute.Find("Attributes/AttributeB3/Attribute1").GetComponent<UILabel>().text="速度   +"+baseBeast.beast_SPD;
		Attribute.Find("Attributes/AttributeB4/Attribute1").GetComponent<UILabel>().text="暴击   +"+baseBeast.beast_CRI;
		Attribute.Find("Attributes/AttributeB5/Attribute1").GetComponent<UILabel>().text="闪避   +"+baseBeast.beast_AGL;
		Attribute.Find("Attributes/AttributeB6/Attribute1").GetComponent<UILabel>().text="韧性   +"+baseBeast.beast_TGN;
		Attribute.Find("Attributes/AttributeB7/Attribute1").GetComponent<UILabel>().text="命中   +"+baseBeast.beast_HIT;
		Attribute.Find("Attributes/AttributeA0/Attribute1").GetComponent<UILabel>().text="攻击   [5edf6f]+"+baseBeastNext.beast_ATC;
		Attribute.Find("Attributes/AttributeA1/Attribute1").GetComponent<UILabel>().text="防御   [5edf6f]+"+baseBeastNext.beast_DEF;
		Attribute.Find("Attributes/AttributeA2/Attribute1").GetComponent<UILabel>().text="生命   [5edf6f]+"+baseBeastNext.beast_HP;
		Attribute.Find("Attributes/AttributeA3/Attribute1").GetComponent<UILabel>().text="速度   [5edf6f]+"+baseBeastNext.beast_SPD;
		Attribute.Find("Attributes/AttributeA4/Attribute1").GetComponent<UILabel>().text="暴击   [5edf6f]+"+baseBeastNext.beast_CRI;
		Attribute.Find("Attributes/AttributeA5/Attribute1").GetComponent<UILabel>().text="闪避   [5edf6f]+"+baseBeastNext.beast_AGL;
		Attribute.Find("Attributes/AttributeA6/Attribute1").GetComponent<UILabel>().text="韧性   [5edf6f]+"+baseBeastNext.beast_TGN;
		Attribute.Find("Attributes/AttributeA7/Attribute1").GetComponent<UILabel>().text="命中   [5edf6f]+"+baseBeastNext.beast_HIT;
	}
	//关闭属性面板
	private void CloseAttributePanel()
	{
		Attribute.gameObject.SetActive(false);
	}
	//关闭技能排序面板
	private void CloseAnimalPanel()
	{
		// Skill ids are parsed to ints and sent as command 136; the panel closes only when
		// DragBeastSkill receives true.
		int[] temIntSkills=new int[Skills.Count];
		for(int i=0;i<temIntSkills.Length;i++)
		{
			temIntSkills[i]=int.Parse(Skills[i]);
		}
		Env.TheU3DClient.BeginInvokeServiceService(136,temIntSkills);
	}
	#region 按钮事件
	//金币培育
	private void GoldCulture()
	{
		// Blocks only when the remaining gold count is exactly 0; it is the same expression shown
		// in Culture/Left/Label.
		if(GameFileData.BaseData.baseVipExtraReward.FirstOrDefault(c=>c.vip_level==GameRoleData.RoleData.roleInfo.role_vip&&c.base_type==29018).total_count-GameRoleData.RoleData.roleInfoOther.role_beat_money_count==0)
		{
			SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("今日次数不足！");
			return ;
		}
		// Service 135 is sent with 1 only when doYouHaveMoney returns an empty string for the gold
		// price; any other return stops here.
		string notice=GeneralFunction.doYouHaveMoney(14001, baseBeast.beast_train_money);
		if( notice == string.Empty)
		{
			Env.TheU3DClient.BeginInvokeServiceService(135,1);
		}
	}
	//元宝培育
	private void IngotCulture()
	{
		if(GameFileData.BaseData.baseVipExtraReward.FirstOrDefault(c=>c.vip_level==GameRoleData.RoleData.roleInfo.role_vip&&c.base_type==29019).total_count-GameRoleData.RoleData.roleInfoOther.role_beat_goldingot_count == 0)
		{
			SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("今日次数不足！");
			return ;
		}
		// Same gate as GoldCulture but with the ingot price, and it sends 2 to service 135.
		string notice=GeneralFunction.doYouHaveMoney(14002, baseBeast.beast_train_ingot);
		if(notice == string.Empty)
		{
			Env.TheU3DClient.BeginInvokeServiceService(135,2);
		}
	}
	//帮助
	private void OnClickAsk()
	{
		transform.Find("Answer").gameObject.SetActive(true);
		// The help text is base_remarks of the base data row with id 40100.
		transform.Find("Answer/Answer").GetComponent<UILabel>().text=GameFileData.BaseData.baseDatas.FirstOrDefault(c=>c.base_id==40100).base_remarks;
	}
	//关闭帮助
	private void CloseAnswerPanel()
	{
		transform.Find("Answer").gameObject.SetActive(false);
	}
	#endregion
}
