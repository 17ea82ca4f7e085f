/*
 * Records one player pairing within a group fight, joined to Group_Fight through fight_id. The
 * result is held only as player1_is_win, seen from player1's side.
 */
using GameLib.BetterSerialize;
using GameLib.Serialize;
namespace GameServer.Model
{
	public class Group_Player_Fight{
		static Group_Player_Fight(){Serialization.RegisterSerializeType<Group_Player_Fight>();}
        
			public long id{get;set;}
	
			public int fight_id{get;set;}
	
			public long player1_id{get;set;}
	
			public string player1_name{get;set;}
	
			public int player1_group_id{get;set;}
	
			public long player2_id{get;set;}
	
			public string player2_name{get;set;}
	
			public int player2_group_id{get;set;}
	
			public short player1_is_win{get;set;}
	
	}
}
