/*
 * Drives the union skill panel. On enable it prints the union level and wealth, then fills the
 * fixed skillItems slots from the Base_Union_Skill table, enabling only rows whose required union
 * level has been reached. The server reply to a study request updates the stored wealth and the
 * role's skill list, then reruns OnEnable to redraw every slot. GetBpInfo must be called before
 * ClickClose, which refreshes that MyBpInfo.
 */
using UnityEngine;
using Client;
using GameLib;
using GameLib.GameService;
using GameServer.Model;

public class BpSkillScript : MonoBehaviour {

    public UILabel[] labels;
    public BpSkillItemScript[] skillItems;

    int unionLevel;
    int myWeath;
    MyBpInfo bpInfo;
    void Start()
    {
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "StudyUnionSkill", new System.Type[] { typeof(int), typeof(Role_Union_Skill) });
    }

    void OnEnable()
    {
        unionLevel = MyBpInfo.roleUnion.union_level_id;
        myWeath = MyBpInfo.unionMembers[0].role_union_member.union_member_weath;

        labels[0].text = "帮派等级：" + unionLevel;
        labels[1].text = "我的帮贡：" + myWeath;

        Base_Union_Skill[] baseUnionSkills = GameFileData.BaseData.baseUnionSkills;

        for (int i = 0, imax = skillItems.Length; i < imax; i++)
        {
            // Slot i pairs with table row i, and slots past the table length are hidden. A slot is
            // also hidden if its row needs a higher union level: at union level 2, a row with
            // union_level_id 3 is hidden.
            if (i < baseUnionSkills.Length && baseUnionSkills[i].union_level_id <= unionLevel)
            {
                skillItems[i].gameObject.SetActive(true);
                skillItems[i].RefreshInfo(baseUnionSkills[i]);
            }
            else
            {
                skillItems[i].gameObject.SetActive(false);
            }
        }
    }

    [CommandID(GameServerType.StudyUnionSkill)]
    [MethodType(MethodTypeEnum.Read)]
    public void StudyUnionSkill(int mWeath, Role_Union_Skill skill)
    {
        if (skill == null)
        {
            return;
        }

        MyBpInfo.unionMembers[0].role_union_member.union_member_weath = mWeath;

        bool isNew = false;

        // A matching union_skill_id has its entry replaced, and the skill is appended only when
        // none matches, so the list keeps one entry per skill id.
        for (int i = 0; i < GameRoleData.RoleData.roleUnionSkill.Count; i++)
        {
            if (GameRoleData.RoleData.roleUnionSkill[i].union_skill_id == skill.union_skill_id)
            {
                isNew = true;
                GameRoleData.RoleData.roleUnionSkill[i] = skill;
                break;
            }
        }

        if (!isNew)
        {
            GameRoleData.RoleData.roleUnionSkill.Add(skill);
        }

        OnEnable();
    }
    
    void ClickClose()
    {
        gameObject.SetActive(false);
        bpInfo.RefreshInfo(MyBpInfo.roleUnion, MyBpInfo.unionMembers, false);
    }

    public void GetBpInfo(MyBpInfo mBpInfo)
    {
        bpInfo = mBpInfo;
    }

}
