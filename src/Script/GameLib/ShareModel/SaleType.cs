/*
 * Shop sale labels 0–2: hot sale, recommended and high quality.
 */
namespace GameServer.ShareModel
{
    public enum SaleType
    {
        HOT_SALE = 0,     //热卖
        RECOMMENDED = 1,  //推荐
        HIGH_QUALITY = 2  // 优品
    }
}
