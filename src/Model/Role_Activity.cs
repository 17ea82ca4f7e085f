/*
 * Tracks one activity reward for a login, keyed by a Guid activity_reward_id, with its condition,
 * its flags and a get count. Start and end times may be null, while over_time always holds a
 * value.
 */
using System;
using GameLib.BetterSerialize;
using GameLib.Serialize;
namespace GameServer.Model
{
	public class Role_Activity{
		static Role_Activity(){Serialization.RegisterSerializeType<Role_Activity>();}
        
			public int id{get;set;}
	
			public long login_id{get;set;}
	
			public Guid activity_reward_id{get;set;}
	
			public int condition{get;set;}
	
			public int is_over{get;set;}
	
			public int is_get_reward{get;set;}
	
			public int get_count{get;set;}
	
			public Nullable<DateTime> start_time{get;set;}
	
			public Nullable<DateTime> end_time{get;set;}
	
			public DateTime over_time{get;set;}
	
	}
}
