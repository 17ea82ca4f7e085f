/*
 * Links a login to a book_id, with is_reward kept as a short flag.
 */
using GameLib.BetterSerialize;
using GameLib.Serialize;
namespace GameServer.Model
{
	public class Role_Book{
		static Role_Book(){Serialization.RegisterSerializeType<Role_Book>();}
        
			public int id{get;set;}
	
			public long login_id{get;set;}
	
			public int book_id{get;set;}
	
			public short is_reward{get;set;}
	
	}
}
