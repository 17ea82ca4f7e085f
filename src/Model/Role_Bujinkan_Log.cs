/*
 * Logs one entry for a login by group, copy and sort id, with an isFight int flag and a time.
 */
using System;
using GameLib.BetterSerialize;
using GameLib.Serialize;
namespace GameServer.Model
{
	public class Role_Bujinkan_Log{
		static Role_Bujinkan_Log(){Serialization.RegisterSerializeType<Role_Bujinkan_Log>();}
        
			public int id{get;set;}
	
			public long login_id{get;set;}
	
			public int group_id{get;set;}
	
			public int copy_id{get;set;}
	
			public int sort_id{get;set;}
	
			public int isFight{get;set;}
	
			public DateTime time{get;set;}
	
	}
}
