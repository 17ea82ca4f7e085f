/*
 * Per-user trial record with a trial ID, a remaining-number integer, a day and an is_open integer.
 * It registers with GameLib serialization by static constructor.
 */
using System;


namespace GameServer.Model
{
    public class Role_trial
    {
        static Role_trial()
        {
            GameLib.BetterSerialize.Serialization.RegisterSerializeType<Role_trial>();
        }

        public int sut_id { get; set; }
        public long sut_user_id { get; set; }
        public int sut_trial_id { get; set; }
        public int sut_last_num { get; set; }
        public System.DateTime sut_day { get; set; }
        public int sut_is_open { get; set; }
    }
}
