/*
 * Describes one union incense offering: its name, the reputation and weath it gives, and a cost
 * given as a type code plus an amount.
 */
using GameLib.BetterSerialize;
using GameLib.Serialize;
namespace GameServer.Model
{
	public class Base_Union_Incense{
		static Base_Union_Incense(){Serialization.RegisterSerializeType<Base_Union_Incense>();}
        
			public int incense_id{get;set;}
	
			public string incense_name{get;set;}
	
			public int get_reputation{get;set;}
	
			public int get_weath{get;set;}
	
			public int cost_type{get;set;}
	
			public int cost_value{get;set;}
	
	}
}
