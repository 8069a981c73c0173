/*
 * Drives a printer link over a serial port through an RJCP SerialPortStream. Port settings live in
 * fields and reach the stream only when OpenPort runs, and every write and read method first
 * reopens a closed port with those stored settings. WriteData and SendENQ drain pending input
 * before writing. The Read methods then poll the stream byte by byte, each bounded by one start
 * time, until a protocol marker or a length prefix says the reply is complete. A reply a reader
 * judges incomplete at its deadline is logged and reported as TimeoutException. ClosePort reports
 * the closed state to PortStatusChangedEvent subscribers, whose handler list is lock-guarded.
 */
using Custom.Fiscal.RUSProtocolAPI.Log;
using Custom.Fiscal.RUSProtocolAPI.Multilang;
using RJCP.IO.Ports;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;

namespace Custom.Fiscal.RUSProtocolAPI.Comunication
{
    /// <summary>
    /// La classe ComSerial gestisce la comunicazione con le stampanti 
    /// tramite porta seriale.
    /// </summary>
    [Obfuscation(Feature = "preserve-name-binding")]
    internal class ComSerial
    {
        /// <summary>
        /// Gestore dell'evento PortStatusChangedEvent
        /// che serve per comunicare a RUSProtocolAPI lo stato della porta
        /// seriale.
        /// </summary>
        private PortStatusEventHandler portStatusChangedEvent;

        /// <summary>
        /// Definisce l'evento PortStatusChangedEvent
        /// che serve per comunicare a RUSProtocolAPI lo stato della porta
        /// seriale.
        /// </summary>
        public event PortStatusEventHandler PortStatusChangedEvent
        {
            // Subscriptions are combined under portStatusChangedEventLock so that concurrent add
            // and remove calls cannot lose a handler; OnPortStatusChangedEvent reads the field
            // under the same lock.
            add
            {
                lock (portStatusChangedEventLock)
                {
                    portStatusChangedEvent += value;
                }
            }
            remove
            {
                lock (portStatusChangedEventLock)
                {
                    portStatusChangedEvent -= value;
                }
            }
        }

        /// <summary>
        /// Gestisce l'evento PortStatusChangedEvent
        /// che serve per comunicare a RUSProtocolAPI lo stato della porta
        /// seriale
        /// </summary>
        /// <param name="e">Argomenti dell'evento.</param>
        protected virtual void OnPortStatusChangedEvent(PortStatusEventArgs e)
        {
            // The delegate is copied under the lock and invoked outside it. A concurrent remove
            // therefore cannot null the field between the check and the call, and handlers never
            // run while the lock is held.
            PortStatusEventHandler temp;

            lock (portStatusChangedEventLock)
            {
                temp = portStatusChangedEvent;
            }

            if (temp != null)
            {
                temp(this, e);
            }
        }

        /// <summary>
        /// Timeout di lettura della porta seriale.
        /// </summary>
        private const Int32 READ_TIMEOUT = 500;

        /// <summary>
        /// Timeout di scrittura della porta seriale.
        /// </summary>
        private const Int32 WRITE_TIMEOUT = 500;

        /// <summary>
        /// Oggetto per la gestione delle comunicazioni seriali.
        /// </summary>
        private SerialPortStream comPort;

        /// <summary>
        /// Elenco con le porte disponibili.
        /// </summary>
        private List<String> portNames;

        /// <summary>
        /// Baud Rate della porta.
        /// </summary>
        private Int32 _baudRate = 38400;

        /// <summary>
        /// Data Bits della porta.
        /// </summary>
        private Int32 _dataBits = 8;

        /// <summary>
        /// Parity della porta.
        /// </summary>
        private Parity _parity;

        /// <summary>
        /// StopBits della porta.
        /// </summary>
        private StopBits _stopBits;

        /// <summary>
        /// Nome della porta.
        /// </summary>
        private String _portName = String.Empty;

        /// <summary>
        /// Handshake della porta.
        /// </summary>
        private Handshake _handshake;

        /// <summary>
        /// Watchcat cutoff control.
        /// </summary>
        private Boolean _rts;

        /// <summary>
        /// Card/peripheral control.
        /// </summary>
        private Boolean _dtr;

        /// <summary>
        /// Oggetto lock utilizzato per la gestione concorrenziale dell'evento
        /// PortStatusChangedEvent
        /// </summary>
        private readonly object portStatusChangedEventLock = new object();

        /// <summary>
        /// Costruttore della classe ComSerial.
        /// </summary>
        public ComSerial()
        {
            // Only the stream object is created here; nothing is opened until OpenPort runs.
            this.comPort = new SerialPortStream();

            // This snapshot of system port names matters only until the first OpenPort, which
            // replaces it on every call.
            this.portNames = new List<String>(SerialPortStream.GetPortNames());
        }

        /// <summary>
        /// Stato di apertura della porta.
        /// </summary>
        public Boolean IsOpened
        {
            get
            {
                // Reads the live state of the stream, so it reflects ClosePort immediately,
                // whatever the stored settings say.
                return this.comPort != null && this.comPort.IsOpen;
            }
        }

        /// <summary>
        /// Imposta o restituisce Baud Rate della porta.
        /// </summary>
        public Int32 BaudRate
        {
            // This setter and the setters of the following port properties only store a field and
            // leave comPort untouched. A change takes effect the next time OpenPort runs,
            // including the automatic reopen done by the read and write methods.
            get
            {
                return this._baudRate;
            }
            set
            {
                this._baudRate = value;
            }
        }

        /// <summary>
        /// Imposta o restituisce Parity della porta.
        /// </summary>
        public Parity Parity
        {
            get
            {
                return this._parity;
            }
            set
            {
                this._parity = value;
            }
        }

        /// <summary>
        /// Imposta o restituisce StopBits della porta.
        /// </summary>
        public StopBits StopBits
        {
            get
            {
                return this._stopBits;
            }
            set
            {
                this._stopBits = value;
            }
        }

        /// <summary>
        /// Imposta o restituisce Data Bits della porta.
        /// </summary>
        public Int32 DataBits
        {
            get
            {
                return this._dataBits;
            }
            set
            {
                this._dataBits = value;
            }
        }

        /// <summary>
        /// Imposta o restituisce Port Name della porta.
        /// </summary>
        public String PortName
        {
            get
            {
                return this._portName;
            }
            set
            {
                this._portName = value;
            }
        }

        /// <summary>
        /// Imposta o restituisce Handshake della porta.
        /// </summary>
        public Handshake HandshakeProp
        {
            get
            {
                return this._handshake;
            }
            set
            {
                this._handshake = value;
            }
        }

        /// <summary>
        /// Imposta o restituisce Dtr della porta.
        /// </summary>
        public Boolean Dtr
        {
            get
            {
                // Copied to comPort.DtrEnable on the next OpenPort, so the DTR line level changes
                // only after a reopen.
                return this._dtr;
            }
            set
            {
                this._dtr = value;
            }
        }

        /// <summary>
        /// Imposta o restituisce Rts della porta.
        /// </summary>
        public Boolean Rts
        {
            get
            {
                // Copied to comPort.RtsEnable on the next OpenPort, like Dtr.
                return this._rts;
            }
            set
            {
                this._rts = value;
            }
        }

        /// <summary>
        /// Apre la porta seriale e imposta la velocità, il numero di bit
        /// di dati, i bit di arresto, la parità e il nome della porta.
        /// </summary>
        /// <param name="baudRate">Velocità.</param>
        /// <param name="dataBits">Bit di dati.</param>
        /// <param name="stopBits">Bit di arresto</param>
        /// <param name="parity">Parità.</param>
        /// <param name="portName">Il nome della porta.</param>
        /// <param name="handshake">Il controllo di flusso da
        /// utilizzare per la porta.</param>
        /// <param name="dtr">Il controllo di card/peripheral
        /// da utilizzare per la porta.</param>
        /// <param name="rts">Il watchcat cutoff control
        /// da utilizzare per la porta.</param>
        /// <returns>True se la porta è aperta, altrimenti false.</returns>
        internal Boolean OpenPort(
            Int32 baudRate,
            Int32 dataBits,
            StopBits stopBits,
            Parity parity,
            String portName,
            Handshake handshake,
            Boolean dtr,
            Boolean rts)
        {
            // An already open port is closed before its settings are replaced.
            if (this.comPort.IsOpen)
            {
                this.comPort.Close();
            }

            // The arguments overwrite the stored settings before opening. They persist and are
            // reused by later automatic reopens even if this open fails.
            this._baudRate = baudRate;
            this._dataBits = dataBits;
            this._stopBits = stopBits;
            this._parity = parity;
            this._portName = portName;
            this._handshake = handshake;
            this._dtr = dtr;
            this._rts = rts;

            return this.OpenPort();
        }

        /// <summary>
        /// Apre la porta seriale e imposta la velocità, il numero di bit
        /// di dati, i bit di arresto, la parità e il nome della porta.
        /// </summary>
        /// <returns>True se la porta è aperta, altrimenti false.</returns>
        internal Boolean OpenPort()
        {
            // The list of system port names is refreshed on every open. A device attached after
            // construction can then be opened, and one that has gone away is rejected by the name
            // check below.
            this.portNames = new List<string>(SerialPortStream.GetPortNames());

            AppLog.LogMessageOnFile("ComSerial.OpenPort Begin");

            var isOpened = false;

            try
            {
                // Closing first means every setting below is applied to a closed stream and used
                // by the Open call that follows.
                if (this.comPort.IsOpen)
                {
                    this.comPort.Close();
                }

                this.comPort.BaudRate = this._baudRate;
                this.comPort.DataBits = this._dataBits;
                this.comPort.StopBits = this._stopBits;
                this.comPort.Parity = this._parity;
                this.comPort.PortName = this._portName;
                this.comPort.Handshake = this._handshake;
                this.comPort.DtrEnable = this._dtr;
                this.comPort.RtsEnable = this._rts;
                // Both timeouts are 500 ms and bound single blocking read and write calls; the
                // Read methods also enforce their own overall deadlines by polling.
                this.comPort.ReadTimeout = READ_TIMEOUT;
                this.comPort.WriteTimeout = WRITE_TIMEOUT;

                // An empty name, or one not in the refreshed list, returns false without calling
                // Open, and this exit skips the closing log line. Example: with COM1 and COM3
                // present, a PortName of COM2 is rejected here.
                if (String.IsNullOrEmpty(this.comPort.PortName) ||
                    !this.portNames.Contains(this.comPort.PortName))
                {
                    return false;
                }

                // Only a successful Open sets isOpened. Any exception in the try is logged and
                // turns into a false result instead of propagating.
                this.comPort.Open();
                isOpened = true;
            }
            catch (InvalidOperationException ex)
            {
                AppLog.LogMessageOnFile(ex);
            }
            catch (ArgumentOutOfRangeException ex)
            {
                AppLog.LogMessageOnFile(ex);
            }
            catch (ArgumentException ex)
            {
                AppLog.LogMessageOnFile(ex);
            }
            catch (System.IO.IOException ex)
            {
                AppLog.LogMessageOnFile(ex);
            }
            catch (UnauthorizedAccessException ex)
            {
                AppLog.LogMessageOnFile(ex);
            }
            catch (Exception ex)
            {
                AppLog.LogMessageOnFile(ex);
            }

            AppLog.LogMessageOnFile("ComSerial.OpenPort End with result {0}", isOpened);
            return isOpened;
        }

        /// <summary>
        /// Chiude la porta seriale.
        /// </summary>
        /// <returns>True se la porta è chiusa, altrimenti false.</returns>
        internal Boolean ClosePort()
        {
            AppLog.LogMessageOnFile("ComSerial.ClosePort Begin");

            var isClosed = false;

            try
            {
                // Close is called even when the port is not open. If it throws, the exception is
                // logged, no event is raised and false is returned.
                this.comPort.Close();

                isClosed = true;

                // Within this class this is the only place the status event is raised, so
                // subscribers are told about closes made through ClosePort but not about opens.
                this.OnPortStatusChangedEvent(
                    new PortStatusEventArgs(PortStatusEventArgs.StatusType.Closed));
            }
            catch (Exception ex)
            {
                AppLog.LogMessageOnFile(ex);
            }

            AppLog.LogMessageOnFile("ComSerial.ClosePort End with result {0}", isClosed);

            return isClosed;
        }

        /// <summary>
        /// Scrive sulla seriale.
        /// </summary>
        /// <param name="msg">Il messaggio da scrivere.</param>
        /// <returns>True se il messaggio è stato scritto correttamente, altrimenti
        /// false.</returns>
        internal Boolean WriteData(Byte[] msg)
        {
            var result = false;
            if (msg != null)
            {
                var tmpMsg = String.Empty;
                // Each byte is logged as two uppercase hex digits in brackets; for example, bytes
                // 0x02 and 0x1B give [02][1B].
                for (var i = 0; i < msg.Length; i++)
                {
                    tmpMsg += String.Format("[{0:X2}]", msg[i]);
                }

                AppLog.LogMessageOnFile("ComSerial.WriteData Begin with data {0}", tmpMsg);
            }
            else
            {
                AppLog.LogMessageOnFile("ComSerial.WriteData Begin with null data");
            }

            result = false;

            // The result of this reopen is not checked here; the outcome of the whole call depends
            // only on whether the write below completes without an exception.
            if (!comPort.IsOpen)
            {
                this.OpenPort();
            }

            try
            {
                // Pending input is drained before writing so that bytes left from an earlier
                // exchange are not taken for the reply the Read methods will scan for.
                this.comPort.ReadExisting();

                // A null msg fails here inside the try, so it is logged and the method returns
                // false instead of throwing.
                this.comPort.Write(msg, 0, msg.Length);

                result = true;
            }
            catch (InvalidOperationException ex)
            {
                AppLog.LogMessageOnFile(ex);
            }
            catch (ArgumentNullException ex)
            {
                AppLog.LogMessageOnFile(ex);
            }
            catch (TimeoutException ex)
            {
                AppLog.LogMessageOnFile(ex);
            }
            catch (Exception ex)
            {
                AppLog.LogMessageOnFile(ex);
            }

            AppLog.LogMessageOnFile("ComSerial.WriteData End with result {0}", result);

            return result;
        }

        /// <summary>
        /// Invia ENQ sulla seriale e attende un eventuale NACK.
        /// </summary>        
        /// <returns>True se è stato ricevuto un NACK, altrimenti
        /// false.</returns>
        internal Boolean SendENQ()
        {
            AppLog.LogMessageOnFile("ComSerial.SendENQ Begin");

            var result = false;
            var nackDetected = false;

            // The probe is a single ENQ byte. The method returns whether a NACK came back, not
            // whether the write succeeded.
            Byte[] msg = { GlobalConst.ENQ };

            if (!comPort.IsOpen)
            {
                this.OpenPort();
            }

            try
            {
                // Stale input is discarded first so that a NACK left over from an earlier exchange
                // cannot be counted as the answer to this ENQ.
                this.comPort.ReadExisting();

                this.comPort.Write(msg, 0, msg.Length);

                result = true;
            }
            catch (InvalidOperationException ex)
            {
                AppLog.LogMessageOnFile(ex);
            }
            catch (ArgumentNullException ex)
            {
                AppLog.LogMessageOnFile(ex);
            }
            catch (TimeoutException ex)
            {
                AppLog.LogMessageOnFile(ex);
            }
            catch (Exception ex)
            {
                AppLog.LogMessageOnFile(ex);
            }

            AppLog.LogMessageOnFile("ComSerial.SendENQ WriteData End with resultWrite {0}", result);

            // Listening happens only when the write went through. Otherwise false is returned at
            // once, the same result as when no NACK arrives.
            if (result)
            {
                var TimeStart = DateTime.Now;
                var periodoLettura = GlobalConst.ENQReadingTimeout;
                // Polls for up to GlobalConst.ENQReadingTimeout milliseconds from this start time.
                // Every byte read that is not NACK is consumed and dropped, and an idle poll
                // sleeps 50 ms, so the wait can run past the limit by about one sleep.
                while (!nackDetected && DateTime.Now.Subtract(TimeStart).TotalMilliseconds < periodoLettura)
                {
                    if (this.comPort.BytesToRead > 0)
                    {
                        var tmpByte = Convert.ToByte(this.comPort.ReadByte());

                        if (tmpByte == GlobalConst.NACK)
                        {
                            nackDetected = true;
                        }
                    }
                    else
                    {
                        Thread.Sleep(50);
                    }
                }
            }

            AppLog.LogMessageOnFile("ComSerial.SendENQ ReadData End with nackDetected {0}", nackDetected);

            return nackDetected;
        }

        /// <summary>
        /// Legge sulla seriale e attende la risposta per la stampante RU.
        /// </summary>
        /// <returns>La lettura.</returns>
        internal Byte[] ReadBeldaZaData()
        {
            AppLog.LogMessageOnFile("ComSerial.ReadBeldaZaData Begin");

            if (!comPort.IsOpen)
            {
                this.OpenPort();
            }

            // Accepted bytes accumulate here and are returned together: the ACK, then the SOH,
            // then the two length bytes and the body.
            var readed = new List<Byte>();
            var periodoLettura = GlobalConst.ReadingBeldaZaTimeoutNACK;
            var timeout = GlobalConst.ReadingBeldaZaTimeout;
            var headerDetected = false;
            var RXack = false;
            var RXnack = false;
            var endMessage = false;
            // One start time bounds all three phases below, so the timeout is a total budget: time
            // spent waiting for the ACK is no longer available for the header or the body.
            var TimeStart = DateTime.Now;
            String msgReceivedLog = String.Empty;
            Int32 lenghtMsg;
            Int32 dataCounter;
            List<Byte> sbLenght;

            // Phase 1 reads and discards bytes until the first ACK or NACK, and keeps only that
            // one control byte as readed[0].
            while (!RXack && !RXnack && DateTime.Now.Subtract(TimeStart).TotalMilliseconds < timeout)
            {
                if (this.comPort.BytesToRead > 0)
                {
                    var tmpByte = Convert.ToByte(this.comPort.ReadByte());
                    if (tmpByte == GlobalConst.ACK)
                    {
                        RXack = true;
                    }
                    else if (tmpByte == GlobalConst.NACK)
                    {
                        RXnack = true;
                    }

                    if (RXack || RXnack)
                    {
                        readed.Add(tmpByte);
                    }
                }
                else
                {
                    Thread.Sleep(10);
                }
            }

            // An empty list means no ACK or NACK arrived in time. A NACK is thrown as an exception
            // rather than returned, so a successful return always starts with ACK.
            if (readed.Count < 1)
            {
                throw new TimeoutException(Re6Cache.Current.GetTextElement("TimeoutHeaderRS232"));
            }

            if (readed[0] == GlobalConst.NACK)
            {
                throw new Exception(Re6Cache.Current.GetTextElement("NackReceived"));
            }

            msgReceivedLog = String.Empty;

            // Phase 2 skips bytes until SOH and appends it. If time runs out here, the next loop
            // does not run either, because it checks the same start time, and the footer timeout
            // is thrown.
            while (!headerDetected && DateTime.Now.Subtract(TimeStart).TotalMilliseconds < timeout)
            {
                if (this.comPort.BytesToRead > 0)
                {
                    var tmpByte = Convert.ToByte(this.comPort.ReadByte());
                    if (tmpByte == GlobalConst.SOH)
                    {
                        headerDetected = true;
                        readed.Add(tmpByte);
                    }
                }
                else
                {
                    Thread.Sleep(10);
                }
            }

            // Both counters start at -2, so the first two bytes after SOH get counter values -1
            // and 0 and are collected as the length. lenghtMsg stays -2 until then, so the end
            // test cannot match early.
            lenghtMsg = -2;
            dataCounter = -2;
            sbLenght = new List<Byte>();

            while (!endMessage && DateTime.Now.Subtract(TimeStart).TotalMilliseconds < timeout)
            {
                if (this.comPort.BytesToRead > 0)
                {
                    dataCounter++;
                    // Every byte in phase 3 is kept in readed, the two length bytes included.
                    var tmpByte = Convert.ToByte(this.comPort.ReadByte());
                    readed.Add(tmpByte);
                    if (dataCounter == -1 || dataCounter == 0)
                    {
                        sbLenght.Add(tmpByte);
                    }
                    if (dataCounter == 0)
                    {
                        // BitConverter reads the two length bytes in host byte order, and one is
                        // added. Example: bytes 03 00 on a little-endian host give 4, so the loop
                        // ends at counter 4, after four more bytes and six bytes in this phase.
                        lenghtMsg = BitConverter.ToInt16(sbLenght.ToArray(), 0) + 1;
                    }
                    if (dataCounter == lenghtMsg)
                    {
                        endMessage = true;
                    }
                }
                else
                {
                    Thread.Sleep(10);
                }
            }

            // The hex dump of everything collected serves both the success log and the timeout
            // log.
            for (var i = 0; i < readed.Count; i++)
            {
                msgReceivedLog += String.Format("[{0:X2}]", readed[i]);
            }

            // Reaching here without endMessage means SOH never came or the length-driven body was
            // cut off by the overall timeout; the partial bytes are logged before the throw.
            if (!endMessage)
            {
                AppLog.LogMessageOnFile("ComSerial.ReadBeldaZaData End with result {0}", msgReceivedLog);
                throw new TimeoutException(Re6Cache.Current.GetTextElement("TimeoutHFooterRS232"));
            }

            AppLog.LogMessageOnFile("ComSerial.ReadBeldaZaData End with result {0}", msgReceivedLog);

            return readed.ToArray();
        }

        /// <summary>
        /// Legge sulla seriale e attende la risposta per la stampante RU.
        /// </summary>
        /// <returns>La lettura.</returns>
        internal Byte[] ReadCustomRxData()
        {
            AppLog.LogMessageOnFile("ComSerial.ReadCustomRxData Begin");

            if (!comPort.IsOpen)
            {
                this.OpenPort();
            }

            var readed = new List<Byte>();
            var timeout = GlobalConst.ReadingBeldaZaTimeout;
            var RXheaderDetected = false;
            var RXmsgDetected = false;
            var endMessage = false;
            var lenghtOfMsg = 0;

            // The same GlobalConst.ReadingBeldaZaTimeout used by ReadBeldaZaData bounds both
            // phases here, measured from this single start time.
            var TimeStart = DateTime.Now;
            String msgReceivedLog = String.Empty;

            while (!RXmsgDetected && DateTime.Now.Subtract(TimeStart).TotalMilliseconds < timeout)
            {
                if (this.comPort.BytesToRead > 0)
                {
                    var tmpByte = Convert.ToByte(this.comPort.ReadByte());
                    // 0x11 and 0x1F are markers; reading stops at the first 0x1F.
                    if (tmpByte == GlobalConst.RX_HEADER)
                    {
                        // An RX_HEADER seen before the footer is only remembered, not stored; it
                        // later makes phase 2 unnecessary.
                        RXheaderDetected = true;
                    }
                    else if (tmpByte == GlobalConst.RX_FOOTER)
                    {
                        RXmsgDetected = true;
                    }

                    // The 0x1F byte is kept.
                    if (RXmsgDetected)
                    {
                        readed.Add(tmpByte);
                        lenghtOfMsg++;
                    }
                }
                else
                {
                    Thread.Sleep(10);
                }
            }
            AppLog.LogMessageOnFile("ComSerial.ReadCustomRxComand: sbVal.Length = {0}", readed.Capacity);
            AppLog.LogMessageOnFile("ComSerial.ReadCustomRxComand: RXheaderDetected = {0}", RXheaderDetected);
            // If no footer arrived in time, readed is empty and a header timeout is thrown.
            if (readed.Count < 1)
            {
                AppLog.LogMessageOnFile("ComSerial.ReadCustomRxComand: TimeoutHeaderRS232");
                throw new TimeoutException(Re6Cache.Current.GetTextElement("TimeoutHeaderRS232"));
            }

            if (readed[0] == GlobalConst.NACK)
            {
                AppLog.LogMessageOnFile("ComSerial.ReadCustomRxComand: NackReceived");
                throw new Exception(Re6Cache.Current.GetTextElement("NackReceived"));
            }

            msgReceivedLog = String.Empty;

            // Phase 2 runs only when no RX_HEADER came before the footer. It waits for
            // RX_HEADER_E, logging and discarding every other byte, and appends that byte when
            // found.
            while (!RXheaderDetected && DateTime.Now.Subtract(TimeStart).TotalMilliseconds < timeout)
            {
                if (this.comPort.BytesToRead > 0)
                {
                    var tmpByte = Convert.ToByte(this.comPort.ReadByte());
                    AppLog.LogMessageOnFile("ComSerial.ReadCustomRxComand_ ByteRecived = {0}", tmpByte);
                    if (tmpByte == GlobalConst.RX_HEADER_E)
                    {
                        lenghtOfMsg++;
                        RXheaderDetected = true;
                        readed.Add(tmpByte);
                    }
                }
                else
                {
                    Thread.Sleep(10);
                }
            }

            AppLog.LogMessageOnFile("ComSerial.ReadCustomRxData endMessage {0}", endMessage);
            // The returned array is therefore either one byte, the footer when RX_HEADER came
            // first, or two bytes, the footer followed by RX_HEADER_E.
            for (var i = 0; i < readed.Count; i++)
            {
                msgReceivedLog += String.Format("[{0:X2}]", readed[i]);
            }

            // The reply is complete once 0x11 came before the footer or 0x12 came after it.
            if (RXheaderDetected)
            {
                endMessage = true;
            }

            // If RX_HEADER_E did not arrive before the shared timeout, the kept bytes are logged
            // and a footer timeout is thrown.
            if (!endMessage)
            {
                AppLog.LogMessageOnFile("ComSerial.ReadCustomRxData End with result {0}", msgReceivedLog);
                throw new TimeoutException(Re6Cache.Current.GetTextElement("TimeoutHFooterRS232"));
            }

            AppLog.LogMessageOnFile("ComSerial.ReadCustomRxData End with result {0}", msgReceivedLog);

            return readed.ToArray();
        }

        /// <summary>
        /// Legge sulla seriale e attende la risposta per la stampante RU.
        /// </summary>
        /// <returns>La lettura.</returns>
        internal Byte[] ReadBeldaZaExtData()
        {
            if (!comPort.IsOpen)
            {
                this.OpenPort();
            }

            var readed = new List<Byte>();
            var timeout = GlobalConst.ReadingBeldaZaTimeout;
            var RXack = false;
            var RXnack = false;
            var endMessage = false;
            var bodyRead = false;
            // A single start time bounds phase 1, the EOT scan and the body read, so the timeout
            // is a total for the whole reply.
            var TimeStart = DateTime.Now;
            var msgReceivedLog = String.Empty;
            var cnt = 0;

            // Phase 1 matches ReadBeldaZaData: only the first ACK or NAK is kept, and a NAK or
            // silence throws below.
            while (!RXack && !RXnack && DateTime.Now.Subtract(TimeStart).TotalMilliseconds < timeout)
            {
                if (this.comPort.BytesToRead > 0)
                {
                    Byte tmpByte = Convert.ToByte(this.comPort.ReadByte());

                    if (tmpByte == GlobalConst.ACK)
                    {
                        RXack = true;
                    }
                    else if (tmpByte == GlobalConst.NACK)
                    {
                        RXnack = true;
                    }

                    if (RXack || RXnack)
                    {
                        readed.Add(tmpByte);
                    }
                }
                else
                {
                    Thread.Sleep(10);
                }
            }

            if (readed.Count < 1)
            {
                AppLog.LogMessageOnFile("ComSerial.ReadBeldaZaExtData: TimeoutHeaderRS232");
                throw new TimeoutException(Re6Cache.Current.GetTextElement("TimeoutHeaderRS232"));
            }

            if (readed[0] == GlobalConst.NACK)
            {
                AppLog.LogMessageOnFile("ComSerial.ReadBeldaZaExtData: NackReceived");
                throw new Exception(Re6Cache.Current.GetTextElement("NackReceived"));
            }

            msgReceivedLog = String.Empty;
            cnt = 0;

            // Phase 2 keeps every byte up to and including the first EOT, and it has no
            // completeness check of its own.
            while (!endMessage && DateTime.Now.Subtract(TimeStart).TotalMilliseconds < timeout)
            {
                if (this.comPort.BytesToRead > 0)
                {
                    Byte tmpByte = Convert.ToByte(this.comPort.ReadByte());
                    readed.Add(tmpByte);
                    cnt++;
                    if (tmpByte == GlobalConst.EOT)
                    {
                        endMessage = true;
                    }
                }
                else
                {
                    Thread.Sleep(10);
                }
            }

            // readed[1] is the first byte after the ACK; if phase 2 received nothing, the footer
            // timeout below is thrown.
            if (readed.Count > 1 && readed[1] == 0x01)
            {
                // When that first byte is 0x01, exactly six further bytes are read after the EOT
                // and appended.
                cnt = 0;

                while (!bodyRead && DateTime.Now.Subtract(TimeStart).TotalMilliseconds < timeout)
                {
                    if (this.comPort.BytesToRead > 0)
                    {
                        cnt++;
                        Byte tmpByte = Convert.ToByte(this.comPort.ReadByte());
                        readed.Add(tmpByte);

                        if (cnt == 6)
                        {
                            bodyRead = true;
                        }
                    }
                    else
                    {
                        Thread.Sleep(10);
                    }
                }
            }
            else
            {
                // Otherwise the body is length-prefixed. The counters start at -2, so the byte
                // right after EOT gets -1 and is not part of the length, and the next two bytes
                // (cnt 0 and 1) form the length.
                Int32 msgLenght = -2;
                cnt = -2;
                var sbLength = new List<Byte>();
                while (!bodyRead && DateTime.Now.Subtract(TimeStart).TotalMilliseconds < timeout)
                {
                    if (this.comPort.BytesToRead > 0)
                    {
                        cnt++;
                        Byte tmpByte = Convert.ToByte(this.comPort.ReadByte());
                        readed.Add(tmpByte);
                        if (cnt == 0 || cnt == 1)
                        {
                            sbLength.Add(tmpByte);
                        }

                        if (cnt == 1)
                        {
                            // The length is read in host byte order, and two is added. Example:
                            // bytes 05 00 on a little-endian host give 7, so reading stops at cnt
                            // 7, six bytes after the length and nine bytes in this phase.
                            msgLenght = BitConverter.ToInt16(sbLength.ToArray(), 0) + 2;
                        }

                        if (cnt == msgLenght)
                        {
                            bodyRead = true;
                        }
                    }
                    else
                    {
                        Thread.Sleep(10);
                    }
                }
            }

            // A total of exactly eight collected bytes counts as complete even if the body loop
            // above timed out, so such a reply is returned instead of throwing.
            if (readed.Count == 8)
            {
                bodyRead = true;
            }
            for (var i = 0; i < readed.Count; i++)
            {
                msgReceivedLog += String.Format("[{0:X2}]", readed[i]);
            }

            // Any other incomplete body throws a footer timeout. A missing EOT also ends up here,
            // because the body loops have no time left to run.
            if (!bodyRead)
            {
                AppLog.LogMessageOnFile("ComSerial.ReadBeldaZaExtData End with result {0}", msgReceivedLog);
                throw new TimeoutException(Re6Cache.Current.GetTextElement("TimeoutHFooterRS232"));
            }

            AppLog.LogMessageOnFile("ComSerial.ReadBeldaZaExtData End with result {0}", msgReceivedLog);
            return readed.ToArray();
        }

        /// <summary>
        /// Legge sulla seriale e attende la risposta per la stampante RU.
        /// </summary>
        /// <returns>La lettura.</returns>
        internal Byte[] ReadBeldaZaSveltaData(int stepToRead)
        {
            AppLog.LogMessageOnFile("ComSerial.ReadBeldaZaSveltaData Begin");

            if (!comPort.IsOpen)
            {
                this.OpenPort();
            }

            // Every byte received is kept, marker or not; stepToRead only decides which marker
            // ends the read.
            var readed = new List<Byte>();
            var timeout = GlobalConst.ReadingBeldaZaSveltaTimeout;
            var RXkOpenTicket = false;
            var RXkSaleItem = false;
            var RXkCloseTicket = false;
            var RXnack = false;
            var endMessage = false;
            var TimeStart = DateTime.Now;
            String msgReceivedLog = String.Empty;

            // There is only one phase: the loop runs until the chosen marker arrives or
            // GlobalConst.ReadingBeldaZaSveltaTimeout milliseconds pass from the start time.
            while (!endMessage && DateTime.Now.Subtract(TimeStart).TotalMilliseconds < timeout)
            {
                if (this.comPort.BytesToRead > 0)
                {
                    Byte tmpByte = Convert.ToByte(this.comPort.ReadByte());

                    if (tmpByte == GlobalConst.GS)
                    {
                        AppLog.LogMessageOnFile("ComSerial.ReadBeldaZaSveltaData OPEN TICKET detected");
                        RXkOpenTicket = true;
                    }
                    else if (tmpByte == GlobalConst.US)
                    {
                        AppLog.LogMessageOnFile("ComSerial.ReadBeldaZaSveltaData SALE OF ITEM detected");
                        RXkSaleItem = true;
                    }
                    else if (tmpByte == GlobalConst.ACK)
                    {
                        AppLog.LogMessageOnFile("ComSerial.ReadBeldaZaSveltaData CLOSE TICKET detected");
                        RXkCloseTicket = true;
                    }
                    else if (tmpByte == GlobalConst.NACK)
                    {
                        AppLog.LogMessageOnFile("ComSerial.ReadBeldaZaSveltaData ERROR detected");
                        RXnack = true;
                    }
                    readed.Add(tmpByte);
                    // Step 1 waits for GS, step 2 for US, step 3 for ACK, step 99 for the first of
                    // any of these, and any other value for ACK. NACK ends every step and is
                    // returned, not thrown. Example: step 2 with input GS, a data byte, US returns
                    // all three bytes, because GS only sets its flag.
                    if (stepToRead == 1)
                    {
                        if (RXkOpenTicket || RXnack)
                        {
                            endMessage = true;
                        }
                    }
                    else if (stepToRead == 2)
                    {
                        if (RXkSaleItem || RXnack)
                        {
                            endMessage = true;
                        }
                    }
                    else if (stepToRead == 3)
                    {
                        if (RXkCloseTicket || RXnack)
                        {
                            endMessage = true;
                        }
                    }
                    else if (stepToRead == 99)
                    {
                        if (RXkOpenTicket || RXkSaleItem || RXkCloseTicket || RXnack)
                        {
                            endMessage = true;
                        }
                    }
                    else if (RXkCloseTicket || RXnack)
                    {
                        endMessage = true;
                    }
                }
                else
                {
                    Thread.Sleep(10);
                }
            }

            // If nothing at all arrived in time, a header timeout is thrown. Bytes that arrived
            // without the awaited marker are logged and then reported as a footer timeout.
            if (readed.Count < 1)
            {
                throw new TimeoutException(Re6Cache.Current.GetTextElement("TimeoutHeaderRS232"));
            }

            msgReceivedLog = String.Empty;
            for (var i = 0; i < readed.Count; i++)
            {
                msgReceivedLog += String.Format("[{0:X2}]", readed[i]);
            }

            if (!endMessage)
            {
                AppLog.LogMessageOnFile("ComSerial.ReadBeldaZaSveltaData End with result {0}", msgReceivedLog);
                throw new TimeoutException(Re6Cache.Current.GetTextElement("TimeoutHFooterRS232"));
            }

            AppLog.LogMessageOnFile("ComSerial.ReadBeldaZaSveltaData End with result {0}", msgReceivedLog);
            return readed.ToArray();
        }
    }
}
