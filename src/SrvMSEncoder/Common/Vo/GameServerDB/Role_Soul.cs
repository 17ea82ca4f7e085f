/*
 * Three soul counters, two int first flags and two DateTimes per login_id; the static constructor
 * registers the type with Serialization.
 */
using System;
using GameLib.BetterSerialize;

namespace GameServer.Model
{
    public class Role_Soul
    {
        public Role_Soul() { }
        static Role_Soul()
        {
            Serialization.RegisterSerializeType<Role_Soul>();
        }
        
        public int id { get; set; }
        public long login_id { get; set; }
        public int blue_soul { get; set; }
        public int purple_soul { get; set; }
        public int golden_soul { get; set; }
        /// <summary>
        /// An int, not a bool, so values other than 0 and 1 can be stored; the same holds for
        /// ingot_soul_first.
        /// </summary>
        public int money_soul_first { get; set; }
        public int ingot_soul_first { get; set; }
        /// <summary>
        /// Both times read DateTime.MinValue until assigned.
        /// </summary>
        public DateTime money_soul_time { get; set; }
        public DateTime ingot_soul_time { get; set; }
                           
    }
}
