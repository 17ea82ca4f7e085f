/*
 * Holds one extra VIP benefit row: the VIP level it applies to, a base type, a total count and
 * descriptive text.
 */
using GameLib.BetterSerialize;
using GameLib.Serialize;
namespace GameServer.Model
{
	public class Base_Vip_Extra_Reward{
		static Base_Vip_Extra_Reward(){Serialization.RegisterSerializeType<Base_Vip_Extra_Reward>();}
        
			public int id{get;set;}
	
			public int vip_level{get;set;}
	
			public int base_type{get;set;}
	
			public int total_count{get;set;}
	
			public string introduction{get;set;}
	
	}
}
