/*
 * Describes one union level: its member limit, upgrade cost and donation amounts, with
 * next_level_id naming the following level row.
 */
using GameLib.BetterSerialize;
using GameLib.Serialize;
namespace GameServer.Model
{
	public class Base_Union{
		static Base_Union(){Serialization.RegisterSerializeType<Base_Union>();}
        
			public int union_level_id{get;set;}
	
			public int member_limit{get;set;}
	
			public int upgrad_need_weath{get;set;}
	
			public int next_level_id{get;set;}
	
			public int donate_gold{get;set;}
	
			public int donate_gold_ingot{get;set;}
	
	}
}
