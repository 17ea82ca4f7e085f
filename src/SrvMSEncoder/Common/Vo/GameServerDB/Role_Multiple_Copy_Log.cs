/*
 * Per-login_id counters for a group, copy and sort id, registered with Serialization on first use.
 */
using GameLib.BetterSerialize;

namespace GameServer.Model
{
    public class Role_Multiple_Copy_Log
    {
        public Role_Multiple_Copy_Log() { }
        static Role_Multiple_Copy_Log()
        {
            Serialization.RegisterSerializeType<Role_Multiple_Copy_Log>();
        }
        
        public int id { get; set; }
        public long login_id { get; set; }
        public int group_id { get; set; }
        public int copy_id { get; set; }
        public int sort_id { get; set; }
        /// <summary>
        /// Nothing here keeps daliy_count at or below max_daliy_count; both start at 0.
        /// </summary>
        public int daliy_count { get; set; }
        public int max_daliy_count { get; set; }
                           
    }
}
