/*
 * Holds one scheduled match between two players: its state, the winner's id, the match time, the
 * fight_id of the recorded fight, and whether and when its reward was sent.
 */
using System;
using GameLib.BetterSerialize;
using GameLib.Serialize;
namespace GameServer.Model
{
	public class Match_Schedule{
		static Match_Schedule(){Serialization.RegisterSerializeType<Match_Schedule>();}
        
			public long match_id{get;set;}
	
			public long match_player1{get;set;}
	
			public long match_player2{get;set;}
	
			public short match_state{get;set;}
	
			public long winner_id{get;set;}
	
			public DateTime match_time{get;set;}
	
			public long fight_id{get;set;}
	
			public short is_send_reward{get;set;}
	
			public DateTime reward_send_time{get;set;}
	
	}
}
