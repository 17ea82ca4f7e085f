/*
 * Links two login IDs with trade_item, a byte array that is not interpreted here. The type
 * registers with GameLib serialization in its static constructor.
 */
namespace GameServer.Model
{
    public class Trade_Log
    {
        static Trade_Log()
        {
            GameLib.BetterSerialize.Serialization.RegisterSerializeType<Trade_Log>();
        }

        public long trade_log_id { get; set; }
        public long login_id { get; set; }
        public long role_login_id { get; set; }
        public byte[] trade_item { get; set; }
    }
}
