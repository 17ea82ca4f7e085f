/*
 * Describes one union escort option: the coin and weath gained, the once_bandit coin and weath
 * amounts, a needed time, a bandit count, a cost given as type and value, a sprite and odds.
 */
using GameLib.BetterSerialize;
using GameLib.Serialize;
namespace GameServer.Model
{
	public class Base_Union_Escort{
		static Base_Union_Escort(){Serialization.RegisterSerializeType<Base_Union_Escort>();}
        
			public int escort_id{get;set;}
	
			public string escort_name{get;set;}
	
			public int get_coin{get;set;}
	
			public int get_weath{get;set;}
	
			public int once_bandit_coin{get;set;}
	
			public int once_bandit_weath{get;set;}
	
			public int need_time{get;set;}
	
			public int bandit_times{get;set;}
	
			public int cost_type{get;set;}
	
			public int cost_value{get;set;}
	
			public string escort_sprite{get;set;}
	
			public int odds{get;set;}
	
	}
}
