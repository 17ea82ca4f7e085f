/*
 * Runs as a coroutine that shows a unit's hit feedback: first one label for a miss, block or crit
 * (a crit also calls SetCrit), then one label per triggered skill with its name, then one per
 * health value in mBlood. Each label is the Transform that the other SetTrigger overload returns
 * for a child of Trigger, and it is destroyed after one second; skill and health labels appear 0.2
 * seconds apart.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Client;
using GameServer.Model;
using GameServer.Service;

public partial class BattleItemControl
{
    /// <summary>
    /// 受击飘字：闪避、格挡、暴击，触发的技能名和每段血量变化
    /// </summary>
    private IEnumerator SetTrigger(List<int> mTriggerSkills, AttackReaction mReaction, List<int> mBlood)
    {
        Transform trigger = transform.FindChild("Trigger");
        int lastHp = ItemHp;
        if (mReaction == AttackReaction.miss)
        {
            Destroy(SetTrigger(trigger.FindChild("Miss")).gameObject, 1f);
        }
        else if (mReaction == AttackReaction.block)
        {
            Destroy(SetTrigger(trigger.FindChild("Block")).gameObject, 1f);
        }
        else if (mReaction == AttackReaction.crit)
        {
            Destroy(SetTrigger(trigger.FindChild("Crit")).gameObject, 1f);
            SetCrit();
        }
        foreach (int skillId in mTriggerSkills)
        {
            Base_Skill baseSkill = GameFileData.BaseData.baseSkills.FirstOrDefault(c => c.skill_id == skillId);
            Transform mAct = SetTrigger(trigger.FindChild("Skill"));
            mAct.GetComponent<UILabel>().text = baseSkill.skill_name;
            Destroy(mAct.gameObject, 1f);
            yield return new WaitForSeconds(0.2f);
        }
        foreach (int hp in mBlood)
        {
            Transform mAct = SetTrigger(trigger.FindChild("Blood"));
            // Each label shows the change from the previous value, starting from ItemHp: with
            // ItemHp 100 and mBlood [80, 90, 90] the labels read -20, +10 and 0, since only a rise
            // gets a plus sign.
            mAct.GetComponent<UILabel>().text = hp > lastHp ? "+" + (hp - lastHp) : (hp - lastHp).ToString();
            Destroy(mAct.gameObject, 1f);
            lastHp = hp;
            yield return new WaitForSeconds(0.2f);
        }
    }
}
