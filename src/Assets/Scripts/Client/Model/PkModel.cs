/*
 * Records one fight for playback. It holds the participants' seats, a flat list of actions, and
 * cumulative per-round action counts that map any action index back to its round. Actions and
 * reactions name fighters by team and seat number, which GetSeatData resolves against
 * listSeatData. The round mapping works only if SetActionNum runs after each round's actions are
 * appended. Winner lookups compare playerId with nWinID, whose -2 default never matches a seat's
 * -1 default.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer.Service
{
    /// <summary>
    /// PK数据面板
    /// </summary>
    public class PkData
    {
        /// <summary>
        /// Set to -2 by default, so no seat with the -1 default playerId matches before a winner is
        /// assigned; until then WinSeatData returns null.
        /// </summary>
        public long nWinID = -2L;        //战斗胜者ID
        public List<SeatData> listSeatData = new List<SeatData>();         //登场角色面板
        public List<ActionData> listActionData = new List<ActionData>();   //行为数据
        /// <summary>
        /// Cumulative totals with one entry per finished round. Entry i is listActionData.Count
        /// after round i, not that round's own count.
        /// </summary>
        private List<int> listActionNum = new List<int>();    //每回合行为数目

        /// <summary>
        /// 记录每回合的行为数目
        /// </summary>
        public void SetActionNum()
        {
            // Call this once after each round's actions are added. For example, 3 actions and then
            // 4 more give the entries 3 and 7.
            listActionNum.Add(listActionData.Count);
        }

        /// <summary>
        /// 获取所在行为的回合数(数值从1开始取得真正回合数)
        /// </summary>
        /// <param name="mActionIndex"></param>
        /// <returns></returns>
        public int GetRoundNum(int mActionIndex)
        {
            // Returns the zero-based index of the first total greater than mActionIndex. With
            // totals 3 and 7, index 5 gives 1, so add 1 for the round number. An index at or
            // beyond the last total, or no recorded rounds, gives -1.
            return listActionNum.FindIndex(c => c > mActionIndex);
        }

        /// <summary>
        /// 获得这一队伍的基础数值面板
        /// </summary>
        /// <param name="mTeam"></param>
        /// <returns></returns>
        public SeatData GetSeatData(FightTeam mTeam, int mSeat)
        {
            // Returns the first seat with that team and seat number, or null when none matches.
            // mTeam is compared with fightTeam by its integer value.
            return listSeatData.Find(c => c.fightTeam == (int)mTeam && c.fightSeat == mSeat);
        }

        /// <summary>
        /// 获取玩家角色在这一方出现的信息
        /// </summary>
        /// <param name="mTeam"></param>
        /// <returns></returns>
        public SeatData GetPlayerSeatData(FightTeam mTeam)
        {
            // Treats modelType 13001 to 13003 inclusive as a player seat and returns the first
            // such seat on that team, or null.
            return listSeatData.Find(c => c.fightTeam == (int)mTeam && c.modelType >= 13001 && c.modelType <= 13003);
        }

        /// <summary>
        /// 获取本次胜利方的实体类
        /// </summary>
        public SeatData WinSeatData
        {
            get
            {
                // Matches on playerId, so if no seat carries the winner ID the result is null.
                return listSeatData.Find(c => c.playerId == nWinID);
            }
        }

        /// <summary>
        /// 获取本次败给的的实体类
        /// </summary>
        public SeatData LostSeatData
        {
            get
            {
                // Returns the first player-model seat (13001 to 13003) whose playerId differs from
                // the winner's. Before nWinID is set, this is just the first player seat in the
                // list.
                return listSeatData.Find(c => c.modelType >= 13001 && c.modelType <= 13003 && c.playerId != nWinID);
            }
        }

        /// <summary>
        /// 战斗胜利判定
        /// </summary>
        /// <param name="yourId">判定者的角色ID</param>
        /// <returns></returns>
        public bool BattleWinJudge(long yourId)
        {
            // True only for an exact ID match. While nWinID is still -2, it is false for any real
            // ID.
            return yourId == nWinID ? true : false;
        }

    };

    /// <summary>
    /// 战斗中的角色
    /// </summary>
    public class SeatData
    {
        public int fightTeam;           //0：左方/1：右方
        public int fightSeat;           //角色所在的阵位
        public int modelType;           //角色的类型
        public long modelId;            //该角色的Id
        public int fashion;             //角色时装
        public string name;             //角色名称
        public int startHp;             //初始血量
        public int nTotalHp;            //总血量
        public int nLevel;              //等级
        public long playerId = -1L;       //角色的RoleId
    }

    /// <summary>
    /// 战斗行为数据
    /// </summary>
    public class ActionData
    {
        /// <summary>
        /// Team and seat of the acting fighter, where -1 means unset. Together they select a
        /// SeatData through GetSeatData.
        /// </summary>
        public int actTeam = -1;                       //行动角色的队伍
        public int actSeat = -1;                       //行动角色的坐位
        public List<TargetBuff> listSkillEffect = new List<TargetBuff>(); //技能造成的影响
        public List<ReactionData> listReaction = new List<ReactionData>();//接受技能的角色反应
        public int skillAttackType = 1;          //技能范围类型
        public int skillId = -1;               //行为使用的技能（-1：表示普攻）
        public List<int> listTriggerSkil = new List<int>();     //行为触发的技能
        public List<ReactionData> listTarReaction = new List<ReactionData>();//额外造成的反应
        /// <summary>
        /// Target team and position keep -1 when the action has no chosen target.
        /// </summary>
        public int tarTeam = -1;                       //被指定行动的目标
        public int tarPos = -1;                        //指定目标的位置
    };

    /// <summary>
    /// 承受行为的反应
    /// </summary>
    public class ReactionData
    {
        public int attReaction;        //普通攻击反应:闪避、打击、暴击

        /// <summary>
        /// Team and seat start at -1 unless the two-argument constructor sets them.
        /// </summary>
        public int reaTeam = -1;                       // 所属队伍
        public int reaSeat = -1;                       // 所在坐位 0，1，2
        public List<int> listTriggerSkil = new List<int>();     //反应时触发的技能                         
        public List<TargetBuff> listGetSkillEffect = new List<TargetBuff>();//获得技能影响的集合
        public List<TargetBuff> listLostSkillEffect = new List<TargetBuff>();//去除技能影响的集合
        public List<int> blood = new List<int>();               // 加血扣血之后的血量
        public int hp = -1;                            // 当前血量

        public ReactionData() { }
        /// <summary>
        /// Sets only team and seat. All lists start empty and hp stays -1.
        /// </summary>
        public ReactionData(int eTeam, int nSeat)
        {
            this.reaTeam = eTeam;
            this.reaSeat = nSeat;
        }
    };
}
