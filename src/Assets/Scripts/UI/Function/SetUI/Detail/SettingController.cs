/*
 * Lets the player toggle sound effects and music between volume 0 and 1 in the shared Env
 * settings. Checkmarks Gou1 and Gou2 mirror these values on every enable and after each toggle.
 * The panel can also log out to Login with a new client, quit the game, or hide itself.
 */
using UnityEngine;
using Client;
using Client.Command;
using GameServer;
using GameLib.GameService;
using GameServer.IService;

// 该脚本挂载 SetPanel 设置面板上 控制设置内容
public class SettingController : MonoBehaviour
{
    void OnEnable()
    {
        // Runs on each showing, so the checkmarks match settings that may have changed elsewhere.
        SetUp("Gou1", Env.YinXiaoVolume);
        SetUp("Gou2", Env.MusicVolume);
    }

    void Update()
    {

    }

    void SetUp(string name, float Volume)
    {
        // Compared exactly: only 1 shows the checkmark, so 0.5 looks off, and toggling it sets 1.
        if (Volume == 1)
        {
            transform.FindChild("Panel/" + name).gameObject.SetActive(true);
        }
        else
        {
            transform.FindChild("Panel/" + name).gameObject.SetActive(false);
        }
    }

    void OnYinXiaoChange()
    {
        if (Env.YinXiaoVolume == 1)
        {
            Env.YinXiaoVolume = 0;
        }
        else
        {
            Env.YinXiaoVolume = 1;
        }
        SetUp("Gou1", Env.YinXiaoVolume);
    }

    void OnMusicChange()
    {
        if (Env.MusicVolume == 1)
        {
            Env.MusicVolume = 0;
        }
        else
        {
            Env.MusicVolume = 1;
        }
        SetUp("Gou2", Env.MusicVolume);
    }

    //返回登录
    void LogOut()
    {
        // Command 71 is sent before Close, then a new client is built, so the Login scene starts
        // with a fresh connection object.
        Env.TheU3DClient.BeginInvokeServiceService(71);
        // 关闭与服务器的连接
        Env.TheU3DClient.Close();
        Env.TheU3DClient = new Client<IServerService, IClientService>
            (307200, 2048, 10000, 4096,Env.KeyWithGameServer,true);
        
        Application.LoadLevel("Login");
    }

    //关闭游戏
    void Quit()
    {
        CommonMethod.GameQuit();
    }

    //退出按钮的实现
    void Close()
    { 
        // Only hides the panel; the settings are already written.
        gameObject.SetActive(false);
    }
}
