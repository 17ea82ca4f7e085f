using System;

using GameServer.Model;

namespace GameServer.ShareModel
{
    /// <summary>
    /// 联盟成员
    /// </summary>
    public class UnionMember
    {
        public int role_equip_fashion { get; set; }

        /// <summary>
        /// 角色等级
        /// </summary>
        public int role_level { get; set; }

        /// <summary>
        /// 角色姓名
        /// </summary>
        public string role_name { get; set; }

        /// <summary>
        /// 角色职业
        /// </summary>
        public System.Int16 role_profession { get; set; }

        /// <summary>
        /// 角色性别
        /// </summary>
        public System.Int16 role_sex { get; set; }

        /// <summary>
        /// 盟内职位
        /// </summary>
        public int rank { get; set; }

        public Role_Union_Member role_union_member { get; set; }
    }

    /// <summary>
    /// Name and level travel beside the apply record, so a client can list applicants without
    /// further lookups.
    /// </summary>
    public class ApplyUnionMember
    {
        /// <summary>
        /// 角色姓名
        /// </summary>
        public string role_name { get; set; }

        /// <summary>
        /// 角色等级
        /// </summary>
        public int role_level { get; set; }

        public Role_Union_Apply role_union_apply { get; set; }
    }

    /// <summary>
    /// 联盟战斗成员
    /// </summary>
    public class Member_Data
    {
        public long login_id { get; set; }

        public string role_name { get; set; }

        /// <summary>
        /// Identifies which union the fighter belongs to, for pairing member and opponent.
        /// </summary>
        public Guid union_id { get; set; }

    }
}
