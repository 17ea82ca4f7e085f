/*
 * Shows one entry of the arena fight log, with its watch and revenge actions. ArenaController
 * fills FightInfo and calls ShowInfo. The text is phrased from the local player's side, in the
 * green colour when that player won and red when they lost. Watching replays a cached Fight_Msg if
 * one exists and otherwise asks the server for it; the cached path loads the Battle scene with
 * BackArena registered for the return.
 */
using UnityEngine;
using GameServer.Model;
using GameServer.Service;
using GameLib.BetterSerialize;
using Client;

public class FightObject : MonoBehaviour
{
    public PK_Result FightInfo;

    public UILabel FightMsg;

    public GameObject BtnRevenge;

    public void ShowInfo()
    {
        string firstCase = string.Empty, secondCase = string.Empty;
        string color = string.Empty;
        // The local player was the challenger here, so pk_is_win 1 means they won.
        if (FightInfo.login_id == GameRoleData.RoleData.roleInfo.login_id)
        {
            color = FightInfo.pk_is_win == 1 ? ArenaController.color_green : ArenaController.color_red;
            
            firstCase = "[f9e492]你挑战了[-]" + ArenaController.ColorStr(FightInfo.rob_role_name, color) + ",";
            secondCase = FightInfo.pk_is_win == 1 ? ArenaController.ColorStr("你胜利了", color) : ArenaController.ColorStr("你失败了", color);
            BtnRevenge.SetActive(false);
        }
        else
        {
            // The local player was the one challenged, so the meaning of pk_is_win flips: 0 means
            // they won.
            color = FightInfo.pk_is_win == 0 ? ArenaController.color_green : ArenaController.color_red;

            firstCase = ArenaController.ColorStr(FightInfo.role_name, color) + "[f9e492]挑战了你,[-]";
            secondCase = FightInfo.pk_is_win == 0 ? ArenaController.ColorStr("你胜利了", color) : ArenaController.ColorStr("你失败了", color);

            if (FightInfo.is_revenge == 1)
            {
                BtnRevenge.SetActive(false);
            }
            else
            {
                BtnRevenge.SetActive(FightInfo.pk_is_win == 0 ? false : true);
            }
        }

        FightMsg.text = firstCase + secondCase;

        BtnRevenge.SetActive(false);
    }

    //观看战斗
    public void OnClickWatch()
    {
        // Cached replays are kept in fightMsgs keyed by fight_id; ArenaController.GetPkData,
        // marked CommandID(34), adds entries there.
        Fight_Msg msg = GameRoleData.RoleData.fightMsgs.Find(c => c.fight_id == FightInfo.pk_id);

        if (msg == null)
        {
            Env.TheU3DClient.BeginInvokeServiceService(34, FightInfo.pk_id);
        }
        else
        {
            int index = 0;
            PkData pk = Serialization.DeserializeFrom<PkData>(msg.msg, 0, out index);
            BattleControl.backSceneName = Application.loadedLevelName;
            BattleControl.battleBonus = null;
            // isWin 0 and a null bonus mark this as a replay, unlike a live fight, which sets 1 or
            // -1.
            BattleControl.isWin = 0;
            BattleControl.ListPkData.Add(pk);
            SceneControl.WaitDataCamera.GetComponent<WaitDataControl>().LoadBegin("Battle", 1);
            SceneControl.AddStartDelegate(BackArena);
        }
    }


    //复仇
    public void OnClickRevenge()
    {
        if (FightInfo != null)
        {
            Env.TheU3DClient.BeginInvokeServiceService(39, FightInfo.pk_result_id);
        }
    }

    private void BackArena()
    {
        // Re-shows the HuoDong panel with CheckBox1 checked instead of CheckBox0, then shows the
        // arena panel.
        SceneControl.HuoDong.SetActive(true);
        SceneControl.HuoDong.transform.FindChild("Btns/CheckBox0").GetComponent<UICheckbox>().startsChecked = false;
        SceneControl.HuoDong.transform.FindChild("Btns/CheckBox1").GetComponent<UICheckbox>().isChecked = true;
        SceneControl.ArenaPanel.SetActive(true);
    }
}
