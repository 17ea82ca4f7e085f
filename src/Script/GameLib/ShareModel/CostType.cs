/*
 * Cost kinds 1–3: challenge count, inspire cost and stamina.
 */
namespace GameServer.ShareModel
{
    public enum CostType
    { 
        COST_PK_COUNT = 1,      //挑战次数
        COST_INSPIRE = 2,       //鼓舞花销
        COST_FORCE = 3,         //体力
    }
}
