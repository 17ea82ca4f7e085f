/*
 * Describes one trial node, linked through ctn_trial_id to Base_trial.ct_id by matching int ids.
 * Monster ids and difficulty are strings that this class does not parse.
 */
using GameLib.BetterSerialize;
using GameLib.Serialize;
namespace GameServer.Model
{
	public class Base_trial_node{
		static Base_trial_node(){Serialization.RegisterSerializeType<Base_trial_node>();}
        
			public int ctn_id{get;set;}
	
			public int ctn_trial_id{get;set;}
	
			public int ctn_open_level{get;set;}
	
			public string ctn_monster_id{get;set;}
	
			public int ctn_body_force{get;set;}
	
			public string ctn_difficulty{get;set;}
	
			public string ctn_image{get;set;}
	
	}
}
