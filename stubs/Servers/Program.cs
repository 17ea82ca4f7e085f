// Stand-in for the game's login/game server: starts the login stand-in and the game stand-in.
using System;
using System.IO;
using System.Threading;

namespace Servers
{
    /// <summary>
    /// The two stand-ins started together, in-process.
    /// </summary>
    public class StandIns
    {
        public LoginServer LoginServer;
        public GameHost GameHost;
        public GameService GameService;

        public string LoginUrl
        {
            get { return LoginServer.Url; }
        }

        public void Stop()
        {
            LoginServer.Stop();
            GameHost.Stop();
        }
    }

    public class Program
    {
        /// <summary>
        /// The data files; SERVERS_DATA overrides the Data folder beside the Servers output.
        /// </summary>
        public static string DataFolder = Environment.GetEnvironmentVariable("SERVERS_DATA") ?? Path.Combine(AppContext.BaseDirectory, "Data");

        /// <summary>
        /// Starts both on 127.0.0.1 (port 0: a free port), over a fresh store read from the data files.
        /// </summary>
        public static StandIns Start(int loginPort = 0, int gamePort = 0)
        {
            StandIns standIns = new StandIns();
            standIns.GameService = new GameService(DataFolder);
            standIns.GameHost = new GameHost(standIns.GameService, gamePort);
            standIns.GameHost.Start();
            standIns.LoginServer = new LoginServer(DataFolder, standIns.GameService, standIns.GameHost, loginPort);
            standIns.LoginServer.Start();
            return standIns;
        }

        public static void Main(string[] args)
        {
            int loginPort = Port(args, 0, "CLIENT_LOGIN_PORT", 9091);
            int gamePort = Port(args, 1, "GAME_PORT", 12345);
            StandIns standIns = Start(loginPort, gamePort);
            Console.WriteLine("Login server: " + standIns.LoginUrl);
            Console.WriteLine("Game server: 127.0.0.1:" + standIns.GameHost.Port);
            Console.WriteLine("Press Enter or Ctrl+C to stop.");
            ManualResetEvent stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) =>
            {
                e.Cancel = true;
                stop.Set();
            };
            Thread enter = new Thread(() =>
            {
                if (Console.ReadLine() != null)
                {
                    stop.Set();
                }
            });
            enter.IsBackground = true;
            enter.Start();
            stop.WaitOne();
            standIns.Stop();
        }

        private static int Port(string[] args, int index, string variable, int fallback)
        {
            if (args.Length > index)
            {
                return int.Parse(args[index]);
            }
            string value = Environment.GetEnvironmentVariable(variable);
            return string.IsNullOrEmpty(value) ? fallback : int.Parse(value);
        }
    }
}
