/*
 * Mail kinds: 0 for system mail, 1 for mail sent by a player.
 */
namespace GameServer.ShareModel
{
    public enum EmailType
    {
        SysEmail = 0,           //系统邮件
        PersonalEmail = 1,      //私人邮件
    }
}
