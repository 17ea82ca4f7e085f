/*
 * Union permission bits that combine with OR, e.g. AddMember | EditUnionDesc = 5.
 */
namespace GameServer.ShareModel
{
    public enum UnionPower
    {
        AddMember = 0x01,       //*****************增加帮派成员权限
        DeleteMember = 0X02,    //*****************删除帮派成员权限
        EditUnionDesc = 0x04,   //*****************修改宣言权限
    }
}
