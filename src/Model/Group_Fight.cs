/*
 * Records one fight between two groups: their ids, group1's win, lose and draw counts, whether
 * group1 won, a newness flag, a date and a level.
 */
using System;
using GameLib.BetterSerialize;
using GameLib.Serialize;
namespace GameServer.Model
{
	public class Group_Fight{
		static Group_Fight(){Serialization.RegisterSerializeType<Group_Fight>();}
        
			public int fight_id{get;set;}
	
			public int group1_id{get;set;}
	
			public int group2_id{get;set;}
	
			public int group1_win{get;set;}
	
			public int group1_lose{get;set;}
	
			public int group1_draw{get;set;}
	
			public int group1_is_win{get;set;}
	
			public short fight_is_new{get;set;}
	
			public DateTime fight_date{get;set;}
	
			public int fight_level{get;set;}
	
	}
}
