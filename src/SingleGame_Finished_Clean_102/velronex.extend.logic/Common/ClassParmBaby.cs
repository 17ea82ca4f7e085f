using GameServer.Model;

namespace GameServer.ShareModel
{
    /// <summary>
    /// 宝宝花魂curType请求传回 1 代表进入界面时初始化载入,2 代表花钱召唤,3代表刷新请求
    /// </summary>
    public class BabyOrSoulInformation
    {
        /// <summary>
        /// Holds the curType request value described above: 1, 2 or 3.
        /// </summary>
        public int recruitGetType;
        public int babyOrSoulId;
        public int num;
        public int babyRank;//宝宝品质
    }
}
