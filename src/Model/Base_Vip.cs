/*
 * Describes one VIP level: the vip_exp tied to it, rewards of gold, gold ingot, reputation and
 * points, a reward item string, and exp and gold add values.
 */
using GameLib.BetterSerialize;
using GameLib.Serialize;
namespace GameServer.Model
{
	public class Base_Vip{
		static Base_Vip(){Serialization.RegisterSerializeType<Base_Vip>();}
        
			public int vip_level{get;set;}
	
			public int vip_exp{get;set;}
	
			public int vip_reward_gold{get;set;}
	
			public int vip_reward_gold_ingot{get;set;}
	
			public int vip_reward_reputation{get;set;}
	
			public int vip_reward_points{get;set;}
	
			public string vip_reward_item{get;set;}
	
			public int vip_exp_add{get;set;}
	
			public int vip_gold_add{get;set;}
	
	}
}
