/*
 * Holds one account's trial-play login data: id, user name, password, target ServerModel and a raw
 * byte login key. Nothing is checked, so any may be null.
 */
namespace GameServer.ShareModel
{
    public class TryPlay
    {
        #region Model

        public long UuserId
        {
            get;
            set;
        }

        public string PassWord
        {
            get;
            set;
        }

        public string UserName
        {
            get;
            set;
        }

        public ServerModel ServerModel
        {
            get;
            set;
        }

        public byte[] LoginKey
        {
            get;
            set;
        }

        #endregion Model

    }
}
