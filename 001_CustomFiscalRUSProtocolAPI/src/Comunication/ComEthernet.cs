/*
 * Talks to a device over TCP. Connect pings the stored address and only then opens a socket and
 * keeps its stream, and port status events report open and close. WriteData sends a frame after
 * discarding unread input. Each Read method then polls that stream in 10 ms steps, walking its own
 * framing rules against one deadline taken at the call's start. Every read and write first
 * reconnects when the socket is not connected, using the endpoint from a constructor, the Connect
 * overload or the properties. Reads report failure by throwing; connect, close and write report it
 * by returning false.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;

using Custom.Fiscal.RUSProtocolAPI.BeldaZa;
using Custom.Fiscal.RUSProtocolAPI.Log;
using Custom.Fiscal.RUSProtocolAPI.Multilang;

namespace Custom.Fiscal.RUSProtocolAPI.Comunication
{
    [Obfuscation(Feature = "preserve-name-binding")]
    class ComEthernet
    {
        const Int32 MINIMUM_TIMEOUT = 8000;

        /// <summary>
        /// Replaced by a new instance on every Connect call; null until the first one.
        /// </summary>
        private TcpClient clientSocket;

        /// <summary>
        /// Stream of the last successful connection, used by all writes and reads; it is only
        /// reassigned when a connect succeeds, and stays null until then.
        /// </summary>
        private NetworkStream netStream;

        /// <summary>
        /// Subscribing and unsubscribing run under a lock, so handlers can be added or removed from
        /// other threads while the event is being raised.
        /// </summary>
        internal event PortStatusEventHandler PortStatusChangedEvent
        {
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
        /// Copies the delegate under the lock and invokes the copy outside it. A handler that
        /// subscribes or unsubscribes therefore cannot deadlock, and a concurrent removal cannot
        /// empty the delegate between the null check and the call.
        /// </summary>
        protected virtual void OnPortStatusChangedEvent(PortStatusEventArgs e)
        {
            PortStatusEventHandler eh;
            lock (portStatusChangedEventLock)
            {
                eh = portStatusChangedEvent;
            }
            if (eh != null)
            {
                eh(this, e);
            }
        }

        /// <summary>
        /// Stores the endpoint first, so the automatic reconnects in WriteData and the Read methods
        /// go to the same address and port.
        /// </summary>
        internal bool Connect(String adress, Int32 port)
        {
            _ipAdress = adress;
            _port = port;
            return Connect();
        }

        /// <summary>
        /// Never throws: parse, ping and socket errors are logged and turned into false. When the
        /// ping does not succeed, no TCP connection is attempted and no event is raised.
        /// </summary>
        internal bool Connect()
        {
            AppLog.LogMessageOnFile("ComEthernet.Connect Begin");
            bool success = false;

            clientSocket = new TcpClient();

			if (clientSocket.Connected)
			{
				success = true;
				AppLog.LogMessageOnFile("ComEthernet.Connect End with result {0}", success);
				return success;
			}

            try
            {
                // IPAddress.Parse accepts only a literal address, so a host name fails with
                // FormatException, which the final catch handles.
                IPAddress ip = IPAddress.Parse(_ipAdress);
                Ping MyPing = new Ping();
                // Blocks until an echo reply arrives or the ping times out; the TCP port is tried
                // only after a successful reply.
                PingReply Reply = MyPing.Send(ip);

                if (Reply.Status == IPStatus.Success)
                {
                    clientSocket.Connect(ip, _port);
                    netStream = clientSocket.GetStream();
                    success = true;
                    // Opened is raised only on this path, after the stream is stored, so handlers
                    // can already write.
                    this.OnPortStatusChangedEvent(new PortStatusEventArgs(PortStatusEventArgs.StatusType.Opened));
                }
            }
            catch (ArgumentNullException ex)
            {

                AppLog.LogMessageOnFile(ex);
            }
            catch (ArgumentOutOfRangeException ex)
            {
                AppLog.LogMessageOnFile(ex);
            }
            catch (SocketException ex)
            {
                AppLog.LogMessageOnFile(ex);
            }
            catch (ObjectDisposedException ex)
            {
                AppLog.LogMessageOnFile(ex);
            }
            catch (Exception ex)
            {
                AppLog.LogMessageOnFile(ex);
            }
            AppLog.LogMessageOnFile("ComEthernet.Connect End with result {0}", success);
            return success;
        }

        /// <summary>
        /// With no Connect yet, clientSocket is null and the access throws; that is caught and
        /// gives false. Closed is raised only when disposal and Close finish without an exception.
        /// </summary>
        internal bool CloseConnection()
        {
            bool success = false;
            AppLog.LogMessageOnFile("ComEthernet.CloseConnection Begin");
            try
            {
                if (clientSocket.Connected)
                {
                    clientSocket.Dispose();
                }
                clientSocket.Close();
                success = true;
                this.OnPortStatusChangedEvent(new PortStatusEventArgs(PortStatusEventArgs.StatusType.Closed));
            }
            catch (Exception ex)
            {
                AppLog.LogMessageOnFile(ex);
            }
            AppLog.LogMessageOnFile("ComEthernet.CloseConnection End with result {0}", success);

            return success;
        }
        #region PortStatusChangedEvent
        private event PortStatusEventHandler portStatusChangedEvent;

        private readonly Object portStatusChangedEventLock = new Object();
        #endregion


        internal bool WriteData(byte[] msg)
        {
            bool success;

            if (msg != null)
            {
                String logOutput = String.Empty;
                // Builds a hex trace such as [1B][02] for bytes 0x1B, 0x02, concatenating once per
                // byte.
                for (int i = 0; i < msg.Length; i++)
                {
                    logOutput += String.Format("[{0:X2}]", msg[i]);
                }
                AppLog.LogMessageOnFile("ComEthernet.WriteData Begin with data {0}", logOutput);
            }
            else
            {
                AppLog.LogMessageOnFile("ComEthernet.WriteData Begin with null data");
            }

            success = false;
            // The reconnect result is not checked here. If no usable stream exists, the access
            // below throws, is caught, and the method returns false.
            if (!Connected)
            {
                Connect();
            }
            try
            {
                // Discards input already waiting, so leftover bytes from an earlier exchange are
                // not taken by the next Read call as part of this command's reply.
                while (netStream.DataAvailable)
                {
                    netStream.ReadByte();
                }
                // A null msg fails on msg.Length before Write runs, and the final catch handles
                // that NullReferenceException.
                netStream.Write(msg, 0, msg.Length);
                success = true;
            }
            catch (ArgumentNullException ex)
            {
                AppLog.LogMessageOnFile(ex);
            }
            catch (ArgumentOutOfRangeException ex)
            {
                AppLog.LogMessageOnFile(ex);
            }
            catch (System.IO.IOException ex)
            {
                AppLog.LogMessageOnFile(ex);
            }
            catch (ObjectDisposedException ex)
            {
                AppLog.LogMessageOnFile(ex);
            }
            catch (Exception ex)
            {
                AppLog.LogMessageOnFile(ex);
            }
            AppLog.LogMessageOnFile("ComEthernet.WriteData End with result {0}", success);

            return success;
        }

        /// <summary>
        /// Reads a reply of ACK, then SOH, then a two-byte length, then that many bytes plus one.
        /// Bytes before ACK and between ACK and SOH are dropped. The result holds ACK, SOH, both
        /// length bytes and the rest.
        /// </summary>
        internal byte[] ReadBeldaZaData()
        {
            AppLog.LogMessageOnFile("ComEthernet.ReadBeldaZaData Begin");
            if (!Connected)
            {
                Connect();
            }
            List<Byte> listAnswerPack = new List<Byte>();

            // startWaitingTime is set once, so all three phases share a single deadline rather
            // than each getting the full timeout.
            int readingTimout = GlobalConst.ReadingBeldaZaTimeout;

            Boolean ackDetected = false;
            Boolean nackDetected = false;
            Boolean sohDetected = false;
            Boolean endReadInput = false;

            DateTime startWaitingTime = DateTime.Now;
            String logOutput = String.Empty;
            Byte reciveByte;

            //Listen device for response-packet Byte 'Ack' (6) or 'NAck' (21)
            while (!ackDetected && !nackDetected && (DateTime.Now.Subtract(startWaitingTime).TotalMilliseconds < readingTimout))
            {
                // Polls instead of blocking on ReadByte, so the deadline in the loop condition is
                // checked again; the 10 ms sleep keeps the loop from spinning.
                if (netStream.DataAvailable)
                {
                    reciveByte = Convert.ToByte(netStream.ReadByte());

                    if (reciveByte == GlobalConst.ACK)
                    {
                        ackDetected = true;

                    }
                    else if (reciveByte == GlobalConst.NACK)
                    {
                        nackDetected = true;
                    }

                    // Only the byte that ended the wait is kept, so the list is either empty or
                    // holds exactly ACK or NACK at index 0.
                    if (ackDetected | nackDetected)
                    {
                        listAnswerPack.Add(reciveByte);
                    }
                }
                else
                {
                    Thread.Sleep(10);
                }
            }

            // An empty list means neither ACK nor NACK arrived before the deadline.
            if (listAnswerPack.Count < 1)
            {
                throw new TimeoutException(Re6Cache.Current.GetTextElement("TimeoutHeaderRS232"));
            }

            if (listAnswerPack[0] == GlobalConst.NACK)
            {
                throw new Exception(Re6Cache.Current.GetTextElement("NackReceived"));
            }

            logOutput = String.Empty;
            //Listen device for response-packet Byte 'SOH' (1)
            while (!sohDetected && (DateTime.Now.Subtract(startWaitingTime).TotalMilliseconds < readingTimout))
            {
                if (netStream.DataAvailable)
                {
                    byte reciveByteData = Convert.ToByte(netStream.ReadByte());
                    // If SOH never arrives, the next loop starts with the deadline already passed,
                    // reads nothing, and the footer timeout is thrown.
                    if (reciveByteData == GlobalConst.SOH)
                    {
                        sohDetected = true;
                        listAnswerPack.Add(reciveByteData);
                    }
                }
                else
                {
                    Thread.Sleep(10);
                }
            }
            //Read the length and the rest of the response-packet
            int lastStep = -2;
            // Starts at -2 so the two length bytes fall on steps -1 and 0 and the following bytes
            // count from 1. Example: length bytes 05 00 give length 5 and lastStep 6, so reading
            // stops after six more bytes.
            int step = -2;
            List<Byte> lengthBytes = new List<Byte>();
            while (!endReadInput && (DateTime.Now.Subtract(startWaitingTime).TotalMilliseconds < readingTimout))
            {
                if (netStream.DataAvailable)
                {
                    step++;
                    byte reciveByteData = Convert.ToByte(netStream.ReadByte());
                    listAnswerPack.Add(reciveByteData);

                    // extract the length of the message +1 (for the CHK byte) from the 2nd and 3rd bytes.
                    if (step == -1 || step == 0)
                    {
                        lengthBytes.Add(reciveByteData);
                    }

                    if (step == 0)
                    {
                        // BitConverter uses host byte order, so on a little-endian machine the
                        // first length byte is the low byte.
                        lastStep = BitConverter.ToInt16(lengthBytes.ToArray(), 0) + 1;
                    }

                    // lastStep stays -2 until step 0. Step is already -1 after its first
                    // increment, so it cannot match early.
                    if (step == lastStep)
                    {
                        endReadInput = true;
                    }
                }
                else
                {
                    Thread.Sleep(10);
                }
            }

            for (int i = 0; i < listAnswerPack.Count; i++)
            {
                logOutput += String.Format("[{0:X2}]", listAnswerPack[i]);
            }

            // The hex trace is logged on both outcomes before throwing, so a partial reply shows
            // up in the log.
            if (!endReadInput)
            {
                AppLog.LogMessageOnFile("ComEthernet.ReadBeldaZaData End with result {0}", logOutput);
                throw new TimeoutException(Re6Cache.Current.GetTextElement("TimeoutHFooterRS232"));
            }
            AppLog.LogMessageOnFile("ComEthernet.ReadBeldaZaData End with result {0}", logOutput);
            return listAnswerPack.ToArray();
        }

        /// <summary>
        /// Waits for footer byte 0x1F (a NACK also ends this wait), noting header byte 0x11 on the
        /// way; if 0x11 did not come, it then waits for byte 0x12. Only 0x1F and 0x12 are kept.
        /// </summary>
        internal byte[] ReadCustomRxData()
        {
            AppLog.LogMessageOnFile("ComEthernet.ReadCustomRxData Begin");
            if (!Connected)
            {
                Connect();
            }
            List<Byte> listAnswerPack = new List<Byte>();

            // Shares ReadingBeldaZaTimeout with the BeldaZa readers; the one deadline covers both
            // loops.
            int readingTimout = GlobalConst.ReadingBeldaZaTimeout;

            // Set by 0x11 in the first loop, this flag skips the second loop. Set by 0x12 in the
            // second loop, it marks the reply complete.
            bool rxHeaderDetected = false;
            bool footerDetected = false;
            bool footerOrNackDetected = false;
            bool endMessage = false;
            int keptCount = 0;

            DateTime startWaitingTime = DateTime.Now;
            String logOutput = String.Empty;
            Byte reciveByte;

            //Listen device for response-packet header (0x11) or footer (0x1F)
            while (!footerOrNackDetected && (DateTime.Now.Subtract(startWaitingTime).TotalMilliseconds < readingTimout))
            {
                if (netStream.DataAvailable)
                {
                    reciveByte = Convert.ToByte(netStream.ReadByte());
                    // 0x11 is only noted, not stored, and reading goes on until the footer or a
                    // NACK.
                    if (reciveByte == GlobalConst.RX_HEADER)
                    {
                        AppLog.LogMessageOnFile("ComEthernet.ReadCustomRxComand: RX_HEADER detected");
                        rxHeaderDetected = true;

                    }
                    else if (reciveByte == GlobalConst.RX_FOOTER)
                    {
                        AppLog.LogMessageOnFile("ComEthernet.ReadCustomRxComand: RX_FOOTER detected");
                        footerDetected = true;
                        footerOrNackDetected = true;
                    }
                    else if (reciveByte == GlobalConst.NACK)
                    {
                        AppLog.LogMessageOnFile("ComEthernet.ReadCustomRxComand: ERROR detected");
                        footerOrNackDetected = true;
                    }

                    // footerDetected is set together with the loop's exit flag, so only the footer
                    // byte is kept and the list holds at most one byte here.
                    if (footerDetected)
                    {
                        listAnswerPack.Add(reciveByte);
                        keptCount++;
                    }
                }
                else
                {
                    Thread.Sleep(10);
                }
            }
            AppLog.LogMessageOnFile("ComEthernet.ReadCustomRxComand: sbVal.Length = {0}", listAnswerPack.Capacity);
            AppLog.LogMessageOnFile("ComEthernet.ReadCustomRxComand: RXheaderDetected = {0}", rxHeaderDetected);
            // An empty list means the first loop ended without a footer.
            if (listAnswerPack.Count < 1)
            {
                AppLog.LogMessageOnFile("ComEthernet.ReadCustomRxComand: TimeoutHeaderRS232");
                throw new TimeoutException(Re6Cache.Current.GetTextElement("TimeoutHeaderRS232"));
            }

            if (listAnswerPack[0] == GlobalConst.NACK)
            {
                AppLog.LogMessageOnFile("ComEthernet.ReadCustomRxComand: NackReceived");
                throw new Exception(Re6Cache.Current.GetTextElement("NackReceived"));
            }

            logOutput = String.Empty;
            //Listen device for response-packet acknowledge Byte (0x12)
            while (!rxHeaderDetected && (DateTime.Now.Subtract(startWaitingTime).TotalMilliseconds < readingTimout))
            {
                if (netStream.DataAvailable)
                {
                    byte reciveByteData = Convert.ToByte(netStream.ReadByte());
                    AppLog.LogMessageOnFile("ComEthernet.ReadCustomRxComand_ ByteRecived = {0}", reciveByteData);
                    // Bytes other than 0x12 are logged and dropped. Example: footer then 0x12
                    // returns [1F][12], while 0x11 before the footer returns just [1F].
                    if (reciveByteData == GlobalConst.RX_HEADER_E)
                    {
                        keptCount++;
                        rxHeaderDetected = true;
                        listAnswerPack.Add(reciveByteData);
                    }
                }
                else
                {
                    Thread.Sleep(10);
                }
            }

            AppLog.LogMessageOnFile("ComEthernet.ReadCustomRxData endMessage {0}", endMessage);

            for (int i = 0; i < listAnswerPack.Count; i++)
            {
                logOutput += String.Format("[{0:X2}]", listAnswerPack[i]);
            }

            // The reply is complete once 0x11 came before the footer or 0x12 came after it.
            if (rxHeaderDetected)
            {
                endMessage = true;
            }
            if (!endMessage)
            {
                AppLog.LogMessageOnFile("ComEthernet.ReadCustomRxData End with result {0}", logOutput);
                throw new TimeoutException(Re6Cache.Current.GetTextElement("TimeoutHFooterRS232"));
            }
            AppLog.LogMessageOnFile("ComEthernet.ReadCustomRxData End with result {0}", logOutput);
            return listAnswerPack.ToArray();
        }

        /// <summary>
        /// Reads ACK, then bytes up to and including EOT, then a tail whose shape depends on the
        /// first byte after ACK. Unlike ReadBeldaZaData, every byte after ACK is kept.
        /// </summary>
        internal byte[] ReadBeldaZaExtData()
        {
            if (!Connected)
            {
                Connect();
            }
            List<Byte> listAnswerPack = new List<Byte>();

            int readingTimout = GlobalConst.ReadingBeldaZaTimeout;

            Boolean ackDetected = false;
            Boolean nackDetected = false;
            Boolean endMessage = false;
            Boolean endReadInput = false;

            DateTime startWaitingTime = DateTime.Now;
            String logOutput = String.Empty;
            Byte reciveByte;

            //Listen device for response-packet Byte 'Ack' (6) or 'NAck' (21)
            while (!ackDetected && !nackDetected && (DateTime.Now.Subtract(startWaitingTime).TotalMilliseconds < readingTimout))
            {
                if (netStream.DataAvailable)
                {
                    reciveByte = Convert.ToByte(netStream.ReadByte());

                    if (reciveByte == GlobalConst.ACK)
                    {
                        ackDetected = true;

                    }
                    else if (reciveByte == GlobalConst.NACK)
                    {
                        nackDetected = true;
                    }

                    if (ackDetected | nackDetected)
                    {
                        listAnswerPack.Add(reciveByte);
                    }
                }
                else
                {
                    Thread.Sleep(10);
                }
            }

            // As in ReadBeldaZaData, the list now holds just ACK or NACK, or nothing after a
            // timeout.
            if (listAnswerPack.Count < 1)
            {
                AppLog.LogMessageOnFile("ComEthernet.ReadBeldaZaExtData: TimeoutHeaderRS232");
                throw new TimeoutException(Re6Cache.Current.GetTextElement("TimeoutHeaderRS232"));
            }

            if (listAnswerPack[0] == GlobalConst.NACK)
            {
                AppLog.LogMessageOnFile("ComEthernet.ReadBeldaZaExtData: NackReceived");
                throw new Exception(Re6Cache.Current.GetTextElement("NackReceived"));
            }

            logOutput = String.Empty;
            //Read the response-packet up to the Byte (4)
            int stepToCount = 0;
            while (!endMessage && (DateTime.Now.Subtract(startWaitingTime).TotalMilliseconds < readingTimout))
            {
                if (netStream.DataAvailable)
                {
                    byte reciveByteData = Convert.ToByte(netStream.ReadByte());
                    listAnswerPack.Add(reciveByteData);
                    stepToCount++;
                    // EOT is stored too, so the tail starts right after it in the list.
                    if (reciveByteData == GlobalConst.EOT)
                    {
                        endMessage = true;
                    }
                }
                else
                {
                    Thread.Sleep(10);
                }
            }
            // If nothing followed ACK before the timeout, the footer timeout below is thrown.
            if (listAnswerPack.Count > 1 && listAnswerPack[1] == 1)
            {
                // The first byte after ACK, at index 1, selects this branch, where the tail is
                // exactly six more bytes.
                stepToCount = 0;
                while (!endReadInput && (DateTime.Now.Subtract(startWaitingTime).TotalMilliseconds < readingTimout))
                {
                    if (netStream.DataAvailable)
                    {
                        stepToCount++;
                        byte reciveByteData = Convert.ToByte(netStream.ReadByte());
                        listAnswerPack.Add(reciveByteData);
                       
                        // Counting stops at six even when more bytes are waiting; those stay in
                        // the stream until the next WriteData discards them.
                        if (stepToCount == 6)
                        {
                            endReadInput = true;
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
                //Read the length and the rest of the response-packet
                int lastStep = -2;
                // Starts at -2 as in ReadBeldaZaData, but the length is taken at steps 0 and 1. So
                // the first tail byte is stored without being part of the length, the second and
                // third form it, and lastStep adds 2. Example: tail 00 03 00 gives length 3 and
                // lastStep 5, so four more bytes follow, seven in all.
                stepToCount = -2;
                List<Byte> lengthBytes = new List<Byte>(); ;
                while (!endReadInput && (DateTime.Now.Subtract(startWaitingTime).TotalMilliseconds < readingTimout))
                {
                    if (netStream.DataAvailable)
                    {
                        stepToCount++;
                        byte reciveByteData = Convert.ToByte(netStream.ReadByte());
                        listAnswerPack.Add(reciveByteData);

                        // extract the length of the message from the 3rd and 4th bytes read here.
                        if (stepToCount == 0 || stepToCount == 1)
                        {
                            lengthBytes.Add(reciveByteData);
                        }

                        if (stepToCount == 1)
                        {
                            lastStep = BitConverter.ToInt16(lengthBytes.ToArray(), 0) + 2;
                        }

                        if (stepToCount == lastStep)
                        {
                            endReadInput = true;
                        }
                    }
                    else
                    {
                        Thread.Sleep(10);
                    }
                }
            }
            // A total of exactly eight bytes counts as complete even when the loop above did not
            // reach its end step.
            if (listAnswerPack.Count == 8)
            {
                endReadInput = true;
            }
            for (int i = 0; i < listAnswerPack.Count; i++)
            {
                logOutput += String.Format("[{0:X2}]", listAnswerPack[i]);
            }

            if (!endReadInput)
            {
                AppLog.LogMessageOnFile("ComEthernet.ReadBeldaZaExtData End with result {0}", logOutput);
                throw new TimeoutException(Re6Cache.Current.GetTextElement("TimeoutHFooterRS232"));
            }
            AppLog.LogMessageOnFile("ComEthernet.ReadBeldaZaExtData End with result {0}", logOutput);
            return listAnswerPack.ToArray();
        }

        /// <summary>
        /// Keeps every received byte, unlike the other readers. stepToRead picks the ending byte: 1
        /// stops on GS, 2 on US, 3 and any unlisted value on ACK, and 99 on the first of the three.
        /// NACK ends every mode without throwing, so callers see it in the returned bytes.
        /// </summary>
        internal byte[] ReadBeldaZaSveltaData(int stepToRead)
        {
            AppLog.LogMessageOnFile("ComEthernet.ReadBeldaZaSveltaData Begin");
            if (!Connected)
            {
                Connect();
            }
            List<Byte> listAnswerPack = new List<Byte>();

            // Uses its own timeout constant rather than ReadingBeldaZaTimeout.
            int readingTimout = GlobalConst.ReadingBeldaZaSveltaTimeout;

            Boolean openTicketDetected = false;
            Boolean saleItemDetected = false;
            Boolean closeTicketDetected = false;
            Boolean nackDetected = false;
            Boolean endReadInput = false;

            DateTime startWaitingTime = DateTime.Now;
            String logOutput = String.Empty;
            Byte reciveByte;

            //Listen device for response-packet Byte 'Ack' (6) or 'NAck' (21)

            while (!endReadInput && (DateTime.Now.Subtract(startWaitingTime).TotalMilliseconds < readingTimout))
            {
                if (netStream.DataAvailable)
                {
                    reciveByte = Convert.ToByte(netStream.ReadByte());

                    if (reciveByte == GlobalConst.GS)
                    {
                        AppLog.LogMessageOnFile("ComEthernet.ReadBeldaZaSveltaData OPEN TICKET detected");
                        openTicketDetected = true;

                    }
                    else if (reciveByte == GlobalConst.US)
                    {
                        AppLog.LogMessageOnFile("ComEthernet.ReadBeldaZaSveltaData SALE OF ITEM detected");
                        saleItemDetected = true;
                    }
                    else if (reciveByte == GlobalConst.ACK)
                    {
                        AppLog.LogMessageOnFile("ComEthernet.ReadBeldaZaSveltaData CLOSE TICKET detected");
                        closeTicketDetected = true;
                    }
                    else if (reciveByte == GlobalConst.NACK)
                    {
                        AppLog.LogMessageOnFile("ComEthernet.ReadBeldaZaSveltaData ERROR detected");
                        nackDetected = true;
                    }

                    // The byte is added before the mode check, so the terminating byte is the last
                    // element of the result.
                    listAnswerPack.Add(reciveByte);

                    if (stepToRead == 1)
                    {
                        if (openTicketDetected | nackDetected)
                        {
                            endReadInput = true;
                        }
                    }
                    else if (stepToRead == 2)
                    {
                        if (saleItemDetected | nackDetected)
                        {
                            endReadInput = true;
                        }
                    }
                    else if (stepToRead == 3)
                    {
                        if (closeTicketDetected | nackDetected)
                        {
                            endReadInput = true;
                        }
                    }
                    else if (stepToRead == 99)
                    {
                        if (openTicketDetected | saleItemDetected | closeTicketDetected | nackDetected)
                        {
                            endReadInput = true;
                        }
                    }
                    else
                    {
                        if (closeTicketDetected | nackDetected)
                        {
                            endReadInput = true;
                        }
                    }
                }
                else
                {
                    Thread.Sleep(10);
                }
            }

            // The header timeout is thrown only when no byte at all arrived; bytes without the
            // chosen terminator end in the footer timeout below.
            if (listAnswerPack.Count < 1)
            {
                throw new TimeoutException(Re6Cache.Current.GetTextElement("TimeoutHeaderRS232"));
            }

            logOutput = String.Empty;
            for (int i = 0; i < listAnswerPack.Count; i++)
            {
                logOutput += String.Format("[{0:X2}]", listAnswerPack[i]);
            }
            if (!endReadInput)
            {
                AppLog.LogMessageOnFile("ComEthernet.ReadBeldaZaSveltaData End with result {0}", logOutput);
                throw new TimeoutException(Re6Cache.Current.GetTextElement("TimeoutHFooterRS232"));
            }
            AppLog.LogMessageOnFile("ComEthernet.ReadBeldaZaSveltaData End with result {0}", logOutput);
            return listAnswerPack.ToArray();
        }
        /// <summary>
        /// Chains to the parameterless constructor, then sets the endpoint that Connect() uses.
        /// </summary>
        internal ComEthernet(String adress, Int32 port) : this()
        {
            _port = port;
            _ipAdress = adress;

        }
        /// <summary>
        /// False before the first Connect. TcpClient.Connected reflects the socket's state as of
        /// its last operation, so a peer that has gone away may still read as connected until a
        /// read or write fails.
        /// </summary>
        public bool Connected
        {
            get
            {
                return (clientSocket != null && clientSocket.Connected);
            }
        }
        /// <summary>
        /// Used when neither a constructor argument nor the Port setter supplies a port.
        /// </summary>
        private int _port = 9100;
        internal int Port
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
        private string _ipAdress = String.Empty;
        /// <summary>
        /// Setting Adress or Port does not reconnect. The new endpoint takes effect on the next
        /// Connect, including the automatic one in a read or write when not connected.
        /// </summary>
        internal string Adress
        {
            get
            {
                return _ipAdress;
            }
            set
            {
                _ipAdress = value;
            }
        }

        internal ComEthernet()
        {

        }
    }
}
