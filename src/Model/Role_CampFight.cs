/*
 * Holds a login's camp fight state: side, inspire count, current and maximum win counts, gold and
 * reputation earned, cumulative damage, camp number and entry time.
 */
using System;
using GameLib.BetterSerialize;
using GameLib.Serialize;
namespace GameServer.Model
{
	public class Role_CampFight{
		static Role_CampFight(){Serialization.RegisterSerializeType<Role_CampFight>();}
        
			public int id{get;set;}
	
			public long login_id{get;set;}
	
			public int camp_side{get;set;}
	
			public int inspire_count{get;set;}
	
			public int now_win_count{get;set;}
	
			public int max_win_count{get;set;}
	
			public int camp_gold{get;set;}
	
			public int camp_reputation{get;set;}
	
			public int cumulate_damage{get;set;}
	
			public int camp_no{get;set;}
	
			public DateTime enter_time{get;set;}
	
	}
}
