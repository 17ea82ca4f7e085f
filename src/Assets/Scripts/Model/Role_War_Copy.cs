/*
 * Records a group ID and copy ID per login. The type registers with GameLib serialization through
 * its static constructor.
 */
namespace GameServer.Model
{
    public class Role_War_Copy
    {
        static Role_War_Copy()
        {
            GameLib.BetterSerialize.Serialization.RegisterSerializeType<Role_War_Copy>();
        }

        public int id { get; set; }
        public long login_id { get; set; }
        public int group_id { get; set; }
        public int copy_id { get; set; }
    }
}
