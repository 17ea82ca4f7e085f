/*
 * Ties a function id to an NPC id, with introductory text.
 */
using GameLib.BetterSerialize;
using GameLib.Serialize;
namespace GameServer.Model
{
	public class Function_NPC{
		static Function_NPC(){Serialization.RegisterSerializeType<Function_NPC>();}
        
			public int func_id{get;set;}
	
			public int NPC_id{get;set;}
	
			public string introduction{get;set;}
	
	}
}
