using UnityEngine;

namespace GameServer.Service {
    /// <summary>
    /// Flat values and nPercnet* percentage values are kept separately. A final stat needs both.
    /// nPercnet is spelled as it stands.
    /// </summary>
    public class BaseAttribute {
        /// <summary>
        /// 生命值
        /// </summary>
        public int nHP;
        /// <summary>
        /// 内力值
        /// </summary>
        public int nMP;
        /// <summary>
        /// 攻击
        /// </summary>
        public int nATC;
        /// <summary>
        /// 物防
        /// </summary>
        public int nDEF;
        /// <summary>
        /// 段魔
        /// </summary>
        public int nATS;
        /// <summary>
        /// 术防
        /// </summary>
        public int nADF;
        /// <summary>
        /// 速度
        /// </summary>
        public int nSPD;

        /// <summary>
        /// 百分比-生命值
        /// </summary>
        public int nPercnetHP;
        /// <summary>
        /// 百分比-内力值
        /// </summary>
        public int nPercnetMP;
        /// <summary>
        /// 百分比-攻击
        /// </summary>
        public int nPercnetATC;
        /// <summary>
        /// 百分比-物防
        /// </summary>
        public int nPercnetDEF;
        /// <summary>
        /// 百分比-术攻
        /// </summary>
        public int nPercnetATS;
        /// <summary>
        /// 百分比-术防
        /// </summary>
        public int nPercnetADF;
        /// <summary>
        /// 百分比-速度
        /// </summary>
        public int nPercnetSPD;

        /// <summary>
        /// 敏捷
        /// </summary>
        public int nAGL;
        /// <summary>
        /// 暴击
        /// </summary>
        public int nCRI;
        /// <summary>
        /// 格挡
        /// </summary>
        public int nBLK;
        /// <summary>
        /// 反击
        /// </summary>
        public int nCTR;
        /// <summary>
        /// 坦格
        /// </summary>
        public int nTGN;
        /// <summary>
        /// 命中
        /// </summary>
        public int nHIT;
    }
}
