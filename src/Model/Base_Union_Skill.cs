/*
 * Pairs a union skill id with a union level id. Nothing else is stored.
 */
using GameLib.Serialize;
using GameLib.BetterSerialize;

namespace GameServer.Model
{
	public class Base_Union_Skill{
		static Base_Union_Skill(){Serialization.RegisterSerializeType<Base_Union_Skill>();}
        
        public int union_skill_id{get;set;}

	
        public int union_level_id{get;set;}

	

		
	}
}
