/*
 * Holds one union boss reward row: a reward type and a rank, plus the weath and gold amounts
 * paired with them, all as ints.
 */
using GameLib.BetterSerialize;
using GameLib.Serialize;
namespace GameServer.Model
{
	public class Base_Union_Boss_Reward{
		static Base_Union_Boss_Reward(){Serialization.RegisterSerializeType<Base_Union_Boss_Reward>();}
        
			public int id{get;set;}
	
			public int reward_type{get;set;}
	
			public int rank{get;set;}
	
			public int reward_union_weath{get;set;}
	
			public int reward_gold{get;set;}
	
	}
}
