/*
 * Describes one store listing: the item, its store and NPC, the price fields, the VIP, role and
 * house level requirements, stock, position, a buy count and a sale window. end_time is nullable,
 * so a listing can lack an end, while start_time always holds a value.
 */
using System;
using GameLib.BetterSerialize;
using GameLib.Serialize;
namespace GameServer.Model
{
	public class Item_Store{
		static Item_Store(){Serialization.RegisterSerializeType<Item_Store>();}
        
			public int store_item_id{get;set;}
	
			public int item_id{get;set;}
	
			public int store_id{get;set;}
	
			public int item_type{get;set;}
	
			public int original_price{get;set;}
	
			public double price_discount{get;set;}
	
			public int vip_price{get;set;}
	
			public int price_type{get;set;}
	
			public int npc_id{get;set;}
	
			public int sale_type{get;set;}
	
			public int vip_level{get;set;}
	
			public int role_level{get;set;}
	
			public int item_num{get;set;}
	
			public int house_level{get;set;}
	
			public int item_pos{get;set;}
	
			public int buy_count{get;set;}
	
			public DateTime start_time{get;set;}
	
			public Nullable<DateTime> end_time{get;set;}
	
	}
}
