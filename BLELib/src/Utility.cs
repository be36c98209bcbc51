namespace BLELib
{
    using System;

    public static class Utility
    {
        /// <summary>
        /// Returns a new array holding first followed by second.
        /// </summary>
        public static byte[] Combine(byte[] first, byte[] second)
        {
            byte[] result = new byte[first.Length + second.Length];
            Buffer.BlockCopy(first, 0, result, 0, first.Length);
            Buffer.BlockCopy(second, 0, result, first.Length, second.Length);
            return result;
        }
    }
}
