/*
 * Carries one skill formula row of damage settings. Its skill_formula_id has the same name and
 * type as the field of that name in Base_Skill_Buff.
 */
using GameLib.BetterSerialize;
using GameLib.Serialize;
namespace GameServer.Model
{
	public class Base_Skill_Formula{
		static Base_Skill_Formula(){Serialization.RegisterSerializeType<Base_Skill_Formula>();}
        
			public int skill_formula_id{get;set;}
	
			public short skill_damage_type{get;set;}
	
			public int fixed_damage{get;set;}
	
			public int percent_damage1{get;set;}
	
			public int percent_damage2{get;set;}
	
			public int percent_damage3{get;set;}
	
			public int hp_percent_damage{get;set;}
	
	}
}
