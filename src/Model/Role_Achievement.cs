/*
 * Tracks one achievement for a login: its condition type and value, start and over times that can
 * never be null, and int flags for being over and for reward taken.
 */
using System;
using GameLib.BetterSerialize;
using GameLib.Serialize;
namespace GameServer.Model
{
	public class Role_Achievement{
		static Role_Achievement(){Serialization.RegisterSerializeType<Role_Achievement>();}
        
			public int role_achievement_id{get;set;}
	
			public int achievement_reward_id{get;set;}
	
			public int achievement_id{get;set;}
	
			public long login_id{get;set;}
	
			public int condition_type{get;set;}
	
			public int condition_value{get;set;}
	
			public DateTime start_time{get;set;}
	
			public DateTime over_time{get;set;}
	
			public int is_over{get;set;}
	
			public int is_get_reward{get;set;}
	
	}
}
