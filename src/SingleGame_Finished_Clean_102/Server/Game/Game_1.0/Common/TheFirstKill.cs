/*
 * Records which player name made the first kill of one copy id.
 */
namespace GameServer.ShareModel
{
    public class TheFirstKill
    {
        public int copy_id;

        public string killer_name;
    }
}
