/*
 * Shows the three-page boss challenge panel for copy groups 30 to 32 and starts battles from it.
 * On enable it fills each BossObject child of the draggable panel with copy entries in a fixed
 * order and restores the last viewed page. On disable it stores the page in the static currCopy. A
 * fight log notify replaces the player's matching record and redraws the bosses. A battle notify
 * fills the BattleControl statics, registers BackWuDojo with SceneControl and loads the Battle
 * scene.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Client;
using GameLib.GameService;
using GameServer.Model;
using GameServer.Service;
using GameServer.ShareModel;

/// <summary>
/// 武道场(顶尖挑战)：三页 Boss(副本组 30-32)，挑战后进入战斗
/// </summary>
public class WuDojoController : MonoBehaviour
{
    /// <summary>挑战一次消耗的体力(仅用于提示，服务器扣除)</summary>
    public static int Force = 5;
    /// <summary>当前页：0-2 对应副本组 30-32</summary>
    public static int currCopy = 0;

    /// <summary>
    /// Pager whose Target children hold the BossObject slots.
    /// </summary>
    public DraggablePanel draggablePanel;

    void Start()
    {
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "BujinkanFight", new Type[] { typeof(Role_Bujinkan_Log) });
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "ReceivePkDataWuDojo", new Type[] { typeof(PkData), typeof(List<ItemValue>) });
    }

    void OnEnable()
    {
        RefreshBoss();
        // maxPage 2 gives pages 0, 1 and 2, one for each of groups 30 to 32.
        draggablePanel.maxPage = 2;
        draggablePanel.UpdatePos(currCopy);
        draggablePanel.UpdateButton();
    }

    void OnDisable()
    {
        currCopy = draggablePanel.nPage;
    }

    private void RefreshBoss()
    {
        // Sorting by group, copy and sort id fixes which entry goes into which slot.
        List<Base_Copy_Sort> bosses = GameFileData.BaseData.baseCopySorts.Where(c => c.group_id >= 30 && c.group_id <= 32)
            .OrderBy(c => c.group_id).ThenBy(c => c.copy_id).ThenBy(c => c.sort_id).ToList();
        int i = 0;
        foreach (Transform child in draggablePanel.Target)
        {
            BossObject boss = child.GetComponent<BossObject>();
            if (boss != null)
            {
                // Slots beyond the number of entries get null.
                boss.BossData = i < bosses.Count ? bosses[i] : null;
                i++;
            }
        }
    }

    private void Close()
    {
        gameObject.SetActive(false);
    }

    [CommandID(104)]
    [MethodType(MethodTypeEnum.Notify)]
    public void BujinkanFight(Role_Bujinkan_Log mLog)
    {
        if (mLog == null)
        {
            return;
        }
        // Removes any log with the same group, copy and sort id before adding, so each boss keeps
        // a single record.
        GameRoleData.RoleData.roleBujinkan.RemoveAll(c => c.group_id == mLog.group_id && c.copy_id == mLog.copy_id && c.sort_id == mLog.sort_id);
        GameRoleData.RoleData.roleBujinkan.Add(mLog);
        RefreshBoss();
    }

    [CommandID((int)GameServer.IService.ClientCommand.ReceivePkDataWuDojo)]
    [MethodType(MethodTypeEnum.Notify)]
    public void ReceivePkDataWuDojo(PkData mPkData, List<ItemValue> battleBonus)
    {
        if (mPkData == null)
        {
            return;
        }
        BattleControl.backSceneName = Application.loadedLevelName;
        BattleControl.battleBonus = battleBonus;
        if (GameRoleData.RoleData.roleInfo.login_id == mPkData.nWinID)
            BattleControl.isWin = 1;
        else
            BattleControl.isWin = -1;
        BattleControl.ListPkData.Add(mPkData);
        SceneControl.AddStartDelegate(BackWuDojo);
        SceneControl.WaitDataCamera.GetComponent<WaitDataControl>().LoadBegin("Battle", 1);
    }

    private static void BackWuDojo()
    {
        SceneControl.WuDojo.SetActive(true);
    }
}
