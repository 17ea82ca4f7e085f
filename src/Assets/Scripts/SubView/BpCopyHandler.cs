/*
 * Drives the union boss panel. Start registers handlers for the server replies. Each time the
 * panel is enabled it asks for the boss scene data with command 198, and the reply either fills
 * the boss name, HP and inspire count or closes the panel. Inspire and fight send commands 200 and
 * 201. The battle itself arrives as a separate notify, which fills the BattleControl statics,
 * registers BackUnion with SceneControl and loads the Battle scene. Closing sends command 199 and
 * hides the panel.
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
/// 帮派副本：挑战帮派 Boss
/// </summary>
public class BpCopyHandler : MonoBehaviour
{
    public UILabel[] labels;//0 Boss 名, 1 Boss 血量, 2 鼓舞次数

    void Start()
    {
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "EnterUnionBossScene", typeof(BossSceneData), typeof(bool));
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "UnionBossInspire", typeof(int));
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "UnionBossFight", typeof(bool));
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "UpdateUnionBossHP", typeof(UnionBossData));
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "ReceivePkDataInUnionCopy", typeof(PkData), typeof(List<ItemValue>), typeof(UnionBossAccount));
    }

    void OnEnable()
    {
        Env.TheU3DClient.BeginInvokeServiceService(198);
    }

    [MethodType(default(MethodTypeEnum)), CommandID(198)]
    public void EnterUnionBossScene(BossSceneData mBossSceneData, bool retValue)
    {
        // A failed reply or missing data means the union copy is not open, so the panel closes.
        if (!retValue || mBossSceneData == null)
        {
            SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("帮派副本未开启");
            gameObject.SetActive(false);
            return;
        }
        UpdateUnionBossHP(mBossSceneData.unionBossData);
        // With no role boss record the inspire count shows 0.
        labels[2].text = "鼓舞：" + (mBossSceneData.role_union_boss == null ? 0 : mBossSceneData.role_union_boss.inspire_count);
    }

    [CommandID((int)GameServer.IService.ClientCommand.UpdateUnionBossHP)]
    [MethodType(MethodTypeEnum.Notify)]
    public void UpdateUnionBossHP(UnionBossData mUnionBossData)
    {
        Base_Monster monster = GameFileData.BaseData.baseMonsters.FirstOrDefault(c => c.monster_id == mUnionBossData.monster_id);
        labels[0].text = monster.monster_name;
        // Shown as current/max, for example "1200/5000".
        labels[1].text = mUnionBossData.hp + "/" + monster.monster_HP;
    }

    void ClickInspire()
    {
        Env.TheU3DClient.BeginInvokeServiceService(200);
    }

    [MethodType(default(MethodTypeEnum)), CommandID(200)]
    public void UnionBossInspire(int inspireCount)
    {
        // A negative count marks failure.
        if (inspireCount < 0)
        {
            SceneControl.ShowMessage.GetComponent<ShowMessage>().Show(ChineseScript.DoFailed);
            return;
        }
        labels[2].text = "鼓舞：" + inspireCount;
    }

    void ClickFight()
    {
        Env.TheU3DClient.BeginInvokeServiceService(201);
    }

    [MethodType(default(MethodTypeEnum)), CommandID(201)]
    public void UnionBossFight(bool retValue)
    {
        // On success nothing changes here. The battle comes later through
        // ReceivePkDataInUnionCopy.
        if (!retValue)
        {
            SceneControl.ShowMessage.GetComponent<ShowMessage>().Show(ChineseScript.DoFailed);
        }
    }

    [CommandID((int)GameServer.IService.ClientCommand.ReceivePkDataInUnionCopy)]
    [MethodType(MethodTypeEnum.Notify)]
    public void ReceivePkDataInUnionCopy(PkData mPkData, List<ItemValue> battleBonus, UnionBossAccount mUnionBossAccount)
    {
        if (mPkData == null)
        {
            return;
        }
        // Registers BackUnion with SceneControl, so the union panel can be reopened with backState
        // 2.
        SceneControl.AddStartDelegate(BackUnion);
        BattleControl.backSceneName = Application.loadedLevelName;
        BattleControl.battleBonus = battleBonus;
        // isWin is 1 when the local player's login id matches the winner's id, and -1 otherwise.
        if (GameRoleData.RoleData.roleInfo.login_id == mPkData.nWinID)
            BattleControl.isWin = 1;
        else
            BattleControl.isWin = -1;
        BattleControl.ListPkData.Add(mPkData);
        // Shows the progress bar and starts loading the Battle scene after one second.
        SceneControl.WaitDataCamera.GetComponent<WaitDataControl>().LoadBegin("Battle", 1);
    }

    private static void BackUnion()
    {
        MyBpInfo.backState = 2;
        SceneControl.BangPai.SetActive(true);
    }

    void ClickClose()
    {
        Env.TheU3DClient.BeginInvokeServiceService(199);
        gameObject.SetActive(false);
    }
}
