// Stand-in for the game's login/game server: the HTTP login server (LoginService.ashx, giftcard.ashx, the config tables).
using System;
using GameServer.Model;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using GameLib.Zip;

namespace Servers
{
    /// <summary>
    /// A user of Data/users.json; Mac is set for a guest made by tryplay.
    /// </summary>
    public class User
    {
        public string UserName;
        public string PassWord;
        public long LoginID;
        public string Mac;
    }

    /// <summary>
    /// A gift card of Data/giftcards.json; the ingots it gives go to the role of the login id that redeems it, once.
    /// </summary>
    public class GiftCard
    {
        public string Card;
        public int Ingot;
        public List<long> UsedBy = new List<long>();
    }

    public class LoginServer
    {
        public const string GameVersion = "4.0.0.1";
        public const int ServerId = 202002;

        public List<User> Users;
        public List<string> Names;
        public List<GiftCard> GiftCards;

        private HttpListener listener;
        private GameService service;
        private GameHost gameHost;
        private int nextName;

        public int Port { get; private set; }

        public string Url
        {
            get { return "http://127.0.0.1:" + Port + "/"; }
        }

        public LoginServer(string dataFolder, GameService service, GameHost gameHost, int port = 0)
        {
            this.service = service;
            this.gameHost = gameHost;
            Users = JsonSerializer.Deserialize<List<User>>(File.ReadAllText(Path.Combine(dataFolder, "users.json")), GameService.Json);
            Names = JsonSerializer.Deserialize<List<string>>(File.ReadAllText(Path.Combine(dataFolder, "names.json")), GameService.Json);
            GiftCards = JsonSerializer.Deserialize<List<GiftCard>>(File.ReadAllText(Path.Combine(dataFolder, "giftcards.json")), GameService.Json);
            if (port == 0)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Port = port;
            listener = new HttpListener();
            listener.Prefixes.Add(Url);
        }

        public void Start()
        {
            foreach (Base_Holiday_Activity row in service.BaseData.baseHolidayActivity)
            {
                // the holiday pictures are served here
                row.introduce2 = row.introduce2.Replace("{login}", Url);
                row.loading_web = row.loading_web.Replace("{login}", Url);
            }
            listener.Start();
            Thread thread = new Thread(Listen);
            thread.IsBackground = true;
            thread.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        private void Listen()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                byte[] body;
                try
                {
                    body = Answer(context.Request);
                }
                catch (Exception e)
                {
                    Console.WriteLine("LoginServer: " + context.Request.Url + ": " + e);
                    body = null;
                }
                if (body == null)
                {
                    context.Response.StatusCode = 404;
                    body = new byte[0];
                }
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        private byte[] Answer(HttpListenerRequest request)
        {
            string path = request.Url.AbsolutePath.TrimStart('/');
            if (path.StartsWith("pictures/"))
            {
                // the holiday pictures: missing art, served blank
                return new byte[0];
            }
            if (path == "BaseData")
            {
                byte[] zip;
                lock (service)
                {
                    ZipHelper.Compress(GameService.Serialize(service.BaseData), out zip);
                }
                return zip;
            }
            lock (this)
            {
                if (path == "LoginService.ashx")
                {
                    return LoginService(request.QueryString);
                }
                if (path == "giftcard.ashx")
                {
                    return Text(RedeemGiftCard(request.QueryString));
                }
            }
            return null;
        }

        private byte[] LoginService(System.Collections.Specialized.NameValueCollection query)
        {
            string action = query["action"];
            string userName = query["username"];
            string password = query["password"];
            switch (action)
            {
                case "getgameversion":
                    GameModel game = new GameModel();
                    game.GameName = "CYQZ";
                    game.GameVersion = GameVersion;
                    game.FtpAddress = Url + "BaseData";
                    return GameService.Serialize(game);
                case "getserverlist":
                    List<ServerModel> servers = new List<ServerModel>();
                    servers.Add(Server());
                    return GameService.Serialize(servers);
                case "regist":
                    if (FindUser(userName) != null)
                    {
                        return Text("用户名已存在");
                    }
                    User user = new User();
                    user.UserName = userName;
                    user.PassWord = password;
                    user.LoginID = NextLoginID();
                    Users.Add(user);
                    return Text("123456");
                case "login":
                case "sdklogin":
                    User found = FindUser(userName);
                    if (found == null || found.PassWord != password)
                    {
                        return Text("用户名或密码错误");
                    }
                    return Keys.MakeTicket(found.LoginID);
                case "tryplay":
                    return GameService.Serialize(TryPlay(query["mac"]));
                case "bind":
                    return Text(Bind(query["mac"], query["oldpass"], query["newusername"], query["newpassword"]));
                case "getrandname":
                    string name = Names[nextName % Names.Count];
                    nextName++;
                    return Text(name);
            }
            return null;
        }

        public ServerModel Server()
        {
            ServerModel server = new ServerModel();
            server.ServerId = ServerId;
            server.GameId = 1;
            server.ServerStatus = ServerStateType.Tuijian;
            server.ServerOrder = 1;
            server.ServerName = "测试服";
            server.udp_server_ip = "127.0.0.1";
            server.udp_server_port = gameHost.Port.ToString();
            server.tcp_server_ip = "127.0.0.1";
            server.tcp_server_port = gameHost.Port.ToString();
            return server;
        }

        /// <summary>
        /// A guest account for this device (made once, named by the device id, as HomeUIController.CheckBind expects), logged in: its ticket and the server to enter.
        /// </summary>
        private GameServer.ShareModel.TryPlay TryPlay(string mac)
        {
            User guest = Users.Find(u => u.Mac == mac);
            if (guest == null)
            {
                guest = new User();
                guest.LoginID = NextLoginID();
                guest.UserName = mac;
                guest.PassWord = "123456";
                guest.Mac = mac;
                Users.Add(guest);
            }
            GameServer.ShareModel.TryPlay tryPlay = new GameServer.ShareModel.TryPlay();
            tryPlay.UuserId = guest.LoginID;
            tryPlay.UserName = guest.UserName;
            tryPlay.PassWord = guest.PassWord;
            tryPlay.ServerModel = Server();
            tryPlay.LoginKey = Keys.MakeTicket(guest.LoginID);
            return tryPlay;
        }

        /// <summary>
        /// Gives this device's guest account a user name and password (codes of GameServer.ShareModel.ResponseCode).
        /// </summary>
        private string Bind(string mac, string oldPassword, string newUserName, string newPassword)
        {
            User guest = Users.Find(u => u.Mac == mac);
            if (guest == null)
            {
                return "0";
            }
            if (!UserNameValid(newUserName))
            {
                return GameServer.ShareModel.ResponseCode.UserNameFormateInvalid;
            }
            if (!PassWordValid(newPassword))
            {
                return GameServer.ShareModel.ResponseCode.PasswordFormateInvalid;
            }
            if (FindUser(newUserName) != null)
            {
                return GameServer.ShareModel.ResponseCode.UserNameHaveRegisted;
            }
            if (guest.PassWord != oldPassword)
            {
                return GameServer.ShareModel.ResponseCode.PasswordError;
            }
            guest.UserName = newUserName;
            guest.PassWord = newPassword;
            guest.Mac = null;
            return GameServer.ShareModel.ResponseCode.UserNameBindSuccess;
        }

        private string RedeemGiftCard(System.Collections.Specialized.NameValueCollection query)
        {
            decimal year = Convert.ToDecimal(DateTime.Now.Year);
            decimal month = Convert.ToDecimal(DateTime.Now.Month);
            decimal day = Convert.ToDecimal(DateTime.Now.Day);
            int code = Convert.ToInt32(year * month * day - year / day);
            if (query["code"] != code.ToString())
            {
                return "验证失败";
            }
            long loginId = Convert.ToInt64(query["loginid"]);
            GiftCard card = GiftCards.Find(c => c.Card == query["card"]);
            if (card == null)
            {
                return "礼品码不存在";
            }
            if (card.UsedBy.Contains(loginId))
            {
                return "礼品码已使用";
            }
            lock (service)
            {
                GameServer.ShareModel.RoleData role;
                if (!service.Accounts.TryGetValue(loginId, out role) || role.role_info == null)
                {
                    return "角色不存在";
                }
                card.UsedBy.Add(loginId);
                if (role == service.Account)
                {
                    GameServer.ShareModel.ItemValue ingots = new GameServer.ShareModel.ItemValue();
                    ingots.nType = (int)GameServer.ShareModel.GameValueType.VALUE_MONEY_INGOT;
                    ingots.nValue = card.Ingot;
                    service.Give(ingots);
                }
                else
                {
                    role.role_info.role_gold_ingot += card.Ingot;
                }
            }
            return "兑换成功,获得元宝" + card.Ingot;
        }

        private User FindUser(string userName)
        {
            return Users.Find(u => u.UserName == userName);
        }

        private long NextLoginID()
        {
            long max = 0;
            foreach (User user in Users)
            {
                max = Math.Max(max, user.LoginID);
            }
            return max + 1;
        }

        // The rules of the client's LoginScript.UserName_Reg / UserPwd_Reg.
        private static bool UserNameValid(string str)
        {
            return !string.IsNullOrEmpty(str) && str.Length >= 4 && str.Length <= 20 && str.IndexOf(" ") < 0;
        }

        private static bool PassWordValid(string str)
        {
            return !string.IsNullOrEmpty(str) && str.Length >= 6 && str.Length <= 20 && str.IndexOf(" ") < 0;
        }

        private static byte[] Text(string text)
        {
            return Encoding.UTF8.GetBytes(text);
        }
    }
}
