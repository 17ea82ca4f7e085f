/*
 * Holds one beast owned by a login: its beast_id and exp, and its skills kept as a single string.
 */
using GameLib.BetterSerialize;
using GameLib.Serialize;
namespace GameServer.Model
{
	public class Role_Beast{
		static Role_Beast(){Serialization.RegisterSerializeType<Role_Beast>();}
        
			public int role_beast_id{get;set;}
	
			public long login_id{get;set;}
	
			public int beast_id{get;set;}
	
			public int beast_exp{get;set;}
	
			public string beast_skill{get;set;}
	
	}
}
