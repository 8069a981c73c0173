/*
 * Sends one command to a fiscal printer over the port held in _port and maps the reply into one of
 * many typed response classes derived from APIBaseResponse. Control runs through a password guard,
 * then one exchange through BeldaZaProtocolParser.SendProtocolMessage, then a switch on the
 * reply's command echo that parses the positional Data elements. When the printer flags an error,
 * a second exchange reads the last error and rewrites ErrorCode and ErrorDescription on the
 * response. Two pieces of state are shared: the _port field, which both exchanges receive by ref
 * and may replace, and the LogLevel property, which is reset from configuration on every call.
 * When the exchange itself fails, CreateErrorResponse builds the result, keyed by the requested
 * command rather than by the echo.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ConstrainedExecution;
using System.Text.RegularExpressions;
using System.Threading;
using Custom.Fiscal.RUSProtocolAPI.AppConfig;
using Custom.Fiscal.RUSProtocolAPI.BeldaZa;
using Custom.Fiscal.RUSProtocolAPI.Enums;
using Custom.Fiscal.RUSProtocolAPI.Log;
using Custom.Fiscal.RUSProtocolAPI.Multilang;
using Custom.Fiscal.RUSProtocolAPI.PrinterCodePages;
using RJCP.IO.Ports;

namespace Custom.Fiscal.RUSProtocolAPI
{
    public partial class ProtocolAPI
    {
        /// <summary>
        /// Sends one command and turns the printer's reply into a typed response. The response
        /// class is chosen by the command echo in the reply. If the exchange succeeds but the
        /// printer reports a non-zero error, it sends command 0xD7 to read the last error and
        /// writes that code and text onto the response it already built. The configuration read and
        /// the log-level parse run before the try block, so a failure there reaches the caller as
        /// an exception. From the port check onward, exceptions are only logged, and the caller
        /// gets the response as it was last assigned.
        /// </summary>
        private APIBaseResponse SendCommandToPrinter(byte[] operatorPassword, BeldaZaRequestMessage requestMex, bool logenable)
        {
            // Starting value. It is returned unchanged when the echo matches no case in the
            // switch.
            var response = new APIBaseResponse(GlobalConst.E_SUCCESS);

            // The configuration is opened from this assembly's own file location on every call. A
            // change to the LogLevel setting therefore takes effect at the next command without a
            // restart.
            var apiConfiguration = new APIConfiguration(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\" + "Custom.Fiscal.RUSProtocolAPI.dll");
            // A missing or empty setting falls back to the Medium level. Enum.Parse throws on any
            // name that is not a LogLevelEnum member. This line sits outside the try block, so
            // that exception reaches the caller and no command is sent.
            LogLevel = (LogLevelEnum)Enum.Parse(typeof(LogLevelEnum), string.IsNullOrEmpty(apiConfiguration.GetAppSetting("LogLevel")) ? "Medium " : apiConfiguration.GetAppSetting("LogLevel"));
            
            // A null password stops the call before the port is touched. It returns error 3, and
            // this path does not call CreateErrorResponse.
            if (operatorPassword == null)
            {
                // This replaces the starting E_SUCCESS response, so the ErrorCode check below
                // fails and control goes straight to the final return with this E_INVALID_VALUE
                // response. No log line is written and the port state is never checked on this
                // path.
                response = new APIBaseResponse(GlobalConst.E_INVALID_VALUE)
                {
                    ErrorDescription = "Custom RUSoperatorPassword null"
                };
            }

            // Everything below runs only when the password guard did not replace the starting
            // response.
            if (response.ErrorCode == GlobalConst.E_SUCCESS)
            {
                // Commands 0x4C and 0x4D are left out of the command log here and at the two later
                // log points. This line honours logenable; the later log lines in this method do
                // not check it.
                if (requestMex.Command != BeldaZaConst.SCMD_FILE_READ && requestMex.Command != BeldaZaConst.SCMD_FILE_WRITE)
                {
                    // The two file commands are excluded before logenable is consulted, so a
                    // caller that passes true still gets no entry for them.
                    if (logenable)
                    {
                        // {0:X} formats an integral command value in upper-case hex with no
                        // padding or prefix. Command 0x05 is therefore logged as "5" and 0xF1 as
                        // "F1".
                        AppLog.LogMessageOnFile("SendCommandToPrinter -> Command: {0:X} ", requestMex.Command);
                    }
                }

                // One try covers the first exchange, the whole switch and the last-error
                // follow-up. A throw during the follow-up, such as int.Parse on a non-numeric
                // Data[1] in the last-error reply, returns the typed response with the E_SUCCESS
                // code it was built with, even though the first reply carried a non-zero error
                // code.
                try
                {
                    // With a closed port nothing is sent. The caller gets CreateErrorResponse for
                    // the requested command.
                    if (this._port.PortIsOpened)
                    {
                        BeldaZaResponseMessage responseMex = new BeldaZaResponseMessage();

                        // The port is passed by ref, so the parser may leave a different port
                        // object in _port after this call. responseMex is replaced by the out
                        // value; the instance created just above is not what gets read.
                        var sendOperationresult = BeldaZaProtocolParser.SendProtocolMessage(ref this._port, requestMex, out responseMex);

                        // Both conditions must hold before any reply field is read. A null reply
                        // or a failed exchange goes to the else branch at the end.
                        if (responseMex != null && (sendOperationresult.OperationIsOK))
                        {
                            if (requestMex.Command != BeldaZaConst.SCMD_FILE_READ && requestMex.Command != BeldaZaConst.SCMD_FILE_WRITE)
                            {
                                // This line is written before the switch and does not check
                                // logenable. A reply that later throws while its fields are parsed
                                // therefore still leaves this OperationIsOK line in the log, ahead
                                // of the exception entry written by the catch.
                                AppLog.LogMessageOnFile("SendCommandToPrinter -> OperationIsOK");
                            }
                            // The response type comes from the command echo in the reply, not from
                            // requestMex.Command. Every Data element is read through ToString()
                            // and parsed, so it must render as plain decimal text for int, long,
                            // ushort or byte, or as "True"/"False" for bool. Elements cast with
                            // (byte[]) or (byte) must hold exactly that runtime type, or the cast
                            // throws. Any such exception jumps to the catch below. The caller then
                            // gets the object this case created, partly filled and still marked
                            // NoError, and the last-error follow-up does not run.
                            switch (responseMex.CommandEco)
                            {
                                // These echoes carry nothing except the operator code. They all
                                // map to a plain base response.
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
                                // Echo 0x4D, which the logging guards exclude as a file command,
                                // still lands in this group and yields only the operator code.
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
                                // 0xD7 falls between 0xD6 and 0xD8 numerically, but it is not in
                                // this group. It has its own case further down because its reply
                                // carries the last-error fields.
                                case 0xD6:
                                case 0xD8:
                                case 0xDA:
                                case 0xDB:
                                case 0xDC:
                                case 0xDD:
                                case 0xDE:
                                case 0xDF:
                                    // ErrorCode here is always E_SUCCESS, whatever
                                    // responseMex.ErrorCode holds. A printer-side error reaches
                                    // this object only through the follow-up after the switch.
                                    response = new APIBaseResponse(GlobalConst.E_SUCCESS);
                                    // An empty Data array leaves OperatorCode at its default and
                                    // still reports NoError.
                                    if (responseMex.Data.Length >= 1)
                                    {
                                        // Data[0] must render as decimal text within int range. A
                                        // byte[] element renders as "System.Byte[]", and int.Parse
                                        // then throws FormatException. The catch swallows it and
                                        // this new NoError response is returned with OperatorCode
                                        // unset.
                                        response.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                    }
                                    break;
                                // The fields are read positionally from Data[0] to Data[8].
                                // KMId_2101 keeps its text form, and every other field must parse
                                // as int.
                                case 0x93:
                                    // Each later line casts response with 'as'. Because response
                                    // was just assigned this exact type, every cast yields the
                                    // same object and never null.
                                    response = new APICheckMKResponse(GlobalConst.E_SUCCESS);
                                    if (responseMex.Data.Length >= 1)
                                    {
                                        // Each value goes through ToString and then int.Parse. A
                                        // boxed int 7 becomes "7" and parses back to 7. A null
                                        // element throws NullReferenceException at ToString, and
                                        // the response keeps whatever fields were set before it.
                                        response.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                        (response as APICheckMKResponse).AdditionalErrorReason = int.Parse(responseMex.Data[1].ToString());
                                        (response as APICheckMKResponse).TypeOfCode_13XX = int.Parse(responseMex.Data[2].ToString());
                                        (response as APICheckMKResponse).KMCheckResult_2106 = int.Parse(responseMex.Data[3].ToString());
                                        (response as APICheckMKResponse).PlanedStatusOISMResult_2109 = int.Parse(responseMex.Data[4].ToString());
                                        (response as APICheckMKResponse).ResponseCodes_2105 = int.Parse(responseMex.Data[5].ToString());
                                        (response as APICheckMKResponse).KMCodeType_2100 = int.Parse(responseMex.Data[6].ToString());
                                        (response as APICheckMKResponse).KMId_2101 = responseMex.Data[7].ToString();
                                        (response as APICheckMKResponse).KMProcessingMode_2102 = int.Parse(responseMex.Data[8].ToString());
                                    }
                                    break;
                                // IsDayOpen uses bool.Parse, so Data[1] must render as "True" or
                                // "False". A numeric flag such as "1" throws FormatException.
                                case 0x40:
                                    response = new APIXReportResponse(GlobalConst.E_SUCCESS);
                                    // With fewer than three elements, IsDayOpen and SessionNumber
                                    // keep their defaults and the response still reports success.
                                    if (responseMex.Data.Length >= 3)
                                    {
                                        response.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                        (response as APIXReportResponse).IsDayOpen = bool.Parse(responseMex.Data[1].ToString());
                                        (response as APIXReportResponse).SessionNumber = int.Parse(responseMex.Data[2].ToString());
                                    }
                                    break;
                                // Data[1] is handed over as the raw byte array, without decoding.
                                case 0x2f:
                                    // The cast below stores Data[1] by reference, not as a copy.
                                    // The response and the reply message share one array object,
                                    // so a change made through either one is visible through the
                                    // other.
                                    response = new APITestHardwareResponse(GlobalConst.E_SUCCESS);
                                    // A single-element reply gives a NoError response with Value
                                    // left at its default.
                                    if (responseMex.Data.Length >= 2)
                                    {
                                        response.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                        (response as APITestHardwareResponse).Value = (byte[])responseMex.Data[1];
                                    }
                                    break;
                                // Layout: [0] operator, [1] document number, [2] fiscal signature,
                                // read as long.
                                case 0x1D:
                                    response = new APIRegistrationOpenResponse(GlobalConst.E_SUCCESS);
                                    // Three elements are required and exactly indices 0 to 2 are
                                    // read, so the length check matches the reads.
                                    if (responseMex.Data.Length >= 3)
                                    {
                                        // FiscalSignature uses long.Parse, so a value such as
                                        // 3000000000 is accepted. int.Parse would throw
                                        // OverflowException there, because that value is above
                                        // int.MaxValue (2147483647).
                                        response.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                        (response as APIRegistrationOpenResponse).DocumentNumber = int.Parse(responseMex.Data[1].ToString());
                                        (response as APIRegistrationOpenResponse).FiscalSignature = long.Parse(responseMex.Data[2].ToString());
                                    }
                                    break;
                                // Layout: [0] operator, [1] session, [2] document, [3] fiscal
                                // signature (long), [4] cashier name text. The 0xD9 and 0x41
                                // replies below use the same five-element order.
                                case 0x1E:
                                    response = new APIRegistrationCloseResponse(GlobalConst.E_SUCCESS);
                                    if (responseMex.Data.Length >= 3)
                                    {
                                        // CashierName is taken from Data[4].ToString() without
                                        // parsing, so any element type is accepted there. A string
                                        // element is returned as it is, while a byte[] element
                                        // would give "System.Byte[]".
                                        response.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                        (response as APIRegistrationCloseResponse).SessionNumber = int.Parse(responseMex.Data[1].ToString());
                                        (response as APIRegistrationCloseResponse).DocumentNumber = int.Parse(responseMex.Data[2].ToString());
                                        (response as APIRegistrationCloseResponse).FiscalSignature = long.Parse(responseMex.Data[3].ToString());
                                        (response as APIRegistrationCloseResponse).CashierName = responseMex.Data[4].ToString();
                                    }
                                    break;
                                // This case fills exactly the same fields as 0x1E, but it builds
                                // APIOpenFiscalDayResponse. A caller can therefore tell by the
                                // runtime type which echo produced the reply.
                                case 0xD9:
                                    response = new APIOpenFiscalDayResponse(GlobalConst.E_SUCCESS);
                                    if (responseMex.Data.Length >= 3)
                                    {
                                        response.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                        (response as APIOpenFiscalDayResponse).SessionNumber = int.Parse(responseMex.Data[1].ToString());
                                        (response as APIOpenFiscalDayResponse).DocumentNumber = int.Parse(responseMex.Data[2].ToString());
                                        (response as APIOpenFiscalDayResponse).FiscalSignature = long.Parse(responseMex.Data[3].ToString());
                                        (response as APIOpenFiscalDayResponse).CashierName = responseMex.Data[4].ToString();
                                    }
                                    break;
                                // Z-report replies are mapped exactly like the 0x1E and 0xD9
                                // replies: session, document, long signature and cashier text.
                                case 0x41:
                                    response = new APIZReportResponse(GlobalConst.E_SUCCESS);
                                    if (responseMex.Data.Length >= 3)
                                    {
                                        response.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                        (response as APIZReportResponse).SessionNumber = int.Parse(responseMex.Data[1].ToString());
                                        (response as APIZReportResponse).DocumentNumber = int.Parse(responseMex.Data[2].ToString());
                                        (response as APIZReportResponse).FiscalSignature = long.Parse(responseMex.Data[3].ToString());
                                        (response as APIZReportResponse).CashierName = responseMex.Data[4].ToString();
                                    }
                                    break;
                                // Echo 0x1F reuses the 0x1D layout of operator, document number
                                // and long signature, but builds APIGetReportPaymentResponse.
                                case 0x1F:
                                    response = new APIGetReportPaymentResponse(GlobalConst.E_SUCCESS);
                                    if (responseMex.Data.Length >= 3)
                                    {
                                        response.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                        (response as APIGetReportPaymentResponse).DocumentNumber = int.Parse(responseMex.Data[1].ToString());
                                        (response as APIGetReportPaymentResponse).FiscalSignature = long.Parse(responseMex.Data[2].ToString());
                                    }
                                    break;
                                // Both echoes share one response type and layout: [0] operator,
                                // [1] through-document number, [2] cash in drawer (long).
                                case 0x50:
                                // 0x51 shares the body of 0x50. C# allows this fall-through only
                                // because the first label has no statements of its own.
                                case 0x51:
                                    response = new APIDWResponse(GlobalConst.E_SUCCESS);
                                    if (responseMex.Data.Length >= 3)
                                    {
                                        // CashInDrawer is parsed as long, so a total such as
                                        // 3000000000 still parses. ThroughDocumentNumber is
                                        // limited to int range.
                                        response.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                        (response as APIDWResponse).ThroughDocumentNumber = int.Parse(responseMex.Data[1].ToString());
                                        (response as APIDWResponse).CashInDrawer = long.Parse(responseMex.Data[2].ToString());
                                    }
                                    break;
                                // Layout: [0] operator, [1] subtotal (long), [2] session, [3]
                                // document.
                                case 0x84:
                                    response = new APIEntryReverseResponse(GlobalConst.E_SUCCESS);
                                    // Four elements are required and indices 0 to 3 are read, so
                                    // the check matches the reads.
                                    if (responseMex.Data.Length >= 4)
                                    {
                                        response.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                        (response as APIEntryReverseResponse).SubtotalAmount = long.Parse(responseMex.Data[1].ToString());
                                        (response as APIEntryReverseResponse).SessionNumber = int.Parse(responseMex.Data[2].ToString());
                                        (response as APIEntryReverseResponse).DocumentNumber = int.Parse(responseMex.Data[3].ToString());
                                    }
                                    break;
                                // Layout: [0] operator, [1] subtotal, [2] discount, [3] add-on
                                // (all long), [4] session, [5] document. The 0x90 reply below uses
                                // the same order.
                                case 0x91:
                                    response = new APIItemModifierResponse(GlobalConst.E_SUCCESS);
                                    // Six elements are required and indices 0 to 5 are read, so
                                    // the check matches the reads.
                                    if (responseMex.Data.Length >= 6)
                                    {
                                        response.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                        (response as APIItemModifierResponse).SubtotalAmount = long.Parse(responseMex.Data[1].ToString());
                                        (response as APIItemModifierResponse).CurrentDiscountAmount = long.Parse(responseMex.Data[2].ToString());
                                        (response as APIItemModifierResponse).CurrentAddOnAmount = long.Parse(responseMex.Data[3].ToString());
                                        (response as APIItemModifierResponse).SessionNumber = int.Parse(responseMex.Data[4].ToString());
                                        (response as APIItemModifierResponse).DocumentNumber = int.Parse(responseMex.Data[5].ToString());
                                    }
                                    break;
                                // Echo 0x90 builds APISubtotalModifierResponse, while 0x91 builds
                                // APIItemModifierResponse. Only the class differs between the two.
                                case 0x90:
                                    response = new APISubtotalModifierResponse(GlobalConst.E_SUCCESS);
                                    if (responseMex.Data.Length >= 6)
                                    {
                                        response.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                        (response as APISubtotalModifierResponse).SubtotalAmount = long.Parse(responseMex.Data[1].ToString());
                                        (response as APISubtotalModifierResponse).CurrentDiscountAmount = long.Parse(responseMex.Data[2].ToString());
                                        (response as APISubtotalModifierResponse).CurrentAddOnAmount = long.Parse(responseMex.Data[3].ToString());
                                        (response as APISubtotalModifierResponse).SessionNumber = int.Parse(responseMex.Data[4].ToString());
                                        (response as APISubtotalModifierResponse).DocumentNumber = int.Parse(responseMex.Data[5].ToString());
                                    }
                                    break;
                                // Layout: [0] operator, [1] subtotal (long), [2] session, [3]
                                // document.
                                case 0x89:
                                    // Echo 0x89 has the same field order as 0x84, but builds
                                    // APICheckSubtotalResponse.
                                    response = new APICheckSubtotalResponse(GlobalConst.E_SUCCESS);
                                    if (responseMex.Data.Length >= 4)
                                    {
                                        response.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                        (response as APICheckSubtotalResponse).SubtotalAmount = long.Parse(responseMex.Data[1].ToString());
                                        (response as APICheckSubtotalResponse).SessionNumber = int.Parse(responseMex.Data[2].ToString());
                                        (response as APICheckSubtotalResponse).DocumentNumber = int.Parse(responseMex.Data[3].ToString());
                                    }
                                    break;
                                // Layout: [0] operator, [1] change (long), [2] session, [3] check
                                // number, [4] document, [5] fiscal signature (long), [6] cashier,
                                // [7] QR code text.
                                case 0x85:
                                    response = new APICheckClosingResponse(GlobalConst.E_SUCCESS);
                                    if (responseMex.Data.Length >= 7)
                                    {
                                        // QRcode takes Data[7] as text, so whatever ToString
                                        // returns becomes the code. A string element is kept
                                        // unchanged, but a byte[] element would give its type
                                        // name, not its content.
                                        response.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                        (response as APICheckClosingResponse).ChangeAmount = long.Parse(responseMex.Data[1].ToString());
                                        (response as APICheckClosingResponse).SessionNumber = int.Parse(responseMex.Data[2].ToString());
                                        (response as APICheckClosingResponse).CheckNumber = int.Parse(responseMex.Data[3].ToString());
                                        (response as APICheckClosingResponse).DocumentNumber = int.Parse(responseMex.Data[4].ToString());
                                        (response as APICheckClosingResponse).FiscalSignature = long.Parse(responseMex.Data[5].ToString());
                                        (response as APICheckClosingResponse).CashierName = responseMex.Data[6].ToString();
                                        (response as APICheckClosingResponse).QRcode = responseMex.Data[7].ToString();
                                    }
                                    break;
                                // This is the reply to an explicit 0xD7 request from a caller. The
                                // automatic follow-up below reads the same layout but is skipped
                                // for this command.
                                case 0xd7:
                                    // When the request itself was 0xD7, the follow-up never runs,
                                    // so ErrorCode on this response stays E_SUCCESS even if the
                                    // reply's own error code was non-zero. Such a caller must read
                                    // the printer's error from LastErrorCode.
                                    response = new APILastErrorResponse(GlobalConst.E_SUCCESS);
                                    if (responseMex.Data.Length >= 3)
                                    {
                                        // LastErrorDescription receives the element's text as it
                                        // is. None of the operand extraction or localized lookup
                                        // that the automatic follow-up applies is done here.
                                        response.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                        (response as APILastErrorResponse).LastErrorCode = int.Parse(responseMex.Data[1].ToString());
                                        (response as APILastErrorResponse).LastErrorDescription = responseMex.Data[2].ToString();
                                    }
                                    break;
                                // All fiscal-memory replies use the same outer shape: [0] operator
                                // and [1] a byte array that the case decodes by fixed offsets.
                                // With fewer than two elements, the response carries the printer's
                                // error code instead of NoError. The break inside the if keeps
                                // that fallback from overwriting a decoded response.
                                case 0xe0:
                                    // Unlike the non-FM cases above, the typed object is created
                                    // inside the length check. A short reply therefore does not
                                    // produce a NoError object with empty fields.
                                    if (responseMex.Data.Length >= 2)
                                    {
                                        // Each FMData[i].ToString() below is a byte rendered in
                                        // decimal, so int.Parse on it always succeeds and gives 0
                                        // to 255. Only the indexing, the BitConverter reads and
                                        // the DateTime constructor can throw in this block.
                                        response = new APIFMStatusResponse(GlobalConst.E_SUCCESS);
                                        // The offsets used below need at least 30 bytes in FMData.
                                        // Bytes 0 to 4 are single-byte states. Bytes 5 to 9 are
                                        // year, month, day, hour and minute. Bytes 10 to 25 hold
                                        // the 16-byte number text.
                                        response.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                        (response as APIFMStatusResponse).FMData = (byte[])responseMex.Data[1];
                                        (response as APIFMStatusResponse).FMStateOfLife = int.Parse((response as APIFMStatusResponse).FMData[0].ToString());
                                        (response as APIFMStatusResponse).FMRecentDocument = int.Parse((response as APIFMStatusResponse).FMData[1].ToString());
                                        (response as APIFMStatusResponse).FMDocumentData = int.Parse((response as APIFMStatusResponse).FMData[2].ToString());
                                        (response as APIFMStatusResponse).FMShiftStatus = int.Parse((response as APIFMStatusResponse).FMData[3].ToString());
                                        (response as APIFMStatusResponse).FMFlagsandWarnings = int.Parse((response as APIFMStatusResponse).FMData[4].ToString());
                                        (response as APIFMStatusResponse).FMNumber = GarraVio.GetUnicodeStringFromBytes((response as APIFMStatusResponse).FMData.Skip(10).Take(16).ToArray());
                                        (response as APIFMStatusResponse).FMLastDocumentNumber = BitConverter.ToInt32((response as APIFMStatusResponse).FMData.Skip(26).Take(4).ToArray(), 0);
                                        // Bytes 26 to 29 are read as one 32-bit number, in machine
                                        // byte order (little-endian on x86/x64). 0x34 0x12 0x00
                                        // 0x00 gives 0x1234 = 4660.
                                        int day = Convert.ToInt32((response as APIFMStatusResponse).FMData[7]);
                                        int month = Convert.ToInt32((response as APIFMStatusResponse).FMData[6]);
                                        // Years are stored as an offset from 2000, so 0x18 (24)
                                        // becomes 2024 and the range ends at 2255. A zero month or
                                        // day makes the DateTime constructor throw
                                        // ArgumentOutOfRangeException, which is caught below.
                                        int year = 2000 + Convert.ToInt32((response as APIFMStatusResponse).FMData[5]);
                                        // Hour and minute go straight into the DateTime
                                        // constructor, so an hour above 23 or a minute above 59
                                        // also throws ArgumentOutOfRangeException. The response is
                                        // then returned with FMDateTime unset.
                                        int hour = Convert.ToInt32((response as APIFMStatusResponse).FMData[8]);
                                        int minute = Convert.ToInt32((response as APIFMStatusResponse).FMData[9]);

                                        (response as APIFMStatusResponse).FMDateTime = new DateTime(year, month, day, hour, minute, 0);
                                        break;
                                    }
                                    // Too little data for decoding: the typed response carries the
                                    // printer's error code and none of the FM fields.
                                    response = new APIFMStatusResponse(responseMex.ErrorCode);
                                    // This runs inside the success path, where
                                    // responseMex.ErrorCode may itself be E_SUCCESS. In that case
                                    // the caller gets a NoError APIFMStatusResponse with no FM
                                    // fields.
                                    break;
                                case 0xE1:
                                    if (responseMex.Data.Length >= 2)
                                    {
                                        // Only the first 16 bytes of FMData are used. If fewer are
                                        // present, Take returns the shorter slice without
                                        // throwing, and GarraVio.GetUnicodeStringFromBytes
                                        // receives that shorter slice.
                                        response = new APIFMSerialNumberResponse(GlobalConst.E_SUCCESS);
                                        response.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                        (response as APIFMSerialNumberResponse).FMData = (byte[])responseMex.Data[1];
                                        (response as APIFMSerialNumberResponse).FMSerialNumber = GarraVio.GetUnicodeStringFromBytes((response as APIFMSerialNumberResponse).FMData.Skip(0).Take(16).ToArray());
                                        break;
                                    }
                                    response = new APIFMSerialNumberResponse(responseMex.ErrorCode);
                                    break;
                                case 0xE2:
                                    if (responseMex.Data.Length >= 2)
                                    {
                                        // Layout of FMData: [0] year offset from 2000, [1] month,
                                        // [2] day, [3] available registrations, [4] performed
                                        // registrations. At least 5 bytes are needed.
                                        response = new APIFMExpireResponse(GlobalConst.E_SUCCESS);
                                        response.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                        (response as APIFMExpireResponse).FMData = (byte[])responseMex.Data[1];
                                        (response as APIFMExpireResponse).FMAvailableRegs = int.Parse((response as APIFMExpireResponse).FMData[3].ToString());
                                        (response as APIFMExpireResponse).FMPerformedRegs = int.Parse((response as APIFMExpireResponse).FMData[4].ToString());
                                        // The date has no time part, so it is midnight. Bytes 18
                                        // 0C 1F at [0..2] give year 2000 + 24 = 2024, month 12 and
                                        // day 31, which is 31 December 2024.
                                        int day = Convert.ToInt32((response as APIFMExpireResponse).FMData[2]);
                                        int month = Convert.ToInt32((response as APIFMExpireResponse).FMData[1]);
                                        int year = 2000 + Convert.ToInt32((response as APIFMExpireResponse).FMData[0]);

                                        (response as APIFMExpireResponse).FMExpirationDate = new DateTime(year, month, day);
                                        break;
                                    }
                                    response = new APIFMExpireResponse(responseMex.ErrorCode);
                                    break;
                                case 0xE4:
                                    if (responseMex.Data.Length >= 2)
                                    {
                                        // Layout of FMData: [0] exchange status, [1] exchange
                                        // state, [2..3] queued count as Int16, [4..7] first
                                        // document number as Int32, [8..12] year, month, day,
                                        // hour, minute. At least 13 bytes are needed. Bytes 0x05
                                        // 0x00 at [2..3] give a count of 5.
                                        response = new APIFMOFDStatusResponse(GlobalConst.E_SUCCESS);
                                        // FMFirstFDNumberToTransmition comes from bytes [4..7], so
                                        // 2A 00 00 00 gives 42 on a little-endian machine. The
                                        // queued count from [2..3] is limited to the Int16 range
                                        // of -32768 to 32767.
                                        response.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                        (response as APIFMOFDStatusResponse).FMData = (byte[])responseMex.Data[1];
                                        (response as APIFMOFDStatusResponse).FMDataExchangeStatus = int.Parse((response as APIFMOFDStatusResponse).FMData[0].ToString());
                                        (response as APIFMOFDStatusResponse).FMStateOfExchange = int.Parse((response as APIFMOFDStatusResponse).FMData[1].ToString());
                                        (response as APIFMOFDStatusResponse).FMQuantityForTramsmition = BitConverter.ToInt16((response as APIFMOFDStatusResponse).FMData.Skip(2).Take(2).ToArray(), 0);
                                        (response as APIFMOFDStatusResponse).FMFirstFDNumberToTransmition = BitConverter.ToInt32((response as APIFMOFDStatusResponse).FMData.Skip(4).Take(4).ToArray(), 0);
                                        // The date follows the two counters at [8] to [12], while
                                        // 0xE0 starts its date at byte 5. Each FM echo needs its
                                        // own offsets.
                                        int day = Convert.ToInt32((response as APIFMOFDStatusResponse).FMData[10]);
                                        int month = Convert.ToInt32((response as APIFMOFDStatusResponse).FMData[9]);
                                        int year = 2000 + Convert.ToInt32((response as APIFMOFDStatusResponse).FMData[8]);
                                        int hour = Convert.ToInt32((response as APIFMOFDStatusResponse).FMData[11]);
                                        int minute = Convert.ToInt32((response as APIFMOFDStatusResponse).FMData[12]);

                                        (response as APIFMOFDStatusResponse).FMFirstFDDateToTransmition = new DateTime(year, month, day, hour, minute, 0);
                                        break;
                                    }
                                    response = new APIFMOFDStatusResponse(responseMex.ErrorCode);
                                    break;
                                case 0xEC:
                                    if (responseMex.Data.Length >= 2)
                                    {
                                        // Layout of FMData: [0] session state, [1..2] session
                                        // number, [3..4] document number. Both numbers are Int16
                                        // in machine byte order, so 5 bytes are needed.
                                        response = new APIFMRecentSessionParamsResponse(GlobalConst.E_SUCCESS);
                                        // Both Int16 reads use machine byte order. On a
                                        // little-endian machine, bytes FF 7F give 32767, and bytes
                                        // 00 80 give -32768 rather than 32768.
                                        response.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                        (response as APIFMRecentSessionParamsResponse).FMData = (byte[])responseMex.Data[1];
                                        (response as APIFMRecentSessionParamsResponse).FMSessionState = int.Parse((response as APIFMRecentSessionParamsResponse).FMData[0].ToString());
                                        (response as APIFMRecentSessionParamsResponse).FMSessionNumber = BitConverter.ToInt16((response as APIFMRecentSessionParamsResponse).FMData.Skip(1).Take(2).ToArray(), 0);
                                        (response as APIFMRecentSessionParamsResponse).FMFDNumber = BitConverter.ToInt16((response as APIFMRecentSessionParamsResponse).FMData.Skip(3).Take(2).ToArray(), 0);
                                        break;
                                    }
                                    response = new APIFMRecentSessionParamsResponse(responseMex.ErrorCode);
                                    break;
                                case 0xC5:
                                    if (responseMex.Data.Length >= 2)
                                    {
                                        // [0..3] and [4..7] are Int32 values in machine byte
                                        // order. MCResource is read only when a ninth byte is
                                        // present; with exactly 8 bytes it keeps its default.
                                        response = new APIFMGetFreeMemoryResponse(GlobalConst.E_SUCCESS);
                                        // FM5YearsResource_NUM comes from bytes [0..3], so 10 27
                                        // 00 00 gives 0x2710 = 10000 on a little-endian machine.
                                        // FM30DaysResource_Kb is read the same way from [4..7].
                                        response.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                        (response as APIFMGetFreeMemoryResponse).FMData = (byte[])responseMex.Data[1];
                                        (response as APIFMGetFreeMemoryResponse).FM5YearsResource_NUM = BitConverter.ToInt32((response as APIFMGetFreeMemoryResponse).FMData.Skip(0).Take(4).ToArray(), 0);
                                        (response as APIFMGetFreeMemoryResponse).FM30DaysResource_Kb = BitConverter.ToInt32((response as APIFMGetFreeMemoryResponse).FMData.Skip(4).Take(4).ToArray(), 0);
                                        if ((response as APIFMGetFreeMemoryResponse).FMData.Length > 8)
                                        {
                                            (response as APIFMGetFreeMemoryResponse).MCResource = int.Parse((response as APIFMGetFreeMemoryResponse).FMData[8].ToString());
                                        }
                                        break;
                                    }
                                    response = new APIFMGetFreeMemoryResponse(responseMex.ErrorCode);
                                    break;
                                case 0xE3:
                                    if (responseMex.Data.Length >= 2)
                                    {
                                        // The version text is bytes 0 to 15 and the type is byte
                                        // 16, so FMData needs at least 17 bytes.
                                        response = new APIFMVersionResponse(GlobalConst.E_SUCCESS);
                                        // FMType is one byte rendered as decimal text, so byte
                                        // 0x02 gives 2. A 16-byte array throws
                                        // IndexOutOfRangeException on FMData[16], and the catch
                                        // returns the response with FMVersion already set.
                                        response.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                        (response as APIFMVersionResponse).FMData = (byte[])responseMex.Data[1];
                                        (response as APIFMVersionResponse).FMVersion = GarraVio.GetUnicodeStringFromBytes((response as APIFMVersionResponse).FMData.Skip(0).Take(16).ToArray());
                                        (response as APIFMVersionResponse).FMType = int.Parse((response as APIFMVersionResponse).FMData[16].ToString());
                                        break;
                                    }

                                    response = new APIFMVersionResponse(responseMex.ErrorCode);
                                    break;

                                case 0xE7:
                                    if (responseMex.Data.Length >= 2)
                                    {
                                        // The count of unacknowledged documents is an Int16 from
                                        // the first two bytes.
                                        response = new APIFMGetNACKCountResponse(GlobalConst.E_SUCCESS);
                                        // Bytes 03 00 give 3 unacknowledged documents on a
                                        // little-endian machine. A count above 32767 would read as
                                        // negative.
                                        response.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                        (response as APIFMGetNACKCountResponse).FMData = (byte[])responseMex.Data[1];
                                        (response as APIFMGetNACKCountResponse).FMNotACKEDDocs = BitConverter.ToInt16((response as APIFMGetNACKCountResponse).FMData.Skip(0).Take(2).ToArray(), 0);
                                        break;
                                    }
                                    response = new APIFMGetNACKCountResponse(responseMex.ErrorCode);
                                    break;
                                // get FFD Format
                                case 0xC3:
                                    // Byte 0 is the current format and byte 1 is the supported
                                    // one. Both are kept as raw numbers, not mapped to
                                    // FFDVersionEnum.
                                    if (responseMex.Data.Length >= 2)
                                    {
                                        response = new APIFMGetFormatResponse(GlobalConst.E_SUCCESS);
                                        // Both format bytes are copied without any range check, so
                                        // any value from 0 to 255 is accepted.
                                        response.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                        (response as APIFMGetFormatResponse).FMData = (byte[])responseMex.Data[1];
                                        (response as APIFMGetFormatResponse).FMCurrentFFD = int.Parse((response as APIFMGetFormatResponse).FMData[0].ToString());
                                        (response as APIFMGetFormatResponse).FMPossibleFFD = int.Parse((response as APIFMGetFormatResponse).FMData[1].ToString());
                                        break;
                                    }
                                    response = new APIFMGetFormatResponse(responseMex.ErrorCode);
                                    break;

                                case 0xC9:
                                    if (responseMex.Data.Length >= 2)
                                    {
                                        // Bytes 0 to 5 are single-byte states and counters. Bytes
                                        // 6 and 7 form an Int16 queue count, so 8 bytes are
                                        // needed.
                                        response = new APIFMStatusMCResponse(GlobalConst.E_SUCCESS);
                                        // The queue count in bytes [6..7] of 0A 00 gives 10 on a
                                        // little-endian machine. The six single bytes before it
                                        // each parse to 0 to 255.
                                        response.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                        (response as APIFMStatusMCResponse).FMData = (byte[])responseMex.Data[1];
                                        (response as APIFMStatusMCResponse).FMStateOfMCVerification = int.Parse((response as APIFMStatusMCResponse).FMData[0].ToString());
                                        (response as APIFMStatusMCResponse).FMStateOfMCRealization = int.Parse((response as APIFMStatusMCResponse).FMData[1].ToString());
                                        (response as APIFMStatusMCResponse).FMFlagsForWorkwithMC = int.Parse((response as APIFMStatusMCResponse).FMData[2].ToString());
                                        (response as APIFMStatusMCResponse).FMQuantityResultsOfMCVerifications = int.Parse((response as APIFMStatusMCResponse).FMData[3].ToString());
                                        (response as APIFMStatusMCResponse).FMQuantityOfMC = int.Parse((response as APIFMStatusMCResponse).FMData[4].ToString());
                                        (response as APIFMStatusMCResponse).FMWarningOfStorageForMC = int.Parse((response as APIFMStatusMCResponse).FMData[5].ToString());
                                        (response as APIFMStatusMCResponse).FMQuantityonMCNotificationsinQueue = BitConverter.ToInt16((response as APIFMStatusMCResponse).FMData.Skip(6).Take(2).ToArray(), 0);
                                        break;
                                    }
                                    response = new APIFMStatusMCResponse(responseMex.ErrorCode);
                                    break;
                                case 0xCA:
                                    if (responseMex.Data.Length >= 2)
                                    {
                                        // Layout of FMData: [0] transmission state, [1..2] queue
                                        // count (Int16), [3..6] the last notification number
                                        // (Int32), [7..11] date and time, [12] fill percentage.
                                        // At least 13 bytes are needed.
                                        response = new APIFMNotificationsMCResponse(GlobalConst.E_SUCCESS);
                                        // FMFNumberOfRecentNotification comes from [3..6], so 01
                                        // 00 00 00 gives 1. FMPercentageOfNotoficationAreaFilling
                                        // is read from byte 12, after the date bytes, and is not
                                        // range-checked against 100.
                                        response.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                        (response as APIFMNotificationsMCResponse).FMData = (byte[])responseMex.Data[1];
                                        (response as APIFMNotificationsMCResponse).FMStateOfMCNotificationsTransmission = int.Parse((response as APIFMNotificationsMCResponse).FMData[0].ToString());
                                        (response as APIFMNotificationsMCResponse).FMQuantityOfNotificationsinQueue = BitConverter.ToInt16((response as APIFMNotificationsMCResponse).FMData.Skip(1).Take(2).ToArray(), 0);
                                        (response as APIFMNotificationsMCResponse).FMFNumberOfRecentNotification = BitConverter.ToInt32((response as APIFMNotificationsMCResponse).FMData.Skip(3).Take(4).ToArray(), 0);
                                        (response as APIFMNotificationsMCResponse).FMPercentageOfNotoficationAreaFilling = int.Parse((response as APIFMNotificationsMCResponse).FMData[12].ToString());
                                        // Here the date runs year, month, day from byte 7. The
                                        // 0xf0, 0xf2 and 0xf4 replies store day, month, year
                                        // instead.
                                        int year = 2000 + Convert.ToInt32((response as APIFMNotificationsMCResponse).FMData[7]);
                                        // With bytes 18 06 01 at [7..9], the year is 2024, this
                                        // month value is 6 and the day is 1, giving 1 June 2024 at
                                        // the hour and minute from [10] and [11].
                                        int month = Convert.ToInt32((response as APIFMNotificationsMCResponse).FMData[8]);
                                        int day = Convert.ToInt32((response as APIFMNotificationsMCResponse).FMData[9]);
                                        int hour = Convert.ToInt32((response as APIFMNotificationsMCResponse).FMData[10]);
                                        int minute = Convert.ToInt32((response as APIFMNotificationsMCResponse).FMData[11]);

                                        (response as APIFMNotificationsMCResponse).FMDateTimeOfRecentNotification = new DateTime(year, month, day, hour, minute, 0);

                                        break;
                                    }
                                    response = new APIFMNotificationsMCResponse(responseMex.ErrorCode);
                                    break;

                                // These echoes get no decoding. The caller receives FMData as raw
                                // bytes. On short data they get the printer's error code, like the
                                // decoded cases.
                                case 0xC0:
                                case 0xC1:
                                case 0xC2:
                                case 0xC4:
                                case 0xc6:
                                case 0xC7:
                                case 0xC8:
                                case 0xCF:
                                case 0xe5:
                                case 0xe6:
                                case 0xe8:
                                case 0xe9:
                                case 0xea:
                                case 0xeb:
                                case 0xef:
                                    if (responseMex.Data.Length >= 2)
                                    {
                                        // Only OperatorCode and FMData are set on this response.
                                        // To read FMData, the caller must know which command it
                                        // sent.
                                        response = new APIFMResponse(GlobalConst.E_SUCCESS);
                                        response.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                        (response as APIFMResponse).FMData = (byte[])responseMex.Data[1];
                                        break;
                                    }
                                    response = new APIFMResponse(responseMex.ErrorCode);
                                    break;
                                case 0xf0:
                                    {
                                        // This response is created before the length check. A
                                        // reply with fewer than two elements returns NoError with
                                        // no date set.
                                        response = new APIGetDateResponse(GlobalConst.E_SUCCESS);
                                        if (responseMex.Data.Length >= 2)
                                        {
                                            response.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                            // The cast requires Data[1] to be a byte[]. A string
                                            // element throws InvalidCastException into the catch,
                                            // and the response is returned NoError with Date
                                            // unset. An array shorter than five bytes throws
                                            // IndexOutOfRangeException with the same result.
                                            var receivedData = (byte[])responseMex.Data[1];

                                            // Order is day, month, year offset from 2000, hour,
                                            // minute. Bytes 0F 03 18 0A 1E give 15 March 2024
                                            // 10:30.
                                            var day = Convert.ToInt32(receivedData[0]);
                                            var month = Convert.ToInt32(receivedData[1]);
                                            var year = 2000 + Convert.ToInt32(receivedData[2]);
                                            var hour = Convert.ToInt32(receivedData[3]);
                                            var minute = Convert.ToInt32(receivedData[4]);
                                            var second = 0;
                                            // Seconds are optional. A 5-byte array leaves them at
                                            // 0, and 6 bytes or more uses byte 5.
                                            if (receivedData.Length >= 6)
                                            {
                                                second = Convert.ToInt32(receivedData[5]);
                                            }
                                            (response as APIGetDateResponse).Date = new DateTime(year, month, day, hour, minute, second);
                                        }
                                        break;
                                    }
                                case 0xf1:
                                    {
                                        response = new APIPrinterStatusResponse(GlobalConst.E_SUCCESS);
                                        // Four elements are needed because three status bytes
                                        // follow the operator code.
                                        if (responseMex.Data.Length >= 4)
                                        {
                                            response.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                            // Data[1] to Data[3] are unboxed with (byte), so each
                                            // must be a boxed byte; a boxed int throws
                                            // InvalidCastException. In status1, bit 1 and bit 6
                                            // are inverted: a clear bit means paper present and
                                            // drawer open. Status1 = 0x03 gives CoverOpen true and
                                            // PaperPresent false.
                                            var status1 = (byte)responseMex.Data[1];
                                            (response as APIPrinterStatusResponse).CoverOpen = ((status1 >> 0) & 1) != 0;
                                            (response as APIPrinterStatusResponse).PaperPresent = ((status1 >> 1) & 1) == 0;
                                            (response as APIPrinterStatusResponse).PaperNearEnd = ((status1 >> 2) & 1) != 0;
                                            (response as APIPrinterStatusResponse).CutterError = ((status1 >> 3) & 1) != 0;
                                            (response as APIPrinterStatusResponse).VirtualPaperNearEnd = ((status1 >> 4) & 1) != 0;
                                            (response as APIPrinterStatusResponse).EmitterMotor_VKP80 = ((status1 >> 5) & 1) != 0;
                                            (response as APIPrinterStatusResponse).CashDrawerOpenStatus = ((status1 >> 6) & 1) == 0;

                                            // In status2, bit 2 is inverted: a clear bit sets
                                            // DateNotSet. Bits 0 and 3 are not read.
                                            var status2 = (byte)responseMex.Data[2];
                                            (response as APIPrinterStatusResponse).DayOpen = ((status2 >> 1) & 1) != 0;
                                            (response as APIPrinterStatusResponse).DateNotSet = ((status2 >> 2) & 1) == 0;
                                            (response as APIPrinterStatusResponse).ResetNeeded = ((status2 >> 4) & 1) != 0;
                                            (response as APIPrinterStatusResponse).HWInitJumperOn = ((status2 >> 5) & 1) != 0;
                                            (response as APIPrinterStatusResponse).Serialized = ((status2 >> 6) & 1) != 0;
                                            (response as APIPrinterStatusResponse).PrinterIdle = ((status2 >> 7) & 1) != 0;

                                            // Bit 2 of status3 is not read. Every other bit maps
                                            // directly, with set meaning true.
                                            var status3 = (byte)responseMex.Data[3];
                                            (response as APIPrinterStatusResponse).Printing = ((status3 >> 0) & 1) != 0;
                                            (response as APIPrinterStatusResponse).PrinterError = ((status3 >> 1) & 1) != 0;
                                            (response as APIPrinterStatusResponse).FWUpdateWaiting = ((status3 >> 3) & 1) != 0;
                                            (response as APIPrinterStatusResponse).UpdDeviceJSONReady = ((status3 >> 4) & 1) != 0;
                                            (response as APIPrinterStatusResponse).UpdActionJSONReady = ((status3 >> 5) & 1) != 0;
                                            (response as APIPrinterStatusResponse).PaperJam = ((status3 >> 6) & 1) != 0;
                                            (response as APIPrinterStatusResponse).TicketOut = ((status3 >> 7) & 1) != 0;
                                        }
                                        break;
                                    }
                                case 0xf2:
                                    {
                                        // Layout: [0] operator, [1] status, [2] number, [3] date
                                        // bytes. The date bytes are read only when the status is
                                        // non-zero.
                                        response = new APIShiftStatusResponse(GlobalConst.E_SUCCESS);
                                        // With fewer than four elements, Status stays at its
                                        // default and ExpireDate is not set at all, unlike the
                                        // status-0 branch, which stores its fixed value.
                                        if (responseMex.Data.Length >= 4)
                                        {
                                            response.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                            (response as APIShiftStatusResponse).Status = int.Parse(responseMex.Data[1].ToString());
                                            (response as APIShiftStatusResponse).Number = int.Parse(responseMex.Data[2].ToString());
                                            // Status 0 stores the fixed value 0001-01-01 01:01:01,
                                            // not DateTime.MinValue. A caller comparing with
                                            // MinValue will not match it.
                                            if ((response as APIShiftStatusResponse).Status == 0)
                                            {
                                                (response as APIShiftStatusResponse).ExpireDate = new DateTime(1, 1, 1, 1, 1, 1);
                                            }
                                            else
                                            {
                                                // Six bytes: day, month, year offset from 2000,
                                                // hour, minute, second. All six are read, so a
                                                // shorter array throws IndexOutOfRangeException.
                                                var data = (byte[])responseMex.Data[3];

                                                // Bytes 0F 03 18 0A 1E 2D give 15 March 2024 at
                                                // 10:30:45, since 0x2D is 45 seconds.
                                                var day = Convert.ToInt32(data[0]);
                                                var month = Convert.ToInt32(data[1]);
                                                var year = 2000 + Convert.ToInt32(data[2]);
                                                var hour = Convert.ToInt32(data[3]);
                                                var minute = Convert.ToInt32(data[4]);
                                                var second = Convert.ToInt32(data[5]);
                                                (response as APIShiftStatusResponse).ExpireDate = new DateTime(year, month, day, hour, minute, second);
                                            }
                                        }
                                        break;
                                    }
                                // Layout: [0] operator, [1] fiscal receipt flag, [2] non-fiscal
                                // receipt flag, [3] step. Any non-zero flag value counts as true.
                                case 0xf3:
                                    response = new APIReceiptStatusResponse(GlobalConst.E_SUCCESS);
                                    if (responseMex.Data.Length >= 4)
                                    {
                                        // The flags are parsed as int before the comparison.
                                        // Unlike the bool.Parse used for 0x40 and 0xf7, an element
                                        // that renders as "True" throws FormatException here.
                                        response.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                        (response as APIReceiptStatusResponse).FiscalReceiptInProgress = int.Parse(responseMex.Data[1].ToString()) != 0;
                                        (response as APIReceiptStatusResponse).NotFiscalReceiptInProgress = int.Parse(responseMex.Data[2].ToString()) != 0;
                                        (response as APIReceiptStatusResponse).FiscalReceiptStep = int.Parse(responseMex.Data[3].ToString());
                                    }
                                    break;
                                case 0xf4:
                                    {
                                        response = new APILastReceiptDataResponse(GlobalConst.E_SUCCESS);
                                        // Four elements are required because the date array, the
                                        // document number and the amount follow the operator code.
                                        if (responseMex.Data.Length >= 4)
                                        {
                                            response.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                            // Data[1] holds the date bytes in day, month, year,
                                            // hour, minute order. Data[2] is the document number
                                            // and Data[3] is the amount as long.
                                            var data = (byte[])responseMex.Data[1];

                                            // Unlike 0xf0, no seconds byte is read, so the date
                                            // always has second 0 and a 5-byte array is enough.
                                            var day = Convert.ToInt32(data[0]);
                                            var month = Convert.ToInt32(data[1]);
                                            var year = 2000 + Convert.ToInt32(data[2]);
                                            var hour = Convert.ToInt32(data[3]);
                                            var minute = Convert.ToInt32(data[4]);
                                            (response as APILastReceiptDataResponse).Date = new DateTime(year, month, day, hour, minute, 0);

                                            (response as APILastReceiptDataResponse).DocumentNumber = int.Parse(responseMex.Data[2].ToString());
                                            (response as APILastReceiptDataResponse).DocumentAmount = long.Parse(responseMex.Data[3].ToString());
                                        }
                                        break;
                                    }
                                case 0xf5: //Get grand total counter status
                                    {
                                        // With fewer than 63 elements, this plain base response is
                                        // returned with NoError and no counters.
                                        response = new APIBaseResponse(GlobalConst.E_SUCCESS);

                                        // Two layouts are told apart by element count. From 63 to
                                        // 70 elements there are five payment types. Each block of
                                        // 13 holds count, sum, payments 1 to 5 and VAT 1 to 6, at
                                        // indices 2, 15, 28 and 41. Corrections take indices 54 to
                                        // 62, and 1 + 4 × 13 + 9 = 62 is the last index. Any
                                        // change to the field order must keep these offsets.
                                        if (responseMex.Data.Length >= 63 && responseMex.Data.Length < 71)
                                        {
                                            // Depending on the element count, a 0xf5 reply yields
                                            // APIBaseResponse, APIGrandTotalStatusResponse or
                                            // APIGrandTotalStatusApplicationResponse. A caller
                                            // must test the runtime type before casting.
                                            response = new APIGrandTotalStatusResponse(GlobalConst.E_SUCCESS);
                                            // A reply of 70 elements still takes this branch,
                                            // because the upper bound of 71 is exclusive. Indices
                                            // 63 to 69 are then ignored.
                                            response.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                            (response as APIGrandTotalStatusResponse).OperationTotalCount = int.Parse(responseMex.Data[1].ToString());
                                            (response as APIGrandTotalStatusResponse).SaleTicketCount = int.Parse(responseMex.Data[2].ToString());
                                            (response as APIGrandTotalStatusResponse).SalePaymentAmounts = long.Parse(responseMex.Data[3].ToString());
                                            (response as APIGrandTotalStatusResponse).SalePayment1Amount = long.Parse(responseMex.Data[4].ToString());
                                            (response as APIGrandTotalStatusResponse).SalePayment2Amount = long.Parse(responseMex.Data[5].ToString());
                                            (response as APIGrandTotalStatusResponse).SalePayment3Amount = long.Parse(responseMex.Data[6].ToString());
                                            (response as APIGrandTotalStatusResponse).SalePayment4Amount = long.Parse(responseMex.Data[7].ToString());
                                            (response as APIGrandTotalStatusResponse).SalePayment5Amount = long.Parse(responseMex.Data[8].ToString());
                                            (response as APIGrandTotalStatusResponse).SaleVat1Amount = long.Parse(responseMex.Data[9].ToString());
                                            (response as APIGrandTotalStatusResponse).SaleVat2Amount = long.Parse(responseMex.Data[10].ToString());
                                            (response as APIGrandTotalStatusResponse).SaleVat3Amount = long.Parse(responseMex.Data[11].ToString());
                                            (response as APIGrandTotalStatusResponse).SaleVat4Amount = long.Parse(responseMex.Data[12].ToString());
                                            (response as APIGrandTotalStatusResponse).SaleVat5Amount = long.Parse(responseMex.Data[13].ToString());
                                            (response as APIGrandTotalStatusResponse).SaleVat6Amount = long.Parse(responseMex.Data[14].ToString());
                                            (response as APIGrandTotalStatusResponse).SaleReturnTicketCount = int.Parse(responseMex.Data[15].ToString());
                                            (response as APIGrandTotalStatusResponse).SaleReturnPaymentAmounts = long.Parse(responseMex.Data[16].ToString());
                                            (response as APIGrandTotalStatusResponse).SaleReturnPayment1Amount = long.Parse(responseMex.Data[17].ToString());
                                            (response as APIGrandTotalStatusResponse).SaleReturnPayment2Amount = long.Parse(responseMex.Data[18].ToString());
                                            (response as APIGrandTotalStatusResponse).SaleReturnPayment3Amount = long.Parse(responseMex.Data[19].ToString());
                                            (response as APIGrandTotalStatusResponse).SaleReturnPayment4Amount = long.Parse(responseMex.Data[20].ToString());
                                            (response as APIGrandTotalStatusResponse).SaleReturnPayment5Amount = long.Parse(responseMex.Data[21].ToString());
                                            (response as APIGrandTotalStatusResponse).SaleReturnVat1Amount = long.Parse(responseMex.Data[22].ToString());
                                            (response as APIGrandTotalStatusResponse).SaleReturnVat2Amount = long.Parse(responseMex.Data[23].ToString());
                                            (response as APIGrandTotalStatusResponse).SaleReturnVat3Amount = long.Parse(responseMex.Data[24].ToString());
                                            (response as APIGrandTotalStatusResponse).SaleReturnVat4Amount = long.Parse(responseMex.Data[25].ToString());
                                            (response as APIGrandTotalStatusResponse).SaleReturnVat5Amount = long.Parse(responseMex.Data[26].ToString());
                                            (response as APIGrandTotalStatusResponse).SaleReturnVat6Amount = long.Parse(responseMex.Data[27].ToString());

                                            (response as APIGrandTotalStatusResponse).PurchaseTicketCount = int.Parse(responseMex.Data[28].ToString());
                                            (response as APIGrandTotalStatusResponse).PurchasePaymentAmounts = long.Parse(responseMex.Data[29].ToString());
                                            (response as APIGrandTotalStatusResponse).PurchasePayment1Amount = long.Parse(responseMex.Data[30].ToString());
                                            (response as APIGrandTotalStatusResponse).PurchasePayment2Amount = long.Parse(responseMex.Data[31].ToString());
                                            (response as APIGrandTotalStatusResponse).PurchasePayment3Amount = long.Parse(responseMex.Data[32].ToString());
                                            (response as APIGrandTotalStatusResponse).PurchasePayment4Amount = long.Parse(responseMex.Data[33].ToString());
                                            (response as APIGrandTotalStatusResponse).PurchasePayment5Amount = long.Parse(responseMex.Data[34].ToString());
                                            (response as APIGrandTotalStatusResponse).PurchaseVat1Amount = long.Parse(responseMex.Data[35].ToString());
                                            (response as APIGrandTotalStatusResponse).PurchaseVat2Amount = long.Parse(responseMex.Data[36].ToString());
                                            (response as APIGrandTotalStatusResponse).PurchaseVat3Amount = long.Parse(responseMex.Data[37].ToString());
                                            (response as APIGrandTotalStatusResponse).PurchaseVat4Amount = long.Parse(responseMex.Data[38].ToString());
                                            (response as APIGrandTotalStatusResponse).PurchaseVat5Amount = long.Parse(responseMex.Data[39].ToString());
                                            (response as APIGrandTotalStatusResponse).PurchaseVat6Amount = long.Parse(responseMex.Data[40].ToString());
                                            (response as APIGrandTotalStatusResponse).PurchaseReturnTicketCount = int.Parse(responseMex.Data[41].ToString());
                                            (response as APIGrandTotalStatusResponse).PurchaseReturnPaymentAmounts = long.Parse(responseMex.Data[42].ToString());
                                            (response as APIGrandTotalStatusResponse).PurchaseReturnPayment1Amount = long.Parse(responseMex.Data[43].ToString());
                                            (response as APIGrandTotalStatusResponse).PurchaseReturnPayment2Amount = long.Parse(responseMex.Data[44].ToString());
                                            (response as APIGrandTotalStatusResponse).PurchaseReturnPayment3Amount = long.Parse(responseMex.Data[45].ToString());
                                            (response as APIGrandTotalStatusResponse).PurchaseReturnPayment4Amount = long.Parse(responseMex.Data[46].ToString());
                                            (response as APIGrandTotalStatusResponse).PurchaseReturnPayment5Amount = long.Parse(responseMex.Data[47].ToString());
                                            (response as APIGrandTotalStatusResponse).PurchaseReturnVat1Amount = long.Parse(responseMex.Data[48].ToString());
                                            (response as APIGrandTotalStatusResponse).PurchaseReturnVat2Amount = long.Parse(responseMex.Data[49].ToString());
                                            (response as APIGrandTotalStatusResponse).PurchaseReturnVat3Amount = long.Parse(responseMex.Data[50].ToString());
                                            (response as APIGrandTotalStatusResponse).PurchaseReturnVat4Amount = long.Parse(responseMex.Data[51].ToString());
                                            (response as APIGrandTotalStatusResponse).PurchaseReturnVat5Amount = long.Parse(responseMex.Data[52].ToString());
                                            (response as APIGrandTotalStatusResponse).PurchaseReturnVat6Amount = long.Parse(responseMex.Data[53].ToString());

                                            (response as APIGrandTotalStatusResponse).CorrectionTotalCount = int.Parse(responseMex.Data[54].ToString());
                                            (response as APIGrandTotalStatusResponse).SaleCorrectionCount = int.Parse(responseMex.Data[55].ToString());
                                            (response as APIGrandTotalStatusResponse).SaleCorrectionAmount = long.Parse(responseMex.Data[56].ToString());
                                            (response as APIGrandTotalStatusResponse).SaleReturnCorrectionCount = int.Parse(responseMex.Data[57].ToString());
                                            (response as APIGrandTotalStatusResponse).SaleReturnCorrectionAmount = long.Parse(responseMex.Data[58].ToString());
                                            (response as APIGrandTotalStatusResponse).PurchaseCorrectionCount = int.Parse(responseMex.Data[59].ToString());
                                            (response as APIGrandTotalStatusResponse).PurchaseCorrectionAmount = long.Parse(responseMex.Data[60].ToString());
                                            (response as APIGrandTotalStatusResponse).PurchaseReturnCorrectionCount = int.Parse(responseMex.Data[61].ToString());
                                            (response as APIGrandTotalStatusResponse).PurchaseReturnCorrectionAmount = long.Parse(responseMex.Data[62].ToString());
                                        }
                                        else if (responseMex.Data.Length >= 71)
                                        {
                                            // From 71 elements there are seven payment types. Each
                                            // block grows to 15 (count, sum, payments 1 to 7, VAT
                                            // 1 to 6) and starts at indices 2, 17, 32 and 47.
                                            // Corrections move to 62 to 70, and 1 + 4 × 15 + 9 =
                                            // 70. Every index after Data[8] differs from the
                                            // shorter layout.
                                            response = new APIGrandTotalStatusApplicationResponse(GlobalConst.E_SUCCESS);
                                            // A reply longer than 71 elements also lands here, and
                                            // anything after Data[70] is ignored.
                                            response.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                            (response as APIGrandTotalStatusApplicationResponse).OperationTotalCount = int.Parse(responseMex.Data[1].ToString());
                                            (response as APIGrandTotalStatusApplicationResponse).SaleTicketCount = int.Parse(responseMex.Data[2].ToString());
                                            (response as APIGrandTotalStatusApplicationResponse).SalePaymentAmounts = long.Parse(responseMex.Data[3].ToString());
                                            (response as APIGrandTotalStatusApplicationResponse).SalePayment1Amount = long.Parse(responseMex.Data[4].ToString());
                                            (response as APIGrandTotalStatusApplicationResponse).SalePayment2Amount = long.Parse(responseMex.Data[5].ToString());
                                            (response as APIGrandTotalStatusApplicationResponse).SalePayment3Amount = long.Parse(responseMex.Data[6].ToString());
                                            (response as APIGrandTotalStatusApplicationResponse).SalePayment4Amount = long.Parse(responseMex.Data[7].ToString());
                                            (response as APIGrandTotalStatusApplicationResponse).SalePayment5Amount = long.Parse(responseMex.Data[8].ToString());
                                            (response as APIGrandTotalStatusApplicationResponse).SalePayment6Amount = long.Parse(responseMex.Data[9].ToString());
                                            (response as APIGrandTotalStatusApplicationResponse).SalePayment7Amount = long.Parse(responseMex.Data[10].ToString());
                                            (response as APIGrandTotalStatusApplicationResponse).SaleVat1Amount = long.Parse(responseMex.Data[11].ToString());
                                            (response as APIGrandTotalStatusApplicationResponse).SaleVat2Amount = long.Parse(responseMex.Data[12].ToString());
                                            (response as APIGrandTotalStatusApplicationResponse).SaleVat3Amount = long.Parse(responseMex.Data[13].ToString());
                                            (response as APIGrandTotalStatusApplicationResponse).SaleVat4Amount = long.Parse(responseMex.Data[14].ToString());
                                            (response as APIGrandTotalStatusApplicationResponse).SaleVat5Amount = long.Parse(responseMex.Data[15].ToString());
                                            (response as APIGrandTotalStatusApplicationResponse).SaleVat6Amount = long.Parse(responseMex.Data[16].ToString());
                                            (response as APIGrandTotalStatusApplicationResponse).SaleReturnTicketCount = int.Parse(responseMex.Data[17].ToString());
                                            (response as APIGrandTotalStatusApplicationResponse).SaleReturnPaymentAmounts = long.Parse(responseMex.Data[18].ToString());
                                            (response as APIGrandTotalStatusApplicationResponse).SaleReturnPayment1Amount = long.Parse(responseMex.Data[19].ToString());
                                            (response as APIGrandTotalStatusApplicationResponse).SaleReturnPayment2Amount = long.Parse(responseMex.Data[20].ToString());
                                            (response as APIGrandTotalStatusApplicationResponse).SaleReturnPayment3Amount = long.Parse(responseMex.Data[21].ToString());
                                            (response as APIGrandTotalStatusApplicationResponse).SaleReturnPayment4Amount = long.Parse(responseMex.Data[22].ToString());
                                            (response as APIGrandTotalStatusApplicationResponse).SaleReturnPayment5Amount = long.Parse(responseMex.Data[23].ToString());
                                            (response as APIGrandTotalStatusApplicationResponse).SaleReturnPayment6Amount = long.Parse(responseMex.Data[24].ToString());
                                            (response as APIGrandTotalStatusApplicationResponse).SaleReturnPayment7Amount = long.Parse(responseMex.Data[25].ToString());
                                            (response as APIGrandTotalStatusApplicationResponse).SaleReturnVat1Amount = long.Parse(responseMex.Data[26].ToString());
                                            (response as APIGrandTotalStatusApplicationResponse).SaleReturnVat2Amount = long.Parse(responseMex.Data[27].ToString());
                                            (response as APIGrandTotalStatusApplicationResponse).SaleReturnVat3Amount = long.Parse(responseMex.Data[28].ToString());
                                            (response as APIGrandTotalStatusApplicationResponse).SaleReturnVat4Amount = long.Parse(responseMex.Data[29].ToString());
                                            (response as APIGrandTotalStatusApplicationResponse).SaleReturnVat5Amount = long.Parse(responseMex.Data[30].ToString());
                                            (response as APIGrandTotalStatusApplicationResponse).SaleReturnVat6Amount = long.Parse(responseMex.Data[31].ToString());

                                            (response as APIGrandTotalStatusApplicationResponse).PurchaseTicketCount = int.Parse(responseMex.Data[32].ToString());
                                            (response as APIGrandTotalStatusApplicationResponse).PurchasePaymentAmounts = long.Parse(responseMex.Data[33].ToString());
                                            (response as APIGrandTotalStatusApplicationResponse).PurchasePayment1Amount = long.Parse(responseMex.Data[34].ToString());
                                            (response as APIGrandTotalStatusApplicationResponse).PurchasePayment2Amount = long.Parse(responseMex.Data[35].ToString());
                                            (response as APIGrandTotalStatusApplicationResponse).PurchasePayment3Amount = long.Parse(responseMex.Data[36].ToString());
                                            (response as APIGrandTotalStatusApplicationResponse).PurchasePayment4Amount = long.Parse(responseMex.Data[37].ToString());
                                            (response as APIGrandTotalStatusApplicationResponse).PurchasePayment5Amount = long.Parse(responseMex.Data[38].ToString());
                                            (response as APIGrandTotalStatusApplicationResponse).PurchasePayment6Amount = long.Parse(responseMex.Data[39].ToString());
                                            (response as APIGrandTotalStatusApplicationResponse).PurchasePayment7Amount = long.Parse(responseMex.Data[40].ToString());
                                            (response as APIGrandTotalStatusApplicationResponse).PurchaseVat1Amount = long.Parse(responseMex.Data[41].ToString());
                                            (response as APIGrandTotalStatusApplicationResponse).PurchaseVat2Amount = long.Parse(responseMex.Data[42].ToString());
                                            (response as APIGrandTotalStatusApplicationResponse).PurchaseVat3Amount = long.Parse(responseMex.Data[43].ToString());
                                            (response as APIGrandTotalStatusApplicationResponse).PurchaseVat4Amount = long.Parse(responseMex.Data[44].ToString());
                                            (response as APIGrandTotalStatusApplicationResponse).PurchaseVat5Amount = long.Parse(responseMex.Data[45].ToString());
                                            (response as APIGrandTotalStatusApplicationResponse).PurchaseVat6Amount = long.Parse(responseMex.Data[46].ToString());
                                            (response as APIGrandTotalStatusApplicationResponse).PurchaseReturnTicketCount = int.Parse(responseMex.Data[47].ToString());
                                            (response as APIGrandTotalStatusApplicationResponse).PurchaseReturnPaymentAmounts = long.Parse(responseMex.Data[48].ToString());
                                            (response as APIGrandTotalStatusApplicationResponse).PurchaseReturnPayment1Amount = long.Parse(responseMex.Data[49].ToString());
                                            (response as APIGrandTotalStatusApplicationResponse).PurchaseReturnPayment2Amount = long.Parse(responseMex.Data[50].ToString());
                                            (response as APIGrandTotalStatusApplicationResponse).PurchaseReturnPayment3Amount = long.Parse(responseMex.Data[51].ToString());
                                            (response as APIGrandTotalStatusApplicationResponse).PurchaseReturnPayment4Amount = long.Parse(responseMex.Data[52].ToString());
                                            (response as APIGrandTotalStatusApplicationResponse).PurchaseReturnPayment5Amount = long.Parse(responseMex.Data[53].ToString());
                                            (response as APIGrandTotalStatusApplicationResponse).PurchaseReturnPayment6Amount = long.Parse(responseMex.Data[54].ToString());
                                            (response as APIGrandTotalStatusApplicationResponse).PurchaseReturnPayment7Amount = long.Parse(responseMex.Data[55].ToString());
                                            (response as APIGrandTotalStatusApplicationResponse).PurchaseReturnVat1Amount = long.Parse(responseMex.Data[56].ToString());
                                            (response as APIGrandTotalStatusApplicationResponse).PurchaseReturnVat2Amount = long.Parse(responseMex.Data[57].ToString());
                                            (response as APIGrandTotalStatusApplicationResponse).PurchaseReturnVat3Amount = long.Parse(responseMex.Data[58].ToString());
                                            (response as APIGrandTotalStatusApplicationResponse).PurchaseReturnVat4Amount = long.Parse(responseMex.Data[59].ToString());
                                            (response as APIGrandTotalStatusApplicationResponse).PurchaseReturnVat5Amount = long.Parse(responseMex.Data[60].ToString());
                                            (response as APIGrandTotalStatusApplicationResponse).PurchaseReturnVat6Amount = long.Parse(responseMex.Data[61].ToString());

                                            (response as APIGrandTotalStatusApplicationResponse).CorrectionTotalCount = int.Parse(responseMex.Data[62].ToString());
                                            (response as APIGrandTotalStatusApplicationResponse).SaleCorrectionCount = int.Parse(responseMex.Data[63].ToString());
                                            (response as APIGrandTotalStatusApplicationResponse).SaleCorrectionAmount = long.Parse(responseMex.Data[64].ToString());
                                            (response as APIGrandTotalStatusApplicationResponse).SaleReturnCorrectionCount = int.Parse(responseMex.Data[65].ToString());
                                            (response as APIGrandTotalStatusApplicationResponse).SaleReturnCorrectionAmount = long.Parse(responseMex.Data[66].ToString());
                                            (response as APIGrandTotalStatusApplicationResponse).PurchaseCorrectionCount = int.Parse(responseMex.Data[67].ToString());
                                            (response as APIGrandTotalStatusApplicationResponse).PurchaseCorrectionAmount = long.Parse(responseMex.Data[68].ToString());
                                            (response as APIGrandTotalStatusApplicationResponse).PurchaseReturnCorrectionCount = int.Parse(responseMex.Data[69].ToString());
                                            (response as APIGrandTotalStatusApplicationResponse).PurchaseReturnCorrectionAmount = long.Parse(responseMex.Data[70].ToString());
                                        }

                                        break;
                                    }
                                case 0xf6: //Get SHIFT counter status
                                    {
                                        // Same rule as the grand total: under 63 elements the
                                        // caller gets a plain base response with no counters.
                                        response = new APIBaseResponse(GlobalConst.E_SUCCESS);
                                        // The shift counters use exactly the grand-total layout,
                                        // with 13-field blocks and corrections at 54 to 62.
                                        if (responseMex.Data.Length >= 63 && responseMex.Data.Length < 71)
                                        {
                                            // With 63 to 70 elements the result is
                                            // APIDayTotalStatusResponse, and with 71 or more it is
                                            // APIDayTotalStatusApplicationResponse. A caller must
                                            // check the runtime type before casting.
                                            response = new APIDayTotalStatusResponse(GlobalConst.E_SUCCESS);
                                            response.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                            (response as APIDayTotalStatusResponse).OperationTotalCount = int.Parse(responseMex.Data[1].ToString());
                                            (response as APIDayTotalStatusResponse).SaleTicketCount = int.Parse(responseMex.Data[2].ToString());
                                            (response as APIDayTotalStatusResponse).SalePaymentAmounts = long.Parse(responseMex.Data[3].ToString());
                                            (response as APIDayTotalStatusResponse).SalePayment1Amount = long.Parse(responseMex.Data[4].ToString());
                                            (response as APIDayTotalStatusResponse).SalePayment2Amount = long.Parse(responseMex.Data[5].ToString());
                                            (response as APIDayTotalStatusResponse).SalePayment3Amount = long.Parse(responseMex.Data[6].ToString());
                                            (response as APIDayTotalStatusResponse).SalePayment4Amount = long.Parse(responseMex.Data[7].ToString());
                                            (response as APIDayTotalStatusResponse).SalePayment5Amount = long.Parse(responseMex.Data[8].ToString());
                                            (response as APIDayTotalStatusResponse).SaleVat1Amount = long.Parse(responseMex.Data[9].ToString());
                                            (response as APIDayTotalStatusResponse).SaleVat2Amount = long.Parse(responseMex.Data[10].ToString());
                                            (response as APIDayTotalStatusResponse).SaleVat3Amount = long.Parse(responseMex.Data[11].ToString());
                                            (response as APIDayTotalStatusResponse).SaleVat4Amount = long.Parse(responseMex.Data[12].ToString());
                                            (response as APIDayTotalStatusResponse).SaleVat5Amount = long.Parse(responseMex.Data[13].ToString());
                                            (response as APIDayTotalStatusResponse).SaleVat6Amount = long.Parse(responseMex.Data[14].ToString());
                                            (response as APIDayTotalStatusResponse).SaleReturnTicketCount = int.Parse(responseMex.Data[15].ToString());
                                            (response as APIDayTotalStatusResponse).SaleReturnPaymentAmounts = long.Parse(responseMex.Data[16].ToString());
                                            (response as APIDayTotalStatusResponse).SaleReturnPayment1Amount = long.Parse(responseMex.Data[17].ToString());
                                            (response as APIDayTotalStatusResponse).SaleReturnPayment2Amount = long.Parse(responseMex.Data[18].ToString());
                                            (response as APIDayTotalStatusResponse).SaleReturnPayment3Amount = long.Parse(responseMex.Data[19].ToString());
                                            (response as APIDayTotalStatusResponse).SaleReturnPayment4Amount = long.Parse(responseMex.Data[20].ToString());
                                            (response as APIDayTotalStatusResponse).SaleReturnPayment5Amount = long.Parse(responseMex.Data[21].ToString());
                                            (response as APIDayTotalStatusResponse).SaleReturnVat1Amount = long.Parse(responseMex.Data[22].ToString());
                                            (response as APIDayTotalStatusResponse).SaleReturnVat2Amount = long.Parse(responseMex.Data[23].ToString());
                                            (response as APIDayTotalStatusResponse).SaleReturnVat3Amount = long.Parse(responseMex.Data[24].ToString());
                                            (response as APIDayTotalStatusResponse).SaleReturnVat4Amount = long.Parse(responseMex.Data[25].ToString());
                                            (response as APIDayTotalStatusResponse).SaleReturnVat5Amount = long.Parse(responseMex.Data[26].ToString());
                                            (response as APIDayTotalStatusResponse).SaleReturnVat6Amount = long.Parse(responseMex.Data[27].ToString());

                                            (response as APIDayTotalStatusResponse).PurchaseTicketCount = int.Parse(responseMex.Data[28].ToString());
                                            (response as APIDayTotalStatusResponse).PurchasePaymentAmounts = long.Parse(responseMex.Data[29].ToString());
                                            (response as APIDayTotalStatusResponse).PurchasePayment1Amount = long.Parse(responseMex.Data[30].ToString());
                                            (response as APIDayTotalStatusResponse).PurchasePayment2Amount = long.Parse(responseMex.Data[31].ToString());
                                            (response as APIDayTotalStatusResponse).PurchasePayment3Amount = long.Parse(responseMex.Data[32].ToString());
                                            (response as APIDayTotalStatusResponse).PurchasePayment4Amount = long.Parse(responseMex.Data[33].ToString());
                                            (response as APIDayTotalStatusResponse).PurchasePayment5Amount = long.Parse(responseMex.Data[34].ToString());
                                            (response as APIDayTotalStatusResponse).PurchaseVat1Amount = long.Parse(responseMex.Data[35].ToString());
                                            (response as APIDayTotalStatusResponse).PurchaseVat2Amount = long.Parse(responseMex.Data[36].ToString());
                                            (response as APIDayTotalStatusResponse).PurchaseVat3Amount = long.Parse(responseMex.Data[37].ToString());
                                            (response as APIDayTotalStatusResponse).PurchaseVat4Amount = long.Parse(responseMex.Data[38].ToString());
                                            (response as APIDayTotalStatusResponse).PurchaseVat5Amount = long.Parse(responseMex.Data[39].ToString());
                                            (response as APIDayTotalStatusResponse).PurchaseVat6Amount = long.Parse(responseMex.Data[40].ToString());
                                            (response as APIDayTotalStatusResponse).PurchaseReturnTicketCount = int.Parse(responseMex.Data[41].ToString());
                                            (response as APIDayTotalStatusResponse).PurchaseReturnPaymentAmounts = long.Parse(responseMex.Data[42].ToString());
                                            (response as APIDayTotalStatusResponse).PurchaseReturnPayment1Amount = long.Parse(responseMex.Data[43].ToString());
                                            (response as APIDayTotalStatusResponse).PurchaseReturnPayment2Amount = long.Parse(responseMex.Data[44].ToString());
                                            (response as APIDayTotalStatusResponse).PurchaseReturnPayment3Amount = long.Parse(responseMex.Data[45].ToString());
                                            (response as APIDayTotalStatusResponse).PurchaseReturnPayment4Amount = long.Parse(responseMex.Data[46].ToString());
                                            (response as APIDayTotalStatusResponse).PurchaseReturnPayment5Amount = long.Parse(responseMex.Data[47].ToString());
                                            (response as APIDayTotalStatusResponse).PurchaseReturnVat1Amount = long.Parse(responseMex.Data[48].ToString());
                                            (response as APIDayTotalStatusResponse).PurchaseReturnVat2Amount = long.Parse(responseMex.Data[49].ToString());
                                            (response as APIDayTotalStatusResponse).PurchaseReturnVat3Amount = long.Parse(responseMex.Data[50].ToString());
                                            (response as APIDayTotalStatusResponse).PurchaseReturnVat4Amount = long.Parse(responseMex.Data[51].ToString());
                                            (response as APIDayTotalStatusResponse).PurchaseReturnVat5Amount = long.Parse(responseMex.Data[52].ToString());
                                            (response as APIDayTotalStatusResponse).PurchaseReturnVat6Amount = long.Parse(responseMex.Data[53].ToString());

                                            (response as APIDayTotalStatusResponse).CorrectionTotalCount = int.Parse(responseMex.Data[54].ToString());
                                            (response as APIDayTotalStatusResponse).SaleCorrectionCount = int.Parse(responseMex.Data[55].ToString());
                                            (response as APIDayTotalStatusResponse).SaleCorrectionAmount = long.Parse(responseMex.Data[56].ToString());
                                            (response as APIDayTotalStatusResponse).SaleReturnCorrectionCount = int.Parse(responseMex.Data[57].ToString());
                                            (response as APIDayTotalStatusResponse).SaleReturnCorrectionAmount = long.Parse(responseMex.Data[58].ToString());
                                            (response as APIDayTotalStatusResponse).PurchaseCorrectionCount = int.Parse(responseMex.Data[59].ToString());
                                            (response as APIDayTotalStatusResponse).PurchaseCorrectionAmount = long.Parse(responseMex.Data[60].ToString());
                                            (response as APIDayTotalStatusResponse).PurchaseReturnCorrectionCount = int.Parse(responseMex.Data[61].ToString());
                                            (response as APIDayTotalStatusResponse).PurchaseReturnCorrectionAmount = long.Parse(responseMex.Data[62].ToString());
                                        }
                                        else if (responseMex.Data.Length >= 71)
                                        {
                                            // The seven-payment shift layout matches the
                                            // grand-total one, with 15-field blocks and
                                            // corrections at 62 to 70.
                                            response = new APIDayTotalStatusApplicationResponse(GlobalConst.E_SUCCESS);
                                            // Every index in this branch matches the grand-total
                                            // seven-payment branch one for one, so a layout change
                                            // must be made in both places.
                                            response.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                            (response as APIDayTotalStatusApplicationResponse).OperationTotalCount = int.Parse(responseMex.Data[1].ToString());
                                            (response as APIDayTotalStatusApplicationResponse).SaleTicketCount = int.Parse(responseMex.Data[2].ToString());
                                            (response as APIDayTotalStatusApplicationResponse).SalePaymentAmounts = long.Parse(responseMex.Data[3].ToString());
                                            (response as APIDayTotalStatusApplicationResponse).SalePayment1Amount = long.Parse(responseMex.Data[4].ToString());
                                            (response as APIDayTotalStatusApplicationResponse).SalePayment2Amount = long.Parse(responseMex.Data[5].ToString());
                                            (response as APIDayTotalStatusApplicationResponse).SalePayment3Amount = long.Parse(responseMex.Data[6].ToString());
                                            (response as APIDayTotalStatusApplicationResponse).SalePayment4Amount = long.Parse(responseMex.Data[7].ToString());
                                            (response as APIDayTotalStatusApplicationResponse).SalePayment5Amount = long.Parse(responseMex.Data[8].ToString());
                                            (response as APIDayTotalStatusApplicationResponse).SalePayment6Amount = long.Parse(responseMex.Data[9].ToString());
                                            (response as APIDayTotalStatusApplicationResponse).SalePayment7Amount = long.Parse(responseMex.Data[10].ToString());
                                            (response as APIDayTotalStatusApplicationResponse).SaleVat1Amount = long.Parse(responseMex.Data[11].ToString());
                                            (response as APIDayTotalStatusApplicationResponse).SaleVat2Amount = long.Parse(responseMex.Data[12].ToString());
                                            (response as APIDayTotalStatusApplicationResponse).SaleVat3Amount = long.Parse(responseMex.Data[13].ToString());
                                            (response as APIDayTotalStatusApplicationResponse).SaleVat4Amount = long.Parse(responseMex.Data[14].ToString());
                                            (response as APIDayTotalStatusApplicationResponse).SaleVat5Amount = long.Parse(responseMex.Data[15].ToString());
                                            (response as APIDayTotalStatusApplicationResponse).SaleVat6Amount = long.Parse(responseMex.Data[16].ToString());
                                            (response as APIDayTotalStatusApplicationResponse).SaleReturnTicketCount = int.Parse(responseMex.Data[17].ToString());
                                            (response as APIDayTotalStatusApplicationResponse).SaleReturnPaymentAmounts = long.Parse(responseMex.Data[18].ToString());
                                            (response as APIDayTotalStatusApplicationResponse).SaleReturnPayment1Amount = long.Parse(responseMex.Data[19].ToString());
                                            (response as APIDayTotalStatusApplicationResponse).SaleReturnPayment2Amount = long.Parse(responseMex.Data[20].ToString());
                                            (response as APIDayTotalStatusApplicationResponse).SaleReturnPayment3Amount = long.Parse(responseMex.Data[21].ToString());
                                            (response as APIDayTotalStatusApplicationResponse).SaleReturnPayment4Amount = long.Parse(responseMex.Data[22].ToString());
                                            (response as APIDayTotalStatusApplicationResponse).SaleReturnPayment5Amount = long.Parse(responseMex.Data[23].ToString());
                                            (response as APIDayTotalStatusApplicationResponse).SaleReturnPayment6Amount = long.Parse(responseMex.Data[24].ToString());
                                            (response as APIDayTotalStatusApplicationResponse).SaleReturnPayment7Amount = long.Parse(responseMex.Data[25].ToString());
                                            (response as APIDayTotalStatusApplicationResponse).SaleReturnVat1Amount = long.Parse(responseMex.Data[26].ToString());
                                            (response as APIDayTotalStatusApplicationResponse).SaleReturnVat2Amount = long.Parse(responseMex.Data[27].ToString());
                                            (response as APIDayTotalStatusApplicationResponse).SaleReturnVat3Amount = long.Parse(responseMex.Data[28].ToString());
                                            (response as APIDayTotalStatusApplicationResponse).SaleReturnVat4Amount = long.Parse(responseMex.Data[29].ToString());
                                            (response as APIDayTotalStatusApplicationResponse).SaleReturnVat5Amount = long.Parse(responseMex.Data[30].ToString());
                                            (response as APIDayTotalStatusApplicationResponse).SaleReturnVat6Amount = long.Parse(responseMex.Data[31].ToString());

                                            (response as APIDayTotalStatusApplicationResponse).PurchaseTicketCount = int.Parse(responseMex.Data[32].ToString());
                                            (response as APIDayTotalStatusApplicationResponse).PurchasePaymentAmounts = long.Parse(responseMex.Data[33].ToString());
                                            (response as APIDayTotalStatusApplicationResponse).PurchasePayment1Amount = long.Parse(responseMex.Data[34].ToString());
                                            (response as APIDayTotalStatusApplicationResponse).PurchasePayment2Amount = long.Parse(responseMex.Data[35].ToString());
                                            (response as APIDayTotalStatusApplicationResponse).PurchasePayment3Amount = long.Parse(responseMex.Data[36].ToString());
                                            (response as APIDayTotalStatusApplicationResponse).PurchasePayment4Amount = long.Parse(responseMex.Data[37].ToString());
                                            (response as APIDayTotalStatusApplicationResponse).PurchasePayment5Amount = long.Parse(responseMex.Data[38].ToString());
                                            (response as APIDayTotalStatusApplicationResponse).PurchasePayment6Amount = long.Parse(responseMex.Data[39].ToString());
                                            (response as APIDayTotalStatusApplicationResponse).PurchasePayment7Amount = long.Parse(responseMex.Data[40].ToString());
                                            (response as APIDayTotalStatusApplicationResponse).PurchaseVat1Amount = long.Parse(responseMex.Data[41].ToString());
                                            (response as APIDayTotalStatusApplicationResponse).PurchaseVat2Amount = long.Parse(responseMex.Data[42].ToString());
                                            (response as APIDayTotalStatusApplicationResponse).PurchaseVat3Amount = long.Parse(responseMex.Data[43].ToString());
                                            (response as APIDayTotalStatusApplicationResponse).PurchaseVat4Amount = long.Parse(responseMex.Data[44].ToString());
                                            (response as APIDayTotalStatusApplicationResponse).PurchaseVat5Amount = long.Parse(responseMex.Data[45].ToString());
                                            (response as APIDayTotalStatusApplicationResponse).PurchaseVat6Amount = long.Parse(responseMex.Data[46].ToString());
                                            (response as APIDayTotalStatusApplicationResponse).PurchaseReturnTicketCount = int.Parse(responseMex.Data[47].ToString());
                                            (response as APIDayTotalStatusApplicationResponse).PurchaseReturnPaymentAmounts = long.Parse(responseMex.Data[48].ToString());
                                            (response as APIDayTotalStatusApplicationResponse).PurchaseReturnPayment1Amount = long.Parse(responseMex.Data[49].ToString());
                                            (response as APIDayTotalStatusApplicationResponse).PurchaseReturnPayment2Amount = long.Parse(responseMex.Data[50].ToString());
                                            (response as APIDayTotalStatusApplicationResponse).PurchaseReturnPayment3Amount = long.Parse(responseMex.Data[51].ToString());
                                            (response as APIDayTotalStatusApplicationResponse).PurchaseReturnPayment4Amount = long.Parse(responseMex.Data[52].ToString());
                                            (response as APIDayTotalStatusApplicationResponse).PurchaseReturnPayment5Amount = long.Parse(responseMex.Data[53].ToString());
                                            (response as APIDayTotalStatusApplicationResponse).PurchaseReturnPayment6Amount = long.Parse(responseMex.Data[54].ToString());
                                            (response as APIDayTotalStatusApplicationResponse).PurchaseReturnPayment7Amount = long.Parse(responseMex.Data[55].ToString());
                                            (response as APIDayTotalStatusApplicationResponse).PurchaseReturnVat1Amount = long.Parse(responseMex.Data[56].ToString());
                                            (response as APIDayTotalStatusApplicationResponse).PurchaseReturnVat2Amount = long.Parse(responseMex.Data[57].ToString());
                                            (response as APIDayTotalStatusApplicationResponse).PurchaseReturnVat3Amount = long.Parse(responseMex.Data[58].ToString());
                                            (response as APIDayTotalStatusApplicationResponse).PurchaseReturnVat4Amount = long.Parse(responseMex.Data[59].ToString());
                                            (response as APIDayTotalStatusApplicationResponse).PurchaseReturnVat5Amount = long.Parse(responseMex.Data[60].ToString());
                                            (response as APIDayTotalStatusApplicationResponse).PurchaseReturnVat6Amount = long.Parse(responseMex.Data[61].ToString());

                                            (response as APIDayTotalStatusApplicationResponse).CorrectionTotalCount = int.Parse(responseMex.Data[62].ToString());
                                            (response as APIDayTotalStatusApplicationResponse).SaleCorrectionCount = int.Parse(responseMex.Data[63].ToString());
                                            (response as APIDayTotalStatusApplicationResponse).SaleCorrectionAmount = long.Parse(responseMex.Data[64].ToString());
                                            (response as APIDayTotalStatusApplicationResponse).SaleReturnCorrectionCount = int.Parse(responseMex.Data[65].ToString());
                                            (response as APIDayTotalStatusApplicationResponse).SaleReturnCorrectionAmount = long.Parse(responseMex.Data[66].ToString());
                                            (response as APIDayTotalStatusApplicationResponse).PurchaseCorrectionCount = int.Parse(responseMex.Data[67].ToString());
                                            (response as APIDayTotalStatusApplicationResponse).PurchaseCorrectionAmount = long.Parse(responseMex.Data[68].ToString());
                                            (response as APIDayTotalStatusApplicationResponse).PurchaseReturnCorrectionCount = int.Parse(responseMex.Data[69].ToString());
                                            (response as APIDayTotalStatusApplicationResponse).PurchaseReturnCorrectionAmount = long.Parse(responseMex.Data[70].ToString());
                                        }
                                        break;
                                    }
                                case 0xf9:
                                    {
                                        // Created before the length check, so a reply with fewer
                                        // than 10 elements returns NoError with empty counters.
                                        response = new APINotTrasmittedCounterStatusResponse(GlobalConst.E_SUCCESS);
                                        // [1] total not transmitted, then four pairs of ticket
                                        // count and long amount: sale, sale return, purchase,
                                        // purchase return.
                                        if (responseMex.Data.Length >= 10)
                                        {
                                            // Counts sit at the even indices 2, 4, 6 and 8 and are
                                            // parsed as int, while amounts sit at the odd indices
                                            // and are parsed as long. A value of 3000000000
                                            // therefore throws OverflowException at a count index
                                            // but parses at an amount index.
                                            response.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                            (response as APINotTrasmittedCounterStatusResponse).NotTrasmittedCount = int.Parse(responseMex.Data[1].ToString());
                                            (response as APINotTrasmittedCounterStatusResponse).SaleTicketCount = int.Parse(responseMex.Data[2].ToString());
                                            (response as APINotTrasmittedCounterStatusResponse).SaleAmount = long.Parse(responseMex.Data[3].ToString());
                                            (response as APINotTrasmittedCounterStatusResponse).SaleReturnTicketCount = int.Parse(responseMex.Data[4].ToString());
                                            (response as APINotTrasmittedCounterStatusResponse).SaleReturnAmount = long.Parse(responseMex.Data[5].ToString());
                                            (response as APINotTrasmittedCounterStatusResponse).PurchaseTicketCount = int.Parse(responseMex.Data[6].ToString());
                                            (response as APINotTrasmittedCounterStatusResponse).PurchaseAmount = long.Parse(responseMex.Data[7].ToString());
                                            (response as APINotTrasmittedCounterStatusResponse).PurchaseReturnTicketCount = int.Parse(responseMex.Data[8].ToString());
                                            (response as APINotTrasmittedCounterStatusResponse).PurchaseReturnAmount = long.Parse(responseMex.Data[9].ToString());
                                        }
                                        break;
                                    }
                                case 0xfa:
                                    {
                                        response = new APIDrawerCounterStatusResponse(GlobalConst.E_SUCCESS);
                                        // [1] cash (long), then 14 pairs of count and long amount
                                        // from Data[2] to Data[29]. That makes 30 elements.
                                        if (responseMex.Data.Length >= 30)
                                        {
                                            // Even indices from 2 to 28 are int counts and odd
                                            // indices from 3 to 29 are long amounts. For example,
                                            // Data[14] and Data[15] are the sale discount count
                                            // and amount.
                                            response.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                            (response as APIDrawerCounterStatusResponse).Cash = long.Parse(responseMex.Data[1].ToString());
                                            (response as APIDrawerCounterStatusResponse).DepositCount = int.Parse(responseMex.Data[2].ToString());
                                            (response as APIDrawerCounterStatusResponse).DepositAmount = long.Parse(responseMex.Data[3].ToString());
                                            (response as APIDrawerCounterStatusResponse).WithdrawalCount = int.Parse(responseMex.Data[4].ToString());
                                            (response as APIDrawerCounterStatusResponse).WithdrawalAmount = long.Parse(responseMex.Data[5].ToString());
                                            (response as APIDrawerCounterStatusResponse).SaleVoidCount = int.Parse(responseMex.Data[6].ToString());
                                            (response as APIDrawerCounterStatusResponse).SaleVoidAmount = long.Parse(responseMex.Data[7].ToString());
                                            (response as APIDrawerCounterStatusResponse).SaleReturnVoidCount = int.Parse(responseMex.Data[8].ToString());
                                            (response as APIDrawerCounterStatusResponse).SaleReturnVoidAmount = long.Parse(responseMex.Data[9].ToString());
                                            (response as APIDrawerCounterStatusResponse).PurchaseVoidCount = int.Parse(responseMex.Data[10].ToString());
                                            (response as APIDrawerCounterStatusResponse).PurchaseVoidAmount = long.Parse(responseMex.Data[11].ToString());
                                            (response as APIDrawerCounterStatusResponse).PurchaseReturnVoidCount = int.Parse(responseMex.Data[12].ToString());
                                            (response as APIDrawerCounterStatusResponse).PurchaseReturnVoidAmount = long.Parse(responseMex.Data[13].ToString());
                                            (response as APIDrawerCounterStatusResponse).SaleDiscountCount = int.Parse(responseMex.Data[14].ToString());
                                            (response as APIDrawerCounterStatusResponse).SaleDiscountAmount = long.Parse(responseMex.Data[15].ToString());
                                            (response as APIDrawerCounterStatusResponse).SaleAddonCount = int.Parse(responseMex.Data[16].ToString());
                                            (response as APIDrawerCounterStatusResponse).SaleAddonAmount = long.Parse(responseMex.Data[17].ToString());
                                            (response as APIDrawerCounterStatusResponse).SaleReturnDiscountCount = int.Parse(responseMex.Data[18].ToString());
                                            (response as APIDrawerCounterStatusResponse).SaleReturnDiscountAmount = long.Parse(responseMex.Data[19].ToString());
                                            (response as APIDrawerCounterStatusResponse).SaleReturnAddonCount = int.Parse(responseMex.Data[20].ToString());
                                            (response as APIDrawerCounterStatusResponse).SaleReturnAddonAmount = long.Parse(responseMex.Data[21].ToString());
                                            (response as APIDrawerCounterStatusResponse).PurchaseDiscountCount = int.Parse(responseMex.Data[22].ToString());
                                            (response as APIDrawerCounterStatusResponse).PurchaseDiscountAmount = long.Parse(responseMex.Data[23].ToString());
                                            (response as APIDrawerCounterStatusResponse).PurchaseAddonCount = int.Parse(responseMex.Data[24].ToString());
                                            (response as APIDrawerCounterStatusResponse).PurchaseAddonAmount = long.Parse(responseMex.Data[25].ToString());
                                            (response as APIDrawerCounterStatusResponse).PurchaseReturnDiscountCount = int.Parse(responseMex.Data[26].ToString());
                                            (response as APIDrawerCounterStatusResponse).PurchaseReturnDiscountAmount = long.Parse(responseMex.Data[27].ToString());
                                            (response as APIDrawerCounterStatusResponse).PurchaseReturnAddonCount = int.Parse(responseMex.Data[28].ToString());
                                            (response as APIDrawerCounterStatusResponse).PurchaseReturnAddonAmount = long.Parse(responseMex.Data[29].ToString());
                                        }
                                        break;
                                    }
                                case 0xfb:
                                    {
                                        response = new APIStatisticReportResponse(GlobalConst.E_SUCCESS);
                                        // Four pairs of count and long amount from Data[1] to
                                        // Data[8]. The 0xfc reply below uses the same layout.
                                        if (responseMex.Data.Length >= 9)
                                        {
                                            // The odd indices 1, 3, 5 and 7 are int counts, and
                                            // the even indices 2 to 8 are long amounts.
                                            response.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                            (response as APIStatisticReportResponse).SaleCount = int.Parse(responseMex.Data[1].ToString());
                                            (response as APIStatisticReportResponse).SaleAmount = long.Parse(responseMex.Data[2].ToString());
                                            (response as APIStatisticReportResponse).SaleReturnCount = int.Parse(responseMex.Data[3].ToString());
                                            (response as APIStatisticReportResponse).SaleReturnAmount = long.Parse(responseMex.Data[4].ToString());
                                            (response as APIStatisticReportResponse).PurchaseCount = int.Parse(responseMex.Data[5].ToString());
                                            (response as APIStatisticReportResponse).PurchaseAmount = long.Parse(responseMex.Data[6].ToString());
                                            (response as APIStatisticReportResponse).PurchaseReturnCount = int.Parse(responseMex.Data[7].ToString());
                                            (response as APIStatisticReportResponse).PurchaseReturnAmount = long.Parse(responseMex.Data[8].ToString());
                                        }
                                        break;
                                    }
                                case 0xfc:
                                    {
                                        // Echo 0xfc builds APIStatisticDiscountReportResponse with
                                        // the same field names as 0xfb. Only the runtime type
                                        // tells the two reports apart.
                                        response = new APIStatisticDiscountReportResponse(GlobalConst.E_SUCCESS);
                                        if (responseMex.Data.Length >= 9)
                                        {
                                            response.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                            (response as APIStatisticDiscountReportResponse).SaleCount = int.Parse(responseMex.Data[1].ToString());
                                            (response as APIStatisticDiscountReportResponse).SaleAmount = long.Parse(responseMex.Data[2].ToString());
                                            (response as APIStatisticDiscountReportResponse).SaleReturnCount = int.Parse(responseMex.Data[3].ToString());
                                            (response as APIStatisticDiscountReportResponse).SaleReturnAmount = long.Parse(responseMex.Data[4].ToString());
                                            (response as APIStatisticDiscountReportResponse).PurchaseCount = int.Parse(responseMex.Data[5].ToString());
                                            (response as APIStatisticDiscountReportResponse).PurchaseAmount = long.Parse(responseMex.Data[6].ToString());
                                            (response as APIStatisticDiscountReportResponse).PurchaseReturnCount = int.Parse(responseMex.Data[7].ToString());
                                            (response as APIStatisticDiscountReportResponse).PurchaseReturnAmount = long.Parse(responseMex.Data[8].ToString());
                                        }
                                        break;
                                    }
                                case 0xFE:
                                    {
                                        response = new APIStatisticAllowedDataResponse(GlobalConst.E_SUCCESS);
                                        // The eight values are parsed with byte.Parse, so each
                                        // must render as 0 to 255. A larger value throws
                                        // OverflowException.
                                        if (responseMex.Data.Length >= 9)
                                        {
                                            // Assignments run in index order. If Data[5] overflows
                                            // byte.Parse, Data_00 to Data_03 are already set when
                                            // the catch returns the response, and Data_04 to
                                            // Data_07 keep their defaults.
                                            response.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                            (response as APIStatisticAllowedDataResponse).Data_00 = byte.Parse(responseMex.Data[1].ToString());
                                            (response as APIStatisticAllowedDataResponse).Data_01 = byte.Parse(responseMex.Data[2].ToString());
                                            (response as APIStatisticAllowedDataResponse).Data_02 = byte.Parse(responseMex.Data[3].ToString());
                                            (response as APIStatisticAllowedDataResponse).Data_03 = byte.Parse(responseMex.Data[4].ToString());
                                            (response as APIStatisticAllowedDataResponse).Data_04 = byte.Parse(responseMex.Data[5].ToString());
                                            (response as APIStatisticAllowedDataResponse).Data_05 = byte.Parse(responseMex.Data[6].ToString());
                                            (response as APIStatisticAllowedDataResponse).Data_06 = byte.Parse(responseMex.Data[7].ToString());
                                            (response as APIStatisticAllowedDataResponse).Data_07 = byte.Parse(responseMex.Data[8].ToString());
                                        }
                                        break;
                                    }
                                case 0xf7: //Запрос состояния чека
                                    {
                                        response = new APITicketTotalStatusResponse(GlobalConst.E_SUCCESS);
                                        // Indices 1 to 6 are long amounts, [7] is the document
                                        // number, and [8] must render as "True" or "False" for
                                        // bool.Parse.
                                        if (responseMex.Data.Length >= 9)
                                        {
                                            // If Data[8] renders as "1", bool.Parse throws after
                                            // every other field has been set. The catch then
                                            // returns the response with IsOpen at its default and
                                            // still marked NoError.
                                            response.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                            (response as APITicketTotalStatusResponse).ExtraChargeAmount = long.Parse(responseMex.Data[1].ToString());
                                            (response as APITicketTotalStatusResponse).DiscountAmount = long.Parse(responseMex.Data[2].ToString());
                                            (response as APITicketTotalStatusResponse).VoidAmount = long.Parse(responseMex.Data[3].ToString());
                                            (response as APITicketTotalStatusResponse).ReturnAmount = long.Parse(responseMex.Data[4].ToString());
                                            (response as APITicketTotalStatusResponse).SubTotal = long.Parse(responseMex.Data[5].ToString());
                                            (response as APITicketTotalStatusResponse).Remainder = long.Parse(responseMex.Data[6].ToString());
                                            (response as APITicketTotalStatusResponse).DocumentNumber = int.Parse(responseMex.Data[7].ToString());
                                            (response as APITicketTotalStatusResponse).IsOpen = bool.Parse(responseMex.Data[8].ToString());
                                        }
                                        break;
                                    }
                                case 0xf8: //Запрос расширенного состояния ККМ
                                    {
                                        response = new APITicketInfoResponse(GlobalConst.E_SUCCESS);
                                        // Layout: [0] operator, [1] ticket type, [2] tickets in
                                        // the day, [3] documents in the day, [4] last document
                                        // number, [5] its fiscal signature (long), [6] refusal
                                        // reason.
                                        if (responseMex.Data.Length >= 7)
                                        {
                                            // LastFDFiscalSignature is the only long field. The
                                            // three counters and the refusal reason are parsed as
                                            // int.
                                            response.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                            (response as APITicketInfoResponse).TicketType = int.Parse(responseMex.Data[1].ToString());
                                            (response as APITicketInfoResponse).TicketDayCount = int.Parse(responseMex.Data[2].ToString());
                                            (response as APITicketInfoResponse).DocumentDayCount = int.Parse(responseMex.Data[3].ToString());
                                            (response as APITicketInfoResponse).LastFDDocumentNumber = int.Parse(responseMex.Data[4].ToString());
                                            (response as APITicketInfoResponse).LastFDFiscalSignature = long.Parse(responseMex.Data[5].ToString());
                                            (response as APITicketInfoResponse).ReasonOfdRefusal = int.Parse(responseMex.Data[6].ToString());
                                        }
                                        break;
                                    }
                                case 0xff:
                                    {
                                        // The branches below are chosen by element count. The
                                        // first reads up to Data[12]. The second adds VersionMD5
                                        // at [13] and three long counters at [14] to [16]. The
                                        // third also reads NumberOfOperators at [17].
                                        response = new APIPrinterInfoResponse(GlobalConst.E_SUCCESS);
                                        // Exactly 13 elements selects this branch. A reply of 12
                                        // or fewer matches none of the branches and leaves a
                                        // NoError APIPrinterInfoResponse with every field unset.
                                        if (responseMex.Data.Length == 13)
                                        {
                                            // RegistrationProtocolVersion casts the parsed int to
                                            // FFDVersionEnum. C# does not check that the number is
                                            // a defined member, so an unknown number is kept as it
                                            // is.
                                            response.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                            (response as APIPrinterInfoResponse).Model = responseMex.Data[1].ToString();
                                            (response as APIPrinterInfoResponse).Version = responseMex.Data[2].ToString();
                                            (response as APIPrinterInfoResponse).SerialNumber = responseMex.Data[3].ToString();
                                            (response as APIPrinterInfoResponse).State = int.Parse(responseMex.Data[4].ToString());
                                            (response as APIPrinterInfoResponse).ActualFM = responseMex.Data[5].ToString();
                                            (response as APIPrinterInfoResponse).RegistrationProtocolVersion = (FFDVersionEnum)int.Parse(responseMex.Data[6].ToString());
                                            (response as APIPrinterInfoResponse).ECRVersion = responseMex.Data[7].ToString();
                                            (response as APIPrinterInfoResponse).IconCount = int.Parse(responseMex.Data[8].ToString());
                                            (response as APIPrinterInfoResponse).PrinterDot = int.Parse(responseMex.Data[9].ToString());
                                            (response as APIPrinterInfoResponse).IconWidthMaxValue = int.Parse(responseMex.Data[10].ToString());
                                            (response as APIPrinterInfoResponse).IconHeigthMaxValue = int.Parse(responseMex.Data[11].ToString());
                                            (response as APIPrinterInfoResponse).IconKbMaxValue = int.Parse(responseMex.Data[12].ToString());
                                        }
                                        else if (responseMex.Data.Length >= 14 && responseMex.Data.Length < 18)
                                        {
                                            // This branch sets VersionMD5 from Data[13] third, out
                                            // of index order. If a later parse throws, every field
                                            // assigned before it stays set.
                                            response.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                            (response as APIPrinterInfoResponse).Model = responseMex.Data[1].ToString();
                                            (response as APIPrinterInfoResponse).Version = responseMex.Data[2].ToString();
                                            (response as APIPrinterInfoResponse).VersionMD5 = responseMex.Data[13].ToString();
                                            (response as APIPrinterInfoResponse).SerialNumber = responseMex.Data[3].ToString();
                                            (response as APIPrinterInfoResponse).State = int.Parse(responseMex.Data[4].ToString());
                                            (response as APIPrinterInfoResponse).ActualFM = responseMex.Data[5].ToString();
                                            (response as APIPrinterInfoResponse).RegistrationProtocolVersion = (FFDVersionEnum)int.Parse(responseMex.Data[6].ToString());
                                            (response as APIPrinterInfoResponse).ECRVersion = responseMex.Data[7].ToString();
                                            (response as APIPrinterInfoResponse).IconCount = int.Parse(responseMex.Data[8].ToString());
                                            (response as APIPrinterInfoResponse).PrinterDot = int.Parse(responseMex.Data[9].ToString());
                                            (response as APIPrinterInfoResponse).IconWidthMaxValue = int.Parse(responseMex.Data[10].ToString());
                                            (response as APIPrinterInfoResponse).IconHeigthMaxValue = int.Parse(responseMex.Data[11].ToString());
                                            (response as APIPrinterInfoResponse).IconKbMaxValue = int.Parse(responseMex.Data[12].ToString());
                                            (response as APIPrinterInfoResponse).PowerOnCounter = long.Parse(responseMex.Data[14].ToString());
                                            (response as APIPrinterInfoResponse).CutCounter = long.Parse(responseMex.Data[15].ToString());
                                            (response as APIPrinterInfoResponse).PrintedPapaer = long.Parse(responseMex.Data[16].ToString());
                                        }
                                        else if (responseMex.Data.Length >= 18)
                                        {
                                            // This branch repeats the 14-to-17 branch and adds
                                            // only NumberOfOperators from Data[17]. Elements past
                                            // index 17 are ignored.
                                            response.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                            (response as APIPrinterInfoResponse).Model = responseMex.Data[1].ToString();
                                            (response as APIPrinterInfoResponse).Version = responseMex.Data[2].ToString();
                                            (response as APIPrinterInfoResponse).VersionMD5 = responseMex.Data[13].ToString();
                                            (response as APIPrinterInfoResponse).SerialNumber = responseMex.Data[3].ToString();
                                            (response as APIPrinterInfoResponse).State = int.Parse(responseMex.Data[4].ToString());
                                            (response as APIPrinterInfoResponse).ActualFM = responseMex.Data[5].ToString();
                                            (response as APIPrinterInfoResponse).RegistrationProtocolVersion = (FFDVersionEnum)int.Parse(responseMex.Data[6].ToString());
                                            (response as APIPrinterInfoResponse).ECRVersion = responseMex.Data[7].ToString();
                                            (response as APIPrinterInfoResponse).IconCount = int.Parse(responseMex.Data[8].ToString());
                                            (response as APIPrinterInfoResponse).PrinterDot = int.Parse(responseMex.Data[9].ToString());
                                            (response as APIPrinterInfoResponse).IconWidthMaxValue = int.Parse(responseMex.Data[10].ToString());
                                            (response as APIPrinterInfoResponse).IconHeigthMaxValue = int.Parse(responseMex.Data[11].ToString());
                                            (response as APIPrinterInfoResponse).IconKbMaxValue = int.Parse(responseMex.Data[12].ToString());
                                            (response as APIPrinterInfoResponse).PowerOnCounter = long.Parse(responseMex.Data[14].ToString());
                                            (response as APIPrinterInfoResponse).CutCounter = long.Parse(responseMex.Data[15].ToString());
                                            (response as APIPrinterInfoResponse).PrintedPapaer = long.Parse(responseMex.Data[16].ToString());
                                            (response as APIPrinterInfoResponse).NumberOfOperators = int.Parse(responseMex.Data[17].ToString());
                                        }
                                        break;
                                    }
                                case 0x48:
                                    // The response is created before the length check, so fewer
                                    // than seven elements return it with NoError and VolumeFreeKb
                                    // unset.
                                    response = new APIDiskInfoResponse(GlobalConst.E_SUCCESS);
                                    // VolumeFreeKb is bytes per sector × sectors per cluster ×
                                    // free clusters ÷ 1024: 512 × 8 × 10000 / 1024 = 40000. The
                                    // product is computed in 64 bits before the division, so free
                                    // space of 2 GiB or more does not overflow.
                                    if (responseMex.Data.Length >= 7)
                                    {
                                        // TotalClusters and RootDirectories are stored, but they
                                        // take no part in the free-space figure computed below.
                                        response.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                        (response as APIDiskInfoResponse).TotalClusters = int.Parse(responseMex.Data[1].ToString());
                                        (response as APIDiskInfoResponse).FreeClusters = int.Parse(responseMex.Data[2].ToString());
                                        (response as APIDiskInfoResponse).SectorPerClusters = int.Parse(responseMex.Data[3].ToString());
                                        (response as APIDiskInfoResponse).BytesPerSectors = int.Parse(responseMex.Data[4].ToString());
                                        (response as APIDiskInfoResponse).RootDirectories = int.Parse(responseMex.Data[5].ToString());
                                        (response as APIDiskInfoResponse).FileSystemType = int.Parse(responseMex.Data[6].ToString());
                                        (response as APIDiskInfoResponse).VolumeFreeKb = (int)((long)int.Parse(responseMex.Data[4].ToString()) * int.Parse(responseMex.Data[3].ToString()) * int.Parse(responseMex.Data[2].ToString()) / 1024);
                                    }
                                    break;
                                case 0x26:
                                    response = new APIServerStatusResponse(GlobalConst.E_SUCCESS);
                                    // Data[1] to Data[8] are parsed with ushort.Parse, so a
                                    // negative value or one above 65535 throws. Data[9] to
                                    // Data[11] are ints.
                                    if (responseMex.Data.Length >= 7)
                                    {
                                        response.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                        (response as APIServerStatusResponse).OFDPingStatus = ushort.Parse(responseMex.Data[1].ToString());
                                        (response as APIServerStatusResponse).OISMPingStatus = ushort.Parse(responseMex.Data[2].ToString());
                                        (response as APIServerStatusResponse).ASOKPPingStatus = ushort.Parse(responseMex.Data[3].ToString());
                                        (response as APIServerStatusResponse).OFDLastRealConnectionResult = ushort.Parse(responseMex.Data[4].ToString());
                                        (response as APIServerStatusResponse).OISMMCLastRealConnectionResult = ushort.Parse(responseMex.Data[5].ToString());
                                        (response as APIServerStatusResponse).OISMNotifyLastRealConnectionResult = ushort.Parse(responseMex.Data[6].ToString());
                                        (response as APIServerStatusResponse).ASOKPLastRealConnectionResult = ushort.Parse(responseMex.Data[7].ToString());
                                        (response as APIServerStatusResponse).ActualTimeout = ushort.Parse(responseMex.Data[8].ToString());
                                        (response as APIServerStatusResponse).Last1206 = int.Parse(responseMex.Data[9].ToString());
                                        (response as APIServerStatusResponse).Last1068 = int.Parse(responseMex.Data[10].ToString());
                                        (response as APIServerStatusResponse).LastOFDError = int.Parse(responseMex.Data[11].ToString());
                                    }
                                    break;
                                // Both parameter-read echoes return the value as raw bytes. The
                                // caller decodes them according to the parameter it asked for.
                                case 0x04:
                                // 0x09 shares the body of 0x04.
                                case 0x09:
                                    response = new APIGetPrinterParamValueResponse(GlobalConst.E_SUCCESS);
                                    if (responseMex.Data.Length >= 2)
                                    {
                                        // Value shares the array object held in the reply, as with
                                        // the other (byte[]) casts. Fewer than two elements return
                                        // NoError with Value unset.
                                        response.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                        (response as APIGetPrinterParamValueResponse).Value = (byte[])responseMex.Data[1];
                                    }
                                    break;
                                // The size is parsed as long, so files larger than int.MaxValue
                                // bytes still fit.
                                case 0x4A:
                                    response = new APIFileGetSizeResponse(GlobalConst.E_SUCCESS);
                                    if (responseMex.Data.Length >= 2)
                                    {
                                        // The size is parsed from the element's text, so it must
                                        // arrive as a number. A byte[] element renders as
                                        // "System.Byte[]", and long.Parse throws FormatException.
                                        response.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                        (response as APIFileGetSizeResponse).Size = long.Parse(responseMex.Data[1].ToString());
                                    }
                                    break;
                                // The chunk returned by a file read is passed through as raw
                                // bytes. Command 0x4C is also left out of the logging in this
                                // method.
                                case 0x4C:
                                    response = new APIFileReadResponse(GlobalConst.E_SUCCESS);
                                    if (responseMex.Data.Length >= 2)
                                    {
                                        response.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                        (response as APIFileReadResponse).Value = (byte[])responseMex.Data[1];
                                    }
                                    break;
                            }

                            // This runs after the switch, so the error code and description below
                            // are written onto the typed object that the matching case created. If
                            // the echo had no case, they are written onto the initial default. A
                            // request that was itself 0xD7 is excluded, so a failing last-error
                            // query does not start another last-error query. The check relies on
                            // the printer's error code, not on the transport result alone. A reply
                            // that arrived cleanly but carries an error still gets this follow-up.
                            if (requestMex.Command != BeldaZaConst.SCMD_GET_LAST_ERROR && sendOperationresult.OperationIsOK && responseMex.ErrorCode != GlobalConst.E_SUCCESS)
                            {
                                // The follow-up is a second exchange on the same port. It starts
                                // 50 ms after the first reply, and the thread blocks for that
                                // time.
                                Thread.Sleep(50);
                                // The last-error query carries no data except the operator
                                // password bytes. It is a fresh request built here, not a reuse of
                                // requestMex.
                                var getLastErrorRequestMessage = new BeldaZaRequestMessage(BeldaZaConst.SCMD_GET_LAST_ERROR);
                                // This instance is replaced by the out argument of the call below,
                                // just as responseMex was for the first exchange.
                                var getLastErrorResponseMessage = new BeldaZaResponseMessage();
                                // The password is copied into a new array. The request data is
                                // therefore not the caller's array itself. operatorPassword cannot
                                // be null here, because the guard at the top kept the null case
                                // out of the try block.
                                var operatorPwdByte = new List<byte>();
                                operatorPwdByte.AddRange(operatorPassword);
                                getLastErrorRequestMessage.Data = operatorPwdByte.ToArray();

                                // The same _port is passed by ref again, so any port object the
                                // first exchange left in the field is the one this exchange uses.
                                var getLastErrorSendOperationresult =
                                    BeldaZaProtocolParser.SendProtocolMessage(ref this._port,
                                        getLastErrorRequestMessage, out getLastErrorResponseMessage);
                                // The reply is parsed only when the message exists and the
                                // exchange reports OK. The two failure cases are told apart below
                                // so that the log shows which one happened.
                                if (getLastErrorResponseMessage != null && (getLastErrorSendOperationresult.OperationIsOK))
                                {
                                    // This log line has no file-command or logenable check. It is
                                    // written for every command that reaches the follow-up.
                                    AppLog.LogMessageOnFile("SendCommandToPrinter -> getLastErrorResponseMessage -> OperationIsOK");
                                    // Fewer than three elements means the layout above cannot be
                                    // read. Control then goes to the else branch, which replaces
                                    // the typed response with an error-4 response.
                                    if (getLastErrorResponseMessage.Data.Length >= 3)
                                    {
                                        // The last-error reply uses the same layout the 0xd7 case
                                        // reads: [0] operator, [1] numeric error code, [2]
                                        // description text. The operator code from this reply
                                        // replaces the one from the failed command.
                                        response.OperatorCode = int.Parse(getLastErrorResponseMessage.Data[0].ToString());
                                        // The printer's last-error code replaces the error code on
                                        // the typed response built above. The other fields that
                                        // case already filled stay in place, so callers must check
                                        // ErrorCode before trusting them.
                                        response.ErrorCode = int.Parse(getLastErrorResponseMessage.Data[1].ToString());
                                        // This raw printer text is also the input the regular
                                        // expressions below search for operands.
                                        response.ErrorDescription = $"{getLastErrorResponseMessage.Data[2]}";

                                        // The comparisons test the code just parsed from the
                                        // last-error reply, not responseMex.ErrorCode from the
                                        // first reply.
                                        if (response.ErrorCode == 3501)
                                        {
                                            var operands = string.Empty;
                                            var re = new Regex(@"\((.*?)\)");
                                            // Matches runs on the raw printer description assigned
                                            // just above, before this branch replaces it with the
                                            // combined text.
                                            var matches = re.Matches(response.ErrorDescription);
                                            // Each parenthesised group in the printer's text
                                            // becomes one operand, with its parentheses removed,
                                            // and the operands are joined with ';'. The lazy .*?
                                            // stops at the first closing parenthesis, so groups do
                                            // not merge. "Value (12) for tag (1008)" gives
                                            // "12;1008". Text with no parentheses gives an empty
                                            // operand string.
                                            operands = string.Join(";", matches.Cast<Match>().Select(x => x.Value.Replace("(", "").Replace(")", "")).ToArray());
                                            // The final text is the printer's own message, then ":
                                            // ", then the localized text for key "G_3501" filled
                                            // with the operands. Data[2] is used again here rather
                                            // than the ErrorDescription already assigned, so the
                                            // raw printer text stays first.
                                            response.ErrorDescription = string.Format("{0}: {1}", getLastErrorResponseMessage.Data[2], $"{Re6Cache.Current.GetErorrDescription("G_3501", operands)}");
                                        }
                                        else if (response.ErrorCode == 2432)
                                        {
                                            // Same shape as the 3501 branch, but looked up under
                                            // key "G_2432". With this pattern each match is "("
                                            // plus at most one following character. After the
                                            // parenthesis is removed, each operand is at most one
                                            // character: "(12)" yields "1".
                                            var operands = string.Empty;
                                            var re = new Regex(@"\((.?)");
                                            var matches = re.Matches(response.ErrorDescription);
                                            // With this pattern, Replace(")", "") removes
                                            // something only when the character after "(" is
                                            // itself ")". The text "()" yields an empty operand.
                                            operands = string.Join(";", matches.Cast<Match>().Select(x => x.Value.Replace("(", "").Replace(")", "")).ToArray());
                                            response.ErrorDescription = string.Format("{0}: {1}", getLastErrorResponseMessage.Data[2], $"{Re6Cache.Current.GetErorrDescription("G_2432", operands)}");
                                        }
                                        else if (response.ErrorCode == 2083)
                                        {
                                            // Same handling as the 2432 branch, with the same
                                            // one-character operands, looked up under key
                                            // "G_2083".
                                            var operands = string.Empty;
                                            var re = new Regex(@"\((.?)");
                                            var matches = re.Matches(response.ErrorDescription);
                                            operands = string.Join(";", matches.Cast<Match>().Select(x => x.Value.Replace("(", "").Replace(")", "")).ToArray());
                                            response.ErrorDescription = string.Format("{0}: {1}", getLastErrorResponseMessage.Data[2], $"{Re6Cache.Current.GetErorrDescription("G_2083", operands)}");
                                        }
                                        else if (response.ErrorCode != GlobalConst.E_SUCCESS)
                                        {
                                            // Any other non-zero code goes through the same
                                            // operand extraction as 3501. The key is built from
                                            // the echo instead of a fixed "G_" name. A code of 0
                                            // skips every branch and leaves the printer's raw text
                                            // as the description.
                                            var operands = string.Empty;
                                            // This pattern needs a closing parenthesis. An opening
                                            // "(" with no ")" after it contributes no operand.
                                            var re = new Regex(@"\((.*?)\)");
                                            var matches = re.Matches(response.ErrorDescription);
                                            // Both Replace calls strip every parenthesis inside a
                                            // match. The lazy match "((a)" starts at the first "("
                                            // and ends at the first ")", so it yields the operand
                                            // "a".
                                            operands = string.Join(";", matches.Cast<Match>().Select(x => x.Value.Replace("(", "").Replace(")", "")).ToArray());

                                            // The localization key for every other error is the
                                            // command echo, not the error number. It is written in
                                            // upper-case hex without zero padding, followed by
                                            // 'h'. Echo 0x85 gives "85h"; echo 0x05 gives "5h",
                                            // not "05h". The printer's own error number does not
                                            // take part in this lookup.
                                            var errorKey = string.Format("{0:X}h", (responseMex.CommandEco));

                                            // The printer's text always comes first. If the lookup
                                            // returns an empty string, the description ends with
                                            // ": ".
                                            response.ErrorDescription = string.Format("{0}: {1}", getLastErrorResponseMessage.Data[2],
                                                $"{Re6Cache.Current.GetErorrDescription(errorKey, operands)}");
                                        }
                                    }
                                    else
                                    {
                                        // The received element count is logged, so the short reply
                                        // can be matched to the E_PROTOCOL_ERROR response built
                                        // below.
                                        AppLog.LogMessageOnFile("SendCommandToPrinter -> getLastErrorResponseMessage -> data length {0}", getLastErrorResponseMessage.Data.Length);
                                        // The typed response from the switch is dropped here. The
                                        // caller gets whatever CreateErrorResponse builds for the
                                        // original command, carrying error 4 and the length that
                                        // was received.
                                        response = CreateErrorResponse(requestMex.Command, new APIBaseResponse(GlobalConst.E_PROTOCOL_ERROR) { ErrorDescription = $"Custom RUS Get Last Error Response Message data length:{getLastErrorResponseMessage.Data.Length}" });
                                    }
                                }
                                else if (getLastErrorResponseMessage == null)
                                {
                                    AppLog.LogMessageOnFile("SendCommandToPrinter -> getLastErrorResponseMessage -> Response Message null");
                                    // A null reply to the last-error query also ends as error 4
                                    // for the original command, with the typed response dropped.
                                    response = CreateErrorResponse(requestMex.Command, new APIBaseResponse(GlobalConst.E_PROTOCOL_ERROR) { ErrorDescription = "Custom RUS Get Last Error Response Message null" });
                                }
                                else
                                {
                                    // getLastErrorResponseMessage is non-null in this branch,
                                    // because the null case was handled by the branch above.
                                    AppLog.LogMessageOnFile("SendCommandToPrinter -> getLastErrorResponseMessage -> {0}", getLastErrorResponseMessage.ErrorCode);
                                    // The last-error exchange itself failed at transport level.
                                    // Its error code goes into the error-4 description, not the
                                    // original printer error.
                                    response = CreateErrorResponse(requestMex.Command, new APIBaseResponse(GlobalConst.E_PROTOCOL_ERROR) { ErrorDescription = $"Custom RUS Get Last Error Response Message error code:{getLastErrorResponseMessage.ErrorCode}" });
                                }
                            }
                        }
                        else
                        {
                            // A null reply returns at once with CreateErrorResponse for the
                            // requested command. It skips the final return and leaves response
                            // unused.
                            if (responseMex == null)
                            {
                                // This line is written even for file commands and whatever
                                // logenable holds.
                                AppLog.LogMessageOnFile("SendCommandToPrinter -> Response Message null");
                                return CreateErrorResponse(requestMex.Command);
                            }
                            // A failed exchange with a non-null reply is logged, except for 0x4C
                            // and 0x4D. The caller then gets the protocol error for the requested
                            // command.
                            if (requestMex.Command != BeldaZaConst.SCMD_FILE_WRITE && requestMex.Command != BeldaZaConst.SCMD_FILE_READ)
                            {
                                AppLog.LogMessageOnFile("SendCommandToPrinter -> {0}", responseMex.ErrorCode);
                            }
                            // The description is the transport message from the first exchange.
                            // The printer's own error code from that reply appears only in the log
                            // line above.
                            response = CreateErrorResponse(requestMex.Command, new APIBaseResponse(GlobalConst.E_PROTOCOL_ERROR) { ErrorDescription = sendOperationresult.Message });
                        }
                    }
                    else
                    {
                        // The port is closed, so the caller gets the standard error response for
                        // the command.
                        response = CreateErrorResponse(requestMex.Command);
                    }
                }
                catch (Exception ex)
                {
                    // The exception is only logged. Execution falls through to return response as
                    // it stood when the exception was thrown.
                    AppLog.LogMessageOnFile(ex);
                }
            }
            // Every path except the early return for a null reply ends here: the password guard, a
            // closed port, a decoded reply, the follow-up rewrite, the error responses and any
            // caught exception.
            return response;
        }
    }
}
