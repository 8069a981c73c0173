/*
 * Builds framed requests for a fiscal printer, exchanges them over a PortInterface, and decodes
 * the replies into BeldaZaResponseMessage objects. The standard and extended paths frame a
 * BeldaZaRequestMessage with ConvertRequestToByteArray. The Svelta and Rx paths write
 * caller-supplied bytes unchanged. Each path then reads with its own port method and hands the
 * bytes to a matching decoder. The ref-port senders leave opening and closing to the caller, while
 * the portless SendProtocolMessage overload and SendProtocolENQ open and close the shared static
 * _port around each call. Every sender catches exceptions raised inside its exchange and reports
 * them through OperationResult, while protocol status travels in response.ErrorCode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Custom.Fiscal.RUSProtocolAPI.Comunication;
using Custom.Fiscal.RUSProtocolAPI.Enums;
using Custom.Fiscal.RUSProtocolAPI.Log;
using Custom.Fiscal.RUSProtocolAPI.Multilang;
using Custom.Fiscal.RUSProtocolAPI.PrinterCodePages;

namespace Custom.Fiscal.RUSProtocolAPI.BeldaZa
{
    /// <summary>
    /// Frames requests for the fiscal printer, sends them, and turns the replies into
    /// BeldaZaResponseMessage objects. There is one decoder per reply format: standard, Svelta, Rx
    /// and extended. All the members are static.
    /// </summary>
    public class BeldaZaProtocolParser
    {
        /// <summary>
        /// Shared by the SendProtocolMessage overload that takes no port and by SendProtocolENQ.
        /// Both open it at the start and call Close in a finally block, so each of those calls ends
        /// by closing this same instance. The ref-port senders never touch this field; they work
        /// only on the PortInterface the caller passes in.
        /// </summary>
        public static Custom.Fiscal.RUSProtocolAPI.Comunication.PortInterface _port = new PortInterface();

        /// <summary>
        /// Runs one standard exchange on a port the caller has already opened and will close: it
        /// frames the request, writes it, reads a reply with ReadBeldaZaData and decodes it.
        /// OperationIsOK reports only whether the exchange finished without an exception. A reply
        /// that failed the ACK, SOH or checksum test, or that carried a non-success status, still
        /// yields OperationIsOK true, with the problem recorded in response.ErrorCode. A null
        /// request returns a failure before the port is touched.
        /// </summary>
        public static OperationResult SendProtocolMessage(ref PortInterface port, BeldaZaRequestMessage request,
            out BeldaZaResponseMessage response)
        {
            AppLog.LogMessageOnFile("BeldaZaProtocolParser -> SendProtocolMessage Begin");
            // Assigned before the null check so the out parameter has a value on every return
            // path, as C# requires, including the early return for a null request.
            response = null;

            if (request == null)
            {
                return new OperationResult(false, "BeldaZa Request Message null");
            }

            OperationResult result;

            try
            {
                AppLog.LogMessageOnFile("BeldaZaProtocolParser -> SendProtocolMessage start writing on port");
                // The request is framed here with SOH, length, command, data and checksum, so
                // callers pass only the command and its data. Any exception thrown by Write skips
                // the read and goes straight to the catch.
                port.Write(ConvertRequestToByteArray(request));

                AppLog.LogMessageOnFile("BeldaZaProtocolParser -> SendProtocolMessage start reading on port");
                // The decoder receives whatever ReadBeldaZaData returns. An exception thrown while
                // decoding a short or malformed reply lands in the catch below and becomes a
                // failed OperationResult carrying the exception's message.
                response = ConvertByteArrayToResponse(port.ReadBeldaZaData());

                if (response == null)
                {
                    // Throwing here routes a missing response through the same catch and logging
                    // as transport errors, so callers see one failure shape for both cases.
                    throw new NullReferenceException("BeldaZa Response Message null");
                }

                result = new OperationResult(true);
            }
            catch (Exception ex)
            {
                AppLog.LogMessageOnFile("BeldaZaProtocolParser -> SendProtocolMessage Exception");
                AppLog.LogMessageOnFile(ex);

                // On every path into this catch response is still null, because Write,
                // ReadBeldaZaData and the decoder all run before response gets a value, and the
                // only later throw fires when it is null.
                result = new OperationResult(false, ex.Message);
            }

            AppLog.LogMessageOnFile(
                "BeldaZaProtocolParser -> SendProtocolMessage End with result: {0} - {1}",
                new object[2]
                {
                    result.OperationIsOK,
                    result.Message
                });

            return result;
        }

        /// <summary>
        /// A self-contained variant. It opens the shared _port with the given communication type,
        /// passing openParams unchanged to PortInterface.Open. It then runs the same frame, write,
        /// read and decode sequence as the ref overload, and calls Close on _port in finally. Close
        /// runs whether the exchange succeeded, Open returned false, or an exception was raised,
        /// including one thrown by Open itself.
        /// </summary>
        public static OperationResult SendProtocolMessage(BeldaZaRequestMessage request,
            out BeldaZaResponseMessage response, ComunicationTypeEnum comunicationType, params object[] openParams)
        {
            AppLog.LogMessageOnFile("BeldaZaProtocolParser -> SendProtocolMessage Begin");
            response = null;

            if (request == null)
            {
                return new OperationResult(false, "BeldaZa Request Message null");
            }

            OperationResult result;

            try
            {
                // If Open throws instead of returning false, the catch reports the exception's
                // message rather than the localized text used in the else branch below.
                bool isOpen = _port.Open(comunicationType, openParams);

                AppLog.LogMessageOnFile("BeldaZaProtocolParser -> SendProtocolMessage Open Port result: {0}",
                    new object[1]
                    {
                        isOpen
                    });

                if (isOpen)
                {
                    AppLog.LogMessageOnFile("BeldaZaProtocolParser -> SendProtocolMessage start writing on port");
                    // Writing and reading only happen after a successful Open. The frame is the
                    // same one the ref overload builds, so both overloads put identical bytes on
                    // the wire for the same request.
                    _port.Write(ConvertRequestToByteArray(request));

                    AppLog.LogMessageOnFile("BeldaZaProtocolParser -> SendProtocolMessage start reading on port");
                    response = ConvertByteArrayToResponse(_port.ReadBeldaZaData());

                    if (response == null)
                    {
                        throw new NullReferenceException("BeldaZa Response Message null");
                    }

                    result = new OperationResult(true);
                }
                else
                {
                    // When Open returns false nothing is written and response stays null. The
                    // message text comes from Re6Cache, looked up by the key ErrorMsg12, so its
                    // wording depends on the loaded language resources.
                    result = new OperationResult(false, Re6Cache.Current.GetTextElement("ErrorMsg12"));
                }
            }
            catch (Exception ex)
            {
                AppLog.LogMessageOnFile("BeldaZaProtocolParser -> SendProtocolMessage Exception");
                AppLog.LogMessageOnFile(ex);

                result = new OperationResult(false, ex.Message);
            }
            finally
            {
                // Runs on every path out of the try, including a failed Open and a caught
                // exception, so each call through this overload ends by calling Close on the
                // static port before the result is logged.
                _port.Close();
            }

            AppLog.LogMessageOnFile(
                "BeldaZaProtocolParser -> SendProtocolMessage End with result: {0} - {1}",
                new object[2]
                {
                    result.OperationIsOK,
                    result.Message
                });

            return result;
        }

        /// <summary>
        /// Writes the caller's bytes exactly as given, with no SOH, length or checksum framing, on
        /// a port the caller manages. It then reads with ReadBeldaZaSveltaData, passing stepToRead
        /// straight through, and decodes with ConvertByteArraySveltaToResponse. Both the sent and
        /// the received bytes are logged as hex. As on the standard path, OperationIsOK true means
        /// only that no exception occurred; the decoded status is in response.ErrorCode.
        /// </summary>
        public static OperationResult SendProtocolSveltaMessage(
            ref PortInterface port,
            byte[] request, int stepToRead,
            out BeldaZaResponseMessage response)
        {
            AppLog.LogMessageOnFile("BeldaZaProtocolParser -> SendProtocolSveltaMessage Begin");
            response = null;

            if (request == null)
            {
                return new OperationResult(false, "BeldaZa Request Data null");
            }

            OperationResult result;

            try
            {
                AppLog.LogMessageOnFile(
                    "BeldaZaProtocolParser -> SendProtocolSveltaMessage start writing on port");

                // The request goes out unframed, so any control or terminator bytes the device
                // expects must already be present in request.
                port.Write(request);

                string hexTelegramFromWrite = string.Empty;

                for (int i = 0; i < request.Length; i++)
                {
                    // Each byte becomes a bracketed pair of uppercase hex digits, padded to two,
                    // so the bytes 0x1B and 0x0A are logged as [1B][0A]. The string is for the log
                    // only and is not sent.
                    hexTelegramFromWrite += string.Format("[{0:X2}]", request[i]);
                }

                AppLog.LogMessageOnFile("BeldaZaProtocolParser ->WriteData {0}", new object[1]
                {
                    hexTelegramFromWrite
                });
                AppLog.LogMessageOnFile(
                    "BeldaZaProtocolParser -> SendProtocolSveltaMessage start reading on port");

                // The hex loop below reads readData.Length, so a null from the port raises
                // NullReferenceException. The catch turns that into a failed result with response
                // left null.
                byte[] readData = port.ReadBeldaZaSveltaData(stepToRead);

                string hexTelegramFromRead = string.Empty;

                for (int i = 0; i < readData.Length; i++)
                {
                    hexTelegramFromRead += string.Format("[{0:X2}]", readData[i]);
                }

                AppLog.LogMessageOnFile("BeldaZaProtocolParser ->ReadData {0}",
                    new object[1] {hexTelegramFromRead});

                // The Svelta decoder classifies the reply by its final byte. A read that stops one
                // byte early or late therefore changes which ErrorCode is chosen.
                response = ConvertByteArraySveltaToResponse(readData);

                if (response == null)
                {
                    throw new NullReferenceException("BeldaZa Svelta Response Message null");
                }

                result = new OperationResult(true);
            }
            catch (Exception ex)
            {
                AppLog.LogMessageOnFile("BeldaZaProtocolParser -> SendProtocolSveltaMessage Exception");
                AppLog.LogMessageOnFile(ex);

                result = new OperationResult(false, ex.Message);
            }

            AppLog.LogMessageOnFile(
                "BeldaZaProtocolParser -> SendProtocolSveltaMessage End with result: {0} - {1}",
                new object[2]
                {
                    result.OperationIsOK,
                    result.Message
                });

            return result;
        }

        /// <summary>
        /// Opens the shared _port, asks it to send an ENQ through PortInterface.SendENQ, and calls
        /// Close in finally. No reply is decoded and there is no response parameter. The result
        /// reflects only whether Open and SendENQ both returned true, with the localized ErrorMsg12
        /// text for a failed Open and a fixed text for a failed send.
        /// </summary>
        public static OperationResult SendProtocolENQ(ComunicationTypeEnum comunicationType,
            params object[] openParams)
        {
            AppLog.LogMessageOnFile("BeldaZaProtocolParser -> SendProtocolENQ Begin");

            OperationResult result;

            try
            {
                bool isOpen = _port.Open(comunicationType, openParams);

                AppLog.LogMessageOnFile("BeldaZaProtocolParser -> SendProtocolENQ Open Port result: {0}",
                    new object[1] {isOpen});

                if (isOpen)
                {
                    // SendENQ is reached only when Open returned true. Its boolean is the sole
                    // success signal, and it is logged before being turned into the result.
                    bool sendENQ = _port.SendENQ();

                    AppLog.LogMessageOnFile("BeldaZaProtocolParser -> SendProtocolENQ send result: {0}",
                        new object[1] {sendENQ});

                    if (sendENQ)
                    {
                        result = new OperationResult(true);
                    }
                    else
                    {
                        result = new OperationResult(false, "SendENQ failed");
                    }

                }
                else
                {
                    // The same localized text as the portless SendProtocolMessage uses for a
                    // failed Open, so callers cannot tell from the message which of the two calls
                    // failed to open the port.
                    result = new OperationResult(false, Re6Cache.Current.GetTextElement("ErrorMsg12"));
                }
            }
            catch (Exception ex)
            {
                AppLog.LogMessageOnFile("BeldaZaProtocolParser -> SendProtocolENQ Exception");
                AppLog.LogMessageOnFile(ex);

                result = new OperationResult(false, ex.Message);
            }
            finally
            {
                _port.Close();
            }

            AppLog.LogMessageOnFile(
                "BeldaZaProtocolParser -> SendProtocolENQ End with result: {0} - {1}",
                new object[2]
                {
                    result.OperationIsOK,
                    result.Message
                });

            return result;
        }

        /// <summary>
        /// Same shape as SendProtocolSveltaMessage without a read-step argument. It writes the raw
        /// request bytes on the caller's port, reads with ReadCustomRxData, and decodes with
        /// ConvertRxDataToResponse. That decoder's ErrorCode rules differ from the Svelta
        /// decoder's: a final GS byte is not treated as success, and NACK and other bytes map to
        /// the numeric codes 11 and 12.
        /// </summary>
        public static OperationResult SendRxProtocolMessage(ref PortInterface port, byte[] request,
            out BeldaZaResponseMessage response)
        {
            AppLog.LogMessageOnFile("CustomRxProtocolParser -> SendRxProtocolMessage Begin");
            response = null;

            if (request == null)
            {
                return new OperationResult(false, "BeldaZa Request Message null");
            }

            OperationResult result;

            try
            {
                AppLog.LogMessageOnFile(
                    "BeldaZaProtocolParser -> SendProtocol_RX_Message start writing on port");
                // Unframed, as on the Svelta path. The caller's array is written as is and then
                // formatted as hex for the log below.
                port.Write(request);
                string hexTelegramFromWrite = string.Empty;

                for (int i = 0; i < request.Length; i++)
                {
                    hexTelegramFromWrite += string.Format("[{0:X2}]", request[i]);
                }

                AppLog.LogMessageOnFile("BeldaZaProtocolParser ->WriteData {0}", new object[1]
                {
                    hexTelegramFromWrite
                });
                AppLog.LogMessageOnFile(
                    "BeldaZaProtocolParser -> SendProtocol_RX_Message start reading on port");
                // As on the Svelta path, readData must be non-null for the loop that follows. A
                // null makes the loop throw, and the catch reports it as a failed result.
                byte[] readData = port.ReadCustomRxData();
                string hexTelegramFromRead = string.Empty;

                for (int i = 0; i < readData.Length; i++)
                {
                    hexTelegramFromRead += string.Format("[{0:X2}]", readData[i]);
                }

                // Decoding keys off the last byte read. ACK or US count as success, NACK sets
                // ErrorCode 11 with the preceding bytes as text, and any other final byte sets 12.
                response = ConvertRxDataToResponse(readData);

                if (response == null)
                {
                    throw new NullReferenceException("BeldaZa RXRX Response Message null");
                }

                result = new OperationResult(true);
            }
            catch (Exception ex)
            {
                AppLog.LogMessageOnFile("BeldaZaProtocolParser RXRX -> SendProtocolRX Exception");
                AppLog.LogMessageOnFile(ex);

                result = new OperationResult(false, ex.Message);
            }

            AppLog.LogMessageOnFile(
                "BeldaZaProtocolParser RXRX -> SendProtocolRX End with result: {0} - {1}",
                new object[2]
                {
                    result.OperationIsOK,
                    result.Message
                });

            return result;
        }

        /// <summary>
        /// Frames the request exactly as the standard path does, but reads with ReadBeldaZaExtData
        /// and decodes with ConvertExtDataToResponse. That decoder needs the port's current
        /// communication type, because it reads RS232 and Ethernet replies differently: on RS232 a
        /// success reply takes its ErrorCode from the tail of the reply, while on Ethernet it stays
        /// E_SUCCESS. The caller supplies and manages the port.
        /// </summary>
        public static OperationResult SendProtocolExtMessage(ref PortInterface port,
            BeldaZaRequestMessage request, out BeldaZaResponseMessage response)
        {
            AppLog.LogMessageOnFile("BeldaZaProtocolParser -> SendProtocolExtMessage Begin");
            response = null;

            if (request == null)
            {
                return new OperationResult(false, "BeldaZa Request Message null");
            }

            OperationResult result;

            try
            {
                AppLog.LogMessageOnFile(
                    "BeldaZaProtocolParser -> SendProtocolExtMessage start writing on port");
                // The frame written here is built by the same ConvertRequestToByteArray used by
                // SendProtocolMessage, so standard and extended requests share the SOH, length,
                // command, data and checksum layout.
                port.Write(ConvertRequestToByteArray(request));
                string hexTelegramFromWrite = string.Empty;

                // The frame is rebuilt on each pass only to produce the log text.
                // ConvertRequestToByteArray depends only on request, so the logged bytes match
                // those written above as long as request is not changed in between.
                for (int i = 0; i < ConvertRequestToByteArray(request).Length; i++)
                {
                    hexTelegramFromWrite += string.Format("[{0:X2}]", ConvertRequestToByteArray(request)[i]);
                }

                AppLog.LogMessageOnFile("BeldaZaProtocolParser -> EXT WriteData {0}", new object[1]
                {
                    hexTelegramFromWrite
                });
                AppLog.LogMessageOnFile(
                    "BeldaZaProtocolParser -> SendProtocol_Ext_Message start reading on port");
                // ReadBeldaZaExtData returns the raw extended reply. The decoder locates its
                // fields by counting back from the end, so the whole reply, including its trailing
                // bytes, must be present.
                byte[] readData = port.ReadBeldaZaExtData();
                string hexTelegramFromRead = string.Empty;

                for (int i = 0; i < readData.Length; i++)
                {
                    hexTelegramFromRead += string.Format("[{0:X2}]", readData[i]);
                }

                // CurrentComunicationType is read after the exchange. For any type other than
                // RS232 or Ethernet, the decoder returns a response with Data unset and
                // PrinterData null, and this method still reports success.
                response = ConvertExtDataToResponse(readData, port.CurrentComunicationType);

                if (response == null)
                {
                    throw new NullReferenceException("BeldaZa Ext Response Message null");
                }

                result = new OperationResult(true);
            }
            catch (Exception ex)
            {
                AppLog.LogMessageOnFile("BeldaZaProtocolParser -> SendProtocolExtMessage Exception");
                AppLog.LogMessageOnFile(ex);

                result = new OperationResult(false, ex.Message);
            }

            AppLog.LogMessageOnFile(
                "BeldaZaProtocolParser -> SendProtocolMessage End with result: {0} - {1}",
                new object[2]
                {
                    result.OperationIsOK,
                    result.Message
                });

            return result;
        }

        public static byte ConvertBoolToByte(bool value)
        {
            if (value)
                return 1;
            else
                return 0;
        }

        /// <summary>
        /// Builds the standard frame: SOH, a two-byte length, the command byte, the data bytes,
        /// then one checksum byte. For Command 0x10 and Data {0x01, 0x02} on a little-endian
        /// machine, len is 3 and the frame is SOH 03 00 10 01 02 16, because 03+00+10+01+02 = 0x16
        /// and the fold leaves it unchanged. A null request yields an empty array. request.Data
        /// must be non-null, because its Length is read unconditionally.
        /// </summary>
        public static byte[] ConvertRequestToByteArray(BeldaZaRequestMessage request)
        {
            List<byte> fullMessage = new List<byte>();

            if (request != null)
            {
                fullMessage.Add(GlobalConst.SOH);

                int len = request.Data.Length;

                // more 1, because the request also contains a Command byte
                len++;

                // ConvertIntToByteArray writes len in BitConverter's platform byte order, low byte
                // first on little-endian machines. There, a len above 65535 keeps only its two
                // low-order bytes.
                fullMessage.AddRange(ConvertIntToByteArray(len, 2));
                fullMessage.Add(request.Command);

                // Skipping AddRange for empty data changes nothing in the output. A request with
                // no data produces a five-byte frame: SOH, 01 00, the command and the checksum.
                if (request.Data.Length > 0)
                {
                    fullMessage.AddRange(request.Data);
                }

                // The checksum covers index 1 through the last byte added so far, that is the
                // length, command and data, but not SOH. fullMessage.Count - 1 is evaluated before
                // the checksum byte is appended, so the count covers exactly those bytes.
                fullMessage.Add(GetChecksum(fullMessage.ToArray(), 1, fullMessage.Count - 1));
            }

            return fullMessage.ToArray();
        }

        /// <summary>
        /// Decodes a standard reply. As read here, it holds ACK at 0, SOH at 1, a two-byte length
        /// at 2, the echoed command at 4, a two-byte status at 5, an item byte at 7,
        /// command-specific fields from 8, and a checksum as the last byte. The validation order
        /// decides ErrorCode: a missing ACK, then a missing SOH, then a checksum mismatch each set
        /// a fixed SERR code and stop decoding. Otherwise the status is stored, and fields are
        /// unpacked into response.Data only for a success status or the 0x823 status.
        /// </summary>
        public static BeldaZaResponseMessage ConvertByteArrayToResponse(byte[] data)
        {
            BeldaZaResponseMessage response = new BeldaZaResponseMessage();

            // The method always returns a response object. For a null reply, or one shorter than 3
            // bytes, ErrorCode and Data stay at the defaults of BeldaZaResponseMessage, and
            // PrinterData and CommandEco are not set.
            if (data != null && data.Length >= 3)
            {
                // Only the first two bytes are tested for ACK and SOH. Bytes 2 onward are taken as
                // the framed reply without further marker checks.
                bool isAck = data[0] == GlobalConst.ACK;
                bool isSoh = data[1] == GlobalConst.SOH;
                // length is the length field minus 2, and every field guard below treats it as the
                // count of bytes from index 7 onward, so length >= k means data[6 + k] exists. For
                // example, in the 0x1F case length >= 5 allows the Int32 at 8..11, because 6 + 5 =
                // 11. BitConverter reads the field in platform byte order, the same order
                // ConvertRequestToByteArray writes it in.
                int length = BitConverter.ToInt16(data.Skip(2).Take(2).ToArray(), 0) - 2;
                byte command = data[4];
                // status is signed, so a status word with its high bit set becomes negative. The
                // 0x823 comparison further down is unaffected, because 0x823 is below 0x8000.
                short status = BitConverter.ToInt16(data.Skip(5).Take(2).ToArray(), 0);
                // The checksum is recomputed over data[2] through data[Length - 2]: from the
                // length field up to, but not including, the received checksum byte. ACK and SOH
                // are left out, just as ConvertRequestToByteArray leaves out its leading SOH.
                byte checksum = GetChecksum(data, 2, data.Length - 3);

                // These locals are shared by every case, and each case writes only those it lists
                // in Data. Everything starts at zero, false or empty, so a field whose length
                // guard fails is reported as 0, false, an empty string or an empty byte array
                // instead of being left out. Each command therefore yields a Data array of fixed
                // length, except 0xF5/0xF6 and 0xFF, whose shape depends on the reply.
                int textSize = 0;
                int availableItem = 0;
                int itemPrintGroup = 0;

                string text1 = string.Empty;
                string text2 = string.Empty;
                string text3 = string.Empty;
                string text4 = string.Empty;
                string text5 = string.Empty;
                string text6 = string.Empty;

                long sum1 = 0;
                long sum2 = 0;
                long sum3 = 0;
                long sum4 = 0;
                long sum5 = 0;
                long sum6 = 0;
                long sum7 = 0;
                long sum8 = 0;
                long sum9 = 0;
                long sum10 = 0;
                long sum11 = 0;
                long sum12 = 0;
                long sum13 = 0;
                long sum14 = 0;
                long sum15 = 0;
                long sum16 = 0;
                long sum17 = 0;
                long sum18 = 0;
                long sum19 = 0;
                long sum20 = 0;
                long sum21 = 0;
                long sum22 = 0;
                long sum23 = 0;
                long sum24 = 0;
                long sum25 = 0;
                long sum26 = 0;
                long sum27 = 0;
                long sum28 = 0;
                long sum29 = 0;
                long sum30 = 0;
                long sum31 = 0;
                long sum32 = 0;
                long sum33 = 0;
                long sum34 = 0;
                long sum35 = 0;
                long sum36 = 0;
                long sum37 = 0;
                long sum38 = 0;
                long sum39 = 0;
                long sum40 = 0;
                long sum41 = 0;
                long sum42 = 0;
                long sum43 = 0;
                long sum44 = 0;
                long sum45 = 0;
                long sum46 = 0;
                long sum47 = 0;
                long sum48 = 0;
                long sum49 = 0;
                long sum50 = 0;
                long sum51 = 0;
                long sum52 = 0;
                long sum53 = 0;
                long sum54 = 0;
                long sum55 = 0;
                long sum56 = 0;
                long sum57 = 0;
                long sum58 = 0;
                long sum59 = 0;
                long sum60 = 0;

                int value1 = 0;
                int value2 = 0;
                int value3 = 0;
                int value4 = 0;
                int value5 = 0;
                int value6 = 0;
                int value7 = 0;
                int value8 = 0;
                int value9 = 0;
                int value10 = 0;
                int value11 = 0;
                int value12 = 0;
                int value13 = 0;
                int value14 = 0;

                byte byte1 = 0;
                byte byte2 = 0;
                byte byte3 = 0;
                byte byte4 = 0;
                byte byte5 = 0;
                byte byte6 = 0;
                byte byte7 = 0;
                byte byte8 = 0;

                bool flag = false;

                // Collects raw payload bytes for the cases that return an undecoded byte[].
                // ToArray hands callers a fresh array, and a case whose guard fails still gets an
                // empty array rather than null.
                List<byte> dataToAdd = new List<byte>();

                // PrinterData and CommandEco are set before any validation. Even a reply rejected
                // for its ACK, SOH or checksum still carries the raw bytes and whatever byte sits
                // at index 4.
                response.PrinterData = data;
                response.CommandEco = command;

                // The checks run in this order, so a reply with both a wrong first byte and a bad
                // checksum reports SERR_65533. For all three rejections Data is not assigned in
                // this method.
                if (!isAck)
                {
                    response.ErrorCode = BeldaZaConst.SERR_65533;
                }
                else if (!isSoh)
                {
                    response.ErrorCode = BeldaZaConst.SERR_65534;
                }
                else if (checksum != data[data.Length - 1])
                {
                    response.ErrorCode = BeldaZaConst.SERR_65535;
                }
                else
                {
                    // ErrorCode takes the device status even when it is not success, so callers
                    // see the printer's own code. Data is filled only for the success status and
                    // for 0x823.
                    response.ErrorCode = status;

                    if (status == GlobalConst.E_SUCCESS)
                    {
                        // command picks the payload layout. Offsets below are absolute indexes
                        // into data, with the item byte always at 7, and each case builds Data in
                        // a fixed order that callers index by position.
                        switch (command)
                        {
                            // These commands have no decoded fields. Breaking here leaves Data at
                            // whatever BeldaZaResponseMessage gives it initially, which the trace
                            // loop at the end relies on being non-null.
                            case 0x06:
                            case 0x07:
                            case 0x08:
                            case 0x0B:
                            case 0x0C:
                            case 0x0D:
                            case 0x0E:
                            case 0x0F:
                            case 0x10:
                            case 0x11:
                            case 0x12:
                            case 0x14:
                            case 0x1A:
                            case 0x1B:
                            case 0x1C:
                            case 0x20:
                            case 0x24:
                            case 0x2A:
                            case 0x30:
                            case 0x31:
                            case 0x32:
                            case 0x33:
                            case 0x34:
                            case 0x35:
                            case 0x36:
                            case 0x37:
                            case 0x38:
                            case 0x39:
                            case 0x3A:
                            case 0x3B:
                            case 0x3C:
                            case 0x3D:
                            case 0x3E:
                            case 0x3F:
                            case 0x44:
                            case 0x45:
                            case 0x46:
                            case 0x47:
                            case 0x8A:
                            case 0x8B:
                            case 0x8E:
                            case 0x94:
                            case 0x95:
                            case 0x96:
                            case 0x97:
                            case 0x98:
                            case 0x99:
                            case 0x9A:
                            case 0x9B:
                            case 0x9C:
                            case 0x9D:
                            case 0x9E:
                            case 0x9F:
                            case 0xA0:
                            case 0xA1:
                            case 0xA2:
                            case 0xA3:
                            case 0xA4:
                            case 0xA5:
                            case 0xA6:
                            case 0xA7:
                            case 0xA8:
                            case 0xA9:
                            case 0xAA:
                            case 0xAB:
                            case 0xAC:
                            case 0xAD:
                            case 0xAE:
                            case 0xAF:
                            case 0xB8:
                            case 0xB9:
                            case 0xBA:
                            case 0xBB:
                            case 0xBC:
                            case 0xBD:
                            case 0xBE:
                            case 0xBF:
                            case 0xCB:
                            case 0xCC:
                            case 0xCD:
                            case 0xCE:
                            case 0xD0:
                            case 0xD1:
                            case 0xD2:
                            case 0xD3:
                            case 0xD4:
                            case 0xD5:
                            case 0xED:
                            case 0xEE:
                            case 0xFD:
                                break;

                            case 0x05:
                            case 0x0A:
                            case 0x13:
                            case 0x15:
                            case 0x16:
                            case 0x17:
                            case 0x18:
                            case 0x19:
                            case 0x21:
                            case 0x22:
                            case 0x23:
                            case 0x25:
                            case 0x27:
                            case 0x28:
                            case 0x29:
                            case 0x2B:
                            case 0x2C:
                            case 0x2D:
                            case 0x2E:
                            case 0x42:
                            case 0x43:
                            case 0x49:
                            case 0x4B:
                            case 0x4D:
                            case 0x4E:
                            case 0x4F:
                            case 0x80:
                            case 0x81:
                            case 0x82:
                            case 0x83:
                            case 0x86:
                            case 0x87:
                            case 0x88:
                            case 0x8C:
                            case 0x8D:
                            case 0x8F:
                            case 0x92:
                            case 0xB0:
                            case 0xB1:
                            case 0xB2:
                            case 0xB3:
                            case 0xB4:
                            case 0xB5:
                            case 0xB6:
                            case 0xB7:
                            case 0xD6:
                            case 0xD8:
                            case 0xDA:
                            case 0xDB:
                            case 0xDC:
                            case 0xDD:
                            case 0xDE:
                            case 0xDF:
                                // Only the item byte at 7 is decoded, so Data has one entry, 0
                                // when length is 0. Convert.ToInt16 on a byte gives 0..255, which
                                // is then stored in the int availableItem.
                                if (length >= 1)
                                {
                                    availableItem = Convert.ToInt16(data[7]);
                                }

                                response.Data = new object[] { availableItem };
                                break;

                            // Layout: item at 7, a signed Int32 at 8..11, then a UInt32 at 12..15
                            // widened into the long sum1. Bytes 00 00 00 80 therefore decode to
                            // 2147483648 rather than a negative number. 0x1D uses the same layout
                            // and Data order.
                            case 0x1F:
                                if (length >= 1)
                                {
                                    availableItem = Convert.ToInt16(data[7]);
                                }

                                if (length >= 5)
                                {
                                    value1 = BitConverter.ToInt32(data.Skip(8).Take(4).ToArray(), 0);
                                }

                                if (length >= 9)
                                {
                                    sum1 = BitConverter.ToUInt32(data.Skip(12).Take(4).ToArray(), 0);
                                }

                                response.Data = new object[]
                                {
                                    availableItem,
                                    value1,
                                    sum1
                                };
                                break;

                            // Returns the item and the four bytes at 8..11 undecoded. With length
                            // below 5 the byte array is empty, not null.
                            case 0x2F:
                                if (length >= 1)
                                {
                                    availableItem = Convert.ToInt16(data[7]);
                                }

                                if (length >= 5)
                                {
                                    dataToAdd.AddRange(data.Skip(8).Take(4).ToArray());
                                }

                                response.Data = new object[]
                                {
                                    availableItem,
                                    dataToAdd.ToArray()
                                };
                                break;

                            // The same guards, offsets and Data order as 0x1F, so the two commands
                            // produce identical Data for identical bytes.
                            case 0x1D:
                                if (length >= 1)
                                {
                                    availableItem = Convert.ToInt16(data[7]);
                                }

                                if (length >= 5)
                                {
                                    value1 = BitConverter.ToInt32(data.Skip(8).Take(4).ToArray(), 0);
                                }

                                if (length >= 9)
                                {
                                    sum1 = BitConverter.ToUInt32(data.Skip(12).Take(4).ToArray(), 0);
                                }

                                response.Data = new object[]
                                {
                                    availableItem,
                                    value1,
                                    sum1
                                };
                                break;

                            // Layout: item at 7, Int16 at 8..9, Int32 at 10..13, UInt32 at 14..17
                            // into sum1, a signed Int16 text size at 18..19, then that many text
                            // bytes from 20 passed to GarraVio.GetUnicodeStringFromBytes. Each
                            // guard equals the last index read minus 6, for example 17 - 6 = 11
                            // for the UInt32. 0xD9 and 0x41 repeat this layout.
                            case 0x1E:
                                if (length >= 1)
                                {
                                    availableItem = Convert.ToInt16(data[7]);
                                }

                                if (length >= 3)
                                {
                                    value1 = BitConverter.ToInt16(data.Skip(8).Take(2).ToArray(), 0);
                                }

                                if (length >= 7)
                                {
                                    value2 = BitConverter.ToInt32(data.Skip(10).Take(4).ToArray(), 0);
                                }

                                if (length >= 11)
                                {
                                    sum1 = BitConverter.ToUInt32(data.Skip(14).Take(4).ToArray(), 0);
                                }

                                if (length >= 13)
                                {
                                    // A zero or negative size gives an empty string. Take stops at
                                    // the end of the array, so a size larger than what remains
                                    // does not throw; it reads to the end of data.
                                    textSize = BitConverter.ToInt16(data.Skip(18).Take(2).ToArray(), 0);

                                    if (textSize > 0)
                                    {
                                        text1 = GarraVio.GetUnicodeStringFromBytes(data.Skip(20).Take(textSize).ToArray());
                                    }
                                    else
                                    {
                                        text1 = string.Empty;
                                    }
                                }

                                response.Data = new object[]
                                {
                                    availableItem,
                                    value1,
                                    value2,
                                    sum1,
                                    text1
                                };
                                break;

                            // Identical to 0x1E in guards, offsets and Data order: item, Int16,
                            // Int32, UInt32 as long, text.
                            case 0xD9:
                                if (length >= 1)
                                {
                                    availableItem = Convert.ToInt16(data[7]);
                                }

                                if (length >= 3)
                                {
                                    value1 = BitConverter.ToInt16(data.Skip(8).Take(2).ToArray(), 0);
                                }

                                if (length >= 7)
                                {
                                    value2 = BitConverter.ToInt32(data.Skip(10).Take(4).ToArray(), 0);
                                }

                                if (length >= 11)
                                {
                                    sum1 = BitConverter.ToUInt32(data.Skip(14).Take(4).ToArray(), 0);
                                }

                                if (length >= 13)
                                {
                                    textSize = BitConverter.ToInt16(data.Skip(18).Take(2).ToArray(), 0);

                                    if (textSize > 0)
                                    {
                                        text1 = GarraVio.GetUnicodeStringFromBytes(data.Skip(20).Take(textSize).ToArray());
                                    }
                                    else
                                    {
                                        text1 = string.Empty;
                                    }
                                }

                                response.Data = new object[]
                                {
                                    availableItem,
                                    value1,
                                    value2,
                                    sum1,
                                    text1
                                };
                                break;

                            // Layout: item at 7, a flag byte at 8 where any non-zero value gives
                            // true through Convert.ToBoolean, then an Int16 at 9..10 read once
                            // length reaches 4. Data order is item, flag, Int16.
                            case 0x40:
                                if (length >= 1)
                                {
                                    availableItem = Convert.ToInt16(data[7]);
                                }

                                if (length >= 2)
                                {
                                    flag = Convert.ToBoolean(data[8]);
                                }

                                if (length >= 4)
                                {
                                    value1 = BitConverter.ToInt16(data.Skip(9).Take(2).ToArray(), 0);
                                }

                                response.Data = new object[]
                                {
                                    availableItem,
                                    flag,
                                    value1
                                };
                                break;

                            // Identical to 0x1E and 0xD9. A change to one of the three layouts has
                            // to be made in all three cases if they are to stay the same.
                            case 0x41:
                                if (length >= 1)
                                {
                                    availableItem = Convert.ToInt16(data[7]);
                                }

                                if (length >= 3)
                                {
                                    value1 = BitConverter.ToInt16(data.Skip(8).Take(2).ToArray(), 0);
                                }

                                if (length >= 7)
                                {
                                    value2 = BitConverter.ToInt32(data.Skip(10).Take(4).ToArray(), 0);
                                }

                                if (length >= 11)
                                {
                                    sum1 = BitConverter.ToUInt32(data.Skip(14).Take(4).ToArray(), 0);
                                }

                                if (length >= 13)
                                {
                                    textSize = BitConverter.ToInt16(data.Skip(18).Take(2).ToArray(), 0);

                                    if (textSize > 0)
                                    {
                                        text1 = GarraVio.GetUnicodeStringFromBytes(data.Skip(20).Take(textSize).ToArray());
                                    }
                                    else
                                    {
                                        text1 = string.Empty;
                                    }
                                }

                                response.Data = new object[]
                                {
                                    availableItem,
                                    value1,
                                    value2,
                                    sum1,
                                    text1
                                };
                                break;

                            // Layout: item at 7, Int16 at 8..9 (guard 3), then Int64 at 10..17
                            // (guard 11). Data order is item, Int16, Int64, and both commands
                            // share it.
                            case 0x50:
                            case 0x51:
                                if (length >= 1)
                                {
                                    availableItem = Convert.ToInt16(data[7]);
                                }

                                if (length >= 3)
                                {
                                    value1 = BitConverter.ToInt16(data.Skip(8).Take(2).ToArray(), 0);
                                }

                                if (length >= 11)
                                {
                                    sum1 = BitConverter.ToInt64(data.Skip(10).Take(8).ToArray(), 0);
                                }

                                response.Data = new object[]
                                {
                                    availableItem,
                                    value1,
                                    sum1
                                };
                                break;

                            // Layout: item at 7, Int64 at 8..15, Int16 at 16..17, Int16 at 18..19,
                            // with guards 9, 11 and 13, each being the field's last index minus 6.
                            // Data lists item, Int64, Int16, Int16. 0x89 is identical.
                            case 0x84:
                                if (length >= 1)
                                {
                                    availableItem = Convert.ToInt16(data[7]);
                                }

                                if (length >= 9)
                                {
                                    sum1 = BitConverter.ToInt64(data.Skip(8).Take(8).ToArray(), 0);
                                }

                                if (length >= 11)
                                {
                                    value1 = BitConverter.ToInt16(data.Skip(16).Take(2).ToArray(), 0);
                                }

                                if (length >= 13)
                                {
                                    value2 = BitConverter.ToInt16(data.Skip(18).Take(2).ToArray(), 0);
                                }

                                response.Data = new object[]
                                {
                                    availableItem,
                                    sum1,
                                    value1,
                                    value2
                                };
                                break;

                            // Layout: item at 7, three consecutive Int64 values at 8, 16 and 24,
                            // then Int16 values at 32..33 and 34..35. Each guard is the field's
                            // last index minus 6; the third Int64 ends at 31 with guard 25. 0x90
                            // is identical field for field.
                            case 0x91:
                                if (length >= 1)
                                {
                                    availableItem = Convert.ToInt16(data[7]);
                                }

                                if (length >= 9)
                                {
                                    sum1 = BitConverter.ToInt64(data.Skip(8).Take(8).ToArray(), 0);
                                }

                                if (length >= 17)
                                {
                                    sum2 = BitConverter.ToInt64(data.Skip(16).Take(8).ToArray(), 0);
                                }

                                if (length >= 25)
                                {
                                    sum3 = BitConverter.ToInt64(data.Skip(24).Take(8).ToArray(), 0);
                                }

                                if (length >= 27)
                                {
                                    value1 = BitConverter.ToInt16(data.Skip(32).Take(2).ToArray(), 0);
                                }

                                if (length >= 29)
                                {
                                    value2 = BitConverter.ToInt16(data.Skip(34).Take(2).ToArray(), 0);
                                }

                                response.Data = new object[]
                                {
                                    availableItem,
                                    sum1,
                                    sum2,
                                    sum3,
                                    value1,
                                    value2
                                };
                                break;

                            // Same offsets, guards and Data order as 0x91: item, three Int64, two
                            // Int16.
                            case 0x90:
                                if (length >= 1)
                                {
                                    availableItem = Convert.ToInt16(data[7]);
                                }

                                if (length >= 9)
                                {
                                    sum1 = BitConverter.ToInt64(data.Skip(8).Take(8).ToArray(), 0);
                                }

                                if (length >= 17)
                                {
                                    sum2 = BitConverter.ToInt64(data.Skip(16).Take(8).ToArray(), 0);
                                }

                                if (length >= 25)
                                {
                                    sum3 = BitConverter.ToInt64(data.Skip(24).Take(8).ToArray(), 0);
                                }

                                if (length >= 27)
                                {
                                    value1 = BitConverter.ToInt16(data.Skip(32).Take(2).ToArray(), 0);
                                }

                                if (length >= 29)
                                {
                                    value2 = BitConverter.ToInt16(data.Skip(34).Take(2).ToArray(), 0);
                                }

                                response.Data = new object[]
                                {
                                    availableItem,
                                    sum1,
                                    sum2,
                                    sum3,
                                    value1,
                                    value2
                                };
                                break;

                            // Same as 0x84: item, Int64 at 8..15, Int16 at 16..17 and 18..19.
                            case 0x89:
                                if (length >= 1)
                                {
                                    availableItem = Convert.ToInt16(data[7]);
                                }

                                if (length >= 9)
                                {
                                    sum1 = BitConverter.ToInt64(data.Skip(8).Take(8).ToArray(), 0);
                                }

                                if (length >= 11)
                                {
                                    value1 = BitConverter.ToInt16(data.Skip(16).Take(2).ToArray(), 0);
                                }

                                if (length >= 13)
                                {
                                    value2 = BitConverter.ToInt16(data.Skip(18).Take(2).ToArray(), 0);
                                }

                                response.Data = new object[]
                                {
                                    availableItem,
                                    sum1,
                                    value1,
                                    value2
                                };
                                break;

                            // Layout: item at 7, Int64 at 8..15, Int16 at 16..17 and 18..19, Int32
                            // at 20..23, UInt32 at 24..27 widened into sum2, then two
                            // length-prefixed texts. The first has its size at 28..29 and its text
                            // from 30, and the second size follows the first text directly. Data
                            // has 8 entries ending with both texts.
                            case 0x85:
                                if (length >= 1)
                                {
                                    availableItem = Convert.ToInt16(data[7]);
                                }

                                if (length >= 9)
                                {
                                    sum1 = BitConverter.ToInt64(data.Skip(8).Take(8).ToArray(), 0);
                                }

                                if (length >= 11)
                                {
                                    value1 = BitConverter.ToInt16(data.Skip(16).Take(2).ToArray(), 0);
                                }

                                if (length >= 13)
                                {
                                    value2 = BitConverter.ToInt16(data.Skip(18).Take(2).ToArray(), 0);
                                }

                                if (length >= 17)
                                {
                                    value3 = BitConverter.ToInt32(data.Skip(20).Take(4).ToArray(), 0);
                                }

                                if (length >= 21)
                                {
                                    sum2 = BitConverter.ToUInt32(data.Skip(24).Take(4).ToArray(), 0);
                                }

                                if (length >= 23)
                                {
                                    // The size is signed, and the second text's position is
                                    // computed from it further down, so this value decides where
                                    // the rest of the reply is read.
                                    textSize = BitConverter.ToInt16(data.Skip(28).Take(2).ToArray(), 0);

                                    if (textSize > 0)
                                    {
                                        text1 = GarraVio.GetUnicodeStringFromBytes(data.Skip(30).Take(textSize).ToArray());
                                    }
                                    else
                                    {
                                        text1 = string.Empty;
                                    }
                                }

                                // The second text's prefix follows the first text, at 30 plus the
                                // first prefix value. For example, a prefix of 4 puts it at 34.
                                if (length >= (25 + textSize))
                                {
                                    // The guard above needs data[31 + textSize], the last byte of
                                    // the second size, because 6 + 25 + textSize = 31 + textSize.
                                    // If the first text's guard failed, textSize is still 0 and
                                    // this guard needs length 25, which cannot hold below 23, so
                                    // the second text is read only after the first.
                                    int off = 30 + textSize;
                                    // textSize is reused for the second size, so after this line
                                    // it no longer holds the first text's size.
                                    textSize = BitConverter.ToInt16(data.Skip(off).Take(2).ToArray(), 0);

                                    if (textSize > 0)
                                    {
                                        text2 = GarraVio.GetUnicodeStringFromBytes(data.Skip(off + 2).Take(textSize).ToArray());
                                    }
                                    else
                                    {
                                        text2 = string.Empty;
                                    }
                                }

                                response.Data = new object[]
                                {
                                    availableItem,
                                    sum1,
                                    value1,
                                    value2,
                                    value3,
                                    sum2,
                                    text1,
                                    text2
                                };
                                break;

                            // Layout: item at 7, Int16 at 8..9 in itemPrintGroup, then a fixed
                            // 40-byte text at 10..49, decoded once length reaches 43 because 6 +
                            // 43 = 49. There is no size prefix; the whole 40 bytes go to
                            // GarraVio.GetUnicodeStringFromBytes.
                            case 0xD7:
                                if (length >= 1)
                                {
                                    availableItem = Convert.ToInt16(data[7]);
                                }

                                if (length >= 3)
                                {
                                    itemPrintGroup = BitConverter.ToInt16(data.Skip(8).Take(2).ToArray(), 0);
                                }

                                if (length >= 43)
                                {
                                    text1 = GarraVio.GetUnicodeStringFromBytes(data.Skip(10).Take(40).ToArray());
                                }

                                response.Data = new object[]
                                {
                                    availableItem,
                                    itemPrintGroup,
                                    text1
                                };
                                break;

                            // The following cases return fixed-size undecoded payloads. Each guard
                            // is the byte count plus one for the item byte, so here 30 bytes at
                            // 8..37 need length 31. Shorter replies give an empty array.
                            case 0xE0:
                                if (length >= 1)
                                {
                                    availableItem = Convert.ToInt16(data[7]);
                                }

                                if (length >= 31)
                                {
                                    dataToAdd.AddRange(data.Skip(8).Take(30).ToArray());
                                }

                                response.Data = new object[]
                                {
                                    availableItem,
                                    dataToAdd.ToArray()
                                };
                                break;

                            // The same pattern: 16 raw bytes at 8..23 once length reaches 17,
                            // otherwise an empty array.
                            case 0xE1:
                                if (length >= 1)
                                {
                                    availableItem = Convert.ToInt16(data[7]);
                                }

                                if (length >= 17)
                                {
                                    dataToAdd.AddRange(data.Skip(8).Take(16).ToArray());
                                }

                                response.Data = new object[]
                                {
                                    availableItem,
                                    dataToAdd.ToArray()
                                };
                                break;

                            // 5 raw bytes at 8..12 once length reaches 6. 0xEC returns the same
                            // shape.
                            case 0xE2:
                                if (length >= 1)
                                {
                                    availableItem = Convert.ToInt16(data[7]);
                                }

                                if (length >= 6)
                                {
                                    dataToAdd.AddRange(data.Skip(8).Take(5).ToArray());
                                }

                                response.Data = new object[]
                                {
                                    availableItem,
                                    dataToAdd.ToArray()
                                };
                                break;

                            // 17 raw bytes at 8..24 once length reaches 18.
                            case 0xE3:
                                if (length >= 1)
                                {
                                    availableItem = Convert.ToInt16(data[7]);
                                }

                                if (length >= 18)
                                {
                                    dataToAdd.AddRange(data.Skip(8).Take(17).ToArray());
                                }

                                response.Data = new object[]
                                {
                                    availableItem,
                                    dataToAdd.ToArray()
                                };
                                break;

                            // 13 raw bytes at 8..20 once length reaches 14.
                            case 0xE4:
                                if (length >= 1)
                                {
                                    availableItem = Convert.ToInt16(data[7]);
                                }

                                if (length >= 14)
                                {
                                    dataToAdd.AddRange(data.Skip(8).Take(13).ToArray());
                                }

                                response.Data = new object[]
                                {
                                    availableItem,
                                    dataToAdd.ToArray()
                                };
                                break;

                            // Variable payload: takes length - 2 bytes starting at 8. With length
                            // 10 the bytes past the item are 8..16, and this case takes 8 of them,
                            // 8..15. 0x04 and 0x09 take length - 1 instead, so they include 16.
                            case 0xC8:
                            case 0xCF:
                            case 0xE5:
                            case 0xE6:
                            case 0xE9:
                            case 0xEA:
                            case 0xEB:
                            case 0xEF:
                                if (length >= 1)
                                {
                                    availableItem = Convert.ToInt16(data[7]);
                                }

                                if (length >= 2)
                                {
                                    dataToAdd.AddRange(data.Skip(8).Take(length - 2).ToArray());
                                }

                                response.Data = new object[]
                                {
                                    availableItem,
                                    dataToAdd.ToArray()
                                };
                                break;

                            // 2 raw bytes at 8..9 once length reaches 3. 0xC3 and 0xC4 return the
                            // same shape.
                            case 0xE7:
                                if (length >= 1)
                                {
                                    availableItem = Convert.ToInt16(data[7]);
                                }

                                if (length >= 3)
                                {
                                    dataToAdd.AddRange(data.Skip(8).Take(2).ToArray());
                                }

                                response.Data = new object[]
                                {
                                    availableItem,
                                    dataToAdd.ToArray()
                                };
                                break;

                            // 48 raw bytes at 8..55 once length reaches 49.
                            case 0xE8:
                                if (length >= 1)
                                {
                                    availableItem = Convert.ToInt16(data[7]);
                                }

                                if (length >= 49)
                                {
                                    dataToAdd.AddRange(data.Skip(8).Take(48).ToArray());
                                }

                                response.Data = new object[]
                                {
                                    availableItem,
                                    dataToAdd.ToArray()
                                };
                                break;

                            // Same as 0xE2: 5 raw bytes at 8..12 once length reaches 6.
                            case 0xEC:
                                if (length >= 1)
                                {
                                    availableItem = Convert.ToInt16(data[7]);
                                }

                                if (length >= 6)
                                {
                                    dataToAdd.AddRange(data.Skip(8).Take(5).ToArray());
                                }

                                response.Data = new object[]
                                {
                                    availableItem,
                                    dataToAdd.ToArray()
                                };
                                break;

                            // 354 raw bytes at 8..361 once length reaches 355. A shorter reply
                            // returns no payload at all rather than a partial one.
                            case 0xC0:
                                if (length >= 1)
                                {
                                    availableItem = Convert.ToInt16(data[7]);
                                }

                                if (length >= 355)
                                {
                                    dataToAdd.AddRange(data.Skip(8).Take(354).ToArray());
                                }

                                response.Data = new object[]
                                {
                                    availableItem,
                                    dataToAdd.ToArray()
                                };
                                break;

                            // 42 raw bytes at 8..49 once length reaches 43.
                            case 0xC1:
                                if (length >= 1)
                                {
                                    availableItem = Convert.ToInt16(data[7]);
                                }

                                if (length >= 43)
                                {
                                    dataToAdd.AddRange(data.Skip(8).Take(42).ToArray());
                                }

                                response.Data = new object[]
                                {
                                    availableItem,
                                    dataToAdd.ToArray()
                                };
                                break;

                            // 86 raw bytes at 8..93 once length reaches 87.
                            case 0xC2:
                                if (length >= 1)
                                {
                                    availableItem = Convert.ToInt16(data[7]);
                                }

                                if (length >= 87)
                                {
                                    dataToAdd.AddRange(data.Skip(8).Take(86).ToArray());
                                }

                                response.Data = new object[]
                                {
                                    availableItem,
                                    dataToAdd.ToArray()
                                };
                                break;

                            // 2 raw bytes at 8..9 once length reaches 3, the same as 0xE7 and
                            // 0xC4.
                            case 0xC3:
                                if (length >= 1)
                                {
                                    availableItem = Convert.ToInt16(data[7]);
                                }

                                if (length >= 3)
                                {
                                    dataToAdd.AddRange(data.Skip(8).Take(2).ToArray());
                                }

                                response.Data = new object[]
                                {
                                    availableItem,
                                    dataToAdd.ToArray()
                                };
                                break;

                            // 44 raw bytes at 8..51 once length reaches 45.
                            case 0xC6:
                                if (length >= 1)
                                {
                                    availableItem = Convert.ToInt16(data[7]);
                                }

                                if (length >= 45)
                                {
                                    dataToAdd.AddRange(data.Skip(8).Take(44).ToArray());
                                }

                                response.Data = new object[]
                                {
                                    availableItem,
                                    dataToAdd.ToArray()
                                };
                                break;

                            // 2 raw bytes at 8..9 once length reaches 3.
                            case 0xC4:
                                if (length >= 1)
                                {
                                    availableItem = Convert.ToInt16(data[7]);
                                }

                                if (length >= 3)
                                {
                                    dataToAdd.AddRange(data.Skip(8).Take(2).ToArray());
                                }

                                response.Data = new object[]
                                {
                                    availableItem,
                                    dataToAdd.ToArray()
                                };
                                break;

                            // The payload size depends on length. Length 9 or 10 gives 8 bytes, 11
                            // or more gives 9, and below 9 gives an empty array. For example,
                            // length 11 yields bytes 8..16.
                            case 0xC5:
                                if (length >= 1)
                                {
                                    availableItem = Convert.ToInt16(data[7]);
                                }

                                if (length >= 9 && length <= 10)
                                {
                                    dataToAdd.AddRange(data.Skip(8).Take(8).ToArray());
                                }

                                if (length > 10)
                                {
                                    dataToAdd.AddRange(data.Skip(8).Take(9).ToArray());
                                }

                                response.Data = new object[]
                                {
                                    availableItem,
                                    dataToAdd.ToArray()
                                };
                                break;

                            // 8 raw bytes at 8..15 once length reaches 9.
                            case 0xC9:
                                if (length >= 1)
                                {
                                    availableItem = Convert.ToInt16(data[7]);
                                }

                                if (length >= 9)
                                {
                                    dataToAdd.AddRange(data.Skip(8).Take(8).ToArray());
                                }

                                response.Data = new object[]
                                {
                                    availableItem,
                                    dataToAdd.ToArray()
                                };
                                break;

                            // Once length reaches 9, up to 13 bytes from 8 are taken. Take returns
                            // fewer if data ends sooner, so the array can be shorter than 13.
                            case 0xCA:
                                if (length >= 1)
                                {
                                    availableItem = Convert.ToInt16(data[7]);
                                }

                                if (length >= 9)
                                {
                                    dataToAdd.AddRange(data.Skip(8).Take(13).ToArray());
                                }

                                response.Data = new object[]
                                {
                                    availableItem,
                                    dataToAdd.ToArray()
                                };
                                break;

                            // 4 bytes at 8..11 for length 5 to 8, 8 bytes at 8..15 for length 9 or
                            // more, and an empty array below 5.
                            case 0xC7:
                                if (length >= 1)
                                {
                                    availableItem = Convert.ToInt16(data[7]);
                                }

                                if (length >= 5 && length < 9)
                                {
                                    dataToAdd.AddRange(data.Skip(8).Take(4).ToArray());
                                }
                                else if (length >= 9)
                                {
                                    dataToAdd.AddRange(data.Skip(8).Take(8).ToArray());
                                }

                                response.Data = new object[]
                                {
                                    availableItem,
                                    dataToAdd.ToArray()
                                };
                                break;

                            // Only length exactly 7 passes the first test, giving 5 bytes at
                            // 8..12. Length 8 or more gives 6 bytes at 8..13, and below 7 the
                            // array is empty.
                            case 0xF0:
                                if (length >= 1)
                                {
                                    availableItem = Convert.ToInt16(data[7]);
                                }

                                if (length >= 7 && length < 8)
                                {
                                    dataToAdd.AddRange(data.Skip(8).Take(5).ToArray());
                                }
                                else if (length >= 8)
                                {
                                    dataToAdd.AddRange(data.Skip(8).Take(6).ToArray());
                                }

                                response.Data = new object[]
                                {
                                    availableItem,
                                    dataToAdd.ToArray()
                                };
                                break;

                            // Layout: item at 7, three single bytes at 8, 9 and 10, then an Int16
                            // at 11..12. The three bytes stay typed as byte in Data, so callers
                            // must unbox them as byte, not int.
                            case 0xF1:
                                if (length >= 1)
                                {
                                    availableItem = Convert.ToInt16(data[7]);
                                }

                                if (length >= 2)
                                {
                                    byte1 = data[8];
                                }

                                if (length >= 3)
                                {
                                    byte2 = data[9];
                                }

                                if (length >= 4)
                                {
                                    byte3 = data[10];
                                }

                                if (length >= 5)
                                {
                                    value1 = BitConverter.ToInt16(data.Skip(11).Take(2).ToArray(), 0);
                                }

                                response.Data = new object[]
                                {
                                    availableItem,
                                    byte1,
                                    byte2,
                                    byte3,
                                    value1
                                };
                                break;

                            // Layout: item at 7, a byte at 8 widened into value1, Int16 at 9..10,
                            // then six raw bytes at 11..16. Data order is item, byte, Int16, byte
                            // array.
                            case 0xF2:
                                if (length >= 1)
                                {
                                    availableItem = Convert.ToInt16(data[7]);
                                }

                                if (length >= 2)
                                {
                                    value1 = Convert.ToInt16(data[8]);
                                }

                                if (length >= 3)
                                {
                                    value2 = BitConverter.ToInt16(data.Skip(9).Take(2).ToArray(), 0);
                                }

                                if (length >= 4)
                                {
                                    dataToAdd.AddRange(data.Skip(11).Take(6).ToArray());
                                }

                                response.Data = new object[]
                                {
                                    availableItem,
                                    value1,
                                    value2,
                                    dataToAdd.ToArray()
                                };
                                break;

                            // Four single bytes at 7..10, each widened to int. Each is read once
                            // length covers its index: 8 needs 2, 9 needs 3, 10 needs 4.
                            case 0xF3:
                                if (length >= 1)
                                {
                                    availableItem = Convert.ToInt16(data[7]);
                                }

                                if (length >= 2)
                                {
                                    value1 = Convert.ToInt16(data[8]);
                                }

                                if (length >= 3)
                                {
                                    value2 = Convert.ToInt16(data[9]);
                                }

                                if (length >= 4)
                                {
                                    value3 = Convert.ToInt16(data[10]);
                                }

                                response.Data = new object[]
                                {
                                    availableItem,
                                    value1,
                                    value2,
                                    value3
                                };
                                break;

                            // Layout: item at 7, five raw bytes at 8..12, Int16 at 13..14, Int64
                            // at 15..22. The guards 6, 8 and 16 are each the field's last index
                            // minus 6. Data order is item, bytes, Int16, Int64.
                            case 0xF4:
                                if (length >= 1)
                                {
                                    availableItem = Convert.ToInt16(data[7]);
                                }

                                if (length >= 6)
                                {
                                    dataToAdd.AddRange(data.Skip(8).Take(5).ToArray());
                                }

                                if (length >= 8)
                                {
                                    value1 = BitConverter.ToInt16(data.Skip(13).Take(2).ToArray(), 0);
                                }

                                if (length >= 16)
                                {
                                    sum1 = BitConverter.ToInt64(data.Skip(15).Take(8).ToArray(), 0);
                                }

                                response.Data = new object[]
                                {
                                    availableItem,
                                    dataToAdd.ToArray(),
                                    value1,
                                    sum1
                                };
                                break;

                            // Two layouts, chosen by length: below 522 the shorter one, 522 or
                            // more the longer one. Both start with item at 7, Int32 at 8 and 12,
                            // and twelve Int64 at 16..111, and they differ from 112 on. The short
                            // layout's Data has 63 entries and the long one's 71, so indexes from
                            // 15 on mean different fields. Length 0 matches neither branch and
                            // leaves Data unset.
                            case 0xF5:
                            case 0xF6:
                                if (length >= 1 && length < 522)
                                {
                                    if (length >= 1)
                                    {
                                        availableItem = Convert.ToInt16(data[7]);
                                    }

                                    if (length >= 5)
                                    {
                                        value1 = BitConverter.ToInt32(data.Skip(8).Take(4).ToArray(), 0);
                                    }

                                    if (length >= 9)
                                    {
                                        value2 = BitConverter.ToInt32(data.Skip(12).Take(4).ToArray(), 0);
                                    }

                                    if (length >= 17)
                                    {
                                        sum1 = BitConverter.ToInt64(data.Skip(16).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 25)
                                    {
                                        sum2 = BitConverter.ToInt64(data.Skip(24).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 33)
                                    {
                                        sum3 = BitConverter.ToInt64(data.Skip(32).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 41)
                                    {
                                        sum4 = BitConverter.ToInt64(data.Skip(40).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 49)
                                    {
                                        sum5 = BitConverter.ToInt64(data.Skip(48).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 57)
                                    {
                                        sum6 = BitConverter.ToInt64(data.Skip(56).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 65)
                                    {
                                        sum7 = BitConverter.ToInt64(data.Skip(64).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 73)
                                    {
                                        sum8 = BitConverter.ToInt64(data.Skip(72).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 81)
                                    {
                                        sum9 = BitConverter.ToInt64(data.Skip(80).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 89)
                                    {
                                        sum10 = BitConverter.ToInt64(data.Skip(88).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 97)
                                    {
                                        sum11 = BitConverter.ToInt64(data.Skip(96).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 105)
                                    {
                                        sum12 = BitConverter.ToInt64(data.Skip(104).Take(8).ToArray(), 0);
                                    }

                                    // After the shared block the short layout continues with an
                                    // Int32 at 112..115, twelve Int64 at 116..211, an Int32 at
                                    // 212, twelve Int64 at 216..311, an Int32 at 312, and twelve
                                    // Int64 at 316..411.
                                    if (length >= 109)
                                    {
                                        value3 = BitConverter.ToInt32(data.Skip(112).Take(4).ToArray(), 0);
                                    }

                                    if (length >= 113)
                                    {
                                        sum13 = BitConverter.ToInt64(data.Skip(116).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 121)
                                    {
                                        sum14 = BitConverter.ToInt64(data.Skip(124).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 129)
                                    {
                                        sum15 = BitConverter.ToInt64(data.Skip(132).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 137)
                                    {
                                        sum16 = BitConverter.ToInt64(data.Skip(140).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 145)
                                    {
                                        sum17 = BitConverter.ToInt64(data.Skip(148).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 153)
                                    {
                                        sum18 = BitConverter.ToInt64(data.Skip(156).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 161)
                                    {
                                        sum19 = BitConverter.ToInt64(data.Skip(164).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 169)
                                    {
                                        sum20 = BitConverter.ToInt64(data.Skip(172).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 177)
                                    {
                                        sum21 = BitConverter.ToInt64(data.Skip(180).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 185)
                                    {
                                        sum22 = BitConverter.ToInt64(data.Skip(188).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 193)
                                    {
                                        sum23 = BitConverter.ToInt64(data.Skip(196).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 201)
                                    {
                                        sum24 = BitConverter.ToInt64(data.Skip(204).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 205)
                                    {
                                        value4 = BitConverter.ToInt32(data.Skip(212).Take(4).ToArray(), 0);
                                    }

                                    if (length >= 213)
                                    {
                                        sum25 = BitConverter.ToInt64(data.Skip(216).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 221)
                                    {
                                        sum26 = BitConverter.ToInt64(data.Skip(224).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 229)
                                    {
                                        sum27 = BitConverter.ToInt64(data.Skip(232).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 237)
                                    {
                                        sum28 = BitConverter.ToInt64(data.Skip(240).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 245)
                                    {
                                        sum29 = BitConverter.ToInt64(data.Skip(248).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 253)
                                    {
                                        sum30 = BitConverter.ToInt64(data.Skip(256).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 261)
                                    {
                                        sum31 = BitConverter.ToInt64(data.Skip(264).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 269)
                                    {
                                        sum32 = BitConverter.ToInt64(data.Skip(272).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 277)
                                    {
                                        sum33 = BitConverter.ToInt64(data.Skip(280).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 285)
                                    {
                                        sum34 = BitConverter.ToInt64(data.Skip(288).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 293)
                                    {
                                        sum35 = BitConverter.ToInt64(data.Skip(296).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 301)
                                    {
                                        sum36 = BitConverter.ToInt64(data.Skip(304).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 309)
                                    {
                                        value5 = BitConverter.ToInt32(data.Skip(312).Take(4).ToArray(), 0);
                                    }

                                    if (length >= 313)
                                    {
                                        sum37 = BitConverter.ToInt64(data.Skip(316).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 321)
                                    {
                                        sum38 = BitConverter.ToInt64(data.Skip(324).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 329)
                                    {
                                        sum39 = BitConverter.ToInt64(data.Skip(332).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 337)
                                    {
                                        sum40 = BitConverter.ToInt64(data.Skip(340).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 345)
                                    {
                                        sum41 = BitConverter.ToInt64(data.Skip(348).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 353)
                                    {
                                        sum42 = BitConverter.ToInt64(data.Skip(356).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 361)
                                    {
                                        sum43 = BitConverter.ToInt64(data.Skip(364).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 369)
                                    {
                                        sum44 = BitConverter.ToInt64(data.Skip(372).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 377)
                                    {
                                        sum45 = BitConverter.ToInt64(data.Skip(380).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 385)
                                    {
                                        sum46 = BitConverter.ToInt64(data.Skip(388).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 393)
                                    {
                                        sum47 = BitConverter.ToInt64(data.Skip(396).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 401)
                                    {
                                        sum48 = BitConverter.ToInt64(data.Skip(404).Take(8).ToArray(), 0);
                                    }

                                    // The tail of the short layout: Int32 at 412 and 416, then
                                    // Int64 at 420, Int32 at 428, Int64 at 432, Int32 at 440,
                                    // Int64 at 444, Int32 at 452, and a final Int64 at 456..463.
                                    if (length >= 405)
                                    {
                                        value6 = BitConverter.ToInt32(data.Skip(412).Take(4).ToArray(), 0);
                                    }

                                    if (length >= 409)
                                    {
                                        value7 = BitConverter.ToInt32(data.Skip(416).Take(4).ToArray(), 0);
                                    }

                                    if (length >= 417)
                                    {
                                        sum49 = BitConverter.ToInt64(data.Skip(420).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 421)
                                    {
                                        value8 = BitConverter.ToInt32(data.Skip(428).Take(4).ToArray(), 0);
                                    }

                                    if (length >= 429)
                                    {
                                        sum50 = BitConverter.ToInt64(data.Skip(432).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 433)
                                    {
                                        value9 = BitConverter.ToInt32(data.Skip(440).Take(4).ToArray(), 0);
                                    }

                                    if (length >= 441)
                                    {
                                        sum51 = BitConverter.ToInt64(data.Skip(444).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 445)
                                    {
                                        value10 = BitConverter.ToInt32(data.Skip(452).Take(4).ToArray(), 0);
                                    }

                                    if (length >= 453)
                                    {
                                        sum52 = BitConverter.ToInt64(data.Skip(456).Take(8).ToArray(), 0);
                                    }

                                    // Entries follow byte order: item, two Int32, then four groups
                                    // of twelve Int64 with an Int32 after the first three groups,
                                    // then two Int32 and four Int64 interleaved with three Int32,
                                    // 63 in all. value3 sits at index 15 here.
                                    response.Data = new object[]
                                    {
                                        availableItem, value1, value2,
                                        sum1, sum2, sum3, sum4, sum5, sum6, sum7, sum8, sum9, sum10, sum11, sum12,
                                        value3,
                                        sum13, sum14, sum15, sum16, sum17, sum18, sum19, sum20, sum21, sum22, sum23, sum24,
                                        value4,
                                        sum25, sum26, sum27, sum28, sum29, sum30, sum31, sum32, sum33, sum34, sum35, sum36,
                                        value5,
                                        sum37, sum38, sum39, sum40, sum41, sum42, sum43, sum44, sum45, sum46, sum47, sum48,
                                        value6, value7,
                                        sum49, value8, sum50, value9, sum51, value10, sum52
                                    };
                                }
                                else if (length >= 522)
                                {
                                    // The long layout reads the shared prefix again with the same
                                    // offsets as the short branch, so the first 15 Data entries
                                    // mean the same in both shapes.
                                    if (length >= 1)
                                    {
                                        availableItem = Convert.ToInt16(data[7]);
                                    }

                                    if (length >= 5)
                                    {
                                        value1 = BitConverter.ToInt32(data.Skip(8).Take(4).ToArray(), 0);
                                    }

                                    if (length >= 9)
                                    {
                                        value2 = BitConverter.ToInt32(data.Skip(12).Take(4).ToArray(), 0);
                                    }

                                    if (length >= 17)
                                    {
                                        sum1 = BitConverter.ToInt64(data.Skip(16).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 25)
                                    {
                                        sum2 = BitConverter.ToInt64(data.Skip(24).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 33)
                                    {
                                        sum3 = BitConverter.ToInt64(data.Skip(32).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 41)
                                    {
                                        sum4 = BitConverter.ToInt64(data.Skip(40).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 49)
                                    {
                                        sum5 = BitConverter.ToInt64(data.Skip(48).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 57)
                                    {
                                        sum6 = BitConverter.ToInt64(data.Skip(56).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 65)
                                    {
                                        sum7 = BitConverter.ToInt64(data.Skip(64).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 73)
                                    {
                                        sum8 = BitConverter.ToInt64(data.Skip(72).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 81)
                                    {
                                        sum9 = BitConverter.ToInt64(data.Skip(80).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 89)
                                    {
                                        sum10 = BitConverter.ToInt64(data.Skip(88).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 97)
                                    {
                                        sum11 = BitConverter.ToInt64(data.Skip(96).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 105)
                                    {
                                        sum12 = BitConverter.ToInt64(data.Skip(104).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 113)
                                    {
                                        // From 112 the long layout has two 8-byte positions, at
                                        // 112 and 120, before its Int32 at 128, then fourteen
                                        // Int64 at 132..243.
                                        sum13 = BitConverter.ToInt32(data.Skip(112).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 121)
                                    {
                                        sum14 = BitConverter.ToInt32(data.Skip(120).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 129)
                                    {
                                        value3 = BitConverter.ToInt32(data.Skip(128).Take(4).ToArray(), 0);
                                    }

                                    if (length >= 133)
                                    {
                                        sum15 = BitConverter.ToInt64(data.Skip(132).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 141)
                                    {
                                        sum16 = BitConverter.ToInt64(data.Skip(140).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 149)
                                    {
                                        sum17 = BitConverter.ToInt64(data.Skip(148).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 157)
                                    {
                                        sum18 = BitConverter.ToInt64(data.Skip(156).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 165)
                                    {
                                        sum19 = BitConverter.ToInt64(data.Skip(164).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 173)
                                    {
                                        sum20 = BitConverter.ToInt64(data.Skip(172).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 181)
                                    {
                                        sum21 = BitConverter.ToInt64(data.Skip(180).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 189)
                                    {
                                        sum22 = BitConverter.ToInt64(data.Skip(188).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 197)
                                    {
                                        sum23 = BitConverter.ToInt64(data.Skip(196).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 205)
                                    {
                                        sum24 = BitConverter.ToInt64(data.Skip(204).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 213)
                                    {
                                        sum25 = BitConverter.ToInt64(data.Skip(212).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 221)
                                    {
                                        sum26 = BitConverter.ToInt64(data.Skip(220).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 229)
                                    {
                                        sum27 = BitConverter.ToInt64(data.Skip(228).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 237)
                                    {
                                        sum28 = BitConverter.ToInt64(data.Skip(236).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 241)
                                    {
                                        // Then an Int32 at 244, fourteen Int64 at 248..359, an
                                        // Int32 at 360, and fourteen Int64 at 364..475.
                                        value4 = BitConverter.ToInt32(data.Skip(244).Take(4).ToArray(), 0);
                                    }

                                    if (length >= 249)
                                    {
                                        sum29 = BitConverter.ToInt64(data.Skip(248).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 257)
                                    {
                                        sum30 = BitConverter.ToInt64(data.Skip(256).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 265)
                                    {
                                        sum31 = BitConverter.ToInt64(data.Skip(264).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 273)
                                    {
                                        sum32 = BitConverter.ToInt64(data.Skip(272).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 281)
                                    {
                                        sum33 = BitConverter.ToInt64(data.Skip(280).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 289)
                                    {
                                        sum34 = BitConverter.ToInt64(data.Skip(288).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 297)
                                    {
                                        sum35 = BitConverter.ToInt64(data.Skip(296).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 305)
                                    {
                                        sum36 = BitConverter.ToInt64(data.Skip(304).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 313)
                                    {
                                        sum37 = BitConverter.ToInt64(data.Skip(312).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 319)
                                    {
                                        sum38 = BitConverter.ToInt64(data.Skip(320).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 329)
                                    {
                                        sum39 = BitConverter.ToInt64(data.Skip(328).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 337)
                                    {
                                        sum40 = BitConverter.ToInt64(data.Skip(336).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 345)
                                    {
                                        sum41 = BitConverter.ToInt64(data.Skip(344).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 353)
                                    {
                                        sum42 = BitConverter.ToInt64(data.Skip(352).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 361)
                                    {
                                        value5 = BitConverter.ToInt32(data.Skip(360).Take(4).ToArray(), 0);
                                    }

                                    if (length >= 365)
                                    {
                                        sum43 = BitConverter.ToInt64(data.Skip(364).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 373)
                                    {
                                        sum44 = BitConverter.ToInt64(data.Skip(372).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 381)
                                    {
                                        sum45 = BitConverter.ToInt64(data.Skip(380).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 389)
                                    {
                                        sum46 = BitConverter.ToInt64(data.Skip(388).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 397)
                                    {
                                        sum47 = BitConverter.ToInt64(data.Skip(396).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 405)
                                    {
                                        sum48 = BitConverter.ToInt64(data.Skip(404).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 413)
                                    {
                                        sum49 = BitConverter.ToInt64(data.Skip(412).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 421)
                                    {
                                        sum50 = BitConverter.ToInt64(data.Skip(420).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 429)
                                    {
                                        sum51 = BitConverter.ToInt64(data.Skip(428).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 437)
                                    {
                                        sum52 = BitConverter.ToInt64(data.Skip(436).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 445)
                                    {
                                        sum53 = BitConverter.ToInt64(data.Skip(444).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 453)
                                    {
                                        sum54 = BitConverter.ToInt64(data.Skip(452).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 461)
                                    {
                                        sum55 = BitConverter.ToInt64(data.Skip(460).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 469)
                                    {
                                        sum56 = BitConverter.ToInt64(data.Skip(468).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 477)
                                    {
                                        // The tail of the long layout: Int32 at 476 and 480, then
                                        // Int64 at 484, Int32 at 492, Int64 at 496, Int32 at 504,
                                        // Int64 at 508, Int32 at 516, and a final Int64 at
                                        // 520..527.
                                        value6 = BitConverter.ToInt32(data.Skip(476).Take(4).ToArray(), 0);
                                    }

                                    if (length >= 481)
                                    {
                                        value7 = BitConverter.ToInt32(data.Skip(480).Take(4).ToArray(), 0);
                                    }

                                    if (length >= 485)
                                    {
                                        sum57 = BitConverter.ToInt64(data.Skip(484).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 493)
                                    {
                                        value8 = BitConverter.ToInt32(data.Skip(492).Take(4).ToArray(), 0);
                                    }

                                    if (length >= 497)
                                    {
                                        sum58 = BitConverter.ToInt64(data.Skip(496).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 505)
                                    {
                                        value9 = BitConverter.ToInt32(data.Skip(504).Take(4).ToArray(), 0);
                                    }

                                    if (length >= 509)
                                    {
                                        sum59 = BitConverter.ToInt64(data.Skip(508).Take(8).ToArray(), 0);
                                    }

                                    if (length >= 517)
                                    {
                                        value10 = BitConverter.ToInt32(data.Skip(516).Take(4).ToArray(), 0);
                                    }

                                    if (length >= 521)
                                    {
                                        sum60 = BitConverter.ToInt64(data.Skip(520).Take(8).ToArray(), 0);
                                    }

                                    // 71 entries: item, two Int32, fourteen 8-byte values, Int32,
                                    // fourteen Int64, Int32, fourteen Int64, Int32, fourteen
                                    // Int64, two Int32, then four Int64 interleaved with three
                                    // Int32. Indexes 15 and 16 hold sum13 and sum14 here, and
                                    // value3 moves to 17, while the short layout has value3 at 15.
                                    response.Data = new object[]
                                    {
                                        availableItem, value1, value2,
                                        sum1, sum2, sum3, sum4, sum5, sum6, sum7, sum8, sum9, sum10, sum11, sum12,
                                        sum13, sum14,
                                        value3,
                                        sum15, sum16, sum17, sum18, sum19, sum20, sum21, sum22, sum23, sum24,
                                        sum25, sum26, sum27, sum28,
                                        value4,
                                        sum29, sum30, sum31, sum32, sum33, sum34, sum35, sum36, sum37, sum38,
                                        sum39, sum40, sum41, sum42,
                                        value5,
                                        sum43, sum44, sum45, sum46, sum47, sum48, sum49, sum50, sum51, sum52,
                                        sum53, sum54, sum55, sum56,
                                        value6, value7,
                                        sum57, value8, sum58, value9, sum59, value10, sum60
                                    };
                                }

                                break;

                            // After the item come two Int32 values and then alternating Int64 and
                            // Int32 fields: Int32 at 8 and 12, Int64 at 16, Int32 at 24, Int64 at
                            // 28, Int32 at 36, Int64 at 40, Int32 at 48, and Int64 at 52..59. Data
                            // has 10 entries in byte order.
                            case 0xF9:
                                if (length >= 1)
                                {
                                    availableItem = Convert.ToInt16(data[7]);
                                }

                                if (length >= 5)
                                {
                                    value1 = BitConverter.ToInt32(data.Skip(8).Take(4).ToArray(), 0);
                                }

                                if (length >= 9)
                                {
                                    value2 = BitConverter.ToInt32(data.Skip(12).Take(4).ToArray(), 0);
                                }

                                if (length >= 17)
                                {
                                    sum1 = BitConverter.ToInt64(data.Skip(16).Take(8).ToArray(), 0);
                                }

                                if (length >= 21)
                                {
                                    value3 = BitConverter.ToInt32(data.Skip(24).Take(4).ToArray(), 0);
                                }

                                if (length >= 29)
                                {
                                    sum2 = BitConverter.ToInt64(data.Skip(28).Take(8).ToArray(), 0);
                                }

                                if (length >= 34)
                                {
                                    value4 = BitConverter.ToInt32(data.Skip(36).Take(4).ToArray(), 0);
                                }

                                if (length >= 41)
                                {
                                    sum3 = BitConverter.ToInt64(data.Skip(40).Take(8).ToArray(), 0);
                                }

                                if (length >= 45)
                                {
                                    value5 = BitConverter.ToInt32(data.Skip(48).Take(4).ToArray(), 0);
                                }

                                if (length >= 53)
                                {
                                    sum4 = BitConverter.ToInt64(data.Skip(52).Take(8).ToArray(), 0);
                                }

                                response.Data = new object[]
                                {
                                    availableItem,
                                    value1,
                                    value2,
                                    sum1,
                                    value3,
                                    sum2,
                                    value4,
                                    sum3,
                                    value5,
                                    sum4
                                };
                                break;

                            // Fourteen 10-byte pairs, each an Int64 followed by an Int16, starting
                            // at 8, then a last Int64 at 148..155. Pair k starts at 8 + 10(k - 1),
                            // so pair 3 puts sum3 at 28 and value3 at 36. Each guard is the
                            // field's last index minus 6. Data is item, then sum and value for
                            // each pair, then sum15: 30 entries.
                            case 0xFA:
                                if (length >= 1)
                                {
                                    availableItem = Convert.ToInt16(data[7]);
                                }

                                if (length >= 9)
                                {
                                    sum1 = BitConverter.ToInt64(data.Skip(8).Take(8).ToArray(), 0);
                                }

                                if (length >= 11)
                                {
                                    value1 = BitConverter.ToInt16(data.Skip(16).Take(2).ToArray(), 0);
                                }

                                if (length >= 19)
                                {
                                    sum2 = BitConverter.ToInt64(data.Skip(18).Take(8).ToArray(), 0);
                                }

                                if (length >= 21)
                                {
                                    value2 = BitConverter.ToInt16(data.Skip(26).Take(2).ToArray(), 0);
                                }

                                if (length >= 29)
                                {
                                    sum3 = BitConverter.ToInt64(data.Skip(28).Take(8).ToArray(), 0);
                                }

                                if (length >= 31)
                                {
                                    value3 = BitConverter.ToInt16(data.Skip(36).Take(2).ToArray(), 0);
                                }

                                if (length >= 39)
                                {
                                    sum4 = BitConverter.ToInt64(data.Skip(38).Take(8).ToArray(), 0);
                                }

                                if (length >= 41)
                                {
                                    value4 = BitConverter.ToInt16(data.Skip(46).Take(2).ToArray(), 0);
                                }

                                if (length >= 49)
                                {
                                    sum5 = BitConverter.ToInt64(data.Skip(48).Take(8).ToArray(), 0);
                                }

                                if (length >= 51)
                                {
                                    value5 = BitConverter.ToInt16(data.Skip(56).Take(2).ToArray(), 0);
                                }

                                if (length >= 59)
                                {
                                    sum6 = BitConverter.ToInt64(data.Skip(58).Take(8).ToArray(), 0);
                                }

                                if (length >= 61)
                                {
                                    value6 = BitConverter.ToInt16(data.Skip(66).Take(2).ToArray(), 0);
                                }

                                if (length >= 69)
                                {
                                    sum7 = BitConverter.ToInt64(data.Skip(68).Take(8).ToArray(), 0);
                                }

                                if (length >= 71)
                                {
                                    value7 = BitConverter.ToInt16(data.Skip(76).Take(2).ToArray(), 0);
                                }

                                if (length >= 79)
                                {
                                    sum8 = BitConverter.ToInt64(data.Skip(78).Take(8).ToArray(), 0);
                                }

                                if (length >= 81)
                                {
                                    value8 = BitConverter.ToInt16(data.Skip(86).Take(2).ToArray(), 0);
                                }

                                if (length >= 89)
                                {
                                    sum9 = BitConverter.ToInt64(data.Skip(88).Take(8).ToArray(), 0);
                                }

                                if (length >= 91)
                                {
                                    value9 = BitConverter.ToInt16(data.Skip(96).Take(2).ToArray(), 0);
                                }

                                if (length >= 99)
                                {
                                    sum10 = BitConverter.ToInt64(data.Skip(98).Take(8).ToArray(), 0);
                                }

                                if (length >= 101)
                                {
                                    value10 = BitConverter.ToInt16(data.Skip(106).Take(2).ToArray(), 0);
                                }

                                if (length >= 109)
                                {
                                    sum11 = BitConverter.ToInt64(data.Skip(108).Take(8).ToArray(), 0);
                                }

                                if (length >= 111)
                                {
                                    value11 = BitConverter.ToInt16(data.Skip(116).Take(2).ToArray(), 0);
                                }

                                if (length >= 119)
                                {
                                    sum12 = BitConverter.ToInt64(data.Skip(118).Take(8).ToArray(), 0);
                                }

                                if (length >= 121)
                                {
                                    value12 = BitConverter.ToInt16(data.Skip(126).Take(2).ToArray(), 0);
                                }

                                if (length >= 129)
                                {
                                    sum13 = BitConverter.ToInt64(data.Skip(128).Take(8).ToArray(), 0);
                                }

                                if (length >= 131)
                                {
                                    value13 = BitConverter.ToInt16(data.Skip(136).Take(2).ToArray(), 0);
                                }

                                if (length >= 139)
                                {
                                    sum14 = BitConverter.ToInt64(data.Skip(138).Take(8).ToArray(), 0);
                                }

                                if (length >= 141)
                                {
                                    value14 = BitConverter.ToInt16(data.Skip(146).Take(2).ToArray(), 0);
                                }

                                if (length >= 149)
                                {
                                    sum15 = BitConverter.ToInt64(data.Skip(148).Take(8).ToArray(), 0);
                                }

                                response.Data = new object[]
                                {
                                    availableItem,
                                    sum1, value1,
                                    sum2, value2,
                                    sum3, value3,
                                    sum4, value4,
                                    sum5, value5,
                                    sum6, value6,
                                    sum7, value7,
                                    sum8, value8,
                                    sum9, value9,
                                    sum10, value10,
                                    sum11, value11,
                                    sum12, value12,
                                    sum13, value13,
                                    sum14, value14,
                                    sum15
                                };
                                break;

                            // Four 12-byte pairs, each an Int32 followed by an Int64, starting at
                            // 8. Pair k starts at 8 + 12(k - 1), so the third has value3 at 32 and
                            // sum3 at 36. Each guard is the last index minus 6, for example 43 - 6
                            // = 37 for sum3. Data is item then each pair in order, 9 entries.
                            case 0xFB:
                                if (length >= 1)
                                {
                                    availableItem = Convert.ToInt16(data[7]);
                                }

                                if (length >= 5)
                                {
                                    value1 = BitConverter.ToInt32(data.Skip(8).Take(4).ToArray(), 0);
                                }

                                if (length >= 13)
                                {
                                    sum1 = BitConverter.ToInt64(data.Skip(12).Take(8).ToArray(), 0);
                                }

                                if (length >= 17)
                                {
                                    value2 = BitConverter.ToInt32(data.Skip(20).Take(4).ToArray(), 0);
                                }

                                if (length >= 25)
                                {
                                    sum2 = BitConverter.ToInt64(data.Skip(24).Take(8).ToArray(), 0);
                                }

                                if (length >= 29)
                                {
                                    value3 = BitConverter.ToInt32(data.Skip(32).Take(4).ToArray(), 0);
                                }

                                if (length >= 37)
                                {
                                    sum3 = BitConverter.ToInt64(data.Skip(36).Take(8).ToArray(), 0);
                                }

                                if (length >= 41)
                                {
                                    value4 = BitConverter.ToInt32(data.Skip(44).Take(4).ToArray(), 0);
                                }

                                if (length >= 49)
                                {
                                    sum4 = BitConverter.ToInt64(data.Skip(48).Take(8).ToArray(), 0);
                                }

                                response.Data = new object[]
                                {
                                    availableItem,
                                    value1,
                                    sum1,
                                    value2,
                                    sum2,
                                    value3,
                                    sum3,
                                    value4,
                                    sum4
                                };
                                break;

                            // Four 10-byte pairs, each an Int16 followed by an Int64, starting at
                            // 8. Pair k starts at 8 + 10(k - 1), so the fourth has value4 at 38
                            // and sum4 at 40..47. Data is item then each pair, 9 entries.
                            case 0xFC:
                                if (length >= 1)
                                {
                                    availableItem = Convert.ToInt16(data[7]);
                                }

                                if (length >= 5)
                                {
                                    value1 = BitConverter.ToInt16(data.Skip(8).Take(2).ToArray(), 0);
                                }

                                if (length >= 13)
                                {
                                    sum1 = BitConverter.ToInt64(data.Skip(10).Take(8).ToArray(), 0);
                                }

                                if (length >= 18)
                                {
                                    value2 = BitConverter.ToInt16(data.Skip(18).Take(2).ToArray(), 0);
                                }

                                if (length >= 26)
                                {
                                    sum2 = BitConverter.ToInt64(data.Skip(20).Take(8).ToArray(), 0);
                                }

                                if (length >= 31)
                                {
                                    value3 = BitConverter.ToInt16(data.Skip(28).Take(2).ToArray(), 0);
                                }

                                if (length >= 39)
                                {
                                    sum3 = BitConverter.ToInt64(data.Skip(30).Take(8).ToArray(), 0);
                                }

                                if (length >= 44)
                                {
                                    value4 = BitConverter.ToInt16(data.Skip(38).Take(2).ToArray(), 0);
                                }

                                if (length >= 52)
                                {
                                    sum4 = BitConverter.ToInt64(data.Skip(40).Take(8).ToArray(), 0);
                                }

                                response.Data = new object[]
                                {
                                    availableItem,
                                    value1,
                                    sum1,
                                    value2,
                                    sum2,
                                    value3,
                                    sum3,
                                    value4,
                                    sum4
                                };
                                break;

                            // Eight single bytes follow the item byte, at 8..15.
                            case 0xFE:
                                if (length >= 1)
                                {
                                    availableItem = Convert.ToInt16(data[7]);
                                }

                                if (length >= 2)
                                {
                                    byte1 = data[8];
                                }

                                if (length >= 3)
                                {
                                    byte2 = data[9];
                                }

                                if (length >= 4)
                                {
                                    byte3 = data[10];
                                }

                                if (length >= 5)
                                {
                                    byte4 = data[11];
                                }

                                if (length >= 6)
                                {
                                    byte5 = data[12];
                                }

                                if (length >= 7)
                                {
                                    byte6 = data[13];
                                }

                                if (length >= 8)
                                {
                                    byte7 = data[14];
                                }

                                if (length >= 9)
                                {
                                    byte8 = data[15];
                                }

                                // All eight bytes stay typed as byte, so callers must unbox them
                                // as byte; an unguarded byte is reported as 0.
                                response.Data = new object[]
                                {
                                    availableItem,
                                    byte1,
                                    byte2,
                                    byte3,
                                    byte4,
                                    byte5,
                                    byte6,
                                    byte7,
                                    byte8
                                };
                                break;

                            // Layout: item at 7, six Int64 at 8..55, an Int16 at 56..57, and a
                            // flag at 58 where any non-zero byte gives true. The guards 51 and 52
                            // are the last index minus 6. Data has 9 entries, with the flag last.
                            case 0xF7:
                                if (length >= 1)
                                {
                                    availableItem = Convert.ToInt16(data[7]);
                                }

                                if (length >= 9)
                                {
                                    sum1 = BitConverter.ToInt64(data.Skip(8).Take(8).ToArray(), 0);
                                }

                                if (length >= 17)
                                {
                                    sum2 = BitConverter.ToInt64(data.Skip(16).Take(8).ToArray(), 0);
                                }

                                if (length >= 25)
                                {
                                    sum3 = BitConverter.ToInt64(data.Skip(24).Take(8).ToArray(), 0);
                                }

                                if (length >= 33)
                                {
                                    sum4 = BitConverter.ToInt64(data.Skip(32).Take(8).ToArray(), 0);
                                }

                                if (length >= 41)
                                {
                                    sum5 = BitConverter.ToInt64(data.Skip(40).Take(8).ToArray(), 0);
                                }

                                if (length >= 49)
                                {
                                    sum6 = BitConverter.ToInt64(data.Skip(48).Take(8).ToArray(), 0);
                                }

                                if (length >= 51)
                                {
                                    value1 = BitConverter.ToInt16(data.Skip(56).Take(2).ToArray(), 0);
                                }

                                if (length >= 52)
                                {
                                    flag = Convert.ToBoolean(data[58]);
                                }

                                response.Data = new object[]
                                {
                                    availableItem,
                                    sum1,
                                    sum2,
                                    sum3,
                                    sum4,
                                    sum5,
                                    sum6,
                                    value1,
                                    flag
                                };
                                break;

                            // Layout: item at 7, a byte at 8, Int16 at 9..10 and 11..12, Int32 at
                            // 13..16, UInt32 at 17..20 widened into sum1, and a byte at 21. Every
                            // guard is the field's last index minus 6, so for example the UInt32
                            // needs 20 - 6 = 14. Data has 7 entries.
                            case 0xF8:
                                if (length >= 1)
                                {
                                    availableItem = Convert.ToInt16(data[7]);
                                }

                                if (length >= 2)
                                {
                                    value1 = Convert.ToInt16(data[8]);
                                }

                                if (length >= 4)
                                {
                                    value2 = BitConverter.ToInt16(data.Skip(9).Take(2).ToArray(), 0);
                                }

                                if (length >= 6)
                                {
                                    value3 = BitConverter.ToInt16(data.Skip(11).Take(2).ToArray(), 0);
                                }

                                if (length >= 10)
                                {
                                    value4 = BitConverter.ToInt32(data.Skip(13).Take(4).ToArray(), 0);
                                }

                                if (length >= 14)
                                {
                                    sum1 = BitConverter.ToUInt32(data.Skip(17).Take(4).ToArray(), 0);
                                }

                                if (length >= 15)
                                {
                                    value5 = Convert.ToInt16(data[21]);
                                }

                                response.Data = new object[]
                                {
                                    availableItem,
                                    value1,
                                    value2,
                                    value3,
                                    value4,
                                    sum1,
                                    value5
                                };
                                break;

                            // Mixed fixed-width layout: item at 7, 16-byte texts at 8 and 24, a
                            // 20-byte text at 40, a byte at 60, a 16-byte text at 61, a byte at
                            // 77, a 16-byte text at 78, a byte at 94, four Int16 at 95, 97, 99 and
                            // 101, and a 16-byte field at 103 shown as hex. After those come two
                            // fields read as Int16 from 119 and 123, an Int32 at 127..130, and an
                            // Int16 at 131..132.
                            case 0xFF:
                                if (length >= 1)
                                {
                                    availableItem = Convert.ToInt16(data[7]);
                                }

                                if (length >= 17)
                                {
                                    text1 = GarraVio.GetUnicodeStringFromBytes(data.Skip(8).Take(16).ToArray());
                                }

                                if (length >= 33)
                                {
                                    text2 = GarraVio.GetUnicodeStringFromBytes(data.Skip(24).Take(16).ToArray());
                                }

                                if (length >= 53)
                                {
                                    text3 = GarraVio.GetUnicodeStringFromBytes(data.Skip(40).Take(20).ToArray());
                                }

                                if (length >= 54)
                                {
                                    value1 = Convert.ToInt16(data[60]);
                                }

                                if (length >= 70)
                                {
                                    text4 = GarraVio.GetUnicodeStringFromBytes(data.Skip(61).Take(16).ToArray());
                                }

                                if (length >= 71)
                                {
                                    value2 = Convert.ToInt16(data[77]);
                                }

                                if (length >= 87)
                                {
                                    text5 = GarraVio.GetUnicodeStringFromBytes(data.Skip(78).Take(16).ToArray());
                                }

                                if (length >= 88)
                                {
                                    value3 = Convert.ToInt16(data[94]);
                                }

                                if (length >= 90)
                                {
                                    value4 = BitConverter.ToInt16(data.Skip(95).Take(2).ToArray(), 0);
                                }

                                if (length >= 92)
                                {
                                    value5 = BitConverter.ToInt16(data.Skip(97).Take(2).ToArray(), 0);
                                }

                                if (length >= 94)
                                {
                                    value6 = BitConverter.ToInt16(data.Skip(99).Take(2).ToArray(), 0);
                                }

                                if (length >= 96)
                                {
                                    value7 = BitConverter.ToInt16(data.Skip(101).Take(2).ToArray(), 0);
                                }

                                if (length >= 98)
                                {
                                    // BitConverter.ToString joins the bytes as pairs separated by
                                    // dashes, such as 0A-1B-FF, and removing the dashes gives
                                    // 0A1BFF. The 16 bytes thus become a 32-character uppercase
                                    // hex string rather than decoded text.
                                    text6 = BitConverter.ToString(data.Skip(103).Take(16).ToArray()).Replace("-", "");
                                }

                                if (length >= 114)
                                {
                                    value8 = BitConverter.ToInt16(data.Skip(119).Take(4).ToArray(), 0);
                                    value9 = BitConverter.ToInt16(data.Skip(123).Take(4).ToArray(), 0);
                                    sum1 = BitConverter.ToInt32(data.Skip(127).Take(4).ToArray(), 0);
                                }

                                if (length >= 127)
                                {
                                    value10 = BitConverter.ToInt16(data.Skip(131).Take(2).ToArray(), 0);
                                }

                                // value10 decides the shape. Non-zero gives 18 entries ending with
                                // value10; zero gives 17, so index 17 exists only when that last
                                // Int16 is non-zero. A reply too short for the field also leaves
                                // value10 at 0 and gives 17 entries.
                                if (value10 != 0)
                                {
                                    response.Data = new object[]
                                    {
                                        availableItem,
                                        text1,
                                        text2,
                                        text3,
                                        value1,
                                        text4,
                                        value2,
                                        text5,
                                        value3,
                                        value4,
                                        value5,
                                        value6,
                                        value7,
                                        text6,
                                        value8,
                                        value9,
                                        sum1,
                                        value10
                                    };
                                }
                                else
                                {
                                    response.Data = new object[]
                                    {
                                        availableItem,
                                        text1,
                                        text2,
                                        text3,
                                        value1,
                                        text4,
                                        value2,
                                        text5,
                                        value3,
                                        value4,
                                        value5,
                                        value6,
                                        value7,
                                        text6,
                                        value8,
                                        value9,
                                        sum1
                                    };
                                }

                                break;

                            // Takes every byte after the item: length - 1 bytes from 8. With
                            // length 10 that is 9 bytes, 8..16.
                            case 0x04:
                            case 0x09:
                                if (length >= 1)
                                {
                                    availableItem = Convert.ToInt16(data[7]);
                                }

                                if (length >= 2)
                                {
                                    dataToAdd.AddRange(data.Skip(8).Take(length - 1).ToArray());
                                }

                                response.Data = new object[]
                                {
                                    availableItem,
                                    dataToAdd.ToArray()
                                };
                                break;

                            case 0x4A:
                                if (length >= 1)
                                {
                                    availableItem = Convert.ToInt16(data[7]);
                                }

                                // This Int32 at 8..11 has no length guard. If fewer than four
                                // bytes remain, BitConverter.ToInt32 throws ArgumentException,
                                // which leaves this method and, when it was called from a send
                                // method, is caught there as a failed result.
                                value1 = BitConverter.ToInt32(data.Skip(8).Take(4).ToArray(), 0);
                                response.Data = new object[]
                                {
                                    availableItem,
                                    value1
                                };
                                break;

                            // Item at 7, then a signed Int16 count at 8..9 and that many raw bytes
                            // from 10. A count of 3 returns bytes 10..12. A count of 0 gives an
                            // empty array, and a negative count skips the copy.
                            case 0x4C:
                                if (length >= 1)
                                {
                                    availableItem = Convert.ToInt16(data[7]);
                                }

                                if (length >= 5)
                                {
                                    value1 = BitConverter.ToInt16(data.Skip(8).Take(2).ToArray(), 0);
                                }

                                if (value1 >= 0)
                                {
                                    dataToAdd.AddRange(data.Skip(10).Take(value1).ToArray());
                                }

                                response.Data = new object[]
                                {
                                    availableItem,
                                    dataToAdd.ToArray()
                                };
                                break;

                            // Layout: item at 7, Int32 at 8..11 and 12..15, then four Int16 at 16,
                            // 18, 20 and 22. Each guard is the field's last index minus 6, for
                            // example 23 - 6 = 17. Data has 7 entries.
                            case 0x48:
                                if (length >= 1)
                                {
                                    availableItem = Convert.ToInt16(data[7]);
                                }

                                if (length >= 5)
                                {
                                    value1 = BitConverter.ToInt32(data.Skip(8).Take(4).ToArray(), 0);
                                }

                                if (length >= 9)
                                {
                                    value2 = BitConverter.ToInt32(data.Skip(12).Take(4).ToArray(), 0);
                                }

                                if (length >= 11)
                                {
                                    value3 = BitConverter.ToInt16(data.Skip(16).Take(2).ToArray(), 0);
                                }

                                if (length >= 13)
                                {
                                    value4 = BitConverter.ToInt16(data.Skip(18).Take(2).ToArray(), 0);
                                }

                                if (length >= 15)
                                {
                                    value5 = BitConverter.ToInt16(data.Skip(20).Take(2).ToArray(), 0);
                                }

                                if (length >= 17)
                                {
                                    value6 = BitConverter.ToInt16(data.Skip(22).Take(2).ToArray(), 0);
                                }

                                response.Data = new object[]
                                {
                                    availableItem,
                                    value1,
                                    value2,
                                    value3,
                                    value4,
                                    value5,
                                    value6
                                };
                                break;

                            // Once length is at least 1, all eleven fields are read without
                            // further guards: eight UInt16 at 8..23, which fit in int without
                            // turning negative, and three bytes at 24, 25 and 26. A shorter array
                            // makes one of these reads throw, either ArgumentException from
                            // ToUInt16 or IndexOutOfRangeException from the indexer.
                            case 0x26:
                                if (length >= 1)
                                {
                                    availableItem = Convert.ToInt16(data[7]);
                                    value1 = BitConverter.ToUInt16(data.Skip(8).Take(2).ToArray(), 0);
                                    value2 = BitConverter.ToUInt16(data.Skip(10).Take(2).ToArray(), 0);
                                    value3 = BitConverter.ToUInt16(data.Skip(12).Take(2).ToArray(), 0);
                                    value4 = BitConverter.ToUInt16(data.Skip(14).Take(2).ToArray(), 0);
                                    value5 = BitConverter.ToUInt16(data.Skip(16).Take(2).ToArray(), 0);
                                    value6 = BitConverter.ToUInt16(data.Skip(18).Take(2).ToArray(), 0);
                                    value7 = BitConverter.ToUInt16(data.Skip(20).Take(2).ToArray(), 0);
                                    value8 = BitConverter.ToUInt16(data.Skip(22).Take(2).ToArray(), 0);
                                    value9 = Convert.ToInt16(data[24]);
                                    value10 = Convert.ToInt16(data[25]);
                                    value11 = Convert.ToInt16(data[26]);
                                }

                                response.Data = new object[]
                                {
                                    availableItem,
                                    value1,
                                    value2,
                                    value3,
                                    value4,
                                    value5,
                                    value6,
                                    value7,
                                    value8,
                                    value9,
                                    value10,
                                    value11
                                };
                                break;

                            // Layout: item at 7, UInt16 at 8..9, UInt16 at 12..13 (bytes 10..11
                            // are not read), four bytes at 14..17, a signed size at 18..19, and
                            // text from 20. When value2 is 0x0519 or 0x051A, value7 takes a byte
                            // from the end of the reply. Data has 9 entries, and with length 0
                            // Data is not assigned.
                            case 0x93:
                                if (length < 1)
                                {
                                    break;
                                }

                                // Both branches below use the same offsets. The first reads
                                // everything with no length check, while the second reads only
                                // once length reaches 4 and then 5.
                                ushort unsignedStatus = BitConverter.ToUInt16(data.Skip(5).Take(2).ToArray(), 0);
                                availableItem = Convert.ToInt16(data[7]);

                                if (unsignedStatus == 0x0823)
                                {
                                    value1 = BitConverter.ToUInt16(data.Skip(8).Take(2).ToArray(), 0);
                                    value2 = BitConverter.ToUInt16(data.Skip(12).Take(2).ToArray(), 0);
                                    value3 = Convert.ToInt16(data[14]);
                                    value4 = Convert.ToInt16(data[15]);
                                    value5 = Convert.ToInt16(data[16]);
                                    value6 = Convert.ToInt16(data[17]);
                                    textSize = BitConverter.ToInt16(data.Skip(18).Take(2).ToArray(), 0);

                                    if (textSize > 0)
                                    {
                                        text1 = GarraVio.GetUnicodeStringFromBytes(data.Skip(20).Take(textSize).ToArray());
                                    }
                                    else
                                    {
                                        text1 = string.Empty;
                                    }

                                    if (value2 == 0x0519 || value2 == 0x051A)
                                    {
                                        // data.Length - 2 is the byte just before the final
                                        // checksum byte, whatever the reply's length, so this
                                        // value is found from the end rather than at a fixed
                                        // offset.
                                        value7 = Convert.ToInt16(data[data.Length - 2]);
                                    }
                                }
                                else
                                {
                                    // With length 4 only value1, value2 and value3 are filled. The
                                    // remaining fields and the text need length 5, and until then
                                    // they keep their zero or empty defaults.
                                    if (length >= 4)
                                    {
                                        value1 = BitConverter.ToUInt16(data.Skip(8).Take(2).ToArray(), 0);
                                        value2 = BitConverter.ToUInt16(data.Skip(12).Take(2).ToArray(), 0);
                                        value3 = Convert.ToInt16(data[14]);
                                    }

                                    if (length >= 5)
                                    {
                                        value4 = Convert.ToInt16(data[15]);
                                        value5 = Convert.ToInt16(data[16]);
                                        value6 = Convert.ToInt16(data[17]);
                                        textSize = BitConverter.ToInt16(data.Skip(18).Take(2).ToArray(), 0);

                                        if (textSize > 0)
                                        {
                                            text1 = GarraVio.GetUnicodeStringFromBytes(data.Skip(20).Take(textSize).ToArray());
                                        }
                                        else
                                        {
                                            text1 = string.Empty;
                                        }

                                        if (value2 == 0x0519 || value2 == 0x051A)
                                        {
                                            value7 = Convert.ToInt16(data[data.Length - 2]);
                                        }
                                    }
                                }

                                response.Data = new object[]
                                {
                                    availableItem,
                                    value1,
                                    value2,
                                    value3,
                                    value4,
                                    value5,
                                    value6,
                                    text1,
                                    value7
                                };
                                break;

                            default:
                                // An unlisted command leaves Data at the BeldaZaResponseMessage
                                // default, while ErrorCode still reports success.
                                break;
                        }
                    }
                    else if (status == 0x823)
                    {
                        // With status 0x823 only the SCMD_MK_GK_VERIFICATION command is decoded,
                        // and any other command gets an empty Data array. ErrorCode keeps the
                        // 0x823 status in both cases.
                        if (command == BeldaZaConst.SCMD_MK_GK_VERIFICATION)
                        {
                            // With length 0 nothing is read and Data is not assigned on this path.
                            if (length >= 1)
                            {
                                ushort unsignedStatus = BitConverter.ToUInt16(data.Skip(5).Take(2).ToArray(), 0);
                                availableItem = Convert.ToInt16(data[7]);

                                // This layout is packed tighter than the 0x93 case above: UInt16
                                // at 8..9 and 10..11, four bytes at 12..15, a signed size at
                                // 16..17, and text from 18. value7 again comes from the byte
                                // before the checksum when value2 is 0x0519 or 0x051A.
                                if (unsignedStatus == 0x0823)
                                {
                                    value1 = BitConverter.ToUInt16(data.Skip(8).Take(2).ToArray(), 0);
                                    value2 = BitConverter.ToUInt16(data.Skip(10).Take(2).ToArray(), 0);
                                    value3 = Convert.ToInt16(data[12]);
                                    value4 = Convert.ToInt16(data[13]);
                                    value5 = Convert.ToInt16(data[14]);
                                    value6 = Convert.ToInt16(data[15]);
                                    textSize = BitConverter.ToInt16(data.Skip(16).Take(2).ToArray(), 0);

                                    if (textSize > 0)
                                    {
                                        text1 = GarraVio.GetUnicodeStringFromBytes(data.Skip(18).Take(textSize).ToArray());
                                    }
                                    else
                                    {
                                        text1 = string.Empty;
                                    }

                                    if (value2 == 0x0519 || value2 == 0x051A)
                                    {
                                        value7 = Convert.ToInt16(data[data.Length - 2]);
                                    }
                                }
                                else
                                {
                                    // When the unsigned status differs from 0x0823, value1 stays 0
                                    // and the fields shift forward: a UInt16 at 8..9, four bytes
                                    // at 10..13, an unsigned size at 14..15, and text from 16.
                                    // Because the size is unsigned it cannot be negative, and a
                                    // size of 0 takes no bytes.
                                    value2 = BitConverter.ToUInt16(data.Skip(8).Take(2).ToArray(), 0);
                                    value3 = Convert.ToInt16(data[10]);
                                    value4 = Convert.ToInt16(data[11]);
                                    value5 = Convert.ToInt16(data[12]);
                                    value6 = Convert.ToInt16(data[13]);
                                    ushort textLength = BitConverter.ToUInt16(data.Skip(14).Take(2).ToArray(), 0);

                                    text1 = GarraVio.GetUnicodeStringFromBytes(data.Skip(16).Take(textLength).ToArray());

                                    if (value2 == 0x0519 || value2 == 0x051A)
                                    {
                                        value7 = Convert.ToInt16(data[data.Length - 2]);
                                    }
                                }

                                response.Data = new object[]
                                {
                                    availableItem,
                                    value1,
                                    value2,
                                    value3,
                                    value4,
                                    value5,
                                    value6,
                                    text1,
                                    value7
                                };
                            }
                        }
                        else
                        {
                            // An empty array rather than null, so the trace loop below can read
                            // its Length.
                            response.Data = new object[0];
                        }
                    }
                    else
                    {
                        // Any status other than success and 0x823 gives an empty Data array, and
                        // ErrorCode carries the status for the caller to interpret.
                        response.Data = new object[0];
                    }
                }
            }

            string dataToTrace = string.Empty;

            // This loop reads response.Data.Length, so it needs Data to be non-null. That holds
            // for every path that leaves Data unassigned only if BeldaZaResponseMessage starts
            // Data as a non-null array.
            for (int i = 0; i < response.Data.Length; i++)
            {
                // Entries are concatenated without separators, so {1, 250} is logged as 1250. Byte
                // arrays appear as their type name, because string.Format calls ToString on each
                // object.
                dataToTrace += string.Format("{0}", response.Data[i]);
            }

            // PrinterData is passed to GarraVio.GetUnicodeStringFromBytes for the log. When data
            // was null or shorter than 3 bytes, this method never set PrinterData, so the value
            // logged is the one BeldaZaResponseMessage starts with.
            AppLog.LogMessageOnFile(
                "BeldaZaProtocolParser -> ConvertByteArrayToResponse ErrorCode:{0} Data:{1} PrinterData:{2}",
                new object[3]
                {
                    response.ErrorCode,
                    dataToTrace,
                    GarraVio.GetUnicodeStringFromBytes(response.PrinterData)
                });

            return response;
        }

        /// <summary>
        /// Decodes an unframed reply in which only the final byte decides ErrorCode. GS, US or ACK
        /// give E_SUCCESS, NACK gives E_SVELTA_ERROR_1 with the preceding bytes as text, and any
        /// other final byte gives E_SVELTA_ERROR_2. For non-empty input Data holds exactly one
        /// string, empty on success. For null or empty input only CommandEco and PrinterData are
        /// set.
        /// </summary>
        public static BeldaZaResponseMessage ConvertByteArraySveltaToResponse(byte[] data)
        {
            BeldaZaResponseMessage response = new BeldaZaResponseMessage();

            response.CommandEco = 0;
            // Set before any check, so PrinterData is the raw reply on every outcome, null and
            // empty input included.
            response.PrinterData = data;

            if (data != null && data.Length >= 1)
            {
                int length = data.Length;
                string description = string.Empty;

                if (data[length - 1] == GlobalConst.GS)
                {
                    response.ErrorCode = GlobalConst.E_SUCCESS;
                }
                else if (data[length - 1] == GlobalConst.US)
                {
                    response.ErrorCode = GlobalConst.E_SUCCESS;
                }
                else if (data[length - 1] == GlobalConst.ACK)
                {
                    response.ErrorCode = GlobalConst.E_SUCCESS;
                }
                else if (data[length - 1] == GlobalConst.NACK)
                {
                    response.ErrorCode = GlobalConst.E_SVELTA_ERROR_1;

                    // For a reply of 41 42 followed by NACK, the two bytes before NACK go to
                    // GarraVio.GetUnicodeStringFromBytes. A lone NACK leaves the description
                    // empty.
                    if (length > 1)
                    {
                        description =
                            GarraVio.GetUnicodeStringFromBytes(data.Skip(0).Take(length - 1).ToArray());
                    }
                }
                else
                {
                    response.ErrorCode = GlobalConst.E_SVELTA_ERROR_2;
                    // The message shows data[0], the reply's first byte, as two uppercase hex
                    // digits. A reply of 7F 00 therefore reports [7F], even though its last byte
                    // was 00.
                    description = $"PROTOCOL ERROR - RECEIVED [{data[0]:X2}]";
                }

                response.Data = new object[1]
                {
                    description
                };
            }

            // response.Data is a single format argument here, so the log shows the array object's
            // ToString rather than the description string it holds.
            AppLog.LogMessageOnFile(
                "BeldaZaProtocolParser -> ConvertByteArraySveltaToResponse ErrorCode:{0} Data:{1} PrinterData:{2}",
                new object[3]
                {
                    response.ErrorCode,
                    response.Data,
                    (response.PrinterData == null
                        ? "null"
                        : GarraVio.GetUnicodeStringFromBytes(response.PrinterData))
                });
            return response;
        }

        /// <summary>
        /// Uses the same final-byte scheme as the Svelta decoder with a narrower set. ACK or US
        /// give E_SUCCESS, NACK gives ErrorCode 11 with the preceding bytes as text, and anything
        /// else gives 12 with the first byte in hex. GS is not special here, so a reply ending in
        /// GS gets 12. For null or empty input only CommandEco and PrinterData are set.
        /// </summary>
        public static BeldaZaResponseMessage ConvertRxDataToResponse(byte[] data)
        {
            BeldaZaResponseMessage responseMessage = new BeldaZaResponseMessage();
            responseMessage.CommandEco = 0;
            responseMessage.PrinterData = data;

            if (data != null && data.Length >= 1)
            {
                int length = data.Length;
                string description = string.Empty;
                responseMessage.ErrorCode = GlobalConst.E_SUCCESS;

                if (data[length - 1] == GlobalConst.ACK)
                {
                    responseMessage.ErrorCode = GlobalConst.E_SUCCESS;
                }
                else if (data[length - 1] == GlobalConst.US)
                {
                    responseMessage.ErrorCode = GlobalConst.E_SUCCESS;
                }
                else if (data[length - 1] == GlobalConst.NACK)
                {
                    responseMessage.ErrorCode = 11;

                    if (length > 1)
                    {
                        // As in the Svelta decoder, every byte before the final NACK becomes the
                        // description. A single-byte NACK reply gives an empty description with
                        // ErrorCode 11.
                        description = GarraVio.GetUnicodeStringFromBytes(data.Skip(0).Take(length - 1).ToArray());
                    }
                }
                else
                {
                    responseMessage.ErrorCode = 12;
                    // The reported byte is data[0], not the final byte that failed the checks, so
                    // for a multi-byte reply the hex shown can differ from the byte that caused
                    // this branch.
                    description = $"PROTOCOL ERROR - RECEIVED [{data[0]:X2}]";
                }

                responseMessage.Data = new object[1] { description };
            }

            AppLog.LogMessageOnFile("BeldaZaProtocolParser -> ConvertRxDataToResponse ErrorCode:{0} Data:{1} PrinterData:{2}",
                new object[3]
                {
                    responseMessage.ErrorCode,
                    responseMessage.Data,
                    (responseMessage.PrinterData == null
                        ? "null"
                        : GarraVio.GetUnicodeStringFromBytes(responseMessage.PrinterData))
                });
            return responseMessage;
        }

        /// <summary>
        /// Decodes an extended reply by positions counted from its end. The byte seven from the end
        /// selects the outcome: 4 means success, 21 means an error whose text is the payload, and
        /// any other value takes ErrorCode from the Int16 at length - 3 on RS232 or sets
        /// E_GENERIC_ERROR on Ethernet. The payload is data[1] through data[length - 9]. Other
        /// communication types, and null or empty data, leave Data unset and PrinterData null.
        /// </summary>
        public static BeldaZaResponseMessage ConvertExtDataToResponse(
            byte[] data,
            ComunicationTypeEnum port)
        {
            BeldaZaResponseMessage responseMessage = new BeldaZaResponseMessage();
            responseMessage.CommandEco = 5;

            if (port == ComunicationTypeEnum.RS232)
            {
                if (data != null && data.Length >= 1)
                {
                    int length = data.Length;
                    string description = string.Empty;
                    BitConverter.ToInt16(
                        data.Skip<byte>(length - 3).Take<byte>(2).ToArray<byte>(),
                        0);

                    // data[length - 7] needs at least seven bytes. For a 20-byte reply it is
                    // data[13].
                    if (data[length - 7] == 4)
                    {
                        responseMessage.ErrorCode = GlobalConst.E_SUCCESS;

                        if (length > 1)
                        {
                            // For a 20-byte reply this keeps data[1] through data[11], 11 bytes.
                            // ErrorCode is then replaced by the Int16 at data[16..17], so on RS232
                            // a success reply still reports the code carried in its tail.
                            responseMessage.PrinterData =
                                data.Skip<byte>(1).Take<byte>(length - 9).ToArray<byte>();
                            responseMessage.ErrorCode = BitConverter.ToInt16(
                                data.Skip<byte>(length - 4).Take<byte>(2).ToArray<byte>(), 0);
                            description = "Text Data Recived";
                        }
                    }
                    else if (data[length - 7] == 21)
                    {
                        responseMessage.ErrorCode = GlobalConst.E_GENERIC_ERROR;

                        if (length > 1)
                        {
                            // The same payload range, data[1] through data[length - 9], becomes
                            // the description instead of PrinterData, which stays null on this
                            // branch.
                            description = GarraVio.GetUnicodeStringFromBytes(
                                data.Skip<byte>(1).Take<byte>(length - 9).ToArray<byte>());
                        }
                    }
                    else
                    {
                        // ErrorCode is read from data[length - 3] and data[length - 2]; for a
                        // 20-byte reply that is data[17..18].
                        responseMessage.ErrorCode = BitConverter.ToInt16(
                            data.Skip<byte>(length - 3).Take<byte>(2).ToArray<byte>(), 0);
                        description = "No valid Error Description. Try PrinterAPI.GetLastError()";
                    }

                    responseMessage.Data = new object[1] { description };
                }
            }
            else if (port == ComunicationTypeEnum.Ethernet && data != null && data.Length >= 1)
            {
                int length = data.Length;
                string description = string.Empty;
                BitConverter.ToInt16(
                    data.Skip<byte>(length - 3).Take<byte>(2).ToArray<byte>(), 0);

                if (data[length - 7] == 4)
                {
                    responseMessage.ErrorCode = GlobalConst.E_SUCCESS;

                    if (length > 1)
                    {
                        // Unlike the RS232 branch, ErrorCode stays E_SUCCESS here and only
                        // PrinterData receives the payload.
                        responseMessage.PrinterData =
                            data.Skip<byte>(1).Take<byte>(length - 9).ToArray<byte>();
                        description = "Text Data Recived";
                    }
                }
                else if (data[length - 7] == 21)
                {
                    responseMessage.ErrorCode = GlobalConst.E_GENERIC_ERROR;

                    if (length > 1)
                    {
                        // As on RS232, the payload bytes become the error text and PrinterData
                        // stays null.
                        description = GarraVio.GetUnicodeStringFromBytes(
                            data.Skip<byte>(1).Take<byte>(length - 9).ToArray<byte>());
                    }
                }
                else
                {
                    responseMessage.ErrorCode = GlobalConst.E_GENERIC_ERROR;

                    // X2 pads to at least two hex digits and formats the Int16 in 16 bits, so 5
                    // appears as [05], 0x1234 as [1234] and -1 as [FFFF].
                    description =
                        $"PROTOCOL ERROR - RECEIVED [{BitConverter.ToInt16(data.Skip<byte>(length - 3).Take<byte>(2).ToArray<byte>(), 0):X2}]";
                }

                responseMessage.Data = new object[1] { description };
            }

            AppLog.LogMessageOnFile("BeldaZaProtocolParser -> ConvertExtDataToResponse ErrorCode:{0} Data:{1} PrinterData:{2}",
                new object[3]
                {
                    responseMessage.ErrorCode,
                    responseMessage.Data,
                    (responseMessage.PrinterData == null
                        ? "null"
                        : GarraVio.GetUnicodeStringFromBytes(responseMessage.PrinterData))
                });
            return responseMessage;
        }

        /// <summary>
        /// Sums count bytes starting at index into an int, then XORs the sum's two low-order bytes.
        /// A sum of 0x1234 gives 0x12 ^ 0x34 = 0x26, and a sum below 256 passes through unchanged.
        /// If data is null, or index + count runs past the end, it returns 0 without summing, and a
        /// count of 0 also gives 0.
        /// </summary>
        private static byte GetChecksum(byte[] data, int index, int count)
        {
            byte checksum = 0;
            int sum = 0;

            if (data != null && data.Length >= index + count)
            {
                // An int sum cannot overflow for any realistic frame: even all-0xFF bytes would
                // need over eight million of them to pass int.MaxValue.
                for (int i = index; i < index + count; ++i)
                    sum += Convert.ToInt32(data[i]);

                byte[] bytes = new byte[4];
                bytes[0] = (byte) (sum >> 24);
                bytes[1] = (byte) (sum >> 16);
                bytes[2] = (byte) (sum >> 8);
                bytes[3] = (byte) sum;

                checksum ^= bytes[2];
                checksum ^= bytes[3];
            }

            return checksum;
        }

        /// <summary>
        /// Copies the first outputLength bytes of BitConverter.GetBytes(value), an eight-byte array
        /// in platform order. On a little-endian machine those are the low-order bytes, so 300 with
        /// length 2 gives 2C 01, and 70000 (0x11170) gives 70 11, dropping the 0x01. An
        /// outputLength above 8 makes Array.Copy throw ArgumentException, and 0 gives an empty
        /// array.
        /// </summary>
        public static byte[] ConvertIntToByteArray(long value, int outputLength)
        {
            byte[] destinationArray = new byte[outputLength];
            Array.Copy(BitConverter.GetBytes(value), 0, destinationArray, 0, outputLength);

            return destinationArray;
        }
    }
}
