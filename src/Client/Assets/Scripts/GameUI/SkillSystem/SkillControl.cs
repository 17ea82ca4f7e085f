/*
 * Fills the skill panel's slots for the main role or a selected baby. RefreshItems deserializes
 * the shown role's skill bytes into a SkillArray of role_skill_ids for the equipped slots. It
 * fills the library slots, in child order, with that role's Role_Skill records sorted by skill_id.
 * Server notifies for slot changes and skill level-ups update GameRoleData and then call
 * RefreshItems. The static CheckId picks which role is shown and is reset to the main role
 * whenever the panel opens.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Client;
using GameLib.BetterSerialize;
using GameLib.GameService;
using GameServer.Model;
using GameServer.ShareModel;

/// <summary>
/// 技能面板：当前角色的技能槽(itemPos >= 0)与技能库(itemPos < 0)
/// </summary>
public class SkillControl : MonoBehaviour
{
    /// <summary>当前角色：-1 为主角，否则为宝宝 role_baby_id</summary>
    public static int CheckId = -1;

    void Start()
    {
        // Registers both Notify handlers with their parameter types. ServerSendChangeSkill takes a
        // role id and the raw slot bytes.
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "SkillLevelUp", new Type[] { typeof(Role_Skill) });
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "ServerSendChangeSkill", new Type[] { typeof(int), typeof(byte[]) });
    }

    void OnEnable()
    {
        // Every open starts on the main role, whatever was selected before.
        CheckId = -1;
        RefreshItems();
    }

    private void OnCheckClick(GameObject go)
    {
        int babyId;
        // The main-role button is named Character and baby buttons are named by role_baby_id. A
        // name that is neither leaves CheckId unchanged and only redraws.
        if (go.name == "Character")
        {
            CheckId = -1;
        }
        else if (int.TryParse(go.name, out babyId))
        {
            CheckId = babyId;
        }
        RefreshItems();
    }

    private void Close()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 角色的新技能槽：拖动技能后本地先记下，解锁技能槽后由服务器推送
    /// </summary>
    [CommandID((int)GameServer.IService.ClientCommand.ChangeSkill)]
    [MethodType(MethodTypeEnum.Notify)]
    public void ServerSendChangeSkill(int mBabyId, byte[] mSkillData)
    {
        // An id of -1 stores the bytes on the main role, and any other id stores them on the
        // matching baby. The bytes are kept serialized and decoded only in RefreshItems.
        if (mBabyId == -1)
        {
            GameRoleData.RoleData.roleInfoOther.role_skill = mSkillData;
        }
        else
        {
            GameRoleData.RoleData.roleBabys.FirstOrDefault(c => c.role_baby_id == mBabyId).baby_skill = mSkillData;
        }
        // Redraws even when the changed role is not the one being shown.
        RefreshItems();
    }

    private void RefreshItems()
    {
        // Starts from the main role's bytes and switches to the checked baby's bytes when CheckId
        // is not -1.
        byte[] skillData = GameRoleData.RoleData.roleInfoOther.role_skill;
        if (CheckId != -1)
        {
            skillData = GameRoleData.RoleData.roleBabys.FirstOrDefault(c => c.role_baby_id == CheckId).baby_skill;
        }
        int use;
        // use receives the number of bytes consumed and is not needed here.
        SkillArray skillArray = Serialization.DeserializeFrom<SkillArray>(skillData, 0, out use);
        // The library holds the roleSkills whose baby_id equals CheckId, so main-role skills must
        // carry baby_id -1. Sorting by skill_id keeps the library slots in a stable order.
        List<Role_Skill> library = GameRoleData.RoleData.roleSkills.Where(c => c.baby_id == CheckId).OrderBy(c => c.skill_id).ToList();

        // Library slots take entries in the order GetComponentsInChildren returns them. With 5
        // library slots and 3 skills, the first 3 get skills and the last 2 are shown empty.
        int libraryIndex = 0;
        foreach (ActiveSkillItemControl item in GetComponentsInChildren<ActiveSkillItemControl>())
        {
            Role_Skill roleSkill = null;
            if (item.itemPos >= 0)
            {
                // itemPos indexes SkillID directly, so each slot's itemPos must be below the
                // array's length.
                int roleSkillId = skillArray.SkillID[item.itemPos];
                // A negative id marks a locked slot, drawn with sprite id -1, which differs from
                // the 0 used for an empty slot.
                if (roleSkillId < 0)
                {
                    // 未解锁的技能槽
                    item.ItemData.SetItemSprite(GameDataType.Null, -1);
                    item.ItemData.ItemNum = 0;
                    continue;
                }
                // An id with no matching record leaves roleSkill null, so the slot is drawn empty.
                roleSkill = GameRoleData.RoleData.roleSkills.FirstOrDefault(c => c.role_skill_id == roleSkillId);
            }
            else if (libraryIndex < library.Count)
            {
                roleSkill = library[libraryIndex++];
            }
            if (roleSkill == null)
            {
                item.ItemData.SetItemSprite(GameDataType.Null, 0);
                item.ItemData.ItemNum = 0;
            }
            else
            {
                item.ItemData.SetItemSprite(GameDataType.Skill, roleSkill.skill_id);
                // The slot's number shows the skill's level.
                item.ItemData.ItemNum = roleSkill.skill_level;
            }
        }
    }

    /// <summary>
    /// 技能升级返回新的技能等级
    /// </summary>
    [CommandID(ServiceOperationTypes.UPDATE_SKILL)]
    [MethodType(MethodTypeEnum.Notify)]
    public void SkillLevelUp(Role_Skill mRoleSkill)
    {
        if (mRoleSkill == null)
        {
            // A null reply changes nothing and does not redraw.
            return;
        }
        // Replaces the old record by role_skill_id, keeping one entry per skill. The new record
        // goes to the end of the list, but library order comes from sorting in RefreshItems.
        GameRoleData.RoleData.roleSkills.RemoveAll(c => c.role_skill_id == mRoleSkill.role_skill_id);
        GameRoleData.RoleData.roleSkills.Add(mRoleSkill);
        RefreshItems();
        // The level-up message is shown after the slots are redrawn.
        GetComponentInChildren<SkillMessageControl>().SetMessage(mRoleSkill.skill_id, mRoleSkill.skill_level);
    }
}
