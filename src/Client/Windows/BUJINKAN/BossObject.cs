/*
 * Shows one boss entry and decides whether it can be fought. Setting BossData runs UpdateInfo,
 * which fills the name, icon and introduction from the base tables and then picks a State. It
 * picks killed or normal when the role has a matching progress record, and otherwise normal or
 * disable by checking the copy's access condition. The State setter recolours the entry, and
 * OnClick reads State, plus the warning text built for disabled entries, to choose which popup to
 * open.
 */
using UnityEngine;
using GameServer.Model;
using System.Linq;
using Client;

public class BossObject : MonoBehaviour
{
    Base_Copy_Sort bossData;

    public Transform Info;

    public UISprite BossIcon;
    public UILabel BossName;
    public UILabel BossIntroduce;
    public GameObject IsKilled;

    /// <summary>
    /// Holds the unlock requirement text built in UpdateInfo; OnClick shows it only when State is
    /// disable.
    /// </summary>
    string warning;

    public Base_Copy_Sort BossData
    {
        get
        {
            return bossData;
        }
        set
        {
            bossData = value;
            UpdateInfo();
        }
    }

    BossState state;
    public BossState State
    {
        get
        {
            return state;
        }
        set
        {
            state = value;
            // Every UISprite under Info is tinted: white for normal and killed, black for disable.
            // IsKilled is shown only for killed.
            switch (state)
            {
                case BossState.normal:
                    foreach (var sprites in Info.GetComponentsInChildren<UISprite>())
                        sprites.color = Color.white;
                    IsKilled.SetActive(false);
                    break;
                case BossState.disable:
                    foreach (var sprites in Info.GetComponentsInChildren<UISprite>())
                        sprites.color = Color.black;
                    IsKilled.SetActive(false);
                    break;
                case BossState.killed:
                    foreach (var sprites in Info.GetComponentsInChildren<UISprite>())
                        sprites.color = Color.white;
                    IsKilled.SetActive(true);
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// A null BossData hides the entry. A matching roleBujinkan record (same group, copy and sort)
    /// means the boss is open: isFight 1 gives killed, any other value gives normal.
    /// </summary>
    void UpdateInfo()
    {
        if (BossData == null)
        {
            gameObject.SetActive(false);
            return;
        }
        var bossM = GameFileData.BaseData.baseMonsters.Where(c => c.monster_id == (int)BossData.sort_value).FirstOrDefault();
        var copyInfo = GameFileData.BaseData.baseCopys.Where(c => c.group_id == (int)BossData.group_id && c.copy_id == (int)BossData.copy_id).FirstOrDefault();

        if (bossM != null)
        {
            BossName.text = bossM.monster_name;
            BossIcon.atlas = Resources.Load("Common/Atlases/" + bossM.monster_atlas, typeof(UIAtlas)) as UIAtlas;
            BossIntroduce.text = copyInfo.introduction;
            if (BossIcon.atlas != null)
            {
                BossIcon.spriteName = bossM.monster_sprite;
            }
            BossIcon.MakePixelPerfect();
        }
        var bossIsUnlocked = GameRoleData.RoleData.roleBujinkan.Where(c => c.group_id == BossData.group_id &&
            c.copy_id == BossData.copy_id && c.sort_id == BossData.sort_id).FirstOrDefault();

        // With no record, access is decided by the copy's copy_condition instead.
        if (bossIsUnlocked != null)
        {
            if (bossIsUnlocked.isFight == 1)
            {
                warning = "";
                State = BossState.killed;
            }
            else
            {
                warning = "";
                State = BossState.normal;
            }
        }
        else
        {
            var nextCopyInfo = GameFileData.BaseData.baseCopys.Where(c => c.group_id == (int)BossData.group_id &&
                c.copy_id == (int)BossData.copy_id).FirstOrDefault();
            // Without a matching copy row the method returns here, so State and the active flag
            // keep their earlier values.
            if(nextCopyInfo==null)
            {
                return;
            }
            // The condition is split on both ';' and ',', so "10;2,3" becomes ["10","2","3"]: a
            // level threshold, then a group id and copy id that must already appear in
            // roleCopyLogs.
            string[] condition = nextCopyInfo.copy_condition.Split(new char[] { ';' , ','},
                               System.StringSplitOptions.RemoveEmptyEntries);
            bool canAccessP = false;
            bool canAccessC = false;
            // A negative threshold waives the level check. For "10;2,3" a level 9 role fails it
            // and a level 10 role passes.
            if (int.Parse(condition[0]) < 0 ||
                GameRoleData.RoleData.roleInfo.role_level >= int.Parse(condition[0]))
            {
                canAccessP = true;
            }
            // A negative group or copy id waives the clear check; otherwise any roleCopyLogs entry
            // for that group and copy satisfies it.
            if (int.Parse(condition[1]) < 0 ||
                int.Parse(condition[2]) < 0 ||
                GameRoleData.RoleData.roleCopyLogs.Where(c => c.group_id == int.Parse(condition[1]) &&
                    c.copy_id == int.Parse(condition[2])).FirstOrDefault() != null)
            {
                canAccessC = true;
            }
            if (canAccessP && canAccessC)
            {
                warning = "";
                State = BossState.normal;
            }
            else
            {
                // The message names whichever requirements failed. A failed clear check looks up
                // the group name and the boss of that group and copy, and the failed level check
                // uses the threshold number.
                if (!canAccessP && !canAccessC)
                {
                    var pGroupInfo = GameFileData.BaseData.baseCopyGroup.Where(c => c.base_group_id == int.Parse(condition[1])).FirstOrDefault();
                    var cSort = GameFileData.BaseData.baseCopySorts.Where(c => c.group_id == int.Parse(condition[1]) && c.copy_id == int.Parse(condition[2])).FirstOrDefault();
                    var pBoss = GameFileData.BaseData.baseMonsters.Where(c => c.monster_id == cSort.sort_value).FirstOrDefault();
                    warning = "等级达到" + int.Parse(condition[0]) + "并通关" + pGroupInfo.group_name + "的" + pBoss.monster_name + "副本后开启";
                }
                else if (!canAccessP)
                {
                    warning = "等级达到" + int.Parse(condition[0]) + "后开启";
                }
                else if (!canAccessC)
                {
                    var pGroupInfo = GameFileData.BaseData.baseCopyGroup.Where(c => c.base_group_id == int.Parse(condition[1])).FirstOrDefault();
                    var cSort = GameFileData.BaseData.baseCopySorts.Where(c => c.group_id == int.Parse(condition[1]) && c.copy_id == int.Parse(condition[2])).FirstOrDefault();
                    var pBoss = GameFileData.BaseData.baseMonsters.Where(c => c.monster_id == cSort.sort_value).FirstOrDefault();
                    warning = "通关" + pGroupInfo.group_name + "的" + pBoss.monster_name + "副本后开启";
                }
                State = BossState.disable;
            }
        }
        // Only paths that reach this line make the entry visible.
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Normal opens a confirmation quoting WuDojoController.Force, whose confirm calls Fight.
    /// Disable shows the stored warning, and killed shows a fixed message.
    /// </summary>
    void OnClick()
    {
        if (BossData == null)
            return;
        if (State == BossState.normal)
        {
            SceneControl.PopUpPanel.GetComponent<PopUpController>().Open("挑战该Boss需要"+WuDojoController.Force+"点体力,是否确定?", Fight,true);
        }
        else if (State == BossState.disable)
        {
            SceneControl.PopUpPanel.GetComponent<PopUpController>().Open(warning,true);
        }
        else
        {
            SceneControl.PopUpPanel.GetComponent<PopUpController>().Open("已经战胜该Boss,若想重新挑战请刷新.",true);
        }
    }
    /// <summary>
    /// Sends service request 104 carrying the group, copy and sort ids of this boss.
    /// </summary>
    public void Fight()
    {
        Env.TheU3DClient.BeginInvokeServiceService(104,
                new object[] { BossData.group_id, BossData.copy_id, BossData.sort_id});
    }
}
