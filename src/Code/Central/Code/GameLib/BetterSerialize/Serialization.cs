/*
 * Turns an object into bytes and back by walking its declared type recursively. Write and Read
 * branch in the same order: enum, primitive type codes, Guid, Nullable, collections, then object
 * members. Each read therefore consumes exactly what the matching write produced. Member lists for
 * objects come from GetMembers, which caches them per type under a lock, and RegisterSerializeType
 * only fills that cache early. SerializeTo drives a BytesWriter and DeserializeFrom a BytesReader,
 * and each reports how many bytes it covered.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

namespace GameLib.BetterSerialize
{
    /// <summary>
    /// Binary serializer of the models, little-endian, driven by the declared type:
    /// bool/byte/sbyte 1 byte; short/ushort/char 2; int/uint/float 4; long/ulong/double/DateTime(Ticks) 8; decimal 16; Guid 16;
    /// enum as its underlying type; string as int32 UTF-8 length (-1 = null) and the bytes;
    /// array, List and Dictionary as int32 count (-1 = null) and the elements (key then value);
    /// Nullable as a 0/1 byte and the value; a class as a 0 (null) or 1 byte, then its public fields and then its
    /// public read/write properties, each in declaration order; a struct as its members only.
    /// </summary>
    public static class Serialization
    {
        private static readonly Dictionary<Type, MemberInfo[]> members = new Dictionary<Type, MemberInfo[]>();

        public static void RegisterSerializeType<T>()
        {
            GetMembers(typeof(T));
        }

        /// <summary>
        /// Writes obj at offset; a null or too small buffer is replaced by one of exactly the needed size. Returns the bytes written.
        /// </summary>
        public static int SerializeTo<T>(T obj, ref byte[] buffer, int offset)
        {
            return SerializeTo(typeof(T), obj, ref buffer, offset);
        }

        public static int SerializeTo(Type type, object obj, ref byte[] buffer, int offset)
        {
            BytesWriter writer = new BytesWriter(buffer, offset);
            Write(writer, type, obj);
            // writer.Buffer is still the caller's array when nothing grew it. Otherwise the grown
            // copy, which keeps the bytes before offset, is trimmed to exactly Position bytes.
            // Example: a 10-byte buffer, offset 4 and a 9-byte value give Position 13, so buffer
            // becomes a new 13-byte array.
            if (buffer == null || buffer.Length < writer.Position)
            {
                buffer = new byte[writer.Position];
                Buffer.BlockCopy(writer.Buffer, 0, buffer, 0, writer.Position);
            }
            // The count excludes offset: 13 - 4 = 9 in the example above.
            return writer.Position - offset;
        }

        /// <summary>
        /// Reads a T at offset; length is the number of bytes read.
        /// </summary>
        public static T DeserializeFrom<T>(byte[] data, int offset, out int length)
        {
            return (T)DeserializeFrom(typeof(T), data, offset, out length);
        }

        public static object DeserializeFrom(Type type, byte[] data, int offset, out int length)
        {
            BytesReader reader = new BytesReader(offset, data.Length - offset, data);
            object value = Read(reader, type);
            // length is the number of bytes consumed, so values packed back to back can be read by
            // advancing offset by it.
            length = reader.Position - offset;
            return value;
        }

        private static void Write(BytesWriter writer, Type type, object value)
        {
            // An enum is written as its underlying integer; Convert.ChangeType turns the boxed
            // enum into a boxed number of that type.
            if (type.IsEnum)
            {
                type = Enum.GetUnderlyingType(type);
                value = Convert.ChangeType(value, type);
            }
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Boolean: writer.WriteByte((bool)value ? (byte)1 : (byte)0); return;
                case TypeCode.Byte: writer.WriteByte((byte)value); return;
                case TypeCode.SByte: writer.WriteByte((byte)(sbyte)value); return;
                case TypeCode.Int16: writer.WriteInt16((short)value); return;
                // Unsigned types are cast to the signed type of the same width without changing
                // bits: ushort 65535 becomes short -1, is written FF FF, and Read casts it back to
                // 65535.
                case TypeCode.UInt16: writer.WriteInt16((short)(ushort)value); return;
                case TypeCode.Char: writer.WriteInt16((short)(char)value); return;
                case TypeCode.Int32: writer.WriteInt32((int)value); return;
                case TypeCode.UInt32: writer.WriteInt32((int)(uint)value); return;
                case TypeCode.Int64: writer.WriteInt64((long)value); return;
                case TypeCode.UInt64: writer.WriteInt64((long)(ulong)value); return;
                // Floating-point values go out as their raw IEEE bit patterns, so NaN and -0.0
                // round-trip exactly.
                case TypeCode.Single: writer.WriteInt32(BitConverter.SingleToInt32Bits((float)value)); return;
                case TypeCode.Double: writer.WriteInt64(BitConverter.DoubleToInt64Bits((double)value)); return;
                case TypeCode.DateTime: writer.WriteInt64(((DateTime)value).Ticks); return;
                case TypeCode.Decimal:
                    // decimal.GetBits yields four ints (low, middle, high, then scale and sign),
                    // 16 bytes in all, and Read rebuilds them in the same order.
                    foreach (int part in decimal.GetBits((decimal)value))
                    {
                        writer.WriteInt32(part);
                    }
                    return;
                case TypeCode.String:
                    if (value == null)
                    {
                        // -1 marks null, while an empty string writes length 0 and no bytes.
                        writer.WriteInt32(-1);
                        return;
                    }
                    byte[] text = Encoding.UTF8.GetBytes((string)value);
                    // The prefix counts UTF-8 bytes, not characters, so "é" writes length 2.
                    writer.WriteInt32(text.Length);
                    writer.WriteBytes(text);
                    return;
            }
            if (type == typeof(Guid))
            {
                // A Guid is 16 bytes with no prefix, and Read takes exactly 16 back.
                writer.WriteBytes(((Guid)value).ToByteArray());
                return;
            }
            if (Nullable.GetUnderlyingType(type) != null)
            {
                // A boxed Nullable that has a value is boxed as the plain value, so after the 1
                // marker it is written with the underlying type.
                writer.WriteByte(value == null ? (byte)0 : (byte)1);
                if (value != null)
                {
                    Write(writer, Nullable.GetUnderlyingType(type), value);
                }
                return;
            }
            if (type.IsArray || IsGeneric(type, typeof(List<>)) || IsGeneric(type, typeof(Dictionary<,>)))
            {
                ICollection items = (ICollection)value;
                // The count comes from ICollection, so arrays, lists and dictionaries share one
                // prefix format: -1 means null and 0 means an empty collection.
                writer.WriteInt32(items == null ? -1 : items.Count);
                if (items == null)
                {
                    return;
                }
                if (type == typeof(byte[]))
                {
                    // A byte[] is copied in one block rather than element by element, and the
                    // bytes are the same either way.
                    writer.WriteBytes((byte[])value);
                }
                else if (type.IsArray || IsGeneric(type, typeof(List<>)))
                {
                    Type itemType = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                    foreach (object item in items)
                    {
                        Write(writer, itemType, item);
                    }
                }
                else
                {
                    Type[] pair = type.GetGenericArguments();
                    // Entries are written key then value, in the dictionary's enumeration order.
                    foreach (DictionaryEntry entry in (IDictionary)value)
                    {
                        Write(writer, pair[0], entry.Key);
                        Write(writer, pair[1], entry.Value);
                    }
                }
                return;
            }
            if (!type.IsValueType)
            {
                // Only reference types get the presence byte, and a struct goes straight to its
                // members. Example: a class with int A = 5 and string B = null writes 01, 05 00 00
                // 00, FF FF FF FF, nine bytes.
                writer.WriteByte(value == null ? (byte)0 : (byte)1);
                if (value == null)
                {
                    return;
                }
            }
            foreach (MemberInfo member in GetMembers(type))
            {
                FieldInfo field = member as FieldInfo;
                if (field != null)
                {
                    Write(writer, field.FieldType, field.GetValue(value));
                }
                else
                {
                    PropertyInfo property = (PropertyInfo)member;
                    Write(writer, property.PropertyType, property.GetValue(value, null));
                }
            }
        }

        private static object Read(BytesReader reader, Type type)
        {
            if (type.IsEnum)
            {
                // The underlying integer is read and converted back to the enum, and values that
                // match no named member are accepted too.
                return Enum.ToObject(type, Read(reader, Enum.GetUnderlyingType(type)));
            }
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Boolean: return reader.ReadByte() != 0;
                case TypeCode.Byte: return reader.ReadByte();
                case TypeCode.SByte: return (sbyte)reader.ReadByte();
                case TypeCode.Int16: return reader.ReadInt16();
                case TypeCode.UInt16: return (ushort)reader.ReadInt16();
                case TypeCode.Char: return (char)reader.ReadInt16();
                case TypeCode.Int32: return reader.ReadInt32();
                case TypeCode.UInt32: return (uint)reader.ReadInt32();
                case TypeCode.Int64: return reader.ReadInt64();
                case TypeCode.UInt64: return (ulong)reader.ReadInt64();
                case TypeCode.Single: return BitConverter.Int32BitsToSingle(reader.ReadInt32());
                case TypeCode.Double: return BitConverter.Int64BitsToDouble(reader.ReadInt64());
                case TypeCode.DateTime: return reader.ReadDateTime();
                case TypeCode.Decimal:
                    // C# evaluates array initializer elements left to right, so the four ints come
                    // back in the order GetBits wrote them.
                    return new decimal(new int[] { reader.ReadInt32(), reader.ReadInt32(), reader.ReadInt32(), reader.ReadInt32() });
                case TypeCode.String:
                    int textLength = reader.ReadInt32();
                    return textLength < 0 ? null : Encoding.UTF8.GetString(reader.ReadBytes(textLength));
            }
            if (type == typeof(Guid))
            {
                return new Guid(reader.ReadBytes(16));
            }
            if (Nullable.GetUnderlyingType(type) != null)
            {
                // A 0 marker gives null; otherwise the value is read as the underlying type and
                // boxed, and that box stands for the nullable.
                return reader.ReadByte() == 0 ? null : Read(reader, Nullable.GetUnderlyingType(type));
            }
            if (type.IsArray || IsGeneric(type, typeof(List<>)) || IsGeneric(type, typeof(Dictionary<,>)))
            {
                int count = reader.ReadInt32();
                if (count < 0)
                {
                    return null;
                }
                if (type == typeof(byte[]))
                {
                    return reader.ReadBytes(count);
                }
                if (type.IsArray)
                {
                    Array array = Array.CreateInstance(type.GetElementType(), count);
                    for (int i = 0; i < count; i++)
                    {
                        array.SetValue(Read(reader, type.GetElementType()), i);
                    }
                    return array;
                }
                Type[] arguments = type.GetGenericArguments();
                // Past the array check only List<> and Dictionary<,> reach this point, so one
                // generic argument means a list.
                if (arguments.Length == 1)
                {
                    IList list = (IList)Activator.CreateInstance(type);
                    for (int i = 0; i < count; i++)
                    {
                        list.Add(Read(reader, arguments[0]));
                    }
                    return list;
                }
                IDictionary dictionary = (IDictionary)Activator.CreateInstance(type);
                for (int i = 0; i < count; i++)
                {
                    object key = Read(reader, arguments[0]);
                    // The key is read before the value to mirror Write, and a repeated key
                    // overwrites the earlier entry rather than throwing.
                    dictionary[key] = Read(reader, arguments[1]);
                }
                return dictionary;
            }
            // Structs have no presence byte, so the marker is read only for reference types,
            // matching Write.
            if (!type.IsValueType && reader.ReadByte() == 0)
            {
                return null;
            }
            // nonPublic true lets a class with a private parameterless constructor be created; a
            // struct is created as a zeroed box.
            object value = Activator.CreateInstance(type, true);
            foreach (MemberInfo member in GetMembers(type))
            {
                FieldInfo field = member as FieldInfo;
                if (field != null)
                {
                    // For a struct, SetValue changes the boxed copy held in value, which is what
                    // gets returned, so struct members are filled too.
                    field.SetValue(value, Read(reader, field.FieldType));
                }
                else
                {
                    PropertyInfo property = (PropertyInfo)member;
                    property.SetValue(value, Read(reader, property.PropertyType), null);
                }
            }
            return value;
        }

        private static bool IsGeneric(Type type, Type definition)
        {
            return type.IsGenericType && type.GetGenericTypeDefinition() == definition;
        }

        private static MemberInfo[] GetMembers(Type type)
        {
            lock (members)
            {
                MemberInfo[] list;
                if (!members.TryGetValue(type, out list))
                {
                    List<MemberInfo> found = new List<MemberInfo>();
                    // Public instance fields are taken, inherited public ones included; non-public
                    // fields are never serialized.
                    List<FieldInfo> fields = new List<FieldInfo>(type.GetFields(BindingFlags.Public | BindingFlags.Instance));
                    // Sorting by metadata token gives a fixed order that the writer and the reader
                    // compute identically, instead of relying on the order reflection returns.
                    fields.Sort((a, b) => a.MetadataToken.CompareTo(b.MetadataToken));
                    found.AddRange(fields.ToArray());
                    List<PropertyInfo> properties = new List<PropertyInfo>();
                    foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
                    {
                        // A property is kept only if it has a public getter, a public setter and
                        // no index parameters, because Read must set each property that Write
                        // wrote.
                        if (property.GetGetMethod() != null && property.GetSetMethod() != null && property.GetIndexParameters().Length == 0)
                        {
                            properties.Add(property);
                        }
                    }
                    properties.Sort((a, b) => a.MetadataToken.CompareTo(b.MetadataToken));
                    found.AddRange(properties.ToArray());
                    list = found.ToArray();
                    members[type] = list;
                }
                return list;
            }
        }
    }
}
