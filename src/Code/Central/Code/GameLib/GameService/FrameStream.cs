using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using GameLib.BetterSerialize;
using GameLib.Enc;

namespace GameLib.GameService
{
    public enum FrameKind : byte
    {
        Login = 0,          // client -> server: the 48-byte login ticket
        LoginResult = 1,    // server -> client: command id 1 = accepted, 0 = refused; no payload
        Request = 2,        // client -> server: the in-parameters of the TServer method with the command id
        Reply = 3,          // server -> client: that method's out-parameters in order, then its return value
        Push = 4,           // server -> client: the parameters of the TClient method with the command id
    }

    /// <summary>
    /// Reads and writes the frames of the game connection, for the client and the server alike:
    /// int32 length of what follows | byte kind | int32 command id | uint64 seed | payload.
    /// Integers are little-endian; the payload is the serialized values, encrypted with FastEncrypt(key) and the seed.
    /// </summary>
    public class FrameStream
    {
        /// <summary>
        /// 17 bytes: 4 for the length, 1 for the kind, 4 for the command id and 8 for the seed.
        /// </summary>
        public const int HeadLength = 17;

        /// <summary>
        /// This cache is shared by every connection and thread, so FindMethod reads and fills it
        /// only under a lock on it.
        /// </summary>
        private static readonly Dictionary<Type, Dictionary<int, MethodInfo>> commands = new Dictionary<Type, Dictionary<int, MethodInfo>>();

        private Stream stream;
        private FastEncrypt encrypt;
        /// <summary>
        /// The seed starts from the clock and goes up by one per frame, so frames written through
        /// one FrameStream never repeat a seed.
        /// </summary>
        private ulong nextSeed = (ulong)DateTime.Now.Ticks;

        public FrameStream(Stream stream, ulong[] key)
        {
            this.stream = stream;
            encrypt = new FastEncrypt(key);
        }

        /// <summary>
        /// Sends buffer[0, length): HeadLength bytes left free for the header, then the payload (encrypted in place).
        /// </summary>
        public void Write(FrameKind kind, int commandId, byte[] buffer, int length)
        {
            ulong seed = nextSeed++;
            // The length field counts everything after its own 4 bytes. For example, a 20-byte
            // payload makes length 37 and writes 33 here.
            BytesWriter.WriteAt(buffer, 0, length - 4);
            buffer[4] = (byte)kind;
            BytesWriter.WriteAt(buffer, 5, commandId);
            BytesWriter.WriteAt(buffer, 9, (long)seed);
            // The header stays in clear, because the reader needs the seed before it can decrypt
            // the payload.
            encrypt.Encrypt(buffer, HeadLength, length - HeadLength, seed);
            stream.Write(buffer, 0, length);
            stream.Flush();
        }

        public void Write(FrameKind kind, int commandId, Type[] types, object[] values)
        {
            int length;
            byte[] buffer = Pack(types, values, out length);
            Write(kind, commandId, buffer, length);
        }

        /// <summary>
        /// Reads one frame and decrypts its payload; false when the stream ends between frames.
        /// </summary>
        public bool Read(out FrameKind kind, out int commandId, out byte[] payload)
        {
            byte[] head = new byte[HeadLength];
            kind = FrameKind.Login;
            commandId = 0;
            payload = null;
            if (!ReadFully(head, true))
            {
                return false;
            }
            BytesReader reader = new BytesReader(0, HeadLength, head);
            int length = reader.ReadInt32();
            kind = (FrameKind)reader.ReadByte();
            commandId = reader.ReadInt32();
            ulong seed = (ulong)reader.ReadInt64();
            // The length must at least cover kind, id and seed (13 bytes). The payload is the
            // rest, so 33 gives 20 bytes.
            if (length < HeadLength - 4)
            {
                throw new InvalidDataException();
            }
            payload = ReadPayload(length - (HeadLength - 4));
            encrypt.Decrypt(payload, 0, payload.Length, seed);
            return true;
        }

        /// <summary>
        /// The buffer grows only as bytes arrive, so a large claimed length costs memory only once
        /// the data is really sent. A size of 0 gives an empty array.
        /// </summary>
        private byte[] ReadPayload(int size)
        {
            MemoryStream data = new MemoryStream();
            byte[] chunk = new byte[Math.Min(size, 4096)];
            while (data.Length < size)
            {
                int count = stream.Read(chunk, 0, (int)Math.Min(chunk.Length, size - data.Length));
                if (count == 0)
                {
                    throw new EndOfStreamException();
                }
                data.Write(chunk, 0, count);
            }
            return data.ToArray();
        }

        /// <summary>
        /// A clean end is only allowed before the first byte. A stream that stops partway through a
        /// header throws EndOfStreamException.
        /// </summary>
        private bool ReadFully(byte[] buffer, bool endAllowed)
        {
            int read = 0;
            while (read < buffer.Length)
            {
                int count = stream.Read(buffer, read, buffer.Length - read);
                if (count == 0)
                {
                    if (read == 0 && endAllowed)
                    {
                        return false;
                    }
                    throw new EndOfStreamException();
                }
                read += count;
            }
            return true;
        }

        /// <summary>
        /// Serializes values as the given types after HeadLength free bytes; a primitive or enum value of another
        /// type is converted first. length is the used length of the returned buffer.
        /// </summary>
        public static byte[] Pack(Type[] types, object[] values, out int length)
        {
            // The buffer is passed to SerializeTo by ref, so the array returned can be a different
            // one from the array allocated here.
            byte[] buffer = new byte[HeadLength + 64];
            length = HeadLength;
            for (int i = 0; i < values.Length; i++)
            {
                // Without types, each value's own runtime type is used, so a null value there
                // throws NullReferenceException.
                Type type = types != null ? types[i] : values[i].GetType();
                object value = values[i];
                // This makes the serialized width follow the declared type. For example, an int 5
                // sent for a long is written as 5L, and a number sent for an enum becomes that
                // enum.
                if (value != null && value.GetType() != type && (type.IsPrimitive || type.IsEnum))
                {
                    value = type.IsEnum ? Enum.ToObject(type, value) : Convert.ChangeType(value, type);
                }
                length += Serialization.SerializeTo(type, value, ref buffer, length);
            }
            return buffer;
        }

        /// <summary>
        /// Values are read back to back, so types must match what Pack wrote in both order and
        /// count.
        /// </summary>
        public static object[] ReadValues(Type[] types, byte[] payload)
        {
            object[] values = new object[types.Length];
            int offset = 0;
            for (int i = 0; i < types.Length; i++)
            {
                int length;
                values[i] = Serialization.DeserializeFrom(types[i], payload, offset, out length);
                offset += length;
            }
            return values;
        }

        /// <summary>
        /// The method of a service interface marked [CommandID(commandId)], or null.
        /// </summary>
        public static MethodInfo FindMethod(Type service, int commandId)
        {
            lock (commands)
            {
                Dictionary<int, MethodInfo> methods;
                if (!commands.TryGetValue(service, out methods))
                {
                    methods = new Dictionary<int, MethodInfo>();
                    // Only public methods are scanned. When two methods carry the same id, the
                    // first one GetMethods returns keeps it.
                    foreach (MethodInfo method in service.GetMethods())
                    {
                        CommandIDAttribute id = (CommandIDAttribute)Attribute.GetCustomAttribute(method, typeof(CommandIDAttribute));
                        if (id != null && !methods.ContainsKey(id.CommandID))
                        {
                            methods[id.CommandID] = method;
                        }
                    }
                    // Types with no commands are cached too, so an unknown id gives null without
                    // scanning again.
                    commands[service] = methods;
                }
                MethodInfo found;
                methods.TryGetValue(commandId, out found);
                return found;
            }
        }

        /// <summary>
        /// Types of a request or a push: the method's parameters that are not out.
        /// </summary>
        public static Type[] ArgumentTypes(MethodInfo method)
        {
            List<Type> types = new List<Type>();
            foreach (ParameterInfo parameter in method.GetParameters())
            {
                if (!parameter.IsOut)
                {
                    types.Add(parameter.ParameterType);
                }
            }
            return types.ToArray();
        }

        /// <summary>
        /// Types of a reply: the method's out parameters in order, then its return type if not void.
        /// </summary>
        public static Type[] ReplyTypes(MethodInfo method)
        {
            List<Type> types = new List<Type>();
            foreach (ParameterInfo parameter in method.GetParameters())
            {
                if (parameter.IsOut)
                {
                    // An out parameter's type is by-ref (int&). GetElementType gives the plain
                    // type (int) that goes on the wire.
                    types.Add(parameter.ParameterType.GetElementType());
                }
            }
            if (method.ReturnType != typeof(void))
            {
                types.Add(method.ReturnType);
            }
            CommandIDAttribute id = (CommandIDAttribute)Attribute.GetCustomAttribute(method, typeof(CommandIDAttribute));
            if (types.Count == 0 && id != null && id.Types != null)
            {
                // a command with nothing to return answers with the types its [CommandID] names
                return id.Types;
            }
            return types.ToArray();
        }

        /// <summary>
        /// Server side: calls method on service with the request's arguments and returns the reply values (ReplyTypes order).
        /// </summary>
        public static object[] Call(object service, MethodInfo method, object[] arguments)
        {
            ParameterInfo[] parameters = method.GetParameters();
            object[] all = new object[parameters.Length];
            int next = 0;
            for (int i = 0; i < parameters.Length; i++)
            {
                // Arguments come in ArgumentTypes order. The out slots stay null and are filled in
                // by Invoke.
                if (!parameters[i].IsOut)
                {
                    all[i] = arguments[next++];
                }
            }
            // Invoke writes the out values back into all, and the reply is read from there.
            object result = method.Invoke(service, all);
            List<object> reply = new List<object>();
            for (int i = 0; i < parameters.Length; i++)
            {
                if (parameters[i].IsOut)
                {
                    reply.Add(all[i]);
                }
            }
            if (method.ReturnType != typeof(void))
            {
                reply.Add(result);
            }
            return reply.ToArray();
        }
    }
}
