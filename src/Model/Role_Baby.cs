/*
 * Holds one baby owned by a login: its type, gradation and combat stats, sex, profession, level,
 * exp, loyalty and unused points, one int per equipment slot, skills and mingge as raw bytes, an
 * inherit flag and melting soul progress. The class only stores these fields; nothing here keeps
 * stats, points or equipment consistent.
 */
using GameLib.BetterSerialize;
using GameLib.Serialize;
namespace GameServer.Model
{
	public class Role_Baby{
		static Role_Baby(){Serialization.RegisterSerializeType<Role_Baby>();}
        
			public int role_baby_id{get;set;}
	
			public long login_id{get;set;}
	
			public string baby_name{get;set;}
	
			public int baby_type_id{get;set;}
	
			public int baby_gradation{get;set;}
	
			public int baby_HP{get;set;}
	
			public int baby_MP{get;set;}
	
			public int baby_ATC{get;set;}
	
			public int baby_DEF{get;set;}
	
			public int baby_ATS{get;set;}
	
			public int baby_ADF{get;set;}
	
			public int baby_SPD{get;set;}
	
			public int baby_AGL{get;set;}
	
			public int baby_CRI{get;set;}
	
			public int baby_BLK{get;set;}
	
			public int baby_CTR{get;set;}
	
			public int baby_TGN{get;set;}
	
			public int baby_HIT{get;set;}
	
			public short baby_sex{get;set;}
	
			public short baby_profession{get;set;}
	
			public int baby_level{get;set;}
	
			public int baby_exp{get;set;}
	
			public int baby_loyal{get;set;}
	
			public int baby_unused_points{get;set;}
	
			/// <summary>
			/// Each equipment slot has its own int property, and the bracelet and ring slots come
			/// in two numbered copies, 1 and 2.
			/// </summary>
			public int baby_equip_helmet{get;set;}
	
			public int baby_equip_clothes{get;set;}
	
			public int baby_equip_shoes{get;set;}
	
			public int baby_equip_belt{get;set;}
	
			public int baby_equip_bracelet1{get;set;}
	
			public int baby_equip_bracelet2{get;set;}
	
			public int baby_equip_ring1{get;set;}
	
			public int baby_equip_ring2{get;set;}
	
			public int baby_equip_necklace{get;set;}
	
			public int baby_equip_weapon{get;set;}
	
			public int baby_equip_accessory{get;set;}
	
			public int baby_point_increase{get;set;}
	
			public byte[] baby_skill{get;set;}
	
			public byte[] baby_mingge{get;set;}
	
			public short baby_inherit{get;set;}
	
			public int melting_soul_id{get;set;}
	
			public int melting_soul_exp{get;set;}
	
	}
}
