/*
 * Drives the arena panel: it shows the local player's header, asks the server for arena data when
 * enabled, and renders what the server sends back through the handlers registered in Start. Those
 * handlers cover player rank and counters, challenger slots, the fight log, the ladder ranking and
 * battle data. Each player-info update starts the Timing coroutine, which counts the fight
 * cooldown down every frame from an absolute end time kept in roleInfoOther and toggles the
 * clear-cooldown button. Live fights and replays both fill BattleControl's static fields, load the
 * Battle scene and register BackArena. OnClickButton dispatches button clicks by the clicked
 * object's name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using GameLib;
using GameLib.GameService;
using GameServer.ShareModel;
using GameLib.BetterSerialize;
using GameServer.Service;
using GameServer.Model;
using Client;
public class ArenaController : MonoBehaviour
{


    /// <summary>
    /// Hex codes for NGUI [rrggbb] colour tags, wrapped by ColorStr; FightObject uses them to
    /// colour wins and losses.
    /// </summary>
    public static string color_red = "b64040";
    public static string color_green = "6dd172";
    /// <summary>
    /// Static so other scripts can read it; it is true from the start of Timing until its countdown
    /// reaches zero.
    /// </summary>
    public static bool IsCooling = false;       //战斗cd标记
    public GameObject Warning;                  //清除cd消耗
    public GameObject ArenaReward;              //竞技场奖励详情面板
    //UI
    public GameObject FightObject;              //挑战记录参照对象
    public GameObject FightsListPanel;          //挑战记录List

    public UILabel PlayerName;                  //挑战者名字
    public UILabel PlayerRank;                  //挑战者天梯排名
    public UILabel PlayerLevel;                 //挑战者等级
    public UILabel PlayerTitle;                 //挑战者头衔
    public UILabel RankReward;                  //天梯排名奖励
    public UISprite PlayerAvatar;               //挑战者头像
    public TimeSpan tsCDtime;                   //战斗剩余CD
    public UILabel CDTime;                      //战斗CD倒计时
    public UILabel FightCount;                  //挑战次数--->免费即可挑战次数+剩余可挑战次数数据)

    public UILabel ArenaRule;                   //竞技场规则文本
    public GameObject[] ArenaFighters;          //挑战对象
    public GameObject RankPanel;                //脸技场天梯排行榜
    public GameObject RankPlayerList;           //天梯排行榜列表
    public GameObject BtnClearCD;               //清除CD按纽


    /// <summary>
    /// RefreshArenaRank cuts guild names longer than this many characters, e.g. a six-character
    /// name shows its first four plus "...".
    /// </summary>
    private int MaxGroupLength = 4;             //竞技场中帮派intrdouece显示字符max值

    /// <summary>
    /// Read fresh from config row 26041 on every access. A missing row makes FirstOrDefault return
    /// null and the property throw, and a non-numeric base_value makes int.Parse throw.
    /// </summary>
    private int ClearCD_Money
    {
        get
        {
            string id = GameFileData.BaseData.baseDatas.Where(c => c.base_id == 26041).FirstOrDefault().base_value;
            return int.Parse(id);
        }
    }

    /// <summary>
    /// Same row as ClearCD_Money; in ClearCD and in the confirm text, the value 14001 selects gold
    /// and any other value selects gold ingots.
    /// </summary>
    private int ClearCD_Type
    {
        get
        {
            int type = GameFileData.BaseData.baseDatas.Where(c => c.base_id == 26041).FirstOrDefault().base_type;
            return type;
        }
    }

    // Use this for initialization
    void Start()
    {
        #region"注册服务器调用函数"
        // Each handler is registered by method name, with parameter types matching its signature.
        // The predicate lets a call through only while this object exists and is active in the
        // hierarchy; Unity's bool conversion of a GameObject is false once it is destroyed.
        Env.TheU3DClient.RegisterInvokeInstance(() =>
        {
            return gameObject && gameObject.activeInHierarchy;
        }, this, "UpdatePlayerInfo",
               typeof(Int32),
               typeof(Int16),
               typeof(Int16),
               typeof(Int32)
                );

        Env.TheU3DClient.RegisterInvokeInstance(null, this, "ServerSendUpdateFighterList", typeof(ArenaFighter[]));

        Env.TheU3DClient.RegisterInvokeInstance(() =>
        {
            return gameObject && gameObject.activeInHierarchy;
        }, this, "ServerSendUpdateFightList", typeof(PK_Result[]));

        Env.TheU3DClient.RegisterInvokeInstance(null, this, "RefreshArenaRank", typeof(ArenaRank[]));
        Env.TheU3DClient.RegisterInvokeInstance(null, this, "ReceivePkDataInArena",
            typeof(PkData),
            typeof(List<ItemValue>));

        Env.TheU3DClient.RegisterInvokeInstance(null, this, "GetPkData", typeof(Fight_Msg));
        #endregion
    }

    /// <summary>
    /// Runs each time the panel is shown. It refreshes the avatar, profession icon, name, level and
    /// title from the role data, sets the rule text from config row 38001, then sends request 33.
    /// </summary>
    void OnEnable()
    {
        if (GameRoleData.RoleData.roleInfo.role_equip_fashion > 0)
        {
            // Expects the fashion id to be present in roleEquipments; if Find returns null,
            // reading equip_type_id throws.
            Role_Equipment equip = GameRoleData.RoleData.roleEquipments.Find(c => c.role_equip_id == GameRoleData.RoleData.roleInfo.role_equip_fashion);
            CommonMethod.SetSprite(
                (GameDataType)GameRoleData.RoleData.roleInfo.role_profession,
                GameRoleData.RoleData.roleInfo.role_sex,
                PlayerAvatar,
                equip.equip_type_id);
        }
        else
        {
            CommonMethod.SetSprite(
                (GameDataType)GameRoleData.RoleData.roleInfo.role_profession,
                GameRoleData.RoleData.roleInfo.role_sex,
                PlayerAvatar,
                -1);
        }
        PlayerAvatar.transform.parent.FindChild("P").GetComponent<UISprite>().spriteName = GameRoleData.RoleData.roleInfo.role_profession.ToString();
        PlayerName.text = GameRoleData.RoleData.roleInfo.role_name;
        PlayerLevel.text = GameRoleData.RoleData.roleInfo.role_level.ToString();

        // A title id with no config entry leaves the title label empty.
        Base_Title tb = GameFileData.baseData.baseTitle.Where(c => c.title_id == GameRoleData.RoleData.roleInfo.role_title).FirstOrDefault();
        string title = tb == null ? string.Empty : tb.title_name;
        PlayerTitle.text = title;

        ArenaRule.text = GameFileData.BaseData.baseDatas.Where(c => c.base_id == 38001).FirstOrDefault().base_value;   //竞技场规则

        /*
         * 请求信息
         */
        Env.TheU3DClient.BeginInvokeServiceService(33);
    }

    /// <summary>
    /// 接收竞技场战报
    /// </summary>
    /// <param name="mPkData"></param>
    /// <param name="battleBonus"></param>
    [CommandID(69)]
    [MethodType(MethodTypeEnum.Data)]
    public void ReceivePkDataInArena(PkData mPkData, List<ItemValue> battleBonus)
    {
        if (mPkData == null)
            return;

        #region"跳转数据准备"
        // BattleControl's statics are filled before the scene load: the current level is
        // remembered for the return, the bonus items are kept, and isWin is 1 when nWinID is the
        // local login_id and -1 otherwise.
        BattleControl.backSceneName = Application.loadedLevelName;
        BattleControl.battleBonus = battleBonus;

        if (GameRoleData.RoleData.roleInfo.login_id == mPkData.nWinID)
            BattleControl.isWin = 1;
        else
            BattleControl.isWin = -1;

        BattleControl.ListPkData.Add(mPkData);
        #endregion
        #region"跳转"
        // After the load starts, BackArena is registered with SceneControl; it calls
        // GeneralFunction.GoTo(2001).
        SceneControl.WaitDataCamera.GetComponent<WaitDataControl>().LoadBegin("Battle", 1);
        SceneControl.AddStartDelegate(BackArena);
        #endregion
    }


    /// <summary>
    /// 接收战斗回放数据
    /// </summary>
    /// <param name="data"></param>
    [CommandID(34), MethodType(MethodTypeEnum.Service)]
    public void GetPkData(Fight_Msg data)
    {
        
        int index = 0;
        // Decodes from offset 0; index receives the end position and is not used. A null result
        // stops here, before anything is cached.
        PkData pk = Serialization.DeserializeFrom<PkData>(data.msg, 0, out index);
        if (pk == null)
            return;

        // Removing any entry with the same fight_id keeps one cached replay per fight, which
        // FightObject.OnClickWatch then finds without sending request 34 again.
        GameRoleData.RoleData.fightMsgs.RemoveAll(c => c.fight_id == data.fight_id);
        GameRoleData.RoleData.fightMsgs.Add(data);
        BattleControl.backSceneName = Application.loadedLevelName;
        BattleControl.battleBonus = null;
        BattleControl.isWin = 0;
        BattleControl.ListPkData.Add(pk);
        SceneControl.WaitDataCamera.GetComponent<WaitDataControl>().LoadBegin("Battle", 1);
        SceneControl.AddStartDelegate(BackArena);
    }








    /// <summary>
    /// 获取竞技场挑战的对象数据
    /// </summary>
    /// <param name="data"></param>
    [CommandID(47), MethodType(MethodTypeEnum.Data)]
    public void ServerSendUpdateFighterList(ArenaFighter[] data)
    {
        if (data != null)
        {
            // Slots are filled in ascending rank order; with 3 fighters and 4 slots, slot 3
            // receives null. Each FighterObject is told to redraw right after its assignment.
            data = data.OrderBy(c => c.role_arena_rank).ToArray();
            for (int i = 0; i < ArenaFighters.Length; i++)
            {
                ArenaFighters[i].GetComponent<FighterObject>().FighterInfo = i < data.Length ? data[i] : null;
                ArenaFighters[i].GetComponent<FighterObject>().ShowInfo();
            }
        }
    }


    [CommandID(48), MethodType(MethodTypeEnum.Data)]
    public void ServerSendUpdateFightList(GameServer.Model.PK_Result[] data)
    {
        if (data != null)
        {
            // Existing rows are reused in the order GetComponentsInChildren returns them; new rows
            // are cloned from the FightObject prefab only when the data outnumbers them.
            FightObject[] objs = FightsListPanel.transform.GetComponentsInChildren<FightObject>();
            for (int i = 0; i < data.Length; i++)
            {
                GameObject infoObj;
                if (i < objs.Length)
                {
                    infoObj = objs[i].gameObject;
                }
                else
                {
                    infoObj = GameObject.Instantiate(FightObject) as GameObject;
                }

                if (infoObj.GetComponent<UIPanel>() != null)
                    GameObject.Destroy(infoObj.GetComponent<UIPanel>());
                infoObj.GetComponent<FightObject>().FightInfo = data[i];
                infoObj.GetComponent<FightObject>().ShowInfo();
                infoObj.transform.parent = FightsListPanel.transform;
                infoObj.transform.localPosition = Vector3.zero;
                infoObj.transform.localScale = new Vector3(1, 1, 1);
                // Each row is renamed to its fight time, formatted as yyyy-MM-dd HH:mm:ss.
                infoObj.name = data[i].pK_time.ToString("yyyy-MM-dd HH:mm:ss");
            }
            for (int i = data.Length; i < objs.Length; i++)
            {
                // Destroy takes effect only after the current update, so scaling to zero hides the
                // surplus rows in the meantime.
                objs[i].transform.localScale = Vector3.zero;
                GameObject.Destroy(objs[i].gameObject);
            }
            FightsListPanel.GetComponent<UITable>().Reposition();
        }
    }






    /// <summary>
    /// 更新竞技场个人信息
    /// </summary>
    /// <param name="nRank">天梯排名</param>
    /// <param name="nFreeFightCount">免费的挑战次数</param>
    /// <param name="nFightCount">剩余挑战次数</param>
    /// <param name="nCoolingTime">剩余冷却时间，单位：秒</param>
    [MethodType(MethodTypeEnum.Data), CommandID(46)]
    public void UpdatePlayerInfo(int nRank, short nFreeFightCount, short nFightCount, int nCoolingTime)
    {

        // A rank of 0 or below leaves the stored rank and the reward text untouched; the counters
        // and cooldown below are updated on every call.
        if (nRank > 0)
        {
            GameRoleData.RoleData.roleInfoOther.role_arena_rank = nRank;
            {
                int rank = GameRoleData.RoleData.roleInfoOther.role_arena_rank;
                // The label shows UnrealRank of the rank, while the reward lookup below uses the
                // raw rank.
                PlayerRank.text = UnrealRank(rank).ToString();

                // Picks the first reward row whose inclusive range arena_rank_low..arena_rank_top
                // contains the rank; if none matches, RankReward keeps its previous text.
                for (int i = 0; i < GameFileData.BaseData.baseArenaReward.Count(); i++)
                {
                    if (rank >= GameFileData.BaseData.baseArenaReward[i].arena_rank_low
                        && rank <= GameFileData.BaseData.baseArenaReward[i].arena_rank_top)
                    {

                        string str = string.Empty;
                        // j counts the reward kinds appended so far, and whichever kind becomes
                        // the second one appends a line break. Example: exp and gold → exp, then
                        // gold followed by "\n"; gold and ingot only → gold, then ingot followed
                        // by "\n". Exp is always first when present, so it never carries the
                        // break.
                        int j = 0;
                        if (GameFileData.BaseData.baseArenaReward[i].arena_reward_exp > 0)
                        {
                            j++;
                            str += GameFileData.BaseData.baseArenaReward[i].arena_reward_exp + "经验   ";
                        }
                        if (GameFileData.BaseData.baseArenaReward[i].arena_reward_gold > 0)
                        {
                            j++;
                            str += "[fffffb]" + GameFileData.BaseData.baseArenaReward[i].arena_reward_gold + "金币   " + (j == 2 ? "\n" : string.Empty) + "[-]";
                        }
                        if (GameFileData.BaseData.baseArenaReward[i].arena_reward_gold_ingot > 0)
                        {
                            j++;
                            str += "[ffcc52]" + GameFileData.BaseData.baseArenaReward[i].arena_reward_gold_ingot + "元宝   " + (j == 2 ? "\n" : string.Empty) + "[-]";
                        }
                        if (GameFileData.BaseData.baseArenaReward[i].arena_reward_reputation > 0)
                        {
                            j++;
                            str += "[ffa200]" + GameFileData.BaseData.baseArenaReward[i].arena_reward_reputation + "声望   " + (j == 2 ? "\n" : string.Empty) + "[-]";
                        }
                        RankReward.text = str;
                        break;
                    }
                }

            }
        }

        GameRoleData.RoleData.roleInfoOther.role_arena_free_count = nFreeFightCount;
        GameRoleData.RoleData.roleInfoOther.role_arena_last_count = nFightCount;
        FightCount.text = (GameRoleData.RoleData.roleInfoOther.role_arena_free_count + GameRoleData.RoleData.roleInfoOther.role_arena_last_count).ToString();
        // Stored as an absolute end time, e.g. 90 seconds becomes Now + 90 s; Timing recomputes
        // the remaining span from it every frame.
        GameRoleData.RoleData.roleInfoOther.role_arena_cooling_time = DateTime.Now.AddSeconds(nCoolingTime);
        tsCDtime = GameRoleData.RoleData.roleInfoOther.role_arena_cooling_time - DateTime.Now;

        StartCoroutine(Timing());
    }


    #region"接收竞技场天梯榜数据"
    [CommandID(37), MethodType(MethodTypeEnum.Service)]
    public void RefreshArenaRank(ArenaRank[] data)
    {
        if (data != null)
        {
            for (int i = 0; i < RankPlayerList.transform.childCount; i++)
            {
                // Ladder rows are named from "01" upwards; data beyond the existing rows is
                // ignored, and rows beyond the data are hidden.
                GameObject _obj = RankPlayerList.transform.FindChild((i + 1).ToString("00")).gameObject;
                if (i < data.Length)
                {
                    _obj.transform.FindChild("PlayerName").GetComponent<UILabel>().text = data[i].role_name;
                    _obj.transform.FindChild("Level").GetComponent<UILabel>().text = data[i].role_level.ToString("00");
                    if (data[i].group_name.Length <= MaxGroupLength)
                        _obj.transform.FindChild("Group").GetComponent<UILabel>().text = data[i].group_name;
                    else
                        _obj.transform.FindChild("Group").GetComponent<UILabel>().text = data[i].group_name.Substring(0, MaxGroupLength) + "...";
                    _obj.SetActive(true);
                }
                else
                {
                    _obj.SetActive(false);
                }
            }
            RankPlayerList.GetComponent<UITable>().Reposition();
            RankPanel.SetActive(true);
            // Both child panels start almost transparent, and TweenAlpha raises each to full alpha
            // over 0.5 seconds.
            RankPanel.transform.GetChild(0).GetComponent<UIPanel>().alpha = 0.01f;
            RankPanel.transform.GetChild(1).GetComponent<UIPanel>().alpha = 0.01f;
            TweenAlpha.Begin(RankPanel.transform.GetChild(0).gameObject, 0.5f, 1f);
            TweenAlpha.Begin(RankPanel.transform.GetChild(1).gameObject, 0.5f, 1f);
            RankPlayerList.GetComponent<UIPanel>().Refresh();
        }
        else
        {
            // With no data the ladder panel is not opened; only the message appears.
            SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("暂没有排行数据");

        }
    }
    #endregion

    /// <summary>
    /// 倒计时计算，和挑战花钱清除cd，已挑战次数的修改时依赖的同一个协程
    /// </summary>
    /// <returns></returns>
    IEnumerator Timing()
    {
        // While the countdown runs, the clear-cooldown button is enabled and the Warning label
        // shows the cost from ClearCD_Money.
        IsCooling = true;
        //清除CD
        BtnClearCD.GetComponent<UIImageButton>().isEnabled = true;
        Warning.transform.FindChild("Num").GetComponent<UILabel>().text = ClearCD_Money.ToString();

        while (tsCDtime > TimeSpan.Zero)
        {
            tsCDtime = GameRoleData.RoleData.roleInfoOther.role_arena_cooling_time - DateTime.Now;
            // Minutes come from TotalMinutes truncated to int, so 125 seconds shows "02:05" and 65
            // minutes shows "65:00".
            CDTime.text = ((int)tsCDtime.TotalMinutes).ToString("00") + ":" + tsCDtime.Seconds.ToString("00");
            yield return new WaitForEndOfFrame();
        }
        // Reached once the end time has passed; a call with nCoolingTime 0 skips the loop and
        // lands here at once.
        BtnClearCD.GetComponent<UIImageButton>().isEnabled = false;
        CDTime.text = "00:00";
        IsCooling = false;
    }

    void ClearCD()
    {
        // Config type 14001 compares the cost against the role's gold; any other type compares it
        // against gold ingots.
        long money = ClearCD_Type == 14001 ? GameRoleData.RoleData.roleInfo.role_gold : GameRoleData.RoleData.roleInfo.role_gold_ingot;

        if (money < ClearCD_Money)
        {
            SceneControl.ShowMessage.GetComponent<ShowMessage>().Show("金币或元宝不足.");
        }
        Env.TheU3DClient.BeginInvokeServiceService(40);
    }
    /// <summary>
    /// Dispatches clicks by the clicked object's name. Each listed name triggers exactly one
    /// action, because once one test matches, all the later name tests fail.
    /// </summary>
    void OnClickButton(GameObject go)
    {
        if (go.name.Equals("BtnClose"))
        {
            gameObject.SetActive(false);
        }
        if (go.name.Equals("BtnClearCD"))
        {
            // Opens a confirm popup with ClearCD as its callback; the text names the cost and the
            // currency chosen by ClearCD_Type.
            SceneControl.PopUpPanel.GetComponent<PopUpController>().Open("清除CD需要" + ClearCD_Money + (ClearCD_Type == 14001 ? "金币" : "元宝") + ",是否确定?", ClearCD, true);
        }
        else
        {
            if (go.name.Equals("BtnRank"))
            {
                // Request 37 matches RefreshArenaRank's CommandID. The list offset and clip range
                // are reset to fixed values before any reply arrives.
                Env.TheU3DClient.BeginInvokeServiceService(37);
                RankPlayerList.transform.localPosition = new Vector3(RankPlayerList.transform.localPosition.x, 176, RankPlayerList.transform.localPosition.z);
                RankPlayerList.transform.GetComponent<UIPanel>().clipRange = new Vector4(RankPlayerList.transform.GetComponent<UIPanel>().clipRange.x, -223, RankPlayerList.transform.GetComponent<UIPanel>().clipRange.z, RankPlayerList.transform.GetComponent<UIPanel>().clipRange.w);
            }
            if (go.name.Equals("RankPanel") || go.name.Equals("BtnCloseRank"))
            {
                RankPanel.SetActive(false);
            }
            else
            {
                if (go.name.Equals("Avatar"))
                {
                    SceneControl.BackpackPanel.SetActive(true);
                    SceneControl.CharacterPanel.SetActive(true);
                }
                else
                {
                    // The RankReward object closes the reward panel, and BtnReward opens it and
                    // also closes the ladder panel.
                    if (go.name.Equals("RankReward"))
                    {
                        ArenaReward.SetActive(false);
                    }
                    if (go.name.Equals("BtnReward"))
                    {
                        ArenaReward.SetActive(true);
                        RankPanel.SetActive(false);
                    }
                }
            }
        }
    }


    /// <summary>
    /// Scales the rank by blocks of 100. With integer q = x / 100 and r = x - 100q, the result is
    /// 100·q(q+1)/2 + r·(q+1). Examples: 50 → 50, 100 → 100, 150 → 100 + 100 = 200, 250 → 300 + 150
    /// = 450.
    /// </summary>
    public static int UnrealRank(int x)
    {
        return 100 * (	(1 + x / 100) * (x / 100) / 2 ) + (x - x / 100 * 100) * (x / 100 + 1);
    }

    /// <summary>
    /// Wraps text in an NGUI colour tag, e.g. ColorStr("x", color_red) gives "[b64040]x[-]".
    /// </summary>
    public static string ColorStr(string str, string code)
    {
        return "[" + code + "]" + str + "[-]";
    }

    /// <summary>
    /// Handed to SceneControl as the return callback after a battle load.
    /// </summary>
    private void BackArena()
    {
        GeneralFunction.GoTo(2001);
    }
}
