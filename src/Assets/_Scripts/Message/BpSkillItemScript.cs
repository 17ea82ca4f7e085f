/*
 * Fills one union-skill row from a Base_Union_Skill and sends a study request when the row is
 * clicked. It finds the role's learned level for that skill, resolves the matching Base_Skill, and
 * shows its name, level, introduction and cost. RefreshInfo must run before ClickStudySkill,
 * because the click reads the Base_Skill that RefreshInfo stores.
 */
using UnityEngine;
using System.Linq;
using GameLib;
using Client;
using GameServer.Model;

public class BpSkillItemScript : MonoBehaviour {

    public UILabel[] lables;
    public UISprite[] sprites;
    Base_Union_Skill baseUnionSkill;
    Base_Skill baseSkill;

    public void RefreshInfo(Base_Union_Skill mBaseUnionSkill)
    {
        baseUnionSkill = mBaseUnionSkill;
        Role_Union_Skill roleUnionSkill = GameRoleData.RoleData.roleUnionSkill.FirstOrDefault(c => c.union_skill_id == baseUnionSkill.union_skill_id);
        // A role with no entry for this skill is treated as level 0, so the row then shows the
        // level-0 Base_Skill record.
        if (roleUnionSkill == null)
        {
            baseSkill = GameFileData.BaseData.baseSkills.FirstOrDefault(c => c.skill_id == baseUnionSkill.union_skill_id && c.skill_level == 0);
        }
        else
        {
            baseSkill = GameFileData.BaseData.baseSkills.FirstOrDefault(c => c.skill_id == baseUnionSkill.union_skill_id && c.skill_level == roleUnionSkill.union_skill_level);
        }
        lables[0].text = baseSkill.skill_name;
        lables[0].text += " LV" + baseSkill.skill_level;
        lables[1].text = baseSkill.introduction;
        lables[2].text = "帮贡：" + baseSkill.skill_level_up_cost;

        CommonMethod.SetSprite(GameDataType.Skill, baseSkill.skill_id, sprites[0], -1, null);
    }

    void ClickStudySkill()
    {
        // The cost of the shown level is checked against the wealth of the first
        // MyBpInfo.unionMembers entry, so a cost of 500 against a wealth of 400 stops here.
        if (baseSkill.skill_level_up_cost > MyBpInfo.unionMembers[0].role_union_member.union_member_weath)
        {
            //帮贡不足

            SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("帮贡不足");

            return;
        }

        Env.TheU3DClient.BeginInvokeServiceService(GameServerType.StudyUnionSkill, (int)baseSkill.skill_id);
    }
}
