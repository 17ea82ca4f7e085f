namespace GameLib.Enc
{
    /// <summary>
    /// Symmetric stream cipher: a SplitMix64 keystream driven by the key and a seed; each byte is xored with one
    /// keystream byte and another is added. Encrypt and Decrypt work in place and undo each other for the same seed.
    /// </summary>
    public class FastEncrypt
    {
        private ulong[] key;

        public FastEncrypt(ulong[] key)
        {
            this.key = key;
        }

        public void Encrypt(byte[] data, int offset, int count, ulong seed)
        {
            ulong state = seed;
            for (int i = 0; i < count; i++)
            {
                ulong stream = Next(ref state, i);
                data[offset + i] = (byte)((data[offset + i] ^ (byte)stream) + (byte)(stream >> 32));
            }
        }

        public void Decrypt(byte[] data, int offset, int count, ulong seed)
        {
            ulong state = seed;
            for (int i = 0; i < count; i++)
            {
                ulong stream = Next(ref state, i);
                data[offset + i] = (byte)((byte)(data[offset + i] - (byte)(stream >> 32)) ^ (byte)stream);
            }
        }

        private ulong Next(ref ulong state, int index)
        {
            state += 0x9E3779B97F4A7C15UL + key[index % key.Length];
            ulong z = state;
            z = (z ^ (z >> 30)) * 0xBF58476D1CE4E5B9UL;
            z = (z ^ (z >> 27)) * 0x94D049BB133111EBUL;
            return z ^ (z >> 31);
        }
    }
}
