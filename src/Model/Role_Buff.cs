/*
 * Records one buff on a login with its begin and end times. Both are plain DateTime values, so
 * neither can be null.
 */
using System;
using GameLib.BetterSerialize;
using GameLib.Serialize;
namespace GameServer.Model
{
	public class Role_Buff{
		static Role_Buff(){Serialization.RegisterSerializeType<Role_Buff>();}
        
			public int id{get;set;}
	
			public long login_id{get;set;}
	
			public int buff_id{get;set;}
	
			public DateTime buff_begin_time{get;set;}
	
			public DateTime buff_end_time{get;set;}
	
	}
}
