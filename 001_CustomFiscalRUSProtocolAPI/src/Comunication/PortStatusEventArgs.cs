using System;

namespace Custom.Fiscal.RUSProtocolAPI.Comunication
{
    /// <summary>
    /// Declare PortStatus Event
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    internal delegate void PortStatusEventHandler(object sender, PortStatusEventArgs e);

    /// <summary>
    /// PortStatus events arguments (open event/close event)
    /// </summary>
    internal class PortStatusEventArgs : EventArgs
    {
        /// <summary>
        /// Status type enum
        /// </summary>
        public enum StatusType
        {
            Closed = 0,
            Opened = 1  
        }

        /// <summary>
        /// Set only in the constructor, so each instance keeps one status.
        /// </summary>
        private StatusType status;

        /// <summary>
        /// Initialize new instance of PortStatusEventArgs
        /// </summary>
        /// <param name="newStatus">Status of the port</param>
        public PortStatusEventArgs(StatusType newStatus)
        {
            status = newStatus;
        }

        /// <summary>
        /// Return current status of the port
        /// </summary>
        public StatusType Status
        {
            get { return status; }
        }
    }
}
