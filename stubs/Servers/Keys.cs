// Stand-in for the game's login/game server: the keys both servers derive from the client's key plan (KPlan), and the login ticket.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using GameLib.BetterSerialize;
using GameLib.Enc;

namespace Servers
{
    public static class Keys
    {
        /// <summary>
        /// The key plan file; KPLAN_PATH overrides the copy of src/StreamingAssets/KPlan.bytes beside the Servers output.
        /// </summary>
        public static string KPlanPath = Environment.GetEnvironmentVariable("KPLAN_PATH") ?? Path.Combine(AppContext.BaseDirectory, "StreamingAssets", "KPlan.bytes");

        /// <summary>
        /// Shared by the two stand-ins: bytes 0-31 of a ticket are SHA-256 of the login id and this secret.
        /// </summary>
        private static readonly byte[] TicketSecret = Encoding.UTF8.GetBytes("CYQZ stand-in ticket secret");

        private static ulong[] keyWithGameServer;
        private static ulong[] keyWithLoginServer;

        public static ulong[] KeyWithGameServer
        {
            get
            {
                Derive();
                return keyWithGameServer;
            }
        }

        public static ulong[] KeyWithLoginServer
        {
            get
            {
                Derive();
                return keyWithLoginServer;
            }
        }

        /// <summary>
        /// The loop of LoginScript.Start.
        /// </summary>
        private static void Derive()
        {
            if (keyWithGameServer != null)
            {
                return;
            }
            byte[] loginFile = File.ReadAllBytes(KPlanPath);
            ulong[] gameKey = new ulong[6];
            ulong[] loginKey = new ulong[6];
            gameKey[0] = (ulong)loginFile.Length;
            loginKey[5] = (ulong)loginFile.Length;
            int y = 0;
            for (int i = 0; i < loginFile.Length; i++)
            {
                gameKey[y] += (ulong)loginFile[i] + (ulong)loginFile[i] <<
                    (loginFile[i] & 63);
                loginKey[y] -= (ulong)loginFile[i] + (ulong)loginFile[i] <<
                    (loginFile[i] / 2 & 63);
                y++;
                if (y == 6)
                {
                    y = 0;
                }
            }
            keyWithLoginServer = loginKey;
            keyWithGameServer = gameKey;
        }

        /// <summary>
        /// The 48-byte login ticket, encrypted as LoginScript decrypts it.
        /// </summary>
        public static byte[] MakeTicket(long loginId)
        {
            byte[] ticket = new byte[48];
            Buffer.BlockCopy(TicketHash(loginId), 0, ticket, 0, 32);
            BytesWriter.WriteAt(ticket, 32, loginId);
            BytesWriter.WriteAt(ticket, 40, DateTime.Now);
            new FastEncrypt(KeyWithLoginServer).Encrypt(ticket, 0, 48, KeyWithLoginServer[0]);
            return ticket;
        }

        /// <summary>
        /// Checks a plain ticket as the client sends it to the game server; gives its login id.
        /// </summary>
        public static bool CheckTicket(byte[] ticket, out long loginId)
        {
            loginId = 0;
            if (ticket == null || ticket.Length < 48)
            {
                return false;
            }
            loginId = new BytesReader(32, 48, ticket).ReadInt64();
            byte[] hash = TicketHash(loginId);
            for (int i = 0; i < 32; i++)
            {
                if (ticket[i] != hash[i])
                {
                    return false;
                }
            }
            return true;
        }

        private static byte[] TicketHash(long loginId)
        {
            byte[] data = new byte[8 + TicketSecret.Length];
            BytesWriter.WriteAt(data, 0, loginId);
            Buffer.BlockCopy(TicketSecret, 0, data, 8, TicketSecret.Length);
            return SHA256.HashData(data);
        }
    }
}
