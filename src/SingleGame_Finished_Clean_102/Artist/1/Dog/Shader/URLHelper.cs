/*
 * Builds the client's login-related HTTP addresses from one base address. Setup picks the base and
 * the SDK login and pay addresses from the current Android package name. The CLIENT_LOGIN_URL
 * environment variable can then override the base, and URLJoint appends each page template to it.
 * All results live in static fields, so Setup must run before LoginURL, TryPlayURL, BindURL,
 * CardURL or getNameURL is read; until then they are empty strings.
 */
using UnityEngine;
using System.Collections.Generic;

public class URLHelper
{
    /// <summary>
    /// Setup sets this true for one package and false for four others; the default case leaves its
    /// previous value.
    /// </summary>
    public static bool isPostToOKSDKLogin = false;
    private static Dictionary<string, int> dic;
    public static string labelText = string.Empty;

    // http的URL
    private static string URL = "http://203.0.113.10:9091/";

    /// <summary>
    /// Format template taking uid and token; Setup may swap the address per package but never fills
    /// the placeholders.
    /// </summary>
    public static string OKSDKLoginURL = "http://203.0.113.20:1091/OKSDKLogin.ashx?uid={0}&token={1}";
    public static string OKSDKPayURL = "http://203.0.113.20:18188/OKSDKPay.ashx";

    public static string LJSDKLoginURL = "http://gameproxy.xinmei365.com/game_agent/checkLogin?userId={0}&channel={1}&token={2}&productCode={3}";

   public static string LJSDKPayURL = "http://203.0.113.10:19188/LJSDKPay.ashx";
    #region 登录加载的URL
    public static string LoginURL = string.Empty;
    // 账号登录
    private static string LoginPage = "LoginService.ashx?action={0}&username={1}&password={2}&gamename=CYQZ&serverid={3}";
    #endregion

    #region 免费体验登录
    public static string TryPlayURL = string.Empty;
    private static string TryPlayPage = "LoginService.ashx?action=tryplay&mac={0}&gamename=cyqz";
    #endregion

    #region 是否绑定
    public static string BindURL = string.Empty;
    private static string BindPage = "LoginService.ashx?action=bind&mac={0}&oldpass={1}&newusername={2}&newpassword={3}";
    #endregion

    #region 礼品码
    public static string CardURL = string.Empty;
    private static string CardPage = "giftcard.ashx?code={0}&loginid={1}&card={2}&serverid={3}";
    #endregion

    #region 获取随机名称
    public static string getNameURL = string.Empty;
    // 获取随机名称
    private static string getNamePage = "LoginService.ashx?action=getrandname&sex={0}";
    #endregion

    /// <summary>
    /// Only URL is reset on entry; the SDK address fields keep what their initializers or the last
    /// matching case gave them, so a package that reaches default leaves them unchanged.
    /// </summary>
    public static void Setup()
    {
        URL = "http://203.0.113.10:9091/";

        string package = AndroidJavaUtil.CurrentPkgName;
        // Names are matched exactly and case-sensitively; any unlisted name, or null, reaches
        // default and keeps the base assigned just above.
        switch (package)
        {
            case "com.milalix.p727.lj33":
                URL = "http://203.0.113.20:9091/";
                OKSDKLoginURL = "http://203.0.113.20:1091/OKSDKLogin.ashx?uid={0}&token={1}";
                isPostToOKSDKLogin = true;
                break;
            case "com.milalix.p727.anzhi":
                URL = "http://203.0.113.30:9091/";
                OKSDKLoginURL = "http://203.0.113.30:1092/OKSDKLogin.ashx?uid={0}&token={1}";
                OKSDKPayURL = "http://203.0.113.30:18188/OKSDKPay.ashx";
               LJSDKPayURL = "http://203.0.113.30:19188/LJSDKPay.ashx";
                isPostToOKSDKLogin = false;
                break;
            case "com.milalix.p727.lenovo":
                URL = "http://203.0.113.10:9091/";
				OKSDKLoginURL = "http://203.0.113.10:1094/OKSDKLogin.ashx?uid={0}&token={1}";
                OKSDKPayURL = "http://203.0.113.10:18188/OKSDKPay.ashx";
                LJSDKPayURL = "http://203.0.113.10:19188/LJSDKPay.ashx";
                isPostToOKSDKLogin = false;
                break;
            case "com.milalix.p727.nearme.gamecenter":
                URL = "http://203.0.113.10:9091/";
				OKSDKLoginURL = "http://203.0.113.10:1094/OKSDKLogin.ashx?uid={0}&token={1}";
                OKSDKPayURL = "http://203.0.113.10:18188/OKSDKPay.ashx";
                LJSDKPayURL = "http://203.0.113.10:19188/LJSDKPay.ashx";
                isPostToOKSDKLogin = false;
                break;
            case "com.milalix.p727.MMY":
                URL = "http://203.0.113.10:9091/";
				OKSDKLoginURL = "http://203.0.113.10:1094/OKSDKLogin.ashx?uid={0}&token={1}";
                OKSDKPayURL = "http://203.0.113.10:18188/OKSDKPay.ashx";
                LJSDKPayURL = "http://203.0.113.10:19188/LJSDKPay.ashx";
                isPostToOKSDKLogin = false;
                break;
            default:

                break;
        }
        // When set, the variable wins over every package case. Its value is used as is, so it
        // needs the trailing slash the page templates rely on: "host/" + "LoginService.ashx?..."
        // works, while "host" would glue the page onto the host.
        URL = System.Environment.GetEnvironmentVariable("CLIENT_LOGIN_URL") ?? URL;
        URLJoint();
    }

    /// <summary>
    /// Plain concatenation leaves each result a format template whose argument count matches its
    /// page: LoginPage four, TryPlayPage one, BindPage four, CardPage four, getNamePage one.
    /// </summary>
    private static void URLJoint()
    {
        LoginURL = URL + LoginPage;
        TryPlayURL = URL + TryPlayPage;
        BindURL = URL + BindPage;
        CardURL = URL + CardPage;
        getNameURL = URL + getNamePage;
    }
}
