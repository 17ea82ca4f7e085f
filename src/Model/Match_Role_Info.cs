/*
 * Snapshots one role of a login_id for a match: identity, level, sex and profession, combat stats,
 * a used flag, fight force, team formation and team slot, and active and passive skills stored as
 * raw bytes.
 */
using GameLib.BetterSerialize;
using GameLib.Serialize;
namespace GameServer.Model
{
	public class Match_Role_Info{
		static Match_Role_Info(){Serialization.RegisterSerializeType<Match_Role_Info>();}
        
			public int id{get;set;}
	
			public long login_id{get;set;}
	
			public int baby_type_id{get;set;}
	
			public string role_name{get;set;}
	
			public int role_level{get;set;}
	
			public short role_sex{get;set;}
	
			public short role_profession{get;set;}
	
			public int role_HP{get;set;}
	
			public int role_MP{get;set;}
	
			public int role_ATC{get;set;}
	
			public int role_DEF{get;set;}
	
			public int role_ATS{get;set;}
	
			public int role_ADF{get;set;}
	
			public int role_SPD{get;set;}
	
			public int role_CHM{get;set;}
	
			public int role_AGL{get;set;}
	
			public int role_CRI{get;set;}
	
			public int role_BLK{get;set;}
	
			public int role_CTR{get;set;}
	
			public int role_TGN{get;set;}
	
			public int role_HIT{get;set;}
	
			public int is_used{get;set;}
	
			public int role_fight_force{get;set;}
	
			public int role_team_formation{get;set;}
	
			public short role_team_pos{get;set;}
	
			/// <summary>
			/// Both skill lists are opaque byte arrays. Their layout is set by the code that fills
			/// them, not by this class.
			/// </summary>
			public byte[] role_active_skills{get;set;}
	
			public byte[] role_passive_skills{get;set;}
	
	}
}
