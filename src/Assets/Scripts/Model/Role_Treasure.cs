/*
 * A per-login treasure record with a count, two times and an is_get integer. The static
 * constructor registers the type with GameLib serialization when the type is first used. Times
 * never set read as DateTime.MinValue.
 */
namespace GameServer.Model
{
    public class Role_Treasure
    {
        static Role_Treasure()
        {
            GameLib.BetterSerialize.Serialization.RegisterSerializeType<Role_Treasure>();
        }

        public int id { get; set; }
        public long login_id { get; set; }
        public int treasure_id { get; set; }
        public int treasure_count { get; set; }
        public System.DateTime treasure_time { get; set; }
        public System.DateTime refresh_time { get; set; }
        public int is_get { get; set; }
    }
}
