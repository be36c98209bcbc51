// Stand-in for RJCP.SerialPortStream (not served here): hands on to System.IO.Ports.SerialPort.
using System;

namespace RJCP.IO.Ports
{
    public enum Parity
    {
        None,
        Odd,
        Even,
        Mark,
        Space
    }

    public class SerialDataReceivedEventArgs : EventArgs
    {
    }

    /// <summary>
    /// A serial port with the settings and calls the project uses, each passed to one
    /// System.IO.Ports.SerialPort. DataReceived is raised with this object as sender.
    /// </summary>
    public class SerialPortStream
    {
        private readonly System.IO.Ports.SerialPort _port = new System.IO.Ports.SerialPort();

        public event EventHandler<SerialDataReceivedEventArgs> DataReceived;

        public SerialPortStream()
        {
            _port.DataReceived += (s, e) => DataReceived?.Invoke(this, new SerialDataReceivedEventArgs());
        }

        public string PortName { get => _port.PortName; set => _port.PortName = value; }
        public int BaudRate { get => _port.BaudRate; set => _port.BaudRate = value; }
        public int DataBits { get => _port.DataBits; set => _port.DataBits = value; }
        public Parity Parity { get => (Parity)_port.Parity; set => _port.Parity = (System.IO.Ports.Parity)value; }
        public int WriteTimeout { get => _port.WriteTimeout; set => _port.WriteTimeout = value; }

        public bool IsOpen => _port.IsOpen;
        public int BytesToRead => _port.IsOpen ? _port.BytesToRead : 0;

        /// <summary>Opens the port with the settings as they are.</summary>
        public void OpenDirect() => _port.Open();
        public void Close() => _port.Close();
        public void DiscardInBuffer() => _port.DiscardInBuffer();

        public int Read(byte[] buffer, int offset, int count) => _port.Read(buffer, offset, count);
        public int ReadByte() => _port.ReadByte();
        public string ReadLine() => _port.ReadLine();
        public void Write(byte[] buffer, int offset, int count) => _port.Write(buffer, offset, count);
        public void WriteLine(string text) => _port.WriteLine(text);
    }
}
