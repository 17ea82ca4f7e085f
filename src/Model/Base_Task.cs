/*
 * Carries one task definition: level bounds, start and end NPCs, three completion and three talk
 * texts, rewards, links to a previous and a next task, and sprite paths. These are stored as plain
 * properties only, so nothing here checks that task_level_low is below task_level_top, or that
 * task_prepose and task_next name existing tasks.
 */
using GameLib.BetterSerialize;
using GameLib.Serialize;
namespace GameServer.Model
{
	public class Base_Task{
		static Base_Task(){Serialization.RegisterSerializeType<Base_Task>();}
        
			public int task_id{get;set;}
	
			public string task_name{get;set;}
	
			public int task_npc_begin{get;set;}
	
			public int task_npc_end{get;set;}
	
			public int task_level_low{get;set;}
	
			public int task_level_top{get;set;}
	
			public short task_profession{get;set;}
	
			public string task_complete1{get;set;}
	
			public string task_complete2{get;set;}
	
			public string task_complete3{get;set;}
	
			public string task_talk1{get;set;}
	
			public string task_talk2{get;set;}
	
			public string task_talk3{get;set;}
	
			public int task_postion{get;set;}
	
			public int task_type{get;set;}
	
			public int task_repeat_count{get;set;}
	
			public int task_reward_gold{get;set;}
	
			public int task_reward_gold_ingot{get;set;}
	
			public int task_reward_exp{get;set;}
	
			public int task_reward_repuation{get;set;}
	
			public int task_reward_liveness{get;set;}
	
			/// <summary>
			/// Item rewards are a single string, unlike the numeric rewards around it, and this
			/// class does not parse that string.
			/// </summary>
			public string task_reward_item{get;set;}
	
			public int task_reward_boby_force{get;set;}
	
			public string task_reward_describe{get;set;}
	
			public int task_prepose{get;set;}
	
			public int task_next{get;set;}
	
			public string task_sprite{get;set;}
	
			public string task_altas{get;set;}
	
			public string task_path{get;set;}
	
	}
}
