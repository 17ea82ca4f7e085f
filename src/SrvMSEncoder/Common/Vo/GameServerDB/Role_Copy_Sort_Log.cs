/*
 * Plain data holder of six auto-properties with no logic; its static constructor passes the type
 * to Serialization.RegisterSerializeType once, before the first instance is created.
 */
using GameLib.BetterSerialize;

namespace GameServer.Model
{
    public class Role_Copy_Sort_Log
    {
        public Role_Copy_Sort_Log() { }
        static Role_Copy_Sort_Log()
        {
            Serialization.RegisterSerializeType<Role_Copy_Sort_Log>();
        }
        
        public int id { get; set; }
        public long login_id { get; set; }
        public int group_id { get; set; }
        public int copy_id { get; set; }
        public int sort_id { get; set; }
        /// <summary>
        /// A short, so the range is -32768 to 32767; a new instance holds 0.
        /// </summary>
        public short sort_is_cur_pos { get; set; }
                           
    }
}
