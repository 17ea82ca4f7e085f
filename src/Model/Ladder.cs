/*
 * Holds a login's ladder state: its ranking, the number of challenges, and a challenge time.
 */
using System;
using GameLib.BetterSerialize;
using GameLib.Serialize;
namespace GameServer.Model
{
	public class Ladder{
		static Ladder(){Serialization.RegisterSerializeType<Ladder>();}
        
			public long login_id{get;set;}
	
			public DateTime challenge_time{get;set;}
	
			public int challenge_num{get;set;}
	
			public int ladder_ranking{get;set;}
	
	}
}
