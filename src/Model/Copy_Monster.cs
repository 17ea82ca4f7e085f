/*
 * Pairs a copy id with a monster id, both short, plus introductory text.
 */
using GameLib.BetterSerialize;
using GameLib.Serialize;
namespace GameServer.Model
{
	public class Copy_Monster{
		static Copy_Monster(){Serialization.RegisterSerializeType<Copy_Monster>();}
        
			public short copy_id{get;set;}
	
			public short monster_id{get;set;}
	
			public string introduction{get;set;}
	
	}
}
