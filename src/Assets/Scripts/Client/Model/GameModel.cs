/*
 * Three string settings: a game's name, its version and an address.
 */
using UnityEngine;

public class GameModel {
    //遊戲名稱
    public string GameName { get; set; }
    //遊戲版本號
    public string GameVersion { get; set; }
    //遊戲服務器地址及端口
    public string FtpAddress { get; set; }
}
