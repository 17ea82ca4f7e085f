/*
 * Holds a list of skill ids as a bare int array, which may be null.
 */
namespace GameServer.ShareModel
{
    public class SkillArray
    {
        public int[] SkillID;
    }
}
