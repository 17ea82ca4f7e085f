/*
 * Records one PK outcome between a login and the rob_ side: the exp, gold, gold ingot and
 * reputation robbed, win and revenge flags as shorts, and the pk_id, scene and time.
 */
using System;
using GameLib.BetterSerialize;
using GameLib.Serialize;
namespace GameServer.Model
{
	public class PK_Result{
		static PK_Result(){Serialization.RegisterSerializeType<PK_Result>();}
        
			public long pk_result_id{get;set;}
	
			public long login_id{get;set;}
	
			public string role_name{get;set;}
	
			public long rob_login_id{get;set;}
	
			public string rob_role_name{get;set;}
	
			public int rob_exp{get;set;}
	
			public int rob_gold{get;set;}
	
			public int rob_gold_ingot{get;set;}
	
			public int rob_reputation{get;set;}
	
			public short pk_is_win{get;set;}
	
			public short is_revenge{get;set;}
	
			public long pk_id{get;set;}
	
			public int pk_scene{get;set;}
	
			public DateTime pK_time{get;set;}
	
	}
}
