// Stand-in for RJCP.IO.Ports (the package is not served here): only the members the library
// calls, handing on to System.IO.Ports.SerialPort.
using System;

namespace RJCP.IO.Ports
{
    /// <summary>
    /// Hands each member on to a System.IO.Ports.SerialPort, except StopBits, and its enums hold
    /// fewer values than RJCP's: Parity only None and Odd, StopBits only One, Handshake only None.
    /// </summary>
    public enum Parity { None, Odd }

    public enum StopBits { One }

    public enum Handshake { None }

    public class SerialPortStream : IDisposable
    {
        private readonly System.IO.Ports.SerialPort port = new System.IO.Ports.SerialPort();
        private StopBits stopBits = StopBits.One;

        public static string[] GetPortNames() { return System.IO.Ports.SerialPort.GetPortNames(); }

        public bool IsOpen { get { return port.IsOpen; } }
        public int BaudRate { get { return port.BaudRate; } set { port.BaudRate = value; } }
        public int DataBits { get { return port.DataBits; } set { port.DataBits = value; } }
        public string PortName { get { return port.PortName; } set { port.PortName = value; } }
        public bool DtrEnable { get { return port.DtrEnable; } set { port.DtrEnable = value; } }
        public bool RtsEnable { get { return port.RtsEnable; } set { port.RtsEnable = value; } }
        public int ReadTimeout { get { return port.ReadTimeout; } set { port.ReadTimeout = value; } }
        public int WriteTimeout { get { return port.WriteTimeout; } set { port.WriteTimeout = value; } }
        public int BytesToRead { get { return port.BytesToRead; } }

        // The two libraries number stop bits differently (System.IO.Ports has None = 0): map by name.
        public StopBits StopBits
        {
            get { return stopBits; }
            // The port always gets one stop bit whatever is set, unlike RJCP, which applies the
            // value.
            set { stopBits = value; port.StopBits = System.IO.Ports.StopBits.One; }
        }

        public Parity Parity
        {
            get { return (Parity)Enum.Parse(typeof(Parity), port.Parity.ToString()); }
            set { port.Parity = (System.IO.Ports.Parity)Enum.Parse(typeof(System.IO.Ports.Parity), value.ToString()); }
        }

        public Handshake Handshake
        {
            get { return (Handshake)Enum.Parse(typeof(Handshake), port.Handshake.ToString()); }
            set { port.Handshake = (System.IO.Ports.Handshake)Enum.Parse(typeof(System.IO.Ports.Handshake), value.ToString()); }
        }

        public void Open() { port.Open(); }
        public void Close() { port.Close(); }
        public int ReadByte() { return port.ReadByte(); }
        public string ReadExisting() { return port.ReadExisting(); }
        public void Write(byte[] buffer, int offset, int count) { port.Write(buffer, offset, count); }
        public void Dispose() { port.Dispose(); }
    }
}
