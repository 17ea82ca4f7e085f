/*
 * Carries one skill buff definition as plain settable properties with no logic of their own. The
 * static constructor registers the type with the serializer once, before the type is first used.
 */
using GameLib.BetterSerialize;
using GameLib.Serialize;
namespace GameServer.Model
{
	public class Base_Skill_Buff{
		static Base_Skill_Buff(){Serialization.RegisterSerializeType<Base_Skill_Buff>();}
        
			public int skill_buff_id{get;set;}
	
			public int skill_buff_effect{get;set;}
	
			public short skill_buff_effect_type{get;set;}
	
			public short skill_buff_lastcount{get;set;}
	
			public short skill_buff_is_helpful{get;set;}
	
			public short skill_buff_can_disperse{get;set;}
	
			public int skill_formula_id{get;set;}
	
			public string introduction{get;set;}
	
	}
}
