/*
 * Runs one TCP game session across three threads. ConnectTo starts a receive thread that connects,
 * starts a send thread, queues the login frame and then turns every incoming frame into a Received
 * item. The send thread writes Outgoing frames from a blocking queue. Run, on the caller's thread,
 * drains the received queue into the registered handlers. Status changes travel through the same
 * queue, so Run applies them in order with the frames around them. The outgoing collection also
 * serves as the lock that hands the socket between the receive thread and Close.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;

namespace GameLib.GameService
{
    /// <summary>
    /// The game connection: requests to TServer's [CommandID] methods go out with BeginInvokeServiceService; replies and
    /// TClient pushes are read on a background thread and handed, on Run(), to the methods registered for their id.
    /// Status: NoStart -> ConnectingServer -> ConnectServerFailure | WaitLogin -> LoginSucceed (one Run) -> Normal,
    /// or LoginFailure; NormalExit on Close() or when the connection ends.
    /// </summary>
    public class Client<TServer, TClient>
    {
        /// <summary>
        /// One registered method; IsPush decides whether it receives server pushes or replies to
        /// requests.
        /// </summary>
        private class Handler
        {
            public SwitchAction Switch;
            public object Target;
            public MethodInfo Method;
            public bool IsPush;
        }

        /// <summary>
        /// Either a status change (IsStatus, with Status, Info and IsError) or a received frame
        /// (Kind, CommandId, Payload) whose Info is null.
        /// </summary>
        private class Received
        {
            public bool IsStatus;
            public ClientStatus Status;
            public string Info;
            public bool IsError;
            public FrameKind Kind;
            public int CommandId;
            public byte[] Payload;
        }

        private class Outgoing
        {
            public FrameKind Kind;
            public int CommandId;
            public byte[] Buffer;
            public int Length;
        }

        private int receiveBufferSize;
        private int sendBufferSize;
        private int timeout;
        private ulong[] key;
        private bool noDelay;

        /// <summary>
        /// Not locked; it is touched only by RegisterInvokeInstance and Dispatch.
        /// </summary>
        private Dictionary<int, List<Handler>> handlers = new Dictionary<int, List<Handler>>();
        /// <summary>
        /// Filled by the receive thread and drained by Run.
        /// </summary>
        private ConcurrentQueue<Received> received = new ConcurrentQueue<Received>();
        private BlockingCollection<Outgoing> outgoing = new BlockingCollection<Outgoing>();
        private Action<bool, string> report;
        private TcpClient tcp;
        private volatile bool closed;

        public ClientStatus NowStatus { get; private set; }

        /// <summary>
        /// blockSize is kept from the original signature and not used.
        /// </summary>
        public Client(int receiveBufferSize, int sendBufferSize, int timeout, int blockSize, ulong[] key, bool noDelay)
        {
            this.receiveBufferSize = receiveBufferSize;
            this.sendBufferSize = sendBufferSize;
            this.timeout = timeout;
            this.key = key;
            this.noDelay = noDelay;
            NowStatus = ClientStatus.NoStart;
        }

        /// <summary>
        /// Connects on a background thread (to server, else to backupServer), then sends the login message onSendLoginInfo fills.
        /// </summary>
        public void ConnectTo(IPEndPoint server, IPEndPoint backupServer, SendLoginInfoHandler onSendLoginInfo, Action<bool, string> onReportInfo)
        {
            report = onReportInfo;
            NowStatus = ClientStatus.ConnectingServer;
            Thread thread = new Thread(() => Receive(server, backupServer, onSendLoginInfo));
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// Sends a request for the TServer method with this command id; false when not logged in.
        /// </summary>
        public bool BeginInvokeServiceService(int commandId, params object[] args)
        {
            // Requests are refused until Run has applied a LoginSucceed, which keeps the login
            // frame first on the wire.
            if (closed || (NowStatus != ClientStatus.LoginSucceed && NowStatus != ClientStatus.Normal))
            {
                return false;
            }
            MethodInfo method = FrameStream.FindMethod(typeof(TServer), commandId);
            Outgoing request = new Outgoing();
            request.Kind = FrameKind.Request;
            request.CommandId = commandId;
            request.Buffer = FrameStream.Pack(method != null ? FrameStream.ArgumentTypes(method) : null, args, out request.Length);
            try
            {
                // Add throws InvalidOperationException once CompleteAdding has run, after Close or
                // after the connection ended, and that case is reported as false.
                outgoing.Add(request);
            }
            catch (InvalidOperationException)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Registers target's method (found by name and parameter types, or by name alone) for its [CommandID];
        /// registering the same target and method again only replaces its switch.
        /// A push with id N reaches the handlers whose method has the name of TClient's method N (all handlers of N
        /// when TServer has no method N); a reply to N reaches the other handlers of N.
        /// </summary>
        public void RegisterInvokeInstance(SwitchAction switchAction, object target, string methodName, params Type[] types)
        {
            BindingFlags flags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
            MethodInfo method = target.GetType().GetMethod(methodName, flags, null, types ?? Type.EmptyTypes, null);
            if (method == null)
            {
                // The fallback by name alone takes the first method with that name that carries
                // [CommandID], in reflection order.
                foreach (MethodInfo candidate in target.GetType().GetMethods(flags))
                {
                    if (candidate.Name == methodName && Attribute.IsDefined(candidate, typeof(CommandIDAttribute)))
                    {
                        method = candidate;
                        break;
                    }
                }
            }
            CommandIDAttribute id = method == null ? null : (CommandIDAttribute)Attribute.GetCustomAttribute(method, typeof(CommandIDAttribute));
            if (id == null)
            {
                // Before ConnectTo has stored a report callback, this message goes nowhere and the
                // call just returns.
                Report(true, "RegisterInvokeInstance: no [CommandID] method " + target.GetType().Name + "." + methodName);
                return;
            }
            List<Handler> list;
            if (!handlers.TryGetValue(id.CommandID, out list))
            {
                list = new List<Handler>();
                handlers[id.CommandID] = list;
            }
            // For the same target and method only the switch is updated, so registering twice
            // never calls the method twice for one frame.
            foreach (Handler existing in list)
            {
                if (existing.Target == target && existing.Method == method)
                {
                    existing.Switch = switchAction;
                    return;
                }
            }
            MethodInfo pushMethod = FrameStream.FindMethod(typeof(TClient), id.CommandID);
            Handler handler = new Handler();
            handler.Switch = switchAction;
            handler.Target = target;
            handler.Method = method;
            // Example: method Foo has [CommandID(7)]. If TServer has no method 7, Foo is a push
            // handler. If TServer has one and TClient's method 7 is also named Foo, Foo is still a
            // push handler. If TClient's method 7 has another name or does not exist, Foo gets
            // replies to request 7.
            handler.IsPush = FrameStream.FindMethod(typeof(TServer), id.CommandID) == null || (pushMethod != null && pushMethod.Name == method.Name);
            list.Add(handler);
        }

        /// <summary>
        /// On the caller's thread: hands the frames received so far to their handlers, up to and including the next
        /// change of status, and returns NowStatus. LoginSucceed is returned by one Run only, then Normal.
        /// </summary>
        public ClientStatus Run()
        {
            // This is done at the start of the next Run, so exactly one Run returns LoginSucceed.
            if (NowStatus == ClientStatus.LoginSucceed)
            {
                NowStatus = ClientStatus.Normal;
            }
            Received item;
            while (!closed && received.TryDequeue(out item))
            {
                if (item.Info != null)
                {
                    Report(item.IsError, item.Info);
                }
                if (item.IsStatus)
                {
                    NowStatus = item.Status;
                    // Run stops at a status change so the caller sees every status, and later
                    // items wait for the next Run.
                    break;
                }
                if (item.Kind == FrameKind.LoginResult)
                {
                    // The login outcome is carried in CommandId: 1 means accepted and any other
                    // value means rejected.
                    NowStatus = item.CommandId == 1 ? ClientStatus.LoginSucceed : ClientStatus.LoginFailure;
                    break;
                }
                Dispatch(item);
            }
            return NowStatus;
        }

        public void Close()
        {
            // Set first so the receive thread, if it is still connecting, closes its own
            // connection instead of storing it.
            closed = true;
            NowStatus = ClientStatus.NormalExit;
            // Ends the send thread's loop and makes further BeginInvokeServiceService calls return
            // false.
            outgoing.CompleteAdding();
            // This is the same lock Receive holds while storing tcp: either the socket is already
            // stored and is closed here, or Receive sees closed and closes it.
            lock (outgoing)
            {
                if (tcp != null)
                {
                    tcp.Close();
                }
            }
        }

        private void Dispatch(Received item)
        {
            List<Handler> list;
            if (!handlers.TryGetValue(item.CommandId, out list))
            {
                return;
            }
            // Argument types come from TClient for pushes and from TServer for replies.
            MethodInfo wire = item.Kind == FrameKind.Push ? FrameStream.FindMethod(typeof(TClient), item.CommandId) : FrameStream.FindMethod(typeof(TServer), item.CommandId);
            object[] args = null;
            // Iterates a copy because destroyed targets are removed from list inside the loop.
            foreach (Handler handler in list.ToArray())
            {
                if (handler.IsPush != (item.Kind == FrameKind.Push))
                {
                    continue;
                }
                if (handler.Target.Equals(null))
                {
                    // a destroyed script: a UnityEngine.Object equals null once destroyed
                    list.Remove(handler);
                    continue;
                }
                try
                {
                    if (handler.Switch != null)
                    {
                        // A switch that returns null, a destroyed Unity object or boxed false
                        // skips this handler for this frame only.
                        object on = handler.Switch();
                        if (on == null || on.Equals(null) || false.Equals(on))
                        {
                            continue;
                        }
                    }
                    // The payload is decoded once, for the first handler that runs, and the same
                    // args array goes to every later handler; nothing is decoded if no handler
                    // runs.
                    if (args == null)
                    {
                        // With no wire method the handler's own parameter types are used; a push
                        // uses the TClient method's argument types and a reply uses the TServer
                        // method's reply types.
                        Type[] types = wire == null ? FrameStream.ArgumentTypes(handler.Method) : item.Kind == FrameKind.Push ? FrameStream.ArgumentTypes(wire) : FrameStream.ReplyTypes(wire);
                        args = FrameStream.ReadValues(types, item.Payload);
                    }
                    handler.Method.Invoke(handler.Target, args);
                }
                catch (Exception e)
                {
                    // Unwraps the exception thrown inside the handler; a failing handler is
                    // reported and the remaining handlers still run.
                    Exception inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                    Report(true, handler.Method.DeclaringType.Name + "." + handler.Method.Name + ": " + inner);
                }
            }
        }

        private void Receive(IPEndPoint server, IPEndPoint backupServer, SendLoginInfoHandler onSendLoginInfo)
        {
            // The backup server is tried only when the first attempt fails or times out.
            TcpClient connection = Connect(server) ?? Connect(backupServer);
            if (connection == null)
            {
                Enqueue(ClientStatus.ConnectServerFailure, "connect to " + server + " failed", true);
                return;
            }
            // This runs under the lock shared with Close: if Close already ran, the new connection
            // is closed and the thread ends.
            lock (outgoing)
            {
                if (closed)
                {
                    connection.Close();
                    return;
                }
                tcp = connection;
            }
            try
            {
                tcp.NoDelay = noDelay;
                tcp.ReceiveBufferSize = receiveBufferSize;
                tcp.SendBufferSize = sendBufferSize;
                FrameStream frames = new FrameStream(tcp.GetStream(), key);
                Outgoing login = new Outgoing();
                login.Kind = FrameKind.Login;
                // The callback gets FrameStream.HeadLength and returns the buffer and the byte
                // count to send as the login frame.
                login.Buffer = onSendLoginInfo(FrameStream.HeadLength, out login.Length);
                Thread sender = new Thread(() => Send(frames));
                sender.IsBackground = true;
                sender.Start();
                // The login is queued after the sender starts, and since requests are refused
                // until login succeeds, it is the first frame sent.
                outgoing.Add(login);
                Enqueue(ClientStatus.WaitLogin, null, false);
                FrameKind kind;
                int commandId;
                byte[] payload;
                // Read returning false means the server ended the stream; an exception means the
                // connection failed.
                while (frames.Read(out kind, out commandId, out payload))
                {
                    Received frame = new Received();
                    frame.Kind = kind;
                    frame.CommandId = commandId;
                    frame.Payload = payload;
                    received.Enqueue(frame);
                }
                Enqueue(ClientStatus.NormalExit, "connection closed by the server", false);
            }
            catch (Exception e)
            {
                Enqueue(ClientStatus.NormalExit, "connection lost: " + e.Message, true);
            }
            outgoing.CompleteAdding();
            tcp.Close();
        }

        private void Send(FrameStream frames)
        {
            try
            {
                foreach (Outgoing frame in outgoing.GetConsumingEnumerable())
                {
                    frames.Write(frame.Kind, frame.CommandId, frame.Buffer, frame.Length);
                }
            }
            catch (Exception)
            {
                // A write failure closes the socket shared with the receive thread.
                tcp.Close();
            }
        }

        private TcpClient Connect(IPEndPoint endPoint)
        {
            TcpClient connection = new TcpClient(endPoint.AddressFamily);
            try
            {
                // Waits at most timeout milliseconds; on timeout the pending attempt is abandoned
                // and the client is closed below.
                if (connection.ConnectAsync(endPoint.Address, endPoint.Port).Wait(timeout))
                {
                    return connection;
                }
            }
            catch (AggregateException)
            {
            }
            connection.Close();
            return null;
        }

        private void Enqueue(ClientStatus status, string info, bool isError)
        {
            Received item = new Received();
            item.IsStatus = true;
            item.Status = status;
            item.Info = info;
            item.IsError = isError;
            received.Enqueue(item);
        }

        private void Report(bool isException, string info)
        {
            if (report != null)
            {
                report(isException, info);
            }
        }
    }
}
