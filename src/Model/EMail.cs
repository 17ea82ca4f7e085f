/*
 * Stores one mail for a login_id, with its sender, theme, content and send time. The read,
 * reward-taken and deleted states are separate int flags, and the reward is an opaque byte array.
 */
using System;
using GameLib.BetterSerialize;
using GameLib.Serialize;
namespace GameServer.Model
{
	public class EMail{
		static EMail(){Serialization.RegisterSerializeType<EMail>();}
        
			public long id{get;set;}
	
			public long login_id{get;set;}
	
			public int email_type{get;set;}
	
			public string email_sender{get;set;}
	
			public string email_theme{get;set;}
	
			public string email_content{get;set;}
	
			public DateTime send_time{get;set;}
	
			public int email_is_read{get;set;}
	
			public int email_is_get_reward{get;set;}
	
			public int email_is_delete{get;set;}
	
			public byte[] email_reward{get;set;}
	
	}
}
