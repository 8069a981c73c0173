/*
 * Holds serial port settings, filled either from one of three preset profiles or property by
 * property. When no preset applies, the fields start at 38400 baud, 8 data bits, an empty port
 * name and RTS/DTR off. Manual, or any value without a preset case, keeps those initial values.
 */
namespace Custom.Fiscal.RUSProtocolAPI.Comunication
{
    /// <summary>
    /// Serial port parameters enumerator
    /// </summary>
    public enum SerialDefaultSettings
    {
        /// <summary>
        /// Values 1 to 3 choose a preset in the SerialPortParams constructor. Manual (99) has no
        /// case there and leaves the initial values in place.
        /// </summary>
        Default_1   = 1,
        Default_2   = 2,
        Default_3   = 3,
        Manual      = 99
    }

    public class SerialPortParams
    {
        /// <summary>
        /// These initial values hold for the parameterless constructor and for any setting value
        /// the preset switch does not match.
        /// </summary>
        private int _baudRate   = 38400;
        private int _dataBits   = 8;

        private string _portName = string.Empty;

        /// <summary>
        /// These three fields have no initializer. Without a preset they hold their enum type's
        /// zero value.
        /// </summary>
        private RJCP.IO.Ports.Parity       _parity;
        private RJCP.IO.Ports.StopBits     _stopBits;
        private RJCP.IO.Ports.Handshake    _handshake;

        /// <summary>
        /// true to enable the Request to Send (RTS) line using the hardware default, else false
        /// </summary>
        private bool _rts;

        /// <summary>
        /// true to enable Data Terminal Ready (DTR) else false
        /// </summary>
        private bool _dtr;

        public SerialPortParams()
        {

        }

        /// <summary>
        /// The presets never set the port name, so it must be assigned through PortName afterwards.
        /// </summary>
        public SerialPortParams(SerialDefaultSettings rs232Settings)
            : this()
        {
            switch (rs232Settings)
            {
                case SerialDefaultSettings.Default_1:
                    this._baudRate      = 38400;
                    this._dataBits      = 8;
                    this._parity        = RJCP.IO.Ports.Parity.None;
                    this._stopBits      = RJCP.IO.Ports.StopBits.One;
                    this._handshake     = RJCP.IO.Ports.Handshake.None;
                    this._rts           = false;
                    this._dtr           = false;
                    break;
                // Default_2 is the only preset with 7 data bits, odd parity and RTS enabled.
                case SerialDefaultSettings.Default_2:
                    this._baudRate      = 19200;
                    this._dataBits      = 7;
                    this._parity        = RJCP.IO.Ports.Parity.Odd;
                    this._stopBits      = RJCP.IO.Ports.StopBits.One;
                    this._handshake     = RJCP.IO.Ports.Handshake.None;
                    this._rts           = true;
                    this._dtr           = false;
                    break;
                case SerialDefaultSettings.Default_3:
                    this._baudRate      = 57600;
                    this._dataBits      = 8;
                    this._parity        = RJCP.IO.Ports.Parity.None;
                    this._stopBits      = RJCP.IO.Ports.StopBits.One;
                    this._handshake     = RJCP.IO.Ports.Handshake.None;
                    this._rts           = false;
                    this._dtr           = false;
                    break;
            }
        }

        public int BaudRate
        {
            get { return this._baudRate; }
            set { this._baudRate = value; }
        }

        public RJCP.IO.Ports.Parity Parity
        {
            get { return this._parity; }
            set { this._parity = value; }
        }

        public RJCP.IO.Ports.StopBits StopBits
        {
            get { return this._stopBits; }
            set { this._stopBits = value; }
        }

        public int DataBits
        {
            get { return this._dataBits; }
            set { this._dataBits = value; }
        }

        public string PortName
        {
            get { return this._portName; }
            set { this._portName = value; }
        }

        /// <summary>
        /// Named HandshakeProp; it reads and writes _handshake directly.
        /// </summary>
        public RJCP.IO.Ports.Handshake HandshakeProp
        {
            get { return this._handshake; }
            set { this._handshake = value; }
        }

        public bool Dtr
        {
            get { return this._dtr; }
            set { this._dtr = value; }
        }

        public bool Rts
        {
            get { return this._rts; }
            set { this._rts = value; }
        }
    }
}
