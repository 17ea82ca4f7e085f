/*
 * Shows one arena opponent as a list entry and starts a challenge against it. Assign FighterInfo
 * before calling ShowInfo. ShowInfo hides the entry when there is no opponent; otherwise it fills
 * the avatar, profession icon, rank backing and labels from that record. OnClick checks the
 * player's remaining challenge counts and ArenaController's cooling flag, then sends service
 * request 38 with the opponent's login_id.
 */
using UnityEngine;
using Client;
using GameLib.GameService;
using ArenaFighter = GameServer.ShareModel.ArenaFighter;
using static Client.GameRoleData;
using GameServer.Model;
using GameLib.Net.DataHandler;

public class FighterObject : MonoBehaviour {

    //该对手数据
    public ArenaFighter FighterInfo;

    //该对手图标
    public UISprite FighterAvatar;

    //该对手姓名
    public UILabel FighterName;

    //该对手等级
    public UILabel FighterLevel;

    //该对手排名
    public UILabel FighterRank;

    /// <summary>
    /// 显示信息
    /// </summary>
    public void ShowInfo()
    {
        if (FighterInfo == null)
        {
            // A null opponent hides the entry and skips every lookup below, since they all read
            // FighterInfo.
            gameObject.SetActive(false);
            return;
        }
        gameObject.SetActive(true);

        //显示头像
        if (FighterInfo.equip_type_id > 0)
        {
            // A positive equip_type_id is passed on to choose the avatar; zero or below is sent as
            // -1 instead.
            CommonMethod.SetSprite((GameDataType)FighterInfo.role_profession, FighterInfo.role_sex, FighterAvatar, FighterInfo.equip_type_id);
        }
        else
        {
            CommonMethod.SetSprite((GameDataType)FighterInfo.role_profession, FighterInfo.role_sex, FighterAvatar, -1);
        }
        //显示职业
        transform.FindChild("Avatar/P").GetComponent<UISprite>().spriteName =
            FighterInfo.role_profession.ToString();
        //3名内改变图标底
        if (FighterInfo.role_arena_rank <= 3)
        {
            // Ranks 1 to 3 get the arena_huang backing and every other rank gets arena_hui.
            transform.FindChild("di").GetComponent<UISprite>().spriteName = "arena_huang";
        }
        else
        {
            transform.FindChild("di").GetComponent<UISprite>().spriteName = "arena_hui";
        }
        //显示信息
        FighterName.text = FighterInfo.role_name;
        FighterLevel.text = "Lv" + FighterInfo.role_level.ToString();
        // The rank text comes from ArenaController.UnrealRank rather than the raw role_arena_rank.
        FighterRank.text = ArenaController.UnrealRank(FighterInfo.role_arena_rank).ToString();
    }

    void OnClick()
    {
        if (FighterInfo != null)
        {
            //判断挑战次数
            if (RoleData.roleInfoOther.role_arena_free_count +
                RoleData.roleInfoOther.role_arena_last_count <= 0)
            {
                // Free and remaining counts are summed, so 0 free with 2 remaining still lets the
                // challenge through.
                SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("挑战次数已用完.");
                return;
            }
            //判断是否在冷却中
            if (ArenaController.IsCooling)
            {
                SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("正在冷却时间中...");
                return;
            }
            // Nothing is sent while either check above fails; an empty entry ignores clicks.
            Env.TheU3DClient.BeginInvokeServiceService(38, new object[] { FighterInfo.login_id });
        }
    }
}
