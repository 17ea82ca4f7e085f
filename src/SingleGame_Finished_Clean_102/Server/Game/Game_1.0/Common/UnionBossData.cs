/*
 * Defines the union boss messages: the boss's state, per-role damage rankings, and the scene
 * payload combining them with Model log and role records. It also defines the kill settlement,
 * split into total, rank and last-hit rewards. Each class registers itself with GameLib's
 * Serialization in a static constructor. The runtime runs that once, before the first instance is
 * made or a static member is used, so a type is registered only after being touched that way.
 */
using System;
using System.Collections.Generic;
using GameLib.BetterSerialize;

namespace GameServer.ShareModel
{
    /// <summary>
    /// 联盟BOSS数据
    /// </summary>
    public class UnionBossData
    {
        static UnionBossData()
        {
            Serialization.RegisterSerializeType<UnionBossData>();
        }
        public UnionBossData()
        {

        }


        /// <summary>
        /// Int16, so monster ids above 32767 cannot be stored.
        /// </summary>
        public System.Int16 monster_id { get; set; }

        public int hp { get; set; }
     
    }

    public class UnionBossHarmRank
    {
        static UnionBossHarmRank()
        {
            Serialization.RegisterSerializeType<UnionBossHarmRank>();
        }
        public UnionBossHarmRank()
        {

        }
        public string role_name { get; set; }
        public int harm { get; set; }
    }

    /// <summary>
    /// 联盟BOSS场景数据
    /// </summary>
    public class BossSceneData
    {
        static BossSceneData()
        {
            Serialization.RegisterSerializeType<BossSceneData>();
        }
        public  BossSceneData()
        {
        }

        public UnionBossData unionBossData { get; set; }

        public List<GameServer.Model.Role_Union_Boss_Log> role_union_boss_log { get; set; }

        public GameServer.Model.Role_Union_Boss role_union_boss { get; set; }
        
        
        /// <summary>
        /// No sorting happens here; the list keeps the order in which it was filled.
        /// </summary>
        public List<UnionBossHarmRank> unionBossHarmRank { get; set; }
    }
    //总伤害
    public class AllHarm
    {
        static AllHarm()
        {
            Serialization.RegisterSerializeType<AllHarm>();
        }
        public AllHarm()
        {
        }
        /// <summary>
        /// Totals are int, limited to 2,147,483,647.
        /// </summary>
        public int allHarm { get; set; }

        public int allWeath { get; set; }

        public int allGold { get; set; }
    }

    //排名伤害
    public class HarmRank
    {
        static HarmRank()
        {
            Serialization.RegisterSerializeType<HarmRank>();
        }
        public HarmRank()
        {
        }
        public int rank { get; set; }

        public int weath { get; set; }

        public int gold { get; set; }
    }

    //最后一击
    public class LastHurt
    {
        static LastHurt()
        {
            Serialization.RegisterSerializeType<LastHurt>();
        }
        public LastHurt()
        {
        }
        public string name { get; set; }

        public int weath { get; set; }

        public int gold { get; set; }
    }
    /// <summary>
    /// 联盟BOSS击杀结算
    /// </summary>
    public class UnionBossAccount
    {
        static UnionBossAccount()
        {
            Serialization.RegisterSerializeType<UnionBossAccount>();
        }
        /// <summary>
        /// Null marks a settlement part as absent (it is also the default), so readers must
        /// null-check allHarm, harmRank and lastHurt before use.
        /// </summary>
        public UnionBossAccount()
        {
             allHarm = null;

             harmRank = null;

             lastHurt = null;

        }
       
        public AllHarm allHarm { get; set; }
       
        public HarmRank harmRank { get; set; }
       
        public LastHurt lastHurt { get; set; }
    }







}
