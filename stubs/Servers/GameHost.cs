// Stand-in for the game's login/game server: the game server's TCP listener, speaking GameLib's frame protocol.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using GameLib.GameService;
using GameServer.IService;

namespace Servers
{
    /// <summary>
    /// Listens on 127.0.0.1 and serves one client connection at a time (a new connection replaces the old one):
    /// checks the login ticket, then answers each request by calling the GameService method of its id.
    /// </summary>
    public class GameHost
    {
        private TcpListener listener;
        private GameService service;
        private object writeLock = new object();
        private TcpClient current;
        private FrameStream currentFrames;
        private volatile bool stopped;

        public int Port { get; private set; }

        public GameHost(GameService service, int port = 0)
        {
            this.service = service;
            service.Host = this;
            listener = new TcpListener(IPAddress.Loopback, port);
        }

        public void Start()
        {
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            Thread thread = new Thread(Accept);
            thread.IsBackground = true;
            thread.Start();
        }

        public void Stop()
        {
            stopped = true;
            listener.Stop();
            lock (writeLock)
            {
                if (current != null)
                {
                    current.Close();
                    current = null;
                    currentFrames = null;
                }
            }
        }

        /// <summary>
        /// Writes a frame to the connected client; nothing when none is connected.
        /// </summary>
        public void Write(FrameKind kind, int commandId, Type[] types, object[] values)
        {
            lock (writeLock)
            {
                if (currentFrames == null)
                {
                    return;
                }
                try
                {
                    currentFrames.Write(kind, commandId, types, values);
                }
                catch (IOException)
                {
                }
            }
        }

        private void Accept()
        {
            while (!stopped)
            {
                TcpClient connection;
                try
                {
                    connection = listener.AcceptTcpClient();
                }
                catch (SocketException)
                {
                    return;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                lock (writeLock)
                {
                    if (current != null)
                    {
                        current.Close();
                    }
                    current = connection;
                    currentFrames = null;
                }
                Thread thread = new Thread(() => Serve(connection));
                thread.IsBackground = true;
                thread.Start();
            }
        }

        private void Serve(TcpClient connection)
        {
            try
            {
                FrameStream frames = new FrameStream(connection.GetStream(), Keys.KeyWithGameServer);
                FrameKind kind;
                int commandId;
                byte[] payload;
                if (!frames.Read(out kind, out commandId, out payload) || kind != FrameKind.Login)
                {
                    connection.Close();
                    return;
                }
                long loginId;
                bool ok = Keys.CheckTicket(payload, out loginId);
                if (ok)
                {
                    lock (service)
                    {
                        service.SelectAccount(loginId);
                    }
                }
                lock (writeLock)
                {
                    if (current != connection)
                    {
                        return;
                    }
                    frames.Write(FrameKind.LoginResult, ok ? 1 : 0, new byte[FrameStream.HeadLength], FrameStream.HeadLength);
                    if (ok)
                    {
                        currentFrames = frames;
                    }
                }
                if (!ok)
                {
                    connection.Close();
                    return;
                }
                lock (service)
                {
                    service.OnLogin();
                }
                while (frames.Read(out kind, out commandId, out payload))
                {
                    if (kind != FrameKind.Request)
                    {
                        continue;
                    }
                    MethodInfo method = FrameStream.FindMethod(typeof(IServerService), commandId);
                    Type[] replyTypes = new Type[0];
                    object[] reply = new object[0];
                    if (method != null)
                    {
                        replyTypes = FrameStream.ReplyTypes(method);
                        try
                        {
                            object[] args = FrameStream.ReadValues(FrameStream.ArgumentTypes(method), payload);
                            lock (service)
                            {
                                reply = FrameStream.Call(service, method, args);
                            }
                            CommandIDAttribute attribute = (CommandIDAttribute)Attribute.GetCustomAttribute(method, typeof(CommandIDAttribute));
                            if (attribute.Types != null && reply.Length == 0)
                            {
                                // UnLockGrid's [CommandID(1, types)]: the reply carries those types, with the values the method left
                                replyTypes = attribute.Types;
                                reply = service.TypedReply;
                            }
                        }
                        catch (Exception e)
                        {
                            Exception inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                            Console.WriteLine("GameHost: command " + commandId + " " + method.Name + ": " + inner.GetType().Name + " " + inner.Message);
                            replyTypes = new Type[0];
                            reply = new object[0];
                        }
                    }
                    Write(FrameKind.Reply, commandId, replyTypes, reply);
                    lock (service)
                    {
                        foreach (Action push in service.AfterReply)
                        {
                            push();
                        }
                        service.AfterReply.Clear();
                    }
                }
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            finally
            {
                lock (writeLock)
                {
                    if (current == connection)
                    {
                        current = null;
                        currentFrames = null;
                    }
                }
                connection.Close();
            }
        }
    }
}
