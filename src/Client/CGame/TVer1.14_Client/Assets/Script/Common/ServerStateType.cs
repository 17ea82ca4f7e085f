/*
 * Integer server status codes. ServerPrefab compares ServerModel.ServerStatus with them to choose
 * a label's text and color.
 */
using UnityEngine;
public class ServerStateType {
    public static readonly int Disable = 0;
    public static readonly int Normal = 1;
    public static readonly int Tuijian = 2;
    public static readonly int Baoman = 3;
    public static readonly int Weihu = 4;
    public static readonly int GM = 5;
    public static readonly int Hot = 6;

}
