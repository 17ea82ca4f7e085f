/*
 * One ranking entry: rank ID and type, role name, value and time. The type registers with GameLib
 * serialization through its static constructor on first use.
 */
using System;


namespace GameServer.Model
{
    public class Server_Rank
    {
        static Server_Rank()
        {
            GameLib.BetterSerialize.Serialization.RegisterSerializeType<Server_Rank>();
        }

        public int id { get; set; }
        public int rank_id { get; set; }
        public int rank_type { get; set; }
        public string role_name { get; set; }
        public int rank_value { get; set; }
        public System.DateTime rank_time { get; set; }
    }
}
