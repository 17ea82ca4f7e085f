/*
 * Tracks, for a login, one copy within a group and how many sweeps it has had.
 */
using GameLib.BetterSerialize;
using GameLib.Serialize;
namespace GameServer.Model
{
	public class Role_Copy_Log{
		static Role_Copy_Log(){Serialization.RegisterSerializeType<Role_Copy_Log>();}
        
			public int id{get;set;}
	
			public long login_id{get;set;}
	
			public int group_id{get;set;}
	
			public int copy_id{get;set;}
	
			public int sweep_count{get;set;}
	
	}
}
