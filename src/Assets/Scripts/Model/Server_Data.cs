/*
 * Holds an ID and a camp_no. It registers with GameLib serialization in its static constructor.
 */
namespace GameServer.Model
{
    public class Server_Data
    {
        static Server_Data()
        {
            GameLib.BetterSerialize.Serialization.RegisterSerializeType<Server_Data>();
        }

        public int id { get; set; }
        public int camp_no { get; set; }
    }
}
