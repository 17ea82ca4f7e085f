/*
 * Shows a skill's icon, name, level and introduction in this panel and activates it. The
 * Base_Skill row is chosen by the skill id together with the level of the role's current beast, so
 * the text follows that beast's level.
 */
using UnityEngine;
using GameLib.Log;
using System.Linq;
using Client;
//技能介绍面板
public class SkillIntroduction : MonoBehaviour {
	
	void Start () {
	
	}
	
	public void  SetSkillIntroduction(int skillID){
		CommonMethod.SetSprite(GameDataType.Skill, skillID, transform.Find("Item/Icon").GetComponent<UISprite>());
		//技能名称 介绍
		GameServer.Model.Base_Beast baseBeast=GameFileData.BaseData.baseBeasts.FirstOrDefault(c=>c.beast_id== GameRoleData.RoleData.roleBeast.beast_id);
		GameServer.Model.Base_Skill baseSkill=GameFileData.BaseData.baseSkills.FirstOrDefault(c=>c.skill_id==skillID&&c.skill_level==baseBeast.beast_level);
		transform.Find("Item/Labe_Name").GetComponent<UILabel>().text=baseSkill.skill_name;
		transform.Find("Text/Panel/Label").GetComponent<UILabel>().text="[f9e492]等级：[-]"+baseSkill.skill_level+"\n[f9e492]介绍：[-]"+baseSkill.introduction;
		gameObject.SetActive(true);
	}
	private void Close(){
		gameObject.SetActive(false);
	}
}
