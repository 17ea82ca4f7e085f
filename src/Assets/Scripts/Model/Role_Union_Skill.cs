/*
 * Holds one login's level for a union skill ID. The type registers with GameLib serialization in
 * its static constructor.
 */
namespace GameServer.Model
{
    public class Role_Union_Skill
    {
        static Role_Union_Skill()
        {
            GameLib.BetterSerialize.Serialization.RegisterSerializeType<Role_Union_Skill>();
        }

        public int union_skill_id { get; set; }
        public long login_id { get; set; }
        public int union_skill_level { get; set; }
    }
}
