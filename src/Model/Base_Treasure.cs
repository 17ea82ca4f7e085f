/*
 * Carries one treasure row: a type, a gossip_id, chest odds as an int and a chest sprite name,
 * with no logic attached.
 */
using GameLib.BetterSerialize;
using GameLib.Serialize;
namespace GameServer.Model
{
	public class Base_Treasure{
		static Base_Treasure(){Serialization.RegisterSerializeType<Base_Treasure>();}
        
			public int id{get;set;}
	
			public int treasure_type{get;set;}
	
			public int gossip_id{get;set;}
	
			public int chest_odds{get;set;}
	
			public string chest_sprite{get;set;}
	
	}
}
