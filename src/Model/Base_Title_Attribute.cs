/*
 * Holds one attribute bonus for a title. Nothing here stops several rows from sharing a title_id,
 * each with its own id, attribute type and value.
 */
using GameLib.BetterSerialize;
using GameLib.Serialize;
namespace GameServer.Model
{
	public class Base_Title_Attribute{
		static Base_Title_Attribute(){Serialization.RegisterSerializeType<Base_Title_Attribute>();}
        
			public int id{get;set;}
	
			public int title_id{get;set;}
	
			public int title_attribute_type{get;set;}
	
			public int title_attribute_value{get;set;}
	
	}
}
