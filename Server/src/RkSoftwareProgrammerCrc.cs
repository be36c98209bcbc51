using System.Collections.Generic;
using System.Linq;

namespace Server
{
    /// <summary>
    /// Checksums of the RK firmware update: the one-byte XOR checksum of a DFU frame, and the CRC-32
    /// of an image as the STM32 CRC unit computes it (32-bit words, MSB first, no reflection, no
    /// final XOR).
    /// </summary>
    public class RkSoftwareProgrammerCrc
    {
        private readonly uint[] table = new uint[256];
        private readonly uint initial;

        public RkSoftwareProgrammerCrc(uint polynomial, uint initial)
        {
            this.initial = initial;
            for (uint i = 0; i < 256; i++)
            {
                uint crc = i << 24;
                for (int bit = 0; bit < 8; bit++)
                    crc = (crc & 0x80000000) != 0 ? (crc << 1) ^ polynomial : crc << 1;
                table[i] = crc;
            }
        }

        /// <summary>
        /// Frame checksum: the message type XORed with every payload byte.
        /// </summary>
        public static byte Encode(int message_type, List<byte> data)
        {
            byte checksum = (byte)message_type;
            foreach (byte b in data)
                checksum ^= b;
            return checksum;
        }

        /// <summary>
        /// CRC of data, continued from crc_place with the last value in crc_calc, so growing
        /// prefixes of one image cost only their new bytes; reset both to start over. Only whole
        /// words are kept in crc_place/crc_calc; a last partial word is padded with 0xFF (erased
        /// flash). The mode names the algorithm ("stm32fast": the STM32 CRC by table); endian
        /// "big" reads each word's bytes first to last, "little" last to first.
        /// </summary>
        public uint Crc_compute(byte[] data, ref int crc_place, ref List<int> crc_calc, string mode, string endian)
        {
            uint crc = crc_calc.Count > 0 ? (uint)crc_calc.Last() : initial;
            int whole = data.Length - data.Length % 4;
            for (; crc_place < whole; crc_place += 4)
                crc = Crc_word(crc, data, crc_place, endian);
            crc_calc.Add((int)crc);
            if (whole == data.Length)
                return crc;
            byte[] last = new byte[] { 0xFF, 0xFF, 0xFF, 0xFF };
            System.Array.Copy(data, whole, last, 0, data.Length - whole);
            return Crc_word(crc, last, 0, endian);
        }

        private uint Crc_word(uint crc, byte[] data, int index, string endian)
        {
            for (int i = 0; i < 4; i++)
                crc = (crc << 8) ^ table[(crc >> 24) ^ data[index + (endian == "big" ? i : 3 - i)]];
            return crc;
        }
    }
}
