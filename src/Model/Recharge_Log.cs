/*
 * Logs one recharge: a string pay_id, the login, the amount as a double, and the time of the
 * recharge.
 */
using System;
using GameLib.BetterSerialize;
using GameLib.Serialize;
namespace GameServer.Model
{
	public class Recharge_Log{
		static Recharge_Log(){Serialization.RegisterSerializeType<Recharge_Log>();}
        
			public string pay_id{get;set;}
	
			public long login_id{get;set;}
	
			public double recharge_num{get;set;}
	
			public DateTime recharge_time{get;set;}
	
	}
}
