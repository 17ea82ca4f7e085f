/*
 * Fills a skill detail panel from the static skill table and sends the upgrade request when its
 * button is clicked. SetMessage finds the rows for the shown level and the next level of one
 * skill, writes the labels, and enables the upgrade button only if the next row exists, its learn
 * level is within a cap, and the checked character's level is high enough. The fields nextSkill
 * and skillItem carry state from SetMessage to OnUpgradeBtnClick, so SetMessage must run first.
 * CleanMessage blanks the same labels and disables the button.
 */
using UnityEngine;
using System.Linq;
using GameServer.Model;
using Client;
//技能说明 升级控件
public class SkillMessageControl : MonoBehaviour 
{

    //下一招式
    Base_Skill nextSkill = null;
    /// <summary>
    /// Parent for the upgrade particle effect; it is kept between calls when SetMessage is given no
    /// item.
    /// </summary>
    Transform skillItem = null;

    public void SetMessage(int mBaseSkillId, int mSkillLevel,Transform mSkillItem = null)
    {

        transform.FindChild("Btn_UP").GetComponent<UIImageButton>().releCol = false;
        // Passing null keeps the item from the previous call, so a refresh after an upgrade still
        // anchors the effect.
        skillItem = mSkillItem == null ? this.skillItem : mSkillItem;
        Base_Skill nowSkill = null;
        // Cleared on every call so a row from an earlier skill can never be upgraded by a later
        // click.
        nextSkill = null;
        foreach (Base_Skill item in GameFileData.BaseData.baseSkills)
        {
           
            if (item.skill_id == mBaseSkillId && item.skill_level == mSkillLevel)
            {
                nowSkill = item;
            }
            else if (item.skill_id == mBaseSkillId && item.skill_level == mSkillLevel + 1)
            {
                 nextSkill = item;
            }
            
            // The scan stops early only once both rows are found; otherwise it walks the whole
            // table.
            if (nowSkill != null && nextSkill != null)
            {
                break;
            }
        }

        // Neither row exists: the panel is blanked, and nextSkill stays null, so clicks do
        // nothing.
        if (nowSkill == null && nextSkill == null)
        {
            CleanMessage();
            return;
        }

        UILabel mName = transform.FindChild("Name").GetComponent<UILabel>();
        UILabel mNowLevel = transform.FindChild("Effect1/LevelValue").GetComponent<UILabel>();
        UILabel mCurEffect = transform.FindChild("Effect1/EffectValue").GetComponent<UILabel>();

        mNowLevel.text = "当前等级：" + mSkillLevel + "级";

        if (nowSkill != null)
        {
            mCurEffect.text = "技能效果：" + nowSkill.introduction;
            mName.text = nowSkill.skill_name;
        }
        else
        {
            // Without a row for the current level, the name comes from the next-level row instead.
            mCurEffect.text = "技能效果：无";
            mName.text = nextSkill.skill_name;
        }

        UILabel nextLevel = transform.FindChild("Effect2/LevelValue").GetComponent<UILabel>();
        UILabel nextEffect = transform.FindChild("Effect2/EffectValue").GetComponent<UILabel>();
        UILabel reqLevel = transform.FindChild("Condition/LevelValue").GetComponent<UILabel>();
        UILabel reqPrice = transform.FindChild("Condition/PriceValue").GetComponent<UILabel>();
        UISprite priceIcon = transform.FindChild("Condition/PriceType").GetComponent<UISprite>();


        //等级满了之后
        if (nextSkill == null || nextSkill.skill_learn_level > int.Parse(Client.GameFileData.BaseData.baseDatas.FirstOrDefault(c => c.base_id == 1001).base_value))
        {
            // Reached when there is no next row or its learn level exceeds the cap parsed from
            // baseDatas entry 1001. For example, cap 60 and next learn level 65 gives "(Max)". The
            // button is disabled, so the click handler returns early.
            mNowLevel.text += " (Max)"; 
            nextLevel.text = "下一等级：无";
            nextEffect.text = "技能效果：";
            reqLevel.text = string.Empty; 
            reqPrice.text = string.Empty ;
            transform.FindChild("Btn_UP").GetComponent<UIImageButton>().isEnabled = false;

            return;
        }
        

        nextLevel.text = "下一等级：" + nextSkill.skill_level + "级";
        nextEffect.text = "技能效果：" + nextSkill.introduction;
        reqLevel.text = nextSkill.skill_learn_level + "级";
        // The button is enabled and outlined first; the level check below may undo both.
        transform.FindChild("Btn_UP").GetComponent<UIImageButton>().isEnabled = true;
        transform.FindChild("Btn_UP/Label").GetComponent<UILabel>().effectStyle = UILabel.Effect.Outline;


        // Defaults to the player's own level. A positive SkillControl.CheckId switches to that
        // entry's baby_level, and the same id goes into the upgrade request.
        int checkLevel = Client.GameRoleData.RoleData.roleInfo.role_level;

        if (SkillControl.CheckId > 0)
        {
             checkLevel = Client.GameRoleData.RoleData.roleBabys.FirstOrDefault(c => c.role_baby_id == SkillControl.CheckId).baby_level;
        }

        //当角色等级不足时
        if (nextSkill.skill_learn_level > checkLevel)
        {
            // For example, learn level 30 against check level 25 gives a red requirement and a
            // disabled button.
            reqLevel.color = Color.red;

            transform.FindChild("Btn_UP").GetComponent<UIImageButton>().isEnabled = false;
            transform.FindChild("Btn_UP/Label").GetComponent<UILabel>().effectStyle = UILabel.Effect.None;
        }
        else
        {
            reqLevel.color = new Color(0.773f, 0.396f, 0.098f);
        }

        reqPrice.text = nextSkill.skill_level_up_cost.ToString();

        // Cost type 14001 picks one icon, and any other type picks the other.
        if (nextSkill.skill_level_up_cost_type == 14001)
        {
            priceIcon.spriteName = "_0052_jinbi";
        }
        else
        {
            priceIcon.spriteName = "_0018_yuanbao";
        }
      
    }

    //清空
    public void CleanMessage()
    {

        UILabel mName = transform.FindChild("Name").GetComponent<UILabel>();
        UILabel mNowLevel = transform.FindChild("Effect1/LevelValue").GetComponent<UILabel>();
        UILabel mCurEffect = transform.FindChild("Effect1/EffectValue").GetComponent<UILabel>();

        mName.text = string.Empty;
        mNowLevel.text = "当前等级：";
        mCurEffect.text = "技能效果：";


        UILabel nextLevel = transform.FindChild("Effect2/LevelValue").GetComponent<UILabel>();
        UILabel nextEffect = transform.FindChild("Effect2/EffectValue").GetComponent<UILabel>();
        UILabel reqLevel = transform.FindChild("Condition/LevelValue").GetComponent<UILabel>();
        UILabel reqPrice = transform.FindChild("Condition/PriceValue").GetComponent<UILabel>();

        nextLevel.text = "下一等级：";
        nextEffect.text = "技能效果：";
        reqLevel.text = string.Empty; 
        reqPrice.text = string.Empty;

        transform.FindChild("Btn_UP").GetComponent<UIImageButton>().releCol = false;
        // Disabling here also blocks OnUpgradeBtnClick, which checks isEnabled.
        transform.FindChild("Btn_UP").GetComponent<UIImageButton>().isEnabled = false;
       
    }

    //升级点击回调
    void OnUpgradeBtnClick(GameObject go)
    {
        if (nextSkill != null)
        {
            if (!go.GetComponent<UIImageButton>().isEnabled)
            {
                return;
            }

            // A non-empty string from the money check aborts the request.
            if (GeneralFunction.doYouHaveMoney(nextSkill.skill_level_up_cost_type, nextSkill.skill_level_up_cost) != string.Empty)
            {
                return;
            }

            // Only CheckId and the skill id are sent, not the target level.
            Env.TheU3DClient.BeginInvokeServiceService(ServiceOperationTypes.UPDATE_SKILL, new object[] { SkillControl.CheckId, nextSkill.skill_id});
            if (skillItem != null)
            {
                // The effect is parented to the remembered item, placed in front of it, and
                // destroyed after 2 seconds.
                GameObject GE = Instantiate(Resources.Load("Common/Particles/ring 15")) as GameObject;
                GE.transform.parent = skillItem;
                GE.transform.localPosition = new Vector3(0, 0, -10);
                GE.transform.localScale = new Vector3(20, 20, 20);
                Destroy(GE, 2.0f);
            }
                
        }

    }
}
