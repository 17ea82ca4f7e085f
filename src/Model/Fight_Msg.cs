/*
 * Stores a fight's message as raw bytes, keyed by a long fight_id.
 */
using GameLib.BetterSerialize;
using GameLib.Serialize;
namespace GameServer.Model
{
	public class Fight_Msg{
		static Fight_Msg(){Serialization.RegisterSerializeType<Fight_Msg>();}
        
			public long fight_id{get;set;}
	
			public byte[] msg{get;set;}
	
	}
}
