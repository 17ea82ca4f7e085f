/*
 * One union's boss state: a short monster ID, the monster's HP, an activity ID and an is_over
 * integer. The static constructor registers the type with GameLib serialization on first use.
 */
using System;


namespace GameServer.Model
{
    public class Union_Boss
    {
        static Union_Boss()
        {
            GameLib.BetterSerialize.Serialization.RegisterSerializeType<Union_Boss>();
        }

        public System.Guid union_id { get; set; }
        public short monster_id { get; set; }
        public int monster_hp { get; set; }
        public int activity_id { get; set; }
        public int activity_is_over { get; set; }
    }
}
