// Stand-in for the channel SDK LJSDK (sign-in and payment service): not the real SDK.
using System;

public class LJSDK
{
    public static LJSDK Instance = new LJSDK();

    /// <summary>
    /// 渠道登录: hands LoginScript the account named by the settings CLIENT_SDK_USER / CLIENT_SDK_PASSWORD, as the SDK would.
    /// </summary>
    public void Login(string type)
    {
        string user = Environment.GetEnvironmentVariable("CLIENT_SDK_USER");
        if (!string.IsNullOrEmpty(user))
        {
            LoginScript.SDKLoginGame(user, Environment.GetEnvironmentVariable("CLIENT_SDK_PASSWORD") ?? string.Empty, string.Empty, "0");
        }
    }

    /// <summary>
    /// 渠道支付: the stand-in never takes a payment, so the order stays unpaid.
    /// </summary>
    public void pay(int price, string name, int count, string extra, string payURL)
    {
        UnityEngine.Debug.Log("LJSDK stand-in: payment not made (unpaid)");
    }
}
