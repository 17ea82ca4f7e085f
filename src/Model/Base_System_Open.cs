/*
 * Describes one system's unlock rule as an open type paired with an open value, plus its name, its
 * kind and string entity fields. The class only stores these values.
 */
using GameLib.BetterSerialize;
using GameLib.Serialize;
namespace GameServer.Model
{
	public class Base_System_Open{
		static Base_System_Open(){Serialization.RegisterSerializeType<Base_System_Open>();}
        
			public int sys_id{get;set;}
	
			public string sys_name{get;set;}
	
			public int sys_open_type{get;set;}
	
			public int sys_open_value{get;set;}
	
			public int sys_type{get;set;}
	
			public string sys_entity{get;set;}
	
			public string sys_eneity_parents{get;set;}
	
	}
}
