/*
 * Two asset sources with explicit values; Package is zero and so the default.
 */
using GameLib;
using UnityEngine;

namespace Client
{
    public enum LoadType
    {
        Package=0,//离线game包
        Server=1 //服务器asset包
    }
}
