/*
 * Records one baby put to work for a login: its role_baby_id, its work position and when the work
 * ends.
 */
using System;
using GameLib.BetterSerialize;
using GameLib.Serialize;
namespace GameServer.Model
{
	public class Role_Baby_Work{
		static Role_Baby_Work(){Serialization.RegisterSerializeType<Role_Baby_Work>();}
        
			public int id{get;set;}
	
			public long login_id{get;set;}
	
			public int role_baby_id{get;set;}
	
			public int work_pos{get;set;}
	
			public DateTime work_end_time{get;set;}
	
	}
}
