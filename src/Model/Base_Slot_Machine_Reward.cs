/*
 * Carries one slot machine reward row. Every field, the odds and the publish flag included, is a
 * plain int with no range checks, so any value assigned is kept as is.
 */
using GameLib.BetterSerialize;
using GameLib.Serialize;
namespace GameServer.Model
{
	public class Base_Slot_Machine_Reward{
		static Base_Slot_Machine_Reward(){Serialization.RegisterSerializeType<Base_Slot_Machine_Reward>();}
        
			public int reward_id{get;set;}
	
			public int item_id{get;set;}
	
			public int item_type{get;set;}
	
			public int item_num{get;set;}
	
			public int reward_odds{get;set;}
	
			public int reward_is_publish{get;set;}
	
			public int reward_pos{get;set;}
	
			public int reward_quality{get;set;}
	
	}
}
