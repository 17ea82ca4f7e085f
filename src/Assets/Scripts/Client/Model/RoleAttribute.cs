namespace GameServer.ShareModel
{
    /// <summary>
    /// 玩家属性（初始值）
    /// </summary>
    public class RoleAttribute
    {
        /// <summary>
        /// STR：攻击力百分比;DEF：物防百分比;ATS:段魔百分比;ADF:术防百分比
        /// CON:体力百分比;SPD:速度插值;CHM:魅力插值
        /// </summary>
        public int STR,DEF,ATS,ADF,CON,SPD,CHM;
    }
}
