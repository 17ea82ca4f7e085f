/*
 * Holds one group's state: level and exp, total, current and online member counts, income and
 * money totals, and logo, notice and introduction text. Nothing here keeps the counts consistent
 * with each other.
 */
using GameLib.BetterSerialize;
using GameLib.Serialize;
namespace GameServer.Model
{
	public class Group{
		static Group(){Serialization.RegisterSerializeType<Group>();}
        
			public int group_id{get;set;}
	
			public string group_name{get;set;}
	
			public int base_group_level{get;set;}
	
			public int base_group_exp{get;set;}
	
			public int group_total_count{get;set;}
	
			public int group_now_count{get;set;}
	
			public int group_online_count{get;set;}
	
			public int group_income{get;set;}
	
			public int group_total_money{get;set;}
	
			public string group_logo{get;set;}
	
			public string group_notice{get;set;}
	
			public string group_introduction{get;set;}
	
	}
}
