/*
 * Holds one friend application: applicant id, name and level, a long target id and a DateTime; the
 * static constructor registers the type with Serialization.
 */
using System;
using GameLib.BetterSerialize;

namespace GameServer.Model
{
    public class Role_Friend_Apply
    {
        public Role_Friend_Apply() { }
        static Role_Friend_Apply()
        {
            Serialization.RegisterSerializeType<Role_Friend_Apply>();
        }
        
        public int apply_id { get; set; }
        public long apply_loginid { get; set; }
        /// <summary>
        /// Null on a new instance, not empty.
        /// </summary>
        public string apply_name { get; set; }
        public int apply_level { get; set; }
        /// <summary>
        /// A long, matching apply_loginid, so both sides use the same id width.
        /// </summary>
        public long apply_targetid { get; set; }
        public DateTime apply_time { get; set; }
                           
    }
}
