using System;

namespace GameLib.BetterSerialize
{
    /// <summary>
    /// Reads the little-endian values BytesWriter writes, from a position in a byte array.
    /// </summary>
    public class BytesReader
    {
        internal int Position;
        private byte[] buffer;

        /// <summary>
        /// length (the most the caller means to read) is not checked: reads are bounded by the array.
        /// </summary>
        public BytesReader(int position, int length, byte[] buffer)
        {
            Position = position;
            this.buffer = buffer;
        }

        public long ReadInt64()
        {
            long value = 0;
            for (int i = 7; i >= 0; i--)
            {
                value = (value << 8) | buffer[Position + i];
            }
            Position += 8;
            return value;
        }

        public DateTime ReadDateTime()
        {
            return new DateTime(ReadInt64());
        }

        internal byte ReadByte()
        {
            return buffer[Position++];
        }

        internal short ReadInt16()
        {
            short value = (short)(buffer[Position] | (buffer[Position + 1] << 8));
            Position += 2;
            return value;
        }

        internal int ReadInt32()
        {
            int value = buffer[Position] | (buffer[Position + 1] << 8) | (buffer[Position + 2] << 16) | (buffer[Position + 3] << 24);
            Position += 4;
            return value;
        }

        internal byte[] ReadBytes(int count)
        {
            byte[] value = new byte[count];
            Buffer.BlockCopy(buffer, Position, value, 0, count);
            Position += count;
            return value;
        }
    }
}
