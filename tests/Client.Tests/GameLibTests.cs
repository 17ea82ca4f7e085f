/*
 * Checks the GameLib pieces the client depends on: the serializer, the framed TCP client and its
 * dispatch to registered methods, the connect failure path, and the encrypt-plus-zip path of the
 * login ticket. The network tests pair a real Client with a loopback peer thread built on
 * FrameStream. The peer reads the login frame and answers it, then runs the test's own exchange.
 * The test thread pumps client.Run through RunUntil, so replies and pushes reach the Screen only
 * on that thread. The client and the peer share the same Key.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using GameLib.BetterSerialize;
using GameLib.Enc;
using GameLib.GameService;
using GameLib.Zip;
using Xunit;

namespace Client.Tests
{
    public class GameLibTests
    {
        /// <summary>
        /// Backed by short, and Gold is not the first member, so the round trip checks that the
        /// stored value survives rather than falling back to None.
        /// </summary>
        public enum Kind : short
        {
            None = 0,
            Gold = 3,
        }

        public class Item
        {
            public int id;
            public Kind kind;
            public int[] slots;
        }

        public class Bag
        {
            public string name { get; set; }
            public DateTime time { get; set; }
            public Item[] items;
            public List<Item> list;
            public List<int[]> grid;
            /// <summary>
            /// Never assigned by the test, so it checks that a null object field comes back null.
            /// </summary>
            public Item missing;
        }

        /// <summary>
        /// The CommandID values are what the client sends and what the peer's FindMethod matches
        /// on, so 5 selects Add and 7 selects Seven.
        /// </summary>
        public interface ITestServer
        {
            [CommandID(5)]
            int Add(int a, short b, out string text);

            [CommandID(7)]
            void Seven();
        }

        public class TestServer : ITestServer
        {
            public int Add(int a, short b, out string text)
            {
                text = "sum";
                return a + b;
            }

            public void Seven()
            {
            }
        }

        public interface ITestClient
        {
            [CommandID(7)]
            void ServerSendNotice(string text, List<int> values);
        }

        /// <summary>
        /// Records each dispatched call as text so tests can compare the exact sequence; two of its
        /// methods carry id 7, which lets the push test check which one is reached.
        /// </summary>
        public class Screen
        {
            public List<string> Calls = new List<string>();

            [CommandID(5)]
            public void Add(string text, int sum)
            {
                Calls.Add("Add " + text + " " + sum);
            }

            [CommandID(7)]
            public void Seven()
            {
                Calls.Add("Seven");
            }

            [CommandID(7)]
            public void ServerSendNotice(string text, List<int> values)
            {
                Calls.Add("Notice " + text + " " + string.Join(",", values));
            }
        }

        /// <summary>
        /// Passed to the client, to the peer's FrameStream and to FastEncrypt, so both ends and the
        /// ticket test use one key.
        /// </summary>
        private static readonly ulong[] Key = new ulong[] { 11, 22, 33, 44, 55, 66 };
        /// <summary>
        /// 48 bytes, the only payload length the peer in StartPeer accepts as a login.
        /// </summary>
        private static readonly byte[] Ticket = new byte[48];

        [Fact]
        public void ModelRoundTripsThroughSerialization()
        {
            Bag bag = new Bag();
            bag.name = "背包";
            bag.time = new DateTime(2014, 9, 6, 12, 30, 5);
            // The null second element checks that nulls inside an array are kept in place.
            bag.items = new Item[] { new Item { id = 1, kind = Kind.Gold, slots = new int[] { 4, 5 } }, null };
            bag.list = new List<Item> { new Item { id = 2, slots = null } };
            // An empty inner array must come back empty, not null.
            bag.grid = new List<int[]> { new int[] { 1, 2 }, new int[0] };
            byte[] buffer = null;
            // The buffer starts null and is passed by ref; the asserts below expect it to be sized
            // to exactly the bytes written.
            int written = Serialization.SerializeTo(bag, ref buffer, 0);

            int length;
            // length reports how many bytes were consumed, which must equal what SerializeTo
            // wrote.
            Bag copy = Serialization.DeserializeFrom<Bag>(buffer, 0, out length);

            Assert.Equal(buffer.Length, written);
            Assert.Equal(written, length);
            Assert.Equal("背包", copy.name);
            Assert.Equal(bag.time, copy.time);
            Assert.Equal(Kind.Gold, copy.items[0].kind);
            Assert.Equal(new int[] { 4, 5 }, copy.items[0].slots);
            Assert.Null(copy.items[1]);
            Assert.Equal(2, copy.list[0].id);
            Assert.Null(copy.list[0].slots);
            Assert.Equal(new int[] { 1, 2 }, copy.grid[0]);
            Assert.Empty(copy.grid[1]);
            Assert.Null(copy.missing);
        }

        [Fact]
        public void ReplyReachesRegisteredMethodOnRun()
        {
            Screen screen = new Screen();
            object[] request = null;
            ManualResetEvent replied = new ManualResetEvent(false);
            // The peer reads one request, decodes its arguments by the parameter types of the
            // matching ITestServer method, runs TestServer and writes the result back as a Reply
            // under the same command id.
            int port = StartPeer(frames =>
            {
                FrameKind kind;
                int commandId;
                byte[] payload;
                frames.Read(out kind, out commandId, out payload);
                MethodInfo add = FrameStream.FindMethod(typeof(ITestServer), commandId);
                request = FrameStream.ReadValues(FrameStream.ArgumentTypes(add), payload);
                frames.Write(FrameKind.Reply, commandId, FrameStream.ReplyTypes(add), FrameStream.Call(new TestServer(), add, request));
                replied.Set();
            });
            Client<ITestServer, ITestClient> client = NewClient(port);
            // Registered twice with the same types; the single expected "Add sum 5" shows that the
            // duplicate does not cause a second call.
            client.RegisterInvokeInstance(null, screen, "Add", typeof(string), typeof(int));
            client.RegisterInvokeInstance(null, screen, "Add", typeof(string), typeof(int));
            RunUntil(client, () => client.NowStatus == ClientStatus.Normal);

            // Command 5 with 2 and 3; the peer decodes the 3 as a short because ITestServer.Add
            // declares its second parameter short.
            Assert.True(client.BeginInvokeServiceService(5, 2, 3));
            Assert.True(replied.WaitOne(5000));
            // The reply has already arrived, yet the screen stays empty until client.Run is
            // pumped: dispatch happens only inside Run.
            Thread.Sleep(200);
            Assert.Empty(screen.Calls);
            RunUntil(client, () => screen.Calls.Count > 0);

            Assert.Equal(new object[] { 2, (short)3 }, request);
            // "sum" is the out text and 5 is 2 + 3, in the order the registration declared
            // (string, then int).
            Assert.Equal(new List<string> { "Add sum 5" }, screen.Calls);
            client.Close();
        }

        [Fact]
        public void PushReachesMethodRegisteredForItsId()
        {
            Screen screen = new Screen();
            int port = StartPeer(frames =>
            {
                // A push with id 7 sent right after login, with no request from the client.
                frames.Write(FrameKind.Push, 7, new Type[] { typeof(string), typeof(List<int>) }, new object[] { "hi", new List<int> { 1, 2 } });
            });
            Client<ITestServer, ITestClient> client = NewClient(port);
            client.RegisterInvokeInstance(null, screen, "Seven");
            client.RegisterInvokeInstance(() => { return screen; }, screen, "ServerSendNotice", typeof(string), typeof(List<int>));

            // Only the Notice entry is expected, so the id-7 push must not reach the earlier
            // "Seven" registration.
            RunUntil(client, () => screen.Calls.Count > 0);

            Assert.Equal(new List<string> { "Notice hi 1,2" }, screen.Calls);
            client.Close();
        }

        [Fact]
        public void ConnectToClosedPortFails()
        {
            // Binding port 0 gets a free port from the OS; stopping the listener leaves nothing
            // listening there, so the connect is refused.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Client<ITestServer, ITestClient> client = new Client<ITestServer, ITestClient>(1024, 1024, 2000, 1024, Key, true);
            IPEndPoint endPoint = new IPEndPoint(IPAddress.Loopback, port);

            client.ConnectTo(endPoint, endPoint, SendLoginInfo, (error, info) => { });
            // Waits only for the status to leave ConnectingServer, so the assert below sees the
            // state the failure produced.
            RunUntil(client, () => client.NowStatus != ClientStatus.ConnectingServer);

            Assert.Equal(ClientStatus.ConnectServerFailure, client.NowStatus);
        }

        [Fact]
        public void TicketEncryptedAndZippedComesBackWhole()
        {
            byte[] ticket = new byte[48];
            // A fixed seed keeps the random ticket the same on every run.
            new Random(7).NextBytes(ticket);
            DateTime now = new DateTime(2014, 9, 6, 8, 0, 0);
            // The long takes bytes 32 to 39 and the DateTime follows at 40, so both fit inside the
            // 48 bytes.
            BytesWriter.WriteAt(ticket, 32, 123456789012L);
            BytesWriter.WriteAt(ticket, 40, now);
            byte[] sent = (byte[])ticket.Clone();
            FastEncrypt encrypt = new FastEncrypt(Key);
            // Key[0] is the per-call value, and the same value is used to decrypt below.
            encrypt.Encrypt(sent, 0, 48, Key[0]);
            byte[] zipped;
            ZipHelper.Compress(sent, out zipped);

            byte[] key;
            ZipHelper.Decompress(zipped, out key);
            new FastEncrypt(Key).Decrypt(key, 0, 48, Key[0]);
            // Starts reading at 32, where the long was written.
            BytesReader reader = new BytesReader(32, 1024, key);

            // Proves the encryption changed the bytes, so the equality below is a real round trip.
            Assert.NotEqual(ticket, sent);
            Assert.Equal(ticket, key);
            Assert.Equal(123456789012L, reader.ReadInt64());
            Assert.Equal(now, reader.ReadDateTime());
        }

        /// <summary>
        /// Leaves the first headLength bytes free for the client's frame header and puts the ticket
        /// after them; bytesLength is the full size.
        /// </summary>
        private static byte[] SendLoginInfo(int headLength, out int bytesLength)
        {
            byte[] buffer = new byte[headLength + Ticket.Length];
            Buffer.BlockCopy(Ticket, 0, buffer, headLength, Ticket.Length);
            bytesLength = buffer.Length;
            return buffer;
        }

        private static Client<ITestServer, ITestClient> NewClient(int port)
        {
            Client<ITestServer, ITestClient> client = new Client<ITestServer, ITestClient>(1024, 1024, 2000, 1024, Key, true);
            IPEndPoint endPoint = new IPEndPoint(IPAddress.Loopback, port);
            // Any login error the client reports is raised as an exception.
            client.ConnectTo(endPoint, endPoint, SendLoginInfo, (error, info) => { if (error) throw new Exception(info); });
            return client;
        }

        // A game-server peer on loopback: accepts the login ticket, then runs the test's part.
        private static int StartPeer(Action<FrameStream> afterLogin)
        {
            // Port 0 lets the OS pick a port; the listener is started before the port is returned,
            // so the client's connect is queued even if the thread has not reached Accept yet.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Thread thread = new Thread(() =>
            {
                using (TcpClient peer = listener.AcceptTcpClient())
                {
                    FrameStream frames = new FrameStream(peer.GetStream(), Key);
                    FrameKind kind;
                    int commandId;
                    byte[] payload;
                    frames.Read(out kind, out commandId, out payload);
                    // The login is accepted only for a Login frame carrying exactly 48 bytes,
                    // which is the length of SendLoginInfo's ticket.
                    bool accepted = kind == FrameKind.Login && payload.Length == 48;
                    // The accept or reject result travels as the command id, 1 or 0, with a body
                    // of HeadLength bytes.
                    frames.Write(FrameKind.LoginResult, accepted ? 1 : 0, new byte[FrameStream.HeadLength], FrameStream.HeadLength);
                    afterLogin(frames);
                    // Keeps the socket open so the client can read the test's frames before the
                    // peer closes it.
                    Thread.Sleep(2000);
                }
                listener.Stop();
            });
            // A background thread does not keep the test process alive if the peer is still
            // sleeping.
            thread.IsBackground = true;
            thread.Start();
            return ((IPEndPoint)listener.LocalEndpoint).Port;
        }

        private static void RunUntil(Client<ITestServer, ITestClient> client, Func<bool> done)
        {
            // Pumps the client every 10 ms for up to 5 seconds; the final assert turns a timeout
            // into a test failure instead of a silent pass.
            DateTime end = DateTime.Now.AddSeconds(5);
            while (!done() && DateTime.Now < end)
            {
                client.Run();
                Thread.Sleep(10);
            }
            Assert.True(done());
        }
    }
}
