/*
 * Keys 1000 and 1001 for the server id and the maximum role level in base data.
 */
namespace GameServer.ShareModel
{
    public enum BaseDatas
    {
        SERVER_ID = 1000,
        ROLE_MAX_LEVEL = 1001,
    }
}
