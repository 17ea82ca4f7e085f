/*
 * Holds growth values for the HP, ATC, DEF and SPD of one baby of a login, matched by
 * role_baby_id, together with a daliy_count.
 */
using GameLib.BetterSerialize;
using GameLib.Serialize;
namespace GameServer.Model
{
	public class Role_Baby_Growth{
		static Role_Baby_Growth(){Serialization.RegisterSerializeType<Role_Baby_Growth>();}
        
			public int id{get;set;}
	
			public long login_id{get;set;}
	
			public int role_baby_id{get;set;}
	
			public int baby_growth_HP{get;set;}
	
			public int baby_growth_ATC{get;set;}
	
			public int baby_growth_DEF{get;set;}
	
			public int baby_growth_SPD{get;set;}
	
			public int daliy_count{get;set;}
	
	}
}
