/*
 * Carries one sleep option: a cost split into a type code and an amount, a buff_id, and display
 * text, all as plain settable properties.
 */
using GameLib.BetterSerialize;
using GameLib.Serialize;
namespace GameServer.Model
{
	public class Base_Sleep{
		static Base_Sleep(){Serialization.RegisterSerializeType<Base_Sleep>();}
        
			public int sleep_id{get;set;}
	
			public int sleep_baby_id{get;set;}
	
			public short sleep_cost_type{get;set;}
	
			public int sleep_cost_value{get;set;}
	
			public int buff_id{get;set;}
	
			public string introduce{get;set;}
	
	}
}
