/*
 * Logs one card gift claim: the login, the gift and reward ids, and the time it was taken.
 */
using System;
using GameLib.BetterSerialize;
using GameLib.Serialize;
namespace GameServer.Model
{
	public class Role_Card_Gift_Log{
		static Role_Card_Gift_Log(){Serialization.RegisterSerializeType<Role_Card_Gift_Log>();}
        
			public int id{get;set;}
	
			public long login_id{get;set;}
	
			public int gift_id{get;set;}
	
			public int reward_id{get;set;}
	
			public DateTime get_time{get;set;}
	
	}
}
