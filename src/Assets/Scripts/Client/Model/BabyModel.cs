/*
 * Two plain data holders: one places a baby in a formation slot, the other tracks a baby's work
 * record. Neither has any behavior.
 */
using UnityEngine;

using GameServer.Model;

namespace GameServer.ShareModel 
{
    public class BabyFormation {
        public int nBabyID;           //宝宝ID
        public int nBabyPos;          //宝宝状态。0=>未上阵；阵位1~4,5,6；
    }

    public class BabyWorkModel {
        //宝宝工作成员
        public int nRoleBabyID { get; set; }
        public int nPos { get; set; }
        public int nLastTime { get; set; }
    }
}
