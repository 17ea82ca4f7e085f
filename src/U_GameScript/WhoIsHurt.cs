/*
 * Holds one FindPlayerInfo in a static field shared by all callers.
 */
using GameServer.ShareModel;

namespace Client{

	public class WhoIsHurt
	{
		public static FindPlayerInfo whoIsHurt;
	}
}
