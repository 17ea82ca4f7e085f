/*
 * Tracks the now and max copy ids in a group per login_id, plus an int is_complete; the type is
 * registered with Serialization on first use.
 */
using GameLib.BetterSerialize;

namespace GameServer.Model
{
    public class Role_Trail_Copy
    {
        public Role_Trail_Copy() { }
        static Role_Trail_Copy()
        {
            Serialization.RegisterSerializeType<Role_Trail_Copy>();
        }
        
        public int id { get; set; }
        public long login_id { get; set; }
        public int group_id { get; set; }
        /// <summary>
        /// Nothing here keeps now_copy_id at or below max_copy_id.
        /// </summary>
        public int now_copy_id { get; set; }
        public int max_copy_id { get; set; }
        public int is_complete { get; set; }
                           
    }
}
