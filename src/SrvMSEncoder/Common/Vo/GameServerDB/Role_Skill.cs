/*
 * Links a skill_id and skill_level to a login_id and a baby_id; registration with Serialization
 * happens once, on first use.
 */
using GameLib.BetterSerialize;

namespace GameServer.Model
{
    public class Role_Skill
    {
        public Role_Skill() { }
        static Role_Skill()
        {
            Serialization.RegisterSerializeType<Role_Skill>();
        }
        
        public int role_skill_id { get; set; }
        public long login_id { get; set; }
        /// <summary>
        /// Both level and id are shorts, which caps them at 32767.
        /// </summary>
        public short skill_level { get; set; }
        public short skill_id { get; set; }
        public int baby_id { get; set; }
                           
    }
}
