using System;

namespace Custom.Fiscal.RUSProtocolAPI.Comunication
{
    /// <summary>
    /// Parametri della porta Ethernet.
    /// </summary>
    public class EthernetPortParams
    {
        /// <summary>
        /// Porta socket Ethernet
        /// </summary>
        private Int32 _port = 9100;

        /// <summary>
        /// Indirizzo IP
        /// </summary>
        private String _address = string.Empty;

        public EthernetPortParams()
        {

        }

        /// <summary>
        /// Set/get porta socket Ethernet
        /// </summary>
        public Int32 Port
        {
            get
            {
                return _port;
            }
            set
            {
                _port = value;
            }
        }

        /// <summary>
        /// Set/get indirizzo IP
        /// </summary>
        public String Address
        {
            get
            {
                return _address;
            }
            set
            {
                _address = value;
            }
        }
    }
}
