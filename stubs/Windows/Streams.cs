// Stand-in for Windows.Storage.Streams (WinRT, not on this machine): byte buffers written and
// read through DataWriter and DataReader.
using System;
using System.Collections.Generic;

namespace Windows.Storage.Streams
{
    public interface IBuffer
    {
        uint Length { get; }
    }

    internal sealed class ByteBuffer : IBuffer
    {
        internal readonly byte[] Bytes;
        internal ByteBuffer(byte[] bytes) { Bytes = bytes; }
        public uint Length => (uint)Bytes.Length;
    }

    public sealed class DataWriter
    {
        private readonly List<byte> _bytes = new List<byte>();

        public void WriteBytes(byte[] value) => _bytes.AddRange(value);

        /// <summary>Hands over what was written since the last detach and starts empty again.</summary>
        public IBuffer DetachBuffer()
        {
            var buffer = new ByteBuffer(_bytes.ToArray());
            _bytes.Clear();
            return buffer;
        }
    }

    public sealed class DataReader
    {
        private readonly byte[] _bytes;
        private int _position;

        private DataReader(byte[] bytes) { _bytes = bytes; }

        public static DataReader FromBuffer(IBuffer buffer) => new DataReader(((ByteBuffer)buffer).Bytes);

        public uint UnconsumedBufferLength => (uint)(_bytes.Length - _position);

        /// <summary>Fills value from the unread bytes; throws when fewer are left.</summary>
        public void ReadBytes(byte[] value)
        {
            if (value.Length > UnconsumedBufferLength)
                throw new ArgumentOutOfRangeException(nameof(value), "Not enough unread bytes in the buffer.");
            Array.Copy(_bytes, _position, value, 0, value.Length);
            _position += value.Length;
        }
    }
}
