/*
 * Snapshots one piece of equipment of a login_id for a match: its type, names, combat stats,
 * profession and position, efficacy, upgrade and skill values, and gems stored as raw bytes.
 */
using System;
using GameLib.BetterSerialize;
using GameLib.Serialize;
namespace GameServer.Model
{
	public class Match_Equipment{
		static Match_Equipment(){Serialization.RegisterSerializeType<Match_Equipment>();}
        
			public int id{get;set;}
	
			public int equipment_id{get;set;}
	
			public long login_id{get;set;}
	
			public short equip_type_id{get;set;}
	
			public string equip_engrave_name{get;set;}
	
			public string equip_name{get;set;}
	
			public int equip_HP{get;set;}
	
			public int equip_MP{get;set;}
	
			public int equip_ATC{get;set;}
	
			public int equip_DEF{get;set;}
	
			public int equip_ATS{get;set;}
	
			public int equip_ADF{get;set;}
	
			public int equip_SPD{get;set;}
	
			public int equip_AGL{get;set;}
	
			public int equip_CRI{get;set;}
	
			public int equip_BLK{get;set;}
	
			public int equip_CTR{get;set;}
	
			public int equip_TGN{get;set;}
	
			public int equip_HIT{get;set;}
	
			public int equip_wreck{get;set;}
	
			public int equip_profession{get;set;}
	
			public int equip_position{get;set;}
	
			public int equip_efficacy{get;set;}
	
			public int equip_up_number{get;set;}
	
			public byte[] equip_metagems{get;set;}
	
			public int equip_skill_tapping{get;set;}
	
			/// <summary>
			/// match_id is a Guid here, whereas Match_Schedule and Match_Bet_Log key matches with a
			/// long, so the two kinds of id cannot be compared directly.
			/// </summary>
			public Guid match_id{get;set;}
	
	}
}
