// Stand-in for ModbusTCP (not served here): a Modbus TCP master over TcpClient (MBAP header,
// function codes 1, 2, 3, 4, 5, 6, 15, 16).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;

namespace ModbusTCP
{
    /// <summary>
    /// Talks to one Modbus TCP slave. The id of each call goes out as the transaction id and comes
    /// back with its reply. A reply is raised through OnResponseData (its data: the bytes after
    /// the byte count for reads, the echoed address and value for writes); a Modbus exception
    /// reply, or a link problem, through OnException with the code: 1 to 11 from the slave,
    /// 253 not connected, 254 connection lost, 255 no reply in time.
    /// </summary>
    public class Master : IDisposable
    {
        public delegate void ResponseData(ushort id, byte unit, byte function, byte[] data);
        public delegate void ExceptionData(ushort id, byte unit, byte function, byte exception);

        public event ResponseData OnResponseData;
        public event ExceptionData OnException;

        private const byte FC_READ_COILS = 1;
        private const byte FC_READ_DISCRETE_INPUTS = 2;
        private const byte FC_READ_HOLDING_REGISTERS = 3;
        private const byte FC_READ_INPUT_REGISTERS = 4;
        private const byte FC_WRITE_SINGLE_COIL = 5;
        private const byte FC_WRITE_SINGLE_REGISTER = 6;
        private const byte FC_WRITE_MULTIPLE_COILS = 15;
        private const byte FC_WRITE_MULTIPLE_REGISTERS = 16;

        private const byte EXCEPTION_NOT_CONNECTED = 253;
        private const byte EXCEPTION_CONNECTION_LOST = 254;
        private const byte EXCEPTION_TIMEOUT = 255;

        private const int CONNECT_TIMEOUT_MS = 3000;
        private const int REPLY_TIMEOUT_MS = 500;

        private TcpClient _client;
        private NetworkStream _stream;
        private readonly bool _asyncReplies;
        private readonly object _sendLock = new object();
        private readonly object _readLock = new object();
        private readonly Dictionary<ushort, TaskCompletionSource<byte[]>> _waiting = new Dictionary<ushort, TaskCompletionSource<byte[]>>();

        public bool connected { get; private set; }

        /// <summary>
        /// Connects at once and throws when the slave cannot be reached. With asyncReplies a
        /// background thread reads the replies and raises the events; without it each call waits
        /// for its own reply before it returns.
        /// </summary>
        public Master(string ip, ushort port, bool asyncReplies)
        {
            _asyncReplies = asyncReplies;
            _client = new TcpClient();
            try
            {
                if (!_client.ConnectAsync(ip, port).Wait(CONNECT_TIMEOUT_MS))
                    throw new SocketException((int)SocketError.TimedOut);
            }
            catch (Exception e)
            {
                _client.Close();
                Exception cause = (e as AggregateException)?.GetBaseException() ?? e;
                ExceptionDispatchInfo.Capture(cause).Throw();
            }
            _stream = _client.GetStream();
            connected = true;

            if (_asyncReplies)
                new Thread(ReceiveLoop) { IsBackground = true, Name = "ModbusTCP receive" }.Start();
        }

        public void ReadCoils(ushort id, byte unit, ushort startAddress, ushort numInputs)
            => Send(id, unit, FC_READ_COILS, Word(startAddress, numInputs));

        public void ReadDiscreteInputs(ushort id, byte unit, ushort startAddress, ushort numInputs)
            => Send(id, unit, FC_READ_DISCRETE_INPUTS, Word(startAddress, numInputs));

        public void ReadHoldingRegister(ushort id, byte unit, ushort startAddress, ushort numInputs)
            => Send(id, unit, FC_READ_HOLDING_REGISTERS, Word(startAddress, numInputs));

        /// <summary>
        /// Waits for the reply and puts its register bytes in values; on an exception reply or
        /// with no reply in time, values stays as it was and OnException is raised.
        /// </summary>
        public void ReadHoldingRegister(ushort id, byte unit, ushort startAddress, ushort numInputs, ref byte[] values)
        {
            byte[] reply = SendAndWait(id, unit, FC_READ_HOLDING_REGISTERS, Word(startAddress, numInputs));
            if (reply != null)
                values = Data(reply);
        }

        public void ReadInputRegister(ushort id, byte unit, ushort startAddress, ushort numInputs)
            => Send(id, unit, FC_READ_INPUT_REGISTERS, Word(startAddress, numInputs));

        public void WriteSingleCoils(ushort id, byte unit, ushort startAddress, bool onOff)
            => Send(id, unit, FC_WRITE_SINGLE_COIL, Word(startAddress, onOff ? (ushort)0xFF00 : (ushort)0x0000));

        /// <summary>Writes the first two bytes of values (high byte first) to one register.</summary>
        public void WriteSingleRegister(ushort id, byte unit, ushort startAddress, byte[] values)
        {
            byte[] pdu = Word(startAddress, 0);
            pdu[2] = values.Length > 0 ? values[0] : (byte)0;
            pdu[3] = values.Length > 1 ? values[1] : (byte)0;
            Send(id, unit, FC_WRITE_SINGLE_REGISTER, pdu);
        }

        /// <summary>Writes numBits coils, packed eight to a byte in values, lowest bit first.</summary>
        public void WriteMultipleCoils(ushort id, byte unit, ushort startAddress, ushort numBits, byte[] values)
        {
            int byteCount = (numBits + 7) / 8;
            byte[] pdu = new byte[5 + byteCount];
            Word(startAddress, numBits).CopyTo(pdu, 0);
            pdu[4] = (byte)byteCount;
            Array.Copy(values, 0, pdu, 5, Math.Min(byteCount, values.Length));
            Send(id, unit, FC_WRITE_MULTIPLE_COILS, pdu);
        }

        /// <summary>Writes values to consecutive registers, two bytes a register; an odd last
        /// byte is padded with zero.</summary>
        public void WriteMultipleRegister(ushort id, byte unit, ushort startAddress, byte[] values)
        {
            int registers = (values.Length + 1) / 2;
            byte[] pdu = new byte[5 + registers * 2];
            Word(startAddress, (ushort)registers).CopyTo(pdu, 0);
            pdu[4] = (byte)(registers * 2);
            values.CopyTo(pdu, 5);
            Send(id, unit, FC_WRITE_MULTIPLE_REGISTERS, pdu);
        }

        public void disconnect()
        {
            connected = false;
            _stream?.Close();
            _client?.Close();
            _stream = null;
            _client = null;
        }

        public void Dispose() => disconnect();

        private static byte[] Word(ushort first, ushort second)
            => new[] { (byte)(first >> 8), (byte)first, (byte)(second >> 8), (byte)second };

        /// <summary>The part of a reply PDU handed to callers.</summary>
        private static byte[] Data(byte[] pdu)
        {
            bool isRead = pdu[0] <= FC_READ_INPUT_REGISTERS;
            int start = isRead ? 2 : 1;
            int length = isRead ? Math.Min(pdu[1], pdu.Length - 2) : pdu.Length - 1;
            byte[] data = new byte[Math.Max(length, 0)];
            Array.Copy(pdu, start, data, 0, data.Length);
            return data;
        }

        private bool Write(ushort id, byte unit, byte function, byte[] pdu)
        {
            if (!connected || _stream == null)
            {
                OnException?.Invoke(id, unit, function, EXCEPTION_NOT_CONNECTED);
                return false;
            }

            // MBAP header: transaction id, protocol id 0, length of unit + PDU, unit id.
            byte[] frame = new byte[8 + pdu.Length];
            frame[0] = (byte)(id >> 8);
            frame[1] = (byte)id;
            int length = 2 + pdu.Length;
            frame[4] = (byte)(length >> 8);
            frame[5] = (byte)length;
            frame[6] = unit;
            frame[7] = function;
            pdu.CopyTo(frame, 8);
            try
            {
                lock (_sendLock)
                    _stream.Write(frame, 0, frame.Length);
                return true;
            }
            catch (Exception)
            {
                connected = false;
                OnException?.Invoke(id, unit, function, EXCEPTION_CONNECTION_LOST);
                return false;
            }
        }

        private void Send(ushort id, byte unit, byte function, byte[] pdu)
        {
            if (!Write(id, unit, function, pdu) || _asyncReplies)
                return;
            ReadOneReply(id, unit, function);
        }

        /// <summary>Returns the reply PDU, or null after raising OnException.</summary>
        private byte[] SendAndWait(ushort id, byte unit, byte function, byte[] pdu)
        {
            if (!_asyncReplies)
            {
                if (!Write(id, unit, function, pdu))
                    return null;
                return ReadOneReply(id, unit, function, raiseResponse: false);
            }

            var waiter = new TaskCompletionSource<byte[]>();
            lock (_waiting)
                _waiting[id] = waiter;
            if (Write(id, unit, function, pdu) && waiter.Task.Wait(REPLY_TIMEOUT_MS))
                return Dispatch(id, unit, waiter.Task.Result, raiseResponse: false) ? waiter.Task.Result : null;

            lock (_waiting)
                _waiting.Remove(id);
            if (connected)
                OnException?.Invoke(id, unit, function, EXCEPTION_TIMEOUT);
            return null;
        }

        /// <summary>Reads frames until the one for id arrives (or the link fails or times out).</summary>
        private byte[] ReadOneReply(ushort id, byte unit, byte function, bool raiseResponse = true)
        {
            lock (_readLock)
            {
                try
                {
                    _stream.ReadTimeout = REPLY_TIMEOUT_MS;
                    while (true)
                    {
                        ReadFrame(out ushort replyId, out byte replyUnit, out byte[] pdu);
                        if (replyId != id)
                            continue;
                        if (Dispatch(replyId, replyUnit, pdu, raiseResponse))
                            return pdu;
                        return null;
                    }
                }
                catch (IOException e) when (e.InnerException is SocketException s && s.SocketErrorCode == SocketError.TimedOut)
                {
                    OnException?.Invoke(id, unit, function, EXCEPTION_TIMEOUT);
                }
                catch (Exception)
                {
                    connected = false;
                    OnException?.Invoke(id, unit, function, EXCEPTION_CONNECTION_LOST);
                }
                return null;
            }
        }

        private void ReceiveLoop()
        {
            NetworkStream stream = _stream;
            try
            {
                while (connected && stream == _stream)
                {
                    ReadFrame(out ushort id, out byte unit, out byte[] pdu);
                    TaskCompletionSource<byte[]> waiter = null;
                    lock (_waiting)
                    {
                        if (_waiting.TryGetValue(id, out waiter))
                            _waiting.Remove(id);
                    }
                    if (waiter != null)
                        waiter.SetResult(pdu);
                    else
                        Dispatch(id, unit, pdu, raiseResponse: true);
                }
            }
            catch (Exception)
            {
                // Closed by disconnect, or dropped by the slave.
                if (connected && stream == _stream)
                {
                    connected = false;
                    OnException?.Invoke(0, 0, 0, EXCEPTION_CONNECTION_LOST);
                }
            }
        }

        /// <summary>Raises OnException for an exception reply and returns false; otherwise
        /// raises OnResponseData when asked and returns true.</summary>
        private bool Dispatch(ushort id, byte unit, byte[] pdu, bool raiseResponse)
        {
            byte function = pdu[0];
            if ((function & 0x80) != 0)
            {
                OnException?.Invoke(id, unit, (byte)(function & 0x7F), pdu.Length > 1 ? pdu[1] : (byte)0);
                return false;
            }
            if (raiseResponse)
                OnResponseData?.Invoke(id, unit, function, Data(pdu));
            return true;
        }

        private void ReadFrame(out ushort id, out byte unit, out byte[] pdu)
        {
            byte[] header = ReadExactly(7);
            id = (ushort)((header[0] << 8) | header[1]);
            int length = (header[4] << 8) | header[5];
            unit = header[6];
            pdu = ReadExactly(length - 1);
            if (pdu.Length == 0)
                throw new IOException("Empty Modbus reply.");
        }

        private byte[] ReadExactly(int count)
        {
            byte[] buffer = new byte[Math.Max(count, 0)];
            int read = 0;
            while (read < buffer.Length)
            {
                int n = _stream.Read(buffer, read, buffer.Length - read);
                if (n == 0)
                    throw new IOException("The Modbus slave closed the connection.");
                read += n;
            }
            return buffer;
        }
    }
}
