/*
 * Routes printer I/O to one of two transports, a serial port wrapper or an Ethernet connection
 * wrapper, picked by the communication type passed to Open. Open stores that type and the opened
 * flag, and every later write, read, ENQ and close call switches on the stored type. Each of those
 * calls throws ArgumentNullException if the matching transport object was never created. Only the
 * two Write overloads check PortIsOpened before sending, so a successful Open has to come first.
 * The read, ENQ and close calls rely on the transport object alone. Most calls log their start and
 * their result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Custom.Fiscal.RUSProtocolAPI.Multilang;
using Custom.Fiscal.RUSProtocolAPI.BeldaZa;
using Custom.Fiscal.RUSProtocolAPI.Log;
using Custom.Fiscal.RUSProtocolAPI.Enums;

namespace Custom.Fiscal.RUSProtocolAPI.Comunication
{
    /// <summary>
    /// The PortInterface dispatch the call to the correct one, Serial or Ethernet
    /// </summary>
    public class PortInterface
    {
        #region Private field
        /// <summary>
        /// Created on the first RS232 Open and reused by every later RS232 Open. It stays null
        /// until then, so serial calls made before that throw.
        /// </summary>
        private ComSerial _serialport;
        /// <summary>
        /// Created on the first Ethernet Open and reused afterwards. While it is null, every
        /// Ethernet branch throws ArgumentNullException.
        /// </summary>
        private ComEthernet _ethport;
        #endregion

        /// <summary>
        /// Current comunication type
        /// </summary>
        public ComunicationTypeEnum CurrentComunicationType
        {
            // Before any Open this holds the enum's zero value, RS232. A Close or read made first
            // therefore takes the serial branch and throws, because _serialport is still null.
            get;
            private set;
        }

        /// <summary>
        /// Current interface opened
        /// </summary>
        private string currentInterface = string.Empty;

        /// <summary>
        /// Open port
        /// In case of serial port openParams is an array of 8 values like
        /// int baud rate, int data bits, Handshake handshake, Parity parity, string port name, StopBits stopBits, bool dtr, bool rts
        /// In case of ethernet openParams is an array of 2 value like
        /// int port number, string ip address
        /// </summary>
        /// <param name="comunicationType">Serial or Ethernet</param>
        /// <param name="openParams">Parameters required to open the right port</param>
        /// <returns>True if open success, false otherwise</returns>
        public bool Open(ComunicationTypeEnum comunicationType, params object[] openParams)
        {
            AppLog.LogMessageOnFile("PortInterface.Open Begin");

            // If comunicationType matches neither case, the switch does nothing. Open then returns
            // false and leaves PortIsOpened as it was.
            bool retValue = false;
            // The type is stored before the parameters are checked. An Open that throws on bad
            // arguments still moves later calls onto the new transport.
            CurrentComunicationType = comunicationType;
            switch (CurrentComunicationType)
            {
                case ComunicationTypeEnum.RS232:
                    // A null array and an array that is too short both raise
                    // ArgumentNullException.
                    if (openParams == null || openParams.Length < 8)
                        throw new ArgumentNullException();

                    if (_serialport == null)
                    {
                        _serialport = new ComSerial();
                    }

                    // The array order differs from the order OpenPort takes. Index 5 (stop bits)
                    // goes third, 3 (parity) fourth, 4 (port name) fifth and 2 (handshake) sixth,
                    // followed by 6 (dtr) and 7 (rts). Each element is unboxed with a direct cast,
                    // so a value of another type, such as a long baud rate, raises
                    // InvalidCastException.
                    PortIsOpened = _serialport.OpenPort((int)openParams[0], (int)openParams[1], (RJCP.IO.Ports.StopBits)openParams[5], 
                                                        (RJCP.IO.Ports.Parity)openParams[3], (string)openParams[4], (RJCP.IO.Ports.Handshake)openParams[2], (bool)openParams[6],(bool)openParams[7]);
                    retValue = PortIsOpened;
                    // The port name is kept only for log messages. It stays empty until the first
                    // Open reaches this point.
                    currentInterface = _serialport.PortName;
                    break;
                case ComunicationTypeEnum.Ethernet:
                    if (openParams == null || openParams.Length < 2)
                        throw new ArgumentNullException();

                    if (_ethport == null)
                    {
                        _ethport = new ComEthernet();
                    }
                    // The parameters come port first and address second, but Connect takes the
                    // address first.
                    PortIsOpened = _ethport.Connect((string)openParams[1], (int)openParams[0]);
                    retValue = PortIsOpened;
                    // Whatever Adress returns after Connect becomes the interface name shown in
                    // the logs.
                    currentInterface = _ethport.Adress;
                    break;

            }

            AppLog.LogMessageOnFile("PortInterface.Open -> {0}, Port: {1} -> End with result {2}", CurrentComunicationType, currentInterface, retValue);

            return retValue;
        }


        /// <summary>
        /// Send bytes representing an ESC/POS commands
        /// </summary>
        /// <param name="data"></param>
        public void Write(byte[] data)
        {
            if (data != null)
            {
                // Only the length of the data is logged, never its bytes.
                AppLog.LogMessageOnFile(String.Format("PortInterface.Write to {0} -> Begin with data length {1}", currentInterface, data.Length));
            }
            else
            {
                AppLog.LogMessageOnFile("PortInterface.Write to " + currentInterface + " -> Begin with null data");
            }

            // Writing before a successful Open, or after Close, throws InvalidOperationException
            // with a localized message.
            if (!PortIsOpened)
                throw new InvalidOperationException(Re6Cache.Current.GetTextElement("ErrorMsg8"));
            switch (CurrentComunicationType)
            {
                case ComunicationTypeEnum.RS232:
                    if (_serialport == null)
                        throw new ArgumentNullException();
                    // Null data is not rejected here; it is handed to the transport as is.
                    _serialport.WriteData(data);
                    break;
                case ComunicationTypeEnum.Ethernet:
                    if (_ethport == null)
                        throw new ArgumentNullException();
                    _ethport.WriteData(data);
                    break;

            }
        }

        /// <summary>
        /// Send bytes representing an ESC/POS commands
        /// </summary>
        /// <param name="data"></param>
        public void Write(byte[] data, bool log)
        {
            // Behaves like Write(byte[]), except that the begin log line is skipped when log is
            // false. The open-port check and the dispatch still run.
            if (log)
            {
                if (data != null)
                {
                    AppLog.LogMessageOnFile(String.Format("PortInterface.Write to {0} -> Begin with data length {1}", currentInterface, data.Length));
                }
                else
                {
                    AppLog.LogMessageOnFile("PortInterface.Write to " + currentInterface + " -> Begin with null data");
                }
            }

            if (!PortIsOpened)
                throw new InvalidOperationException(Re6Cache.Current.GetTextElement("ErrorMsg8"));
            switch (CurrentComunicationType)
            {
                case ComunicationTypeEnum.RS232:
                    if (_serialport == null)
                        throw new ArgumentNullException();
                    _serialport.WriteData(data);
                    break;
                case ComunicationTypeEnum.Ethernet:
                    if (_ethport == null)
                        throw new ArgumentNullException();
                    _ethport.WriteData(data);
                    break;

            }
        }

        /// <summary>
        /// Send ENQ to the printer
        /// </summary>
        /// <returns>True if ENQ sucsessfully sended, false otherwise</returns>
        public bool SendENQ()
        {
            AppLog.LogMessageOnFile("PortInterface.SendENQ Begin");

            bool retValue = false;
            switch (CurrentComunicationType)
            {
                case ComunicationTypeEnum.RS232:
                    if (_serialport == null)
                        throw new ArgumentNullException();
                    // Only the serial transport sends ENQ. There is no PortIsOpened check before
                    // it.
                    retValue = _serialport.SendENQ();
                    break;
                case ComunicationTypeEnum.Ethernet:
                    // Ethernet raises NotSupportedException instead of returning false.
                    throw new NotSupportedException();
                default:
                    retValue = false;
                    break;
            }

            AppLog.LogMessageOnFile("PortInterface.SendENQ End with result {0}", retValue);

            return retValue;
        }

        /// <summary>
        /// Read Type A respons from the printer
        /// </summary>
        /// <returns>Response from printer</returns>
        public byte[] ReadBeldaZaData()
        {
            // The logged interface is whichever one the last Open recorded.
            AppLog.LogMessageOnFile("PortInterface.ReadBeldaZaData Begin from {0}", currentInterface);
            byte[] retValue = null;
            switch (CurrentComunicationType)
            {
                case ComunicationTypeEnum.RS232:
                    if (_serialport == null)
                        throw new ArgumentNullException();
                    // Reads do not check PortIsOpened. For an unrecognised type the result stays
                    // null and is logged as a null response.
                    retValue = _serialport.ReadBeldaZaData();
                    break;
                case ComunicationTypeEnum.Ethernet:
                    if (_ethport == null)
                        throw new ArgumentNullException();
                    retValue = _ethport.ReadBeldaZaData();
                    break;

            }

            if (retValue != null)
            {
                AppLog.LogMessageOnFile("PortInterface.ReadBeldaZaData End with printerData length {0}", retValue.Length);
            }
            else
            {
                AppLog.LogMessageOnFile("PortInterface.ReadBeldaZaData End with null response");
            }

            return retValue;
        }

        /// <summary>
        /// Read Type A respons from the printer
        /// </summary>
        /// <returns>Response from printer</returns>
        public byte[] ReadBeldaZaSveltaData(int stepToRead)
        {
            AppLog.LogMessageOnFile("PortInterface.ReadBeldaZaSveltaData Begin");
            byte[] retValue = null;
            switch (CurrentComunicationType)
            {
                case ComunicationTypeEnum.RS232:
                    if (_serialport == null)
                        throw new ArgumentNullException();
                    // stepToRead is passed unchanged to the transport.
                    retValue = _serialport.ReadBeldaZaSveltaData(stepToRead);
                    break;
                case ComunicationTypeEnum.Ethernet:
                    if (_ethport == null)
                        throw new ArgumentNullException();
                    retValue = _ethport.ReadBeldaZaSveltaData(stepToRead);
                    break;

            }

            if (retValue != null)
            {
                AppLog.LogMessageOnFile("PortInterface.ReadBeldaZaSveltaData End with printerData length {0}", retValue.Length);
            }
            else
            {
                AppLog.LogMessageOnFile("PortInterface.ReadBeldaZaSveltaData End with null response");
            }

            return retValue;
        }

        /// <summary>
        /// Read respons from the printer 
        /// </summary>
        /// <returns>Response from printer</returns>
        public byte[] ReadCustomRxData()
        {
            AppLog.LogMessageOnFile("PortInterface.ReadCustomRXData Begin");
            byte[] retValue = null;
            switch (CurrentComunicationType)
            {
                case ComunicationTypeEnum.RS232:
                    if (_serialport == null)
                        throw new ArgumentNullException();
                    // Same dispatch as the other reads. A null response is returned to the caller
                    // rather than raised.
                    retValue = _serialport.ReadCustomRxData();
                    break;
                case ComunicationTypeEnum.Ethernet:
                    if (_ethport == null)
                        throw new ArgumentNullException();
                    retValue = _ethport.ReadCustomRxData();
                    break;

            }

            if (retValue != null)
            {
                AppLog.LogMessageOnFile("PortInterface.ReadCustomRXData End with printerData length {0}", retValue.Length);
            }
            else
            {
                AppLog.LogMessageOnFile("PortInterface.ReadCustomRXData End with null response");
            }

            return retValue;
        }

        /// <summary>
        /// Read BeldaZa External Data from printer port
        /// </summary>
        /// <returns></returns>
        public byte[] ReadBeldaZaExtData()
        {
            AppLog.LogMessageOnFile("PortInterface.ReadCustomExtData Begin");
            byte[] retValue = null;
            switch (CurrentComunicationType)
            {
                case ComunicationTypeEnum.RS232:
                    if (_serialport == null)
                        throw new ArgumentNullException();
                    // Same dispatch as the other reads. A null response is returned to the caller
                    // rather than raised.
                    retValue = _serialport.ReadBeldaZaExtData();
                    break;
                case ComunicationTypeEnum.Ethernet:
                    if (_ethport == null)
                        throw new ArgumentNullException();
                    retValue = _ethport.ReadBeldaZaExtData();
                    break;

            }

            if (retValue != null)
            {
                AppLog.LogMessageOnFile("PortInterface.ReadCustomExtData End with printerData length {0}", retValue.Length);
            }
            else
            {
                AppLog.LogMessageOnFile("PortInterface.ReadCustomExtData End with null response");
            }

            return retValue;
        }

        /// <summary>
        /// Close the port
        /// </summary>
        /// <returns>True if all right, false otherwise</returns>
        public bool Close()
        {
            AppLog.LogMessageOnFile("PortInterface.Close Begin");
            bool retValue = false;
            switch (CurrentComunicationType)
            {
                case ComunicationTypeEnum.RS232:
                    if (_serialport == null)
                        throw new ArgumentNullException();
                    retValue = _serialport.ClosePort();
                    // PortIsOpened is cleared whatever ClosePort returns. A failed close still
                    // blocks further writes until the next successful Open.
                    PortIsOpened = false;
                    break;
                case ComunicationTypeEnum.Ethernet:
                    if (_ethport == null)
                        throw new ArgumentNullException();
                    retValue = _ethport.CloseConnection();
                    // Cleared here too regardless of the CloseConnection result. The _ethport
                    // object is kept for reuse by the next Open.
                    PortIsOpened = false;
                    break;

            }

            AppLog.LogMessageOnFile("PortInterface.Close End with result {0}", retValue);

            return retValue;
        }

        /// <summary>
        /// Check if serial port or ethernet port are opened
        /// </summary>
        public bool PortIsOpened
        {
            get;
            private set;
        }

        /// <summary>
        /// Retrieve a subarray from input array with index and length values
        /// </summary>
        /// <param name="inputArray">The array where retrieve the values</param>
        /// <param name="startIndex">The index of the first element to retrieve</param>
        /// <param name="length">The length of array to retrieve</param>
        /// <returns>The array with required values</returns>
        private byte[] GetSubArray(byte[] inputArray, int startIndex, int length)
        {
            // Skip and Take clamp out-of-range values. For example, 5 input bytes with startIndex
            // 3 and length 10 yield the 2 bytes at indexes 3 and 4, and a startIndex past the end
            // yields an empty array.
            IEnumerable<byte> subCollection = inputArray.Skip(startIndex).Take(length);

            // ToArray already builds a new array, and Clone copies it once more.
            return subCollection.ToArray().Clone() as byte[];
        }
    }
}
