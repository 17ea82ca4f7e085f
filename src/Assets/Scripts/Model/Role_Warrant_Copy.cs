/*
 * Records a group and copy per login, with a pass time and an is_first integer. The static
 * constructor registers the type with GameLib serialization on first use.
 */
using System;


namespace GameServer.Model
{
    public class Role_Warrant_Copy
    {
        static Role_Warrant_Copy()
        {
            GameLib.BetterSerialize.Serialization.RegisterSerializeType<Role_Warrant_Copy>();
        }

        public int id { get; set; }
        public long login_id { get; set; }
        public int group_id { get; set; }
        public int copy_id { get; set; }
        public System.DateTime pass_time { get; set; }
        public int is_first { get; set; }
    }
}
