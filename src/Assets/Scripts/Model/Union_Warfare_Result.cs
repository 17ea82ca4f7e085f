/*
 * Stores a warfare progress value per union Guid and name. The static constructor registers the
 * type with GameLib serialization on first use.
 */
using System;

namespace GameServer.Model
{
    public class Union_Warfare_Result
    {
        static Union_Warfare_Result()
        {
            GameLib.BetterSerialize.Serialization.RegisterSerializeType<Union_Warfare_Result>();
        }

        public int id { get; set; }
        public System.Guid union_id { get; set; }
        public string union_name { get; set; }
        public int warfare_progress { get; set; }
    }
}
