/*
 * Little-endian writer that grows its array on demand. Instance writes call Reserve, which
 * enlarges Buffer to at least double its size, then store the bytes and advance Position. The
 * static WriteAt overloads write into a caller's array without growing it, so that array must
 * already hold offset plus 4 or 8 bytes. Because Reserve swaps in a new array, callers read the
 * result from Buffer, not from the array they passed.
 */
using System;

namespace GameLib.BetterSerialize
{
    /// <summary>
    /// Writes little-endian values into a byte array that grows as needed (the encoding BytesReader reads).
    /// </summary>
    public class BytesWriter
    {
        internal byte[] Buffer;
        internal int Position;

        internal BytesWriter(byte[] buffer, int position)
        {
            // A null buffer gets room for position bytes plus 64, and the bytes before position
            // are zero.
            Buffer = buffer ?? new byte[position + 64];
            Position = position;
        }

        /// <summary>
        /// A DateTime is its Ticks as 8 bytes.
        /// </summary>
        public static void WriteAt(byte[] buffer, int offset, DateTime value)
        {
            WriteAt(buffer, offset, value.Ticks);
        }

        public static void WriteAt(byte[] buffer, int offset, long value)
        {
            for (int i = 0; i < 8; i++)
            {
                // Byte i holds bits 8i to 8i+7, lowest first, so 0x0102 writes 02 01 00 00 00 00
                // 00 00.
                buffer[offset + i] = (byte)(value >> (8 * i));
            }
        }

        public static void WriteAt(byte[] buffer, int offset, int value)
        {
            for (int i = 0; i < 4; i++)
            {
                buffer[offset + i] = (byte)(value >> (8 * i));
            }
        }

        internal void WriteByte(byte value)
        {
            Reserve(1);
            Buffer[Position++] = value;
        }

        internal void WriteInt16(short value)
        {
            Reserve(2);
            Buffer[Position++] = (byte)value;
            Buffer[Position++] = (byte)(value >> 8);
        }

        internal void WriteInt32(int value)
        {
            Reserve(4);
            WriteAt(Buffer, Position, value);
            Position += 4;
        }

        internal void WriteInt64(long value)
        {
            Reserve(8);
            WriteAt(Buffer, Position, value);
            Position += 8;
        }

        internal void WriteBytes(byte[] value)
        {
            Reserve(value.Length);
            System.Buffer.BlockCopy(value, 0, Buffer, Position, value.Length);
            Position += value.Length;
        }

        private void Reserve(int count)
        {
            if (Position + count > Buffer.Length)
            {
                // For example, length 64, Position 60 and count 8 grow the array to max(128, 68) =
                // 128; doubling avoids a resize on every small write.
                Array.Resize(ref Buffer, Math.Max(Buffer.Length * 2, Position + count));
            }
        }
    }
}
