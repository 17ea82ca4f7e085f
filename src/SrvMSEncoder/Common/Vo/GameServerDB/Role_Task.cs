/*
 * One task entry keyed by a long role_task_id: level, ids, two DateTimes, three completion
 * counters, repeat and countdown ints, and short flags. The type is registered with Serialization
 * on first use.
 */
using System;
using GameLib.BetterSerialize;

namespace GameServer.Model
{
    public class Role_Task
    {
        public Role_Task() { }
        static Role_Task()
        {
            Serialization.RegisterSerializeType<Role_Task>();
        }
        
        public long role_task_id { get; set; }
        public long login_id { get; set; }
        public int role_level { get; set; }
        public int task_id { get; set; }
        public int task_type { get; set; }
        public DateTime task_start_time { get; set; }
        public DateTime task_complete_time { get; set; }
        /// <summary>
        /// Three numbered counters rather than a collection; nothing here bounds them or links them
        /// to task_is_over.
        /// </summary>
        public int task_complete1_count { get; set; }
        public int task_complete2_count { get; set; }
        public int task_complete3_count { get; set; }
        public int task_repeat_count { get; set; }
        /// <summary>
        /// Short flags; each is 0 on a new instance.
        /// </summary>
        public short task_is_over { get; set; }
        public short task_reward_receive { get; set; }
        public int task_countdown { get; set; }
        public int task_pos { get; set; }
                           
    }
}
