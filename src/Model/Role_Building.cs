/*
 * Holds one building of a login: its type, its level and an upgrade time, with no id of its own.
 */
using System;
using GameLib.BetterSerialize;
using GameLib.Serialize;
namespace GameServer.Model
{
	public class Role_Building{
		static Role_Building(){Serialization.RegisterSerializeType<Role_Building>();}
        
			public long login_id{get;set;}
	
			public int building_level{get;set;}
	
			public int building_type{get;set;}
	
			public DateTime building_up_time{get;set;}
	
	}
}
