using System;

namespace Custom.Fiscal.RUSProtocolAPI
{

    /// <summary>
    /// Event data for open/close port events.
    /// </summary>
    public class PortStatusEventArgs : System.EventArgs
    {
        /// <summary>
        /// Port state reported in open and close events.
        /// </summary>
        public enum StatusType { Closed, Opened};
        StatusType status;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="newStatus">Port open/close status.</param>
        public PortStatusEventArgs( StatusType newStatus )
        {
            status = newStatus;
        }
        /// <summary>
        /// Port open/close status.
        /// </summary>
        public StatusType Status
        {
            get
            {
                return status;
            }
        }
    }
}
