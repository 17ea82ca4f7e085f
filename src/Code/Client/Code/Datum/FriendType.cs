/*
 * Two friend list kinds; IsFriend is zero and so the default.
 */
using GameLib;
using UnityEngine;

namespace Client
{
    public enum FriendType
    {
        //我的好友
        IsFriend = 0,
        //申请列表
        BeFriend = 1,
    }
}
