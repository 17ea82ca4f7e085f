/*
 * Stores a card end time per login ID. The type registers with GameLib serialization in its static
 * constructor on first use.
 */
using System;


namespace GameServer.Model
{
    public class Role_Vip_Card
    {
        static Role_Vip_Card()
        {
            GameLib.BetterSerialize.Serialization.RegisterSerializeType<Role_Vip_Card>();
        }

        public int id { get; set; }
        public long login_id { get; set; }
        public System.DateTime card_end_time { get; set; }
    }
}
