/*
 * Describes one trial: its name, image, background and atlas, its open days kept as a string, and
 * the number of daily attempts as an int.
 */
using GameLib.BetterSerialize;
using GameLib.Serialize;
namespace GameServer.Model
{
	public class Base_trial{
		static Base_trial(){Serialization.RegisterSerializeType<Base_trial>();}
        
			public int ct_id{get;set;}
	
			public string ct_name{get;set;}
	
			public string ct_image{get;set;}
	
			public string ct_bg{get;set;}
	
			public string ct_open_day{get;set;}
	
			public int ct_daily_num{get;set;}
	
			public string ct_atlas{get;set;}
	
	}
}
