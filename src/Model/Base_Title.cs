/*
 * Carries one title definition: its id, gradation and name, a condition stored as text, and atlas
 * and sprite names used for display.
 */
using GameLib.BetterSerialize;
using GameLib.Serialize;
namespace GameServer.Model
{
	public class Base_Title{
		static Base_Title(){Serialization.RegisterSerializeType<Base_Title>();}
        
			public int title_id{get;set;}
	
			public int title_gradation{get;set;}
	
			public string title_name{get;set;}
	
			public string title_condition{get;set;}
	
			public string titile_altas{get;set;}
	
			public string title_sprite{get;set;}
	
	}
}
