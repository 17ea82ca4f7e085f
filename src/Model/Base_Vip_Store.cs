/*
 * Carries one VIP store entry: item type, price, a value and an extra value, a sale type, and the
 * sprite and atlas names used to show it.
 */
using GameLib.BetterSerialize;
using GameLib.Serialize;
namespace GameServer.Model
{
	public class Base_Vip_Store{
		static Base_Vip_Store(){Serialization.RegisterSerializeType<Base_Vip_Store>();}
        
			public int store_item_id{get;set;}
	
			public int item_type{get;set;}
	
			public int item_price{get;set;}
	
			public int item_value{get;set;}
	
			public int item_extra_value{get;set;}
	
			public int sale_type{get;set;}
	
			public string item_sprite{get;set;}
	
			public string item_altas{get;set;}
	
	}
}
