/*
 * Logs one bet: the match, the betting player, the player bet on, the stake with its money type,
 * and when the bet was placed.
 */
using System;
using GameLib.BetterSerialize;
using GameLib.Serialize;
namespace GameServer.Model
{
	public class Match_Bet_Log{
		static Match_Bet_Log(){Serialization.RegisterSerializeType<Match_Bet_Log>();}
        
			public long id{get;set;}
	
			public long match_id{get;set;}
	
			public long bet_player{get;set;}
	
			public long match_player{get;set;}
	
			public int bet_money{get;set;}
	
			public int bet_money_type{get;set;}
	
			public DateTime bet_time{get;set;}
	
	}
}
