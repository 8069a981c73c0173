/*
 * Sends one request to the fiscal printer over the shared _port and turns the reply into a typed
 * API response object. SendCommandToPrinter first checks the operator password. It then hands the
 * request to BeldaZaProtocolParser.SendProtocolMessage, picks a response class by the command code
 * the printer echoes back, and copies entries of the reply's Data array into that class by
 * position. When the reply carries an error code other than E_SUCCESS, a second get-last-error
 * request is sent with the same password, and its code and text replace the error fields, with
 * extra detail looked up through Re6Cache. A closed port, a null reply or a failed transport goes
 * through CreateErrorResponse, and exceptions raised during the exchange are logged and swallowed.
 */
using Custom.Fiscal.RUSProtocolAPI.BeldaZa;
using Custom.Fiscal.RUSProtocolAPI.Enums;
using Custom.Fiscal.RUSProtocolAPI.Log;
using Custom.Fiscal.RUSProtocolAPI.Multilang;
using Custom.Fiscal.RUSProtocolAPI.PrinterCodePages;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;

namespace Custom.Fiscal.RUSProtocolAPI
{
    public partial class ProtocolAPI
    {
        #region Send Command Method
        /// <summary>
        /// Performs one request and reply exchange and returns an APIBaseResponse or one of its
        /// subclasses, chosen by the echoed command code. The operator password is not added to
        /// requestMex here; in this method it is only reused as the data of the follow-up
        /// get-last-error request. Exceptions thrown while sending or parsing are caught inside and
        /// never reach the caller, but the configuration and log level lines run before the try
        /// block.
        /// </summary>
        private APIBaseResponse SendCommandToPrinter(byte[] operatorPassword, BeldaZaRequestMessage requestMex)
        {
            // Starts as success so that the E_SUCCESS gate below lets the exchange run when the
            // password is present. This same object is also what comes back if an exception fires
            // before any branch has replaced it, for example if SendProtocolMessage itself throws.
            APIBaseResponse response = new APIBaseResponse(GlobalConst.E_SUCCESS);
            // A new configuration object is built on every call from the directory of the
            // executing assembly joined with the fixed file name Custom.Fiscal.RUSProtocolAPI.dll.
            // The log level below is therefore taken from that configuration each time a command
            // is sent, not once per instance.
            AppConfig.APIConfiguration apiConfiguration = new AppConfig.APIConfiguration(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\Custom.Fiscal.RUSProtocolAPI.dll");
            // An empty or missing LogLevel setting falls back to the Medium member name. Any other
            // text must match a LogLevelEnum member name or number, case-sensitively, or
            // Enum.Parse throws ArgumentException; since this line is outside the try block, that
            // exception leaves the method. GetAppSetting is called twice, once for the emptiness
            // test and once for the value.
            LogLevel = (LogLevelEnum)Enum.Parse(typeof(LogLevelEnum), string.IsNullOrEmpty(apiConfiguration.GetAppSetting("LogLevel")) ? "Medium " : apiConfiguration.GetAppSetting("LogLevel"));
            // A null password fails early with E_INVALID_VALUE and nothing is sent, because the
            // next block only runs while ErrorCode is still E_SUCCESS. The check also matters
            // further down, where List<byte>.AddRange would throw ArgumentNullException on a null
            // array while building the last-error request.
            if (operatorPassword == null)
            {
                response = new APIBaseResponse(GlobalConst.E_INVALID_VALUE) { ErrorDescription = "Custom RUSoperatorPassword null" };
            }


            // Gate for the whole exchange: only a response still at E_SUCCESS after the password
            // check goes on, so the E_INVALID_VALUE response above is returned unchanged.
            if (response.ErrorCode == GlobalConst.E_SUCCESS)
            {
                // File read and write commands are left out of the log here and at the other
                // logging points that repeat this test. A file moved through many such commands
                // therefore adds no log line per command. The {0:X} format writes an integral
                // command in hexadecimal, so a command value of 76 is logged as 4C.
                if (requestMex.Command != BeldaZaConst.SCMD_FILE_READ && requestMex.Command != BeldaZaConst.SCMD_FILE_WRITE)
                {
                    AppLog.LogMessageOnFile("SendCommandToPrinter -> Command: {0:X} ", requestMex.Command);
                }

                try
                {
                    // The open flag is read once. Nothing in this method opens or closes the port,
                    // so a closed port skips the exchange entirely and falls to the
                    // CreateErrorResponse call at the bottom with no base response.
                    if (_port.PortIsOpened)
                    {
                        // This placeholder is overwritten by the out argument of
                        // SendProtocolMessage. The checks below therefore see whatever the parser
                        // assigns, including null.
                        BeldaZaResponseMessage responseMex = new BeldaZaResponseMessage();
                        // _port is passed by reference, so the parser may replace the field
                        // itself. The follow-up get-last-error send further down then uses
                        // whatever port object it leaves there. OperationResult reports whether
                        // the transport succeeded and carries a message. The reply's own error
                        // code travels separately in responseMex.ErrorCode and is only examined
                        // after the switch has parsed the data.
                        OperationResult operationResult = BeldaZaProtocolParser.SendProtocolMessage(ref _port, requestMex, out responseMex);
                        // Three outcomes are separated here. A delivered reply with a successful
                        // operation is parsed in this branch. A null reply goes to the first else
                        // branch. A non-null reply whose operation failed goes to the last branch,
                        // where operationResult.Message becomes the description.
                        if (responseMex != null && operationResult.OperationIsOK)
                        {

                            if (requestMex.Command != BeldaZaConst.SCMD_FILE_READ && requestMex.Command != BeldaZaConst.SCMD_FILE_WRITE)
                            {
                                AppLog.LogMessageOnFile("SendCommandToPrinter -> OperationIsOK");
                            }

                            // CommandEco selects the response class. Most cases build a fresh
                            // object with E_SUCCESS and copy Data entries by position, converting
                            // each entry through its text form with int.Parse, long.Parse or
                            // similar, so text that is not a valid number throws FormatException,
                            // which the outer catch logs. When Data is shorter than a case's
                            // length check, the typed object is still returned but its fields,
                            // OperatorCode included, keep their defaults. An echo code matching no
                            // case leaves response as the initial E_SUCCESS object.
                            switch (responseMex.CommandEco)
                            {
                                // Echo codes 9 and 4 share one layout: entry 0 is the operator
                                // code, and entry 1 is cast straight to byte[]. That entry must
                                // already be a byte array rather than text, since any other
                                // runtime type makes the cast throw InvalidCastException.
                                case 9:
                                case 4:
                                    // The object is created as the subclass but held in the
                                    // base-typed variable, so its own properties are reached
                                    // through an as cast. The same pattern recurs in most cases
                                    // below.
                                    response = new APIGetPrinterParamValueResponse(GlobalConst.E_SUCCESS);
                                    if (responseMex.Data.Length >= 2)
                                    {
                                        // Every case that sets OperatorCode takes it from entry 0.
                                        // Going through ToString and int.Parse lets that entry be
                                        // any boxed value whose text is a plain integer, whatever
                                        // its runtime type.
                                        response.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                        (response as APIGetPrinterParamValueResponse).Value = (byte[])responseMex.Data[1];
                                    }
                                    break;
                                // This group of echo codes carries nothing beyond the operator
                                // code in entry 0, so a plain APIBaseResponse is enough. An empty
                                // Data array skips even that and leaves OperatorCode at its
                                // default. Codes 66, 67, 73, 75 and 216 further down are handled
                                // exactly the same way in their own cases.
                                case 5:
                                case 10:
                                case 19:
                                case 21:
                                case 22:
                                case 23:
                                case 24:
                                case 25:
                                case 33:
                                case 34:
                                case 35:
                                case 37:
                                case 39:
                                case 40:
                                case 41:
                                case 43:
                                case 44:
                                case 45:
                                case 46:
                                case 77:
                                case 78:
                                case 79:
                                case 128:
                                case 129:
                                case 130:
                                case 131:
                                case 134:
                                case 135:
                                case 136:
                                case 140:
                                case 141:
                                case 143:
                                case 146:
                                case 176:
                                case 177:
                                case 178:
                                case 179:
                                case 180:
                                case 181:
                                case 182:
                                case 183:
                                case 214:
                                case 218:
                                case 219:
                                case 220:
                                case 221:
                                case 222:
                                case 223:
                                    response = new APIBaseResponse(GlobalConst.E_SUCCESS);
                                    if (responseMex.Data.Length >= 1)
                                    {
                                        response.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                    }
                                    break;
                                // Echo 147 builds an APICheckMKResponse. Entries 1 to 8 map in
                                // order to AdditionalErrorReason, TypeOfCode_13XX,
                                // KMCheckResult_2106, PlanedStatusOISMResult_2109,
                                // ResponseCodes_2105, KMCodeType_2100, KMId_2101 and
                                // KMProcessingMode_2102. Only KMId_2101 is kept as text; every
                                // other entry goes through int.Parse.
                                case 147:
                                    response = new APICheckMKResponse(GlobalConst.E_SUCCESS);
                                    if (responseMex.Data.Length >= 1)
                                    {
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
                                // Echo 64 reads entry 1 with bool.Parse. That accepts only the
                                // text True or False, in any letter case and with surrounding
                                // spaces, so a boxed bool works but a numeric 0 or 1 throws
                                // FormatException. Entry 2 becomes SessionNumber.
                                case 64:
                                    response = new APIXReportResponse(GlobalConst.E_SUCCESS);
                                    if (responseMex.Data.Length >= 3)
                                    {
                                        response.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                        (response as APIXReportResponse).IsDayOpen = bool.Parse(responseMex.Data[1].ToString());
                                        (response as APIXReportResponse).SessionNumber = int.Parse(responseMex.Data[2].ToString());
                                    }
                                    break;
                                // Echo 29 layout: operator code, then DocumentNumber as int in
                                // entry 1 and FiscalSignature as long in entry 2. long.Parse
                                // accepts values above 2,147,483,647, where int.Parse would throw
                                // OverflowException.
                                case 29:
                                    response = new APIRegistrationOpenResponse(GlobalConst.E_SUCCESS);
                                    if (responseMex.Data.Length >= 3)
                                    {
                                        response.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                        (response as APIRegistrationOpenResponse).DocumentNumber = int.Parse(responseMex.Data[1].ToString());
                                        (response as APIRegistrationOpenResponse).FiscalSignature = long.Parse(responseMex.Data[2].ToString());
                                    }
                                    break;
                                // Echo 30 fills an APIRegistrationCloseResponse from entries 0 to
                                // 4: operator code, session number, document number, fiscal
                                // signature as long, and CashierName. The cashier name is the
                                // entry's text, copied without any conversion.
                                case 30:
                                    response = new APIRegistrationCloseResponse(GlobalConst.E_SUCCESS);
                                    if (responseMex.Data.Length >= 3)
                                    {
                                        response.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                        (response as APIRegistrationCloseResponse).SessionNumber = int.Parse(responseMex.Data[1].ToString());
                                        (response as APIRegistrationCloseResponse).DocumentNumber = int.Parse(responseMex.Data[2].ToString());
                                        (response as APIRegistrationCloseResponse).FiscalSignature = long.Parse(responseMex.Data[3].ToString());
                                        (response as APIRegistrationCloseResponse).CashierName = responseMex.Data[4].ToString();
                                    }
                                    break;
                                // Echo 217 uses the same five-entry layout as echo 30 and echo 65,
                                // only written into an APIOpenFiscalDayResponse: SessionNumber in
                                // entry 1, DocumentNumber in entry 2, FiscalSignature as long in
                                // entry 3 and CashierName text in entry 4.
                                case 217:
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
                                // Echo 65 repeats that five-entry layout into an
                                // APIZReportResponse, so a change to one of these three cases
                                // usually has a twin in the other two.
                                case 65:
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
                                // Echo 31 mirrors echo 29: DocumentNumber in entry 1 and a long
                                // FiscalSignature in entry 2, stored on an
                                // APIGetReportPaymentResponse.
                                case 31:
                                    response = new APIGetReportPaymentResponse(GlobalConst.E_SUCCESS);
                                    if (responseMex.Data.Length >= 3)
                                    {
                                        response.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                        (response as APIGetReportPaymentResponse).DocumentNumber = int.Parse(responseMex.Data[1].ToString());
                                        (response as APIGetReportPaymentResponse).FiscalSignature = long.Parse(responseMex.Data[2].ToString());
                                    }
                                    break;
                                // Echo codes 66 and 67 give only an operator code. The effect is
                                // identical to the large group above.
                                case 66:
                                case 67:
                                    response = new APIBaseResponse(GlobalConst.E_SUCCESS);
                                    if (responseMex.Data.Length >= 1)
                                    {
                                        response.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                    }
                                    break;
                                // Echo 216 is handled the same way as 66 and 67; having it as a
                                // separate case changes nothing in the result.
                                case 216:
                                    response = new APIBaseResponse(GlobalConst.E_SUCCESS);
                                    if (responseMex.Data.Length >= 1)
                                    {
                                        response.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                    }
                                    break;
                                // Echo codes 80 and 81 share APIDWResponse: entry 1 is
                                // ThroughDocumentNumber and entry 2, read as long, is
                                // CashInDrawer. Amounts are stored exactly as the printer sends
                                // them, with no scaling.
                                case 80:
                                case 81:
                                    response = new APIDWResponse(GlobalConst.E_SUCCESS);
                                    if (responseMex.Data.Length >= 3)
                                    {
                                        response.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                        (response as APIDWResponse).ThroughDocumentNumber = int.Parse(responseMex.Data[1].ToString());
                                        (response as APIDWResponse).CashInDrawer = long.Parse(responseMex.Data[2].ToString());
                                    }
                                    break;
                                // Echo 47 stores entry 1 as raw bytes on an
                                // APITestHardwareResponse, using the same direct byte[] cast as
                                // echo 9, so that entry must be a byte array.
                                case 47:
                                    response = new APITestHardwareResponse(GlobalConst.E_SUCCESS);
                                    if (responseMex.Data.Length >= 2)
                                    {
                                        response.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                        (response as APITestHardwareResponse).Value = (byte[])responseMex.Data[1];
                                    }
                                    break;
                                // Echo codes 73 and 75 again carry only the operator code.
                                case 73:
                                case 75:
                                    response = new APIBaseResponse(GlobalConst.E_SUCCESS);
                                    if (responseMex.Data.Length >= 1)
                                    {
                                        response.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                    }
                                    break;
                                // Echo 74 parses the size in entry 1 as long, so values past the
                                // int range still parse.
                                case 74:
                                    response = new APIFileGetSizeResponse(GlobalConst.E_SUCCESS);
                                    if (responseMex.Data.Length >= 2)
                                    {
                                        response.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                        (response as APIFileGetSizeResponse).Size = long.Parse(responseMex.Data[1].ToString());

                                    }
                                    break;

                                // Echo 76 returns bytes in entry 1 on an APIFileReadResponse, cast
                                // directly like echo 9. Because file commands are excluded from
                                // the logging points, these bytes pass through this method without
                                // a log line.
                                case 76:
                                    response = new APIFileReadResponse(GlobalConst.E_SUCCESS);
                                    if (responseMex.Data.Length >= 2)
                                    {
                                        response.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                        (response as APIFileReadResponse).Value = (byte[])responseMex.Data[1];
                                    }
                                    break;
                                // Echo 132 fills APIEntryReverseResponse with SubtotalAmount as
                                // long from entry 1, SessionNumber from entry 2 and DocumentNumber
                                // from entry 3. All four entries must be present, or the object
                                // keeps its default values.
                                case 132:
                                    response = new APIEntryReverseResponse(GlobalConst.E_SUCCESS);
                                    if (responseMex.Data.Length >= 4)
                                    {
                                        response.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                        (response as APIEntryReverseResponse).SubtotalAmount = long.Parse(responseMex.Data[1].ToString());
                                        (response as APIEntryReverseResponse).SessionNumber = int.Parse(responseMex.Data[2].ToString());
                                        (response as APIEntryReverseResponse).DocumentNumber = int.Parse(responseMex.Data[3].ToString());
                                    }
                                    break;
                                // Echo 145 and echo 144 below share a six-entry layout: operator
                                // code, subtotal, current discount, current add-on, session number
                                // and document number, with the three amounts parsed as long. Only
                                // the target type differs: APIItemModifierResponse here and
                                // APISubtotalModifierResponse for 144.
                                case 145:
                                    response = new APIItemModifierResponse(GlobalConst.E_SUCCESS);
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
                                // Same six-entry layout as echo 145, written into
                                // APISubtotalModifierResponse.
                                case 144:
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
                                // Echo 137 reads SubtotalAmount as long, then SessionNumber and
                                // DocumentNumber, from entries 1 to 3 into
                                // APICheckSubtotalResponse.
                                case 137:
                                    response = new APICheckSubtotalResponse(GlobalConst.E_SUCCESS);
                                    if (responseMex.Data.Length >= 4)
                                    {
                                        response.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                        (response as APICheckSubtotalResponse).SubtotalAmount = long.Parse(responseMex.Data[1].ToString());
                                        (response as APICheckSubtotalResponse).SessionNumber = int.Parse(responseMex.Data[2].ToString());
                                        (response as APICheckSubtotalResponse).DocumentNumber = int.Parse(responseMex.Data[3].ToString());
                                    }
                                    break;
                                // Echo 133 fills APICheckClosingResponse in this order:
                                // ChangeAmount, SessionNumber, CheckNumber, DocumentNumber,
                                // FiscalSignature, CashierName and QRcode in entries 1 to 7.
                                // ChangeAmount and FiscalSignature are parsed as long, while
                                // CashierName and QRcode are copied as text without parsing.
                                case 133:
                                    response = new APICheckClosingResponse(GlobalConst.E_SUCCESS);
                                    if (responseMex.Data.Length >= 7)
                                    {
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
                                // Echo 215 answers a last-error query directly and exposes
                                // LastErrorCode and LastErrorDescription. The follow-up query
                                // further down reads the same three positions from its own reply
                                // instead of going through this case.
                                case 215:
                                    response = new APILastErrorResponse(GlobalConst.E_SUCCESS);
                                    if (responseMex.Data.Length >= 3)
                                    {
                                        response.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                        (response as APILastErrorResponse).LastErrorCode = int.Parse(responseMex.Data[1].ToString());
                                        (response as APILastErrorResponse).LastErrorDescription = responseMex.Data[2].ToString();
                                    }
                                    break;
                                // The FM echo codes from here on share one pattern. The typed
                                // object is only created when Data has at least two entries, entry
                                // 1 is a byte[] block, and fields are cut from fixed offsets in
                                // that block. A shorter Data builds the typed object from
                                // responseMex.ErrorCode instead of E_SUCCESS and sets no fields.
                                // Indexing past the end of the block throws
                                // IndexOutOfRangeException, and the catch then returns the partly
                                // filled object already assigned to response.
                                case 224:
                                    if (responseMex.Data.Length >= 2)
                                    {
                                        APIFMStatusResponse fmStatus = new APIFMStatusResponse(GlobalConst.E_SUCCESS);
                                        response = fmStatus;
                                        fmStatus.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                        fmStatus.FMData = (byte[])responseMex.Data[1];
                                        // Bytes 0 to 4 of the block map one to one to
                                        // FMStateOfLife, FMRecentDocument, FMDocumentData,
                                        // FMShiftStatus and FMFlagsandWarnings, each kept as the
                                        // raw byte value.
                                        fmStatus.FMStateOfLife = fmStatus.FMData[0];
                                        fmStatus.FMRecentDocument = fmStatus.FMData[1];
                                        fmStatus.FMDocumentData = fmStatus.FMData[2];
                                        fmStatus.FMShiftStatus = fmStatus.FMData[3];
                                        fmStatus.FMFlagsandWarnings = fmStatus.FMData[4];
                                        // Bytes 10 to 25 (Skip 10, Take 16) hold a 16-byte field
                                        // that GarraVio.GetUnicodeStringFromBytes turns into
                                        // FMNumber. Take returns fewer bytes without throwing when
                                        // the block is short, so a 20-byte block passes only bytes
                                        // 10 to 19.
                                        fmStatus.FMNumber = GarraVio.GetUnicodeStringFromBytes(fmStatus.FMData.Skip(10).Take(16).ToArray());
                                        // The four bytes taken are read as a 32-bit number.
                                        // BitConverter uses machine byte order, which is
                                        // little-endian on Windows, so bytes 2C 01 00 00 give 300.
                                        fmStatus.FMLastDocumentNumber = BitConverter.ToInt32(fmStatus.FMData.Skip(26).Take(4).ToArray(), 0);
                                        // Date and time come from bytes 5 to 9 in year, month,
                                        // day, hour, minute order, the year being the byte value
                                        // added to 2000, with seconds fixed at zero. A zero month
                                        // or day, or any other out-of-range field, makes the
                                        // DateTime constructor throw ArgumentOutOfRangeException.
                                        // Since this runs last, all the other FM fields are
                                        // already set by then.
                                        fmStatus.FMDateTime = new DateTime(2000 + fmStatus.FMData[5], fmStatus.FMData[6], fmStatus.FMData[7], fmStatus.FMData[8], fmStatus.FMData[9], 0);
                                    }
                                    else
                                    {
                                        response = new APIFMStatusResponse(responseMex.ErrorCode);
                                    }
                                    break;
                                // Echo 225 takes the first 16 bytes of the block as FMSerialNumber
                                // text. Any bytes after that are kept only in FMData.
                                case 225:
                                    if (responseMex.Data.Length >= 2)
                                    {
                                        APIFMSerialNumberResponse fmSerialNumber = new APIFMSerialNumberResponse(GlobalConst.E_SUCCESS);
                                        response = fmSerialNumber;
                                        fmSerialNumber.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                        fmSerialNumber.FMData = (byte[])responseMex.Data[1];
                                        fmSerialNumber.FMSerialNumber = GarraVio.GetUnicodeStringFromBytes(fmSerialNumber.FMData.Take(16).ToArray());
                                    }
                                    else
                                    {
                                        response = new APIFMSerialNumberResponse(responseMex.ErrorCode);
                                    }
                                    break;
                                // Echo 226 stores FMAvailableRegs from byte 3 and FMPerformedRegs
                                // from byte 4. It then builds FMExpirationDate from bytes 0 to 2
                                // in year-offset, month, day order. The date is set last, so an
                                // invalid date throws only after both counts are stored.
                                case 226:
                                    if (responseMex.Data.Length >= 2)
                                    {
                                        APIFMExpireResponse fmExpire = new APIFMExpireResponse(GlobalConst.E_SUCCESS);
                                        response = fmExpire;
                                        fmExpire.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                        fmExpire.FMData = (byte[])responseMex.Data[1];
                                        fmExpire.FMAvailableRegs = fmExpire.FMData[3];
                                        fmExpire.FMPerformedRegs = fmExpire.FMData[4];
                                        fmExpire.FMExpirationDate = new DateTime(2000 + fmExpire.FMData[0], fmExpire.FMData[1], fmExpire.FMData[2]);
                                    }
                                    else
                                    {
                                        response = new APIFMExpireResponse(responseMex.ErrorCode);
                                    }
                                    break;
                                // Echo 228 block layout: byte 0 FMDataExchangeStatus, byte 1
                                // FMStateOfExchange, bytes 2 to 3 a 16-bit count, bytes 4 to 7 a
                                // 32-bit document number, and bytes 8 to 12 a date and time in
                                // year-offset, month, day, hour, minute order. The block therefore
                                // needs at least 13 bytes.
                                case 228:
                                    if (responseMex.Data.Length >= 2)
                                    {
                                        APIFMOFDStatusResponse fmOfdStatus = new APIFMOFDStatusResponse(GlobalConst.E_SUCCESS);
                                        response = fmOfdStatus;
                                        fmOfdStatus.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                        fmOfdStatus.FMData = (byte[])responseMex.Data[1];
                                        fmOfdStatus.FMDataExchangeStatus = fmOfdStatus.FMData[0];
                                        fmOfdStatus.FMStateOfExchange = fmOfdStatus.FMData[1];
                                        // BitConverter.ToInt16 reads two bytes in machine byte
                                        // order. On a little-endian host the bytes 0A 00 give 10
                                        // and 00 01 give 256. Values from 32,768 upward come out
                                        // negative because the result is signed.
                                        fmOfdStatus.FMQuantityForTramsmition = BitConverter.ToInt16(fmOfdStatus.FMData.Skip(2).Take(2).ToArray(), 0);
                                        fmOfdStatus.FMFirstFDNumberToTransmition = BitConverter.ToInt32(fmOfdStatus.FMData.Skip(4).Take(4).ToArray(), 0);
                                        // Seconds are fixed at zero, and the year byte is added to
                                        // 2000, as in the other FM date fields.
                                        fmOfdStatus.FMFirstFDDateToTransmition = new DateTime(2000 + fmOfdStatus.FMData[8], fmOfdStatus.FMData[9], fmOfdStatus.FMData[10], fmOfdStatus.FMData[11], fmOfdStatus.FMData[12], 0);
                                    }
                                    else
                                    {
                                        response = new APIFMOFDStatusResponse(responseMex.ErrorCode);
                                    }
                                    break;
                                // Echo 236 keeps FMSessionState from byte 0 and reads two signed
                                // 16-bit values: FMSessionNumber from bytes 1 to 2 and FMFDNumber
                                // from bytes 3 to 4, in the same machine byte order as above.
                                case 236:
                                    if (responseMex.Data.Length >= 2)
                                    {
                                        APIFMRecentSessionParamsResponse fmSessionParams = new APIFMRecentSessionParamsResponse(GlobalConst.E_SUCCESS);
                                        response = fmSessionParams;
                                        fmSessionParams.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                        fmSessionParams.FMData = (byte[])responseMex.Data[1];
                                        fmSessionParams.FMSessionState = fmSessionParams.FMData[0];
                                        fmSessionParams.FMSessionNumber = BitConverter.ToInt16(fmSessionParams.FMData.Skip(1).Take(2).ToArray(), 0);
                                        fmSessionParams.FMFDNumber = BitConverter.ToInt16(fmSessionParams.FMData.Skip(3).Take(2).ToArray(), 0);
                                    }
                                    else
                                    {
                                        response = new APIFMRecentSessionParamsResponse(responseMex.ErrorCode);
                                    }
                                    break;
                                // Echo 197 reads two 32-bit counters from bytes 0 to 3 and bytes 4
                                // to 7. MCResource is optional: a nine-byte block supplies it from
                                // byte 8, while an eight-byte block leaves it at its default.
                                case 197:
                                    if (responseMex.Data.Length >= 2)
                                    {
                                        APIFMGetFreeMemoryResponse fmFreeMemory = new APIFMGetFreeMemoryResponse(GlobalConst.E_SUCCESS);
                                        response = fmFreeMemory;
                                        fmFreeMemory.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                        fmFreeMemory.FMData = (byte[])responseMex.Data[1];
                                        fmFreeMemory.FM5YearsResource_NUM = BitConverter.ToInt32(fmFreeMemory.FMData.Take(4).ToArray(), 0);
                                        fmFreeMemory.FM30DaysResource_Kb = BitConverter.ToInt32(fmFreeMemory.FMData.Skip(4).Take(4).ToArray(), 0);
                                        if (fmFreeMemory.FMData.Length > 8)
                                        {
                                            fmFreeMemory.MCResource = fmFreeMemory.FMData[8];
                                        }
                                    }
                                    else
                                    {
                                        response = new APIFMGetFreeMemoryResponse(responseMex.ErrorCode);
                                    }
                                    break;
                                // Echo 227 splits the block into 16 bytes of FMVersion text and an
                                // FMType byte at offset 16, so the block needs at least 17 bytes
                                // for FMType to be read.
                                case 227:
                                    if (responseMex.Data.Length >= 2)
                                    {
                                        APIFMVersionResponse fmVersion = new APIFMVersionResponse(GlobalConst.E_SUCCESS);
                                        response = fmVersion;
                                        fmVersion.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                        fmVersion.FMData = (byte[])responseMex.Data[1];
                                        fmVersion.FMVersion = GarraVio.GetUnicodeStringFromBytes(fmVersion.FMData.Take(16).ToArray());
                                        fmVersion.FMType = fmVersion.FMData[16];
                                    }
                                    else
                                    {
                                        response = new APIFMVersionResponse(responseMex.ErrorCode);
                                    }
                                    break;
                                // Echo 231 reads a single signed 16-bit count from the first two
                                // bytes into FMNotACKEDDocs.
                                case 231:
                                    if (responseMex.Data.Length >= 2)
                                    {
                                        APIFMGetNACKCountResponse fmNackCount = new APIFMGetNACKCountResponse(GlobalConst.E_SUCCESS);
                                        response = fmNackCount;
                                        fmNackCount.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                        fmNackCount.FMData = (byte[])responseMex.Data[1];
                                        fmNackCount.FMNotACKEDDocs = BitConverter.ToInt16(fmNackCount.FMData.Take(2).ToArray(), 0);
                                    }
                                    else
                                    {
                                        response = new APIFMGetNACKCountResponse(responseMex.ErrorCode);
                                    }
                                    break;
                                // Echo 195 keeps two single bytes: FMCurrentFFD from offset 0 and
                                // FMPossibleFFD from offset 1.
                                case 195:
                                    if (responseMex.Data.Length >= 2)
                                    {
                                        APIFMGetFormatResponse fmFormat = new APIFMGetFormatResponse(GlobalConst.E_SUCCESS);
                                        response = fmFormat;
                                        fmFormat.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                        fmFormat.FMData = (byte[])responseMex.Data[1];
                                        fmFormat.FMCurrentFFD = fmFormat.FMData[0];
                                        fmFormat.FMPossibleFFD = fmFormat.FMData[1];
                                    }
                                    else
                                    {
                                        response = new APIFMGetFormatResponse(responseMex.ErrorCode);
                                    }
                                    break;
                                // Echo 201 copies bytes 0 to 5 as individual status fields and
                                // reads a 16-bit queue count from bytes 6 to 7, so the block must
                                // hold at least eight bytes.
                                case 201:
                                    if (responseMex.Data.Length >= 2)
                                    {
                                        APIFMStatusMCResponse fmStatusMC = new APIFMStatusMCResponse(GlobalConst.E_SUCCESS);
                                        response = fmStatusMC;
                                        fmStatusMC.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                        fmStatusMC.FMData = (byte[])responseMex.Data[1];
                                        fmStatusMC.FMStateOfMCVerification = fmStatusMC.FMData[0];
                                        fmStatusMC.FMStateOfMCRealization = fmStatusMC.FMData[1];
                                        fmStatusMC.FMFlagsForWorkwithMC = fmStatusMC.FMData[2];
                                        fmStatusMC.FMQuantityResultsOfMCVerifications = fmStatusMC.FMData[3];
                                        fmStatusMC.FMQuantityOfMC = fmStatusMC.FMData[4];
                                        fmStatusMC.FMWarningOfStorageForMC = fmStatusMC.FMData[5];
                                        // The count is a signed 16-bit value in machine byte
                                        // order, so on a little-endian host 03 00 gives 3.
                                        fmStatusMC.FMQuantityonMCNotificationsinQueue = BitConverter.ToInt16(fmStatusMC.FMData.Skip(6).Take(2).ToArray(), 0);
                                    }
                                    else
                                    {
                                        response = new APIFMStatusMCResponse(responseMex.ErrorCode);
                                    }
                                    break;
                                // Echo 202 reads its fields out of block order: byte 0 state,
                                // bytes 1 to 2 queue count, bytes 3 to 6 a 32-bit number, byte 12
                                // the filling percentage, and bytes 7 to 11 a date and time.
                                // Because the percentage is assigned before the date, it is still
                                // set when the date bytes turn out to be invalid.
                                case 202:
                                    if (responseMex.Data.Length >= 2)
                                    {
                                        APIFMNotificationsMCResponse fmNotificationsMC = new APIFMNotificationsMCResponse(GlobalConst.E_SUCCESS);
                                        response = fmNotificationsMC;
                                        fmNotificationsMC.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                        fmNotificationsMC.FMData = (byte[])responseMex.Data[1];
                                        fmNotificationsMC.FMStateOfMCNotificationsTransmission = fmNotificationsMC.FMData[0];
                                        fmNotificationsMC.FMQuantityOfNotificationsinQueue = BitConverter.ToInt16(fmNotificationsMC.FMData.Skip(1).Take(2).ToArray(), 0);
                                        fmNotificationsMC.FMFNumberOfRecentNotification = BitConverter.ToInt32(fmNotificationsMC.FMData.Skip(3).Take(4).ToArray(), 0);
                                        fmNotificationsMC.FMPercentageOfNotoficationAreaFilling = fmNotificationsMC.FMData[12];
                                        fmNotificationsMC.FMDateTimeOfRecentNotification = new DateTime(2000 + fmNotificationsMC.FMData[7], fmNotificationsMC.FMData[8], fmNotificationsMC.FMData[9], fmNotificationsMC.FMData[10], fmNotificationsMC.FMData[11], 0);
                                    }
                                    else
                                    {
                                        response = new APIFMNotificationsMCResponse(responseMex.ErrorCode);
                                    }
                                    break;
                                // These FM echo codes get no decoding at all. The caller receives
                                // APIFMResponse with the raw block in FMData and must read the
                                // bytes itself. Short replies again carry responseMex.ErrorCode
                                // instead of E_SUCCESS.
                                case 192:
                                case 193:
                                case 194:
                                case 196:
                                case 198:
                                case 199:
                                case 200:
                                case 207:
                                case 229:
                                case 230:
                                case 232:
                                case 233:
                                case 234:
                                case 235:
                                case 239:
                                    if (responseMex.Data.Length >= 2)
                                    {
                                        response = new APIFMResponse(GlobalConst.E_SUCCESS);
                                        response.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                        (response as APIFMResponse).FMData = (byte[])responseMex.Data[1];
                                    }
                                    else
                                    {
                                        response = new APIFMResponse(responseMex.ErrorCode);
                                    }
                                    break;
                                // Echo 240 stores its date bytes in day, month, year-offset, hour,
                                // minute order, the reverse of the FM blocks above. The seconds
                                // byte is optional: a five-byte block yields seconds 0, and a
                                // six-byte block takes seconds from byte 5.
                                case 240:
                                    response = new APIGetDateResponse(GlobalConst.E_SUCCESS);
                                    if (responseMex.Data.Length >= 2)
                                    {
                                        response.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                        byte[] dateData = (byte[])responseMex.Data[1];
                                        int second = 0;
                                        if (dateData.Length >= 6)
                                        {
                                            second = dateData[5];
                                        }
                                        (response as APIGetDateResponse).Date = new DateTime(2000 + dateData[2], dateData[1], dateData[0], dateData[3], dateData[4], second);
                                    }
                                    break;
                                // Echo 241 unpacks three flag bytes from entries 1, 2 and 3 and a
                                // battery reading from entry 4. Entries 1 to 3 are unboxed with a
                                // (byte) cast, so each must be a boxed byte; a boxed int in the
                                // same place throws InvalidCastException.
                                case 241:
                                    response = new APIPrinterStatusResponse(GlobalConst.E_SUCCESS);
                                    if (responseMex.Data.Length >= 4)
                                    {
                                        APIPrinterStatusResponse printerStatus = response as APIPrinterStatusResponse;
                                        printerStatus.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                        byte printerFlags = (byte)responseMex.Data[1];
                                        printerStatus.CoverOpen = (printerFlags & 1) != 0;
                                        // Some bits are inverted: a clear bit 1 means paper is
                                        // present. For printerFlags 0x05, binary 101, bit 0 sets
                                        // CoverOpen, bit 1 is clear so PaperPresent is true, and
                                        // bit 2 sets PaperNearEnd.
                                        printerStatus.PaperPresent = ((printerFlags >> 1) & 1) == 0;
                                        printerStatus.PaperNearEnd = ((printerFlags >> 2) & 1) != 0;
                                        printerStatus.CutterError = ((printerFlags >> 3) & 1) != 0;
                                        printerStatus.VirtualPaperNearEnd = ((printerFlags >> 4) & 1) != 0;
                                        printerStatus.EmitterMotor_VKP80 = ((printerFlags >> 5) & 1) != 0;
                                        // Bit 6 is also read inverted, so CashDrawerOpenStatus is
                                        // true when that bit is clear. Bit 7 of this byte is not
                                        // read.
                                        printerStatus.CashDrawerOpenStatus = ((printerFlags >> 6) & 1) == 0;
                                        // In the fiscal byte, bits 0 and 3 are not read, and bit 2
                                        // is inverted for DateNotSet. For fiscalFlags 0x82, binary
                                        // 1000 0010, DayOpen and PrinterIdle are true, and
                                        // DateNotSet is also true because bit 2 is clear.
                                        byte fiscalFlags = (byte)responseMex.Data[2];
                                        printerStatus.DayOpen = ((fiscalFlags >> 1) & 1) != 0;
                                        printerStatus.DateNotSet = ((fiscalFlags >> 2) & 1) == 0;
                                        printerStatus.ResetNeeded = ((fiscalFlags >> 4) & 1) != 0;
                                        printerStatus.HWInitJumperOn = ((fiscalFlags >> 5) & 1) != 0;
                                        printerStatus.Serialized = ((fiscalFlags >> 6) & 1) != 0;
                                        printerStatus.PrinterIdle = ((fiscalFlags >> 7) & 1) != 0;
                                        // In the job byte, bit 2 is skipped and every bit that is
                                        // read means true when set. For jobFlags 0x41, binary 0100
                                        // 0001, Printing and PaperJam are true and the other job
                                        // flags are false.
                                        byte jobFlags = (byte)responseMex.Data[3];
                                        printerStatus.Printing = (jobFlags & 1) != 0;
                                        printerStatus.PrinterError = ((jobFlags >> 1) & 1) != 0;
                                        printerStatus.FWUpdateWaiting = ((jobFlags >> 3) & 1) != 0;
                                        printerStatus.UpdDeviceJSONReady = ((jobFlags >> 4) & 1) != 0;
                                        printerStatus.UpdActionJSONReady = ((jobFlags >> 5) & 1) != 0;
                                        printerStatus.PaperJam = ((jobFlags >> 6) & 1) != 0;
                                        printerStatus.TicketOut = ((jobFlags >> 7) & 1) != 0;
                                        // Entry 4 is parsed as a count of thousandths and divided
                                        // by 1000m, so the text 3050 becomes 3.05 as a decimal.
                                        printerStatus.CMOSBatteryVoltage = decimal.Parse(responseMex.Data[4].ToString()) / 1000m;
                                    }
                                    break;
                                // For echo 242, a Status of 0 stores the fixed DateTime(1, 1, 1,
                                // 1, 1, 1) instead of decoding entry 3. That value differs from
                                // DateTime.MinValue in its time part, so a check against it must
                                // use the same constructor values. Any other status decodes six
                                // bytes in day, month, year-offset, hour, minute, second order.
                                case 242:
                                    response = new APIShiftStatusResponse(GlobalConst.E_SUCCESS);
                                    if (responseMex.Data.Length >= 4)
                                    {
                                        APIShiftStatusResponse shiftStatus = response as APIShiftStatusResponse;
                                        shiftStatus.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                        shiftStatus.Status = int.Parse(responseMex.Data[1].ToString());
                                        shiftStatus.Number = int.Parse(responseMex.Data[2].ToString());
                                        if (shiftStatus.Status == 0)
                                        {
                                            shiftStatus.ExpireDate = new DateTime(1, 1, 1, 1, 1, 1);
                                        }
                                        else
                                        {
                                            byte[] expireData = (byte[])responseMex.Data[3];
                                            // expireData must hold at least six bytes, or indexing
                                            // byte 5 throws. Day comes from byte 0 and the year
                                            // offset from byte 2, the same order as echo 240.
                                            shiftStatus.ExpireDate = new DateTime(2000 + expireData[2], expireData[1], expireData[0], expireData[3], expireData[4], expireData[5]);
                                        }
                                    }
                                    break;
                                // Echo 243 turns entries 1 and 2 into booleans by comparing their
                                // integer value with zero, so any nonzero number counts as true.
                                // Entry 3 is kept as the integer FiscalReceiptStep.
                                case 243:
                                    response = new APIReceiptStatusResponse(GlobalConst.E_SUCCESS);
                                    if (responseMex.Data.Length >= 4)
                                    {
                                        response.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                        (response as APIReceiptStatusResponse).FiscalReceiptInProgress = int.Parse(responseMex.Data[1].ToString()) != 0;
                                        (response as APIReceiptStatusResponse).NotFiscalReceiptInProgress = int.Parse(responseMex.Data[2].ToString()) != 0;
                                        (response as APIReceiptStatusResponse).FiscalReceiptStep = int.Parse(responseMex.Data[3].ToString());
                                    }
                                    break;
                                // Echo 244 reads entry 1 as a byte[] date in day, month,
                                // year-offset, hour, minute order with seconds fixed at zero. It
                                // then reads DocumentNumber and a long DocumentAmount.
                                case 244:
                                    response = new APILastReceiptDataResponse(GlobalConst.E_SUCCESS);
                                    if (responseMex.Data.Length >= 4)
                                    {
                                        response.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                        byte[] receiptDate = (byte[])responseMex.Data[1];
                                        (response as APILastReceiptDataResponse).Date = new DateTime(2000 + receiptDate[2], receiptDate[1], receiptDate[0], receiptDate[3], receiptDate[4], 0);
                                        (response as APILastReceiptDataResponse).DocumentNumber = int.Parse(responseMex.Data[2].ToString());
                                        (response as APILastReceiptDataResponse).DocumentAmount = long.Parse(responseMex.Data[3].ToString());
                                    }
                                    break;
                                // Echo 245 picks one of two layouts by entry count. From 63 to 70
                                // entries, Data is read as APIGrandTotalStatusResponse with five
                                // payment amounts per operation type. At 71 or more, it is read as
                                // APIGrandTotalStatusApplicationResponse, which adds Payment6 and
                                // Payment7 to each of the four operation types; those eight extra
                                // amounts are the step from 63 to 71 and shift every later index.
                                // Fewer than 63 entries leave a bare success APIBaseResponse with
                                // no operator code.
                                case 245:
                                    response = new APIBaseResponse(GlobalConst.E_SUCCESS);
                                    // In the 63-entry layout each operation block is 13 entries:
                                    // ticket count, total, five payments and six VAT amounts. Sale
                                    // starts at entry 2, sale return at 15, purchase at 28 and
                                    // purchase return at 41, and the correction counters fill
                                    // entries 54 to 62.
                                    if (responseMex.Data.Length >= 63 && responseMex.Data.Length < 71)
                                    {
                                        APIGrandTotalStatusResponse grandTotal = new APIGrandTotalStatusResponse(GlobalConst.E_SUCCESS);
                                        response = grandTotal;
                                        grandTotal.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                        grandTotal.OperationTotalCount = int.Parse(responseMex.Data[1].ToString());
                                        grandTotal.SaleTicketCount = int.Parse(responseMex.Data[2].ToString());
                                        grandTotal.SalePaymentAmounts = long.Parse(responseMex.Data[3].ToString());
                                        grandTotal.SalePayment1Amount = long.Parse(responseMex.Data[4].ToString());
                                        grandTotal.SalePayment2Amount = long.Parse(responseMex.Data[5].ToString());
                                        grandTotal.SalePayment3Amount = long.Parse(responseMex.Data[6].ToString());
                                        grandTotal.SalePayment4Amount = long.Parse(responseMex.Data[7].ToString());
                                        grandTotal.SalePayment5Amount = long.Parse(responseMex.Data[8].ToString());
                                        grandTotal.SaleVat1Amount = long.Parse(responseMex.Data[9].ToString());
                                        grandTotal.SaleVat2Amount = long.Parse(responseMex.Data[10].ToString());
                                        grandTotal.SaleVat3Amount = long.Parse(responseMex.Data[11].ToString());
                                        grandTotal.SaleVat4Amount = long.Parse(responseMex.Data[12].ToString());
                                        grandTotal.SaleVat5Amount = long.Parse(responseMex.Data[13].ToString());
                                        grandTotal.SaleVat6Amount = long.Parse(responseMex.Data[14].ToString());
                                        grandTotal.SaleReturnTicketCount = int.Parse(responseMex.Data[15].ToString());
                                        grandTotal.SaleReturnPaymentAmounts = long.Parse(responseMex.Data[16].ToString());
                                        grandTotal.SaleReturnPayment1Amount = long.Parse(responseMex.Data[17].ToString());
                                        grandTotal.SaleReturnPayment2Amount = long.Parse(responseMex.Data[18].ToString());
                                        grandTotal.SaleReturnPayment3Amount = long.Parse(responseMex.Data[19].ToString());
                                        grandTotal.SaleReturnPayment4Amount = long.Parse(responseMex.Data[20].ToString());
                                        grandTotal.SaleReturnPayment5Amount = long.Parse(responseMex.Data[21].ToString());
                                        grandTotal.SaleReturnVat1Amount = long.Parse(responseMex.Data[22].ToString());
                                        grandTotal.SaleReturnVat2Amount = long.Parse(responseMex.Data[23].ToString());
                                        grandTotal.SaleReturnVat3Amount = long.Parse(responseMex.Data[24].ToString());
                                        grandTotal.SaleReturnVat4Amount = long.Parse(responseMex.Data[25].ToString());
                                        grandTotal.SaleReturnVat5Amount = long.Parse(responseMex.Data[26].ToString());
                                        grandTotal.SaleReturnVat6Amount = long.Parse(responseMex.Data[27].ToString());
                                        grandTotal.PurchaseTicketCount = int.Parse(responseMex.Data[28].ToString());
                                        grandTotal.PurchasePaymentAmounts = long.Parse(responseMex.Data[29].ToString());
                                        grandTotal.PurchasePayment1Amount = long.Parse(responseMex.Data[30].ToString());
                                        grandTotal.PurchasePayment2Amount = long.Parse(responseMex.Data[31].ToString());
                                        grandTotal.PurchasePayment3Amount = long.Parse(responseMex.Data[32].ToString());
                                        grandTotal.PurchasePayment4Amount = long.Parse(responseMex.Data[33].ToString());
                                        grandTotal.PurchasePayment5Amount = long.Parse(responseMex.Data[34].ToString());
                                        grandTotal.PurchaseVat1Amount = long.Parse(responseMex.Data[35].ToString());
                                        grandTotal.PurchaseVat2Amount = long.Parse(responseMex.Data[36].ToString());
                                        grandTotal.PurchaseVat3Amount = long.Parse(responseMex.Data[37].ToString());
                                        grandTotal.PurchaseVat4Amount = long.Parse(responseMex.Data[38].ToString());
                                        grandTotal.PurchaseVat5Amount = long.Parse(responseMex.Data[39].ToString());
                                        grandTotal.PurchaseVat6Amount = long.Parse(responseMex.Data[40].ToString());
                                        grandTotal.PurchaseReturnTicketCount = int.Parse(responseMex.Data[41].ToString());
                                        grandTotal.PurchaseReturnPaymentAmounts = long.Parse(responseMex.Data[42].ToString());
                                        grandTotal.PurchaseReturnPayment1Amount = long.Parse(responseMex.Data[43].ToString());
                                        grandTotal.PurchaseReturnPayment2Amount = long.Parse(responseMex.Data[44].ToString());
                                        grandTotal.PurchaseReturnPayment3Amount = long.Parse(responseMex.Data[45].ToString());
                                        grandTotal.PurchaseReturnPayment4Amount = long.Parse(responseMex.Data[46].ToString());
                                        grandTotal.PurchaseReturnPayment5Amount = long.Parse(responseMex.Data[47].ToString());
                                        grandTotal.PurchaseReturnVat1Amount = long.Parse(responseMex.Data[48].ToString());
                                        grandTotal.PurchaseReturnVat2Amount = long.Parse(responseMex.Data[49].ToString());
                                        grandTotal.PurchaseReturnVat3Amount = long.Parse(responseMex.Data[50].ToString());
                                        grandTotal.PurchaseReturnVat4Amount = long.Parse(responseMex.Data[51].ToString());
                                        grandTotal.PurchaseReturnVat5Amount = long.Parse(responseMex.Data[52].ToString());
                                        grandTotal.PurchaseReturnVat6Amount = long.Parse(responseMex.Data[53].ToString());
                                        grandTotal.CorrectionTotalCount = int.Parse(responseMex.Data[54].ToString());
                                        grandTotal.SaleCorrectionCount = int.Parse(responseMex.Data[55].ToString());
                                        grandTotal.SaleCorrectionAmount = long.Parse(responseMex.Data[56].ToString());
                                        grandTotal.SaleReturnCorrectionCount = int.Parse(responseMex.Data[57].ToString());
                                        grandTotal.SaleReturnCorrectionAmount = long.Parse(responseMex.Data[58].ToString());
                                        grandTotal.PurchaseCorrectionCount = int.Parse(responseMex.Data[59].ToString());
                                        grandTotal.PurchaseCorrectionAmount = long.Parse(responseMex.Data[60].ToString());
                                        grandTotal.PurchaseReturnCorrectionCount = int.Parse(responseMex.Data[61].ToString());
                                        grandTotal.PurchaseReturnCorrectionAmount = long.Parse(responseMex.Data[62].ToString());
                                    }
                                    else if (responseMex.Data.Length >= 71)
                                    {
                                        // In the 71-entry layout each block is 15 entries because
                                        // of the two added payments. Sale starts at entry 2, sale
                                        // return at 17, purchase at 32 and purchase return at 47,
                                        // and the correction counters move to entries 62 to 70.
                                        APIGrandTotalStatusApplicationResponse grandTotalApplication = new APIGrandTotalStatusApplicationResponse(GlobalConst.E_SUCCESS);
                                        response = grandTotalApplication;
                                        grandTotalApplication.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                        grandTotalApplication.OperationTotalCount = int.Parse(responseMex.Data[1].ToString());
                                        grandTotalApplication.SaleTicketCount = int.Parse(responseMex.Data[2].ToString());
                                        grandTotalApplication.SalePaymentAmounts = long.Parse(responseMex.Data[3].ToString());
                                        grandTotalApplication.SalePayment1Amount = long.Parse(responseMex.Data[4].ToString());
                                        grandTotalApplication.SalePayment2Amount = long.Parse(responseMex.Data[5].ToString());
                                        grandTotalApplication.SalePayment3Amount = long.Parse(responseMex.Data[6].ToString());
                                        grandTotalApplication.SalePayment4Amount = long.Parse(responseMex.Data[7].ToString());
                                        grandTotalApplication.SalePayment5Amount = long.Parse(responseMex.Data[8].ToString());
                                        grandTotalApplication.SalePayment6Amount = long.Parse(responseMex.Data[9].ToString());
                                        grandTotalApplication.SalePayment7Amount = long.Parse(responseMex.Data[10].ToString());
                                        grandTotalApplication.SaleVat1Amount = long.Parse(responseMex.Data[11].ToString());
                                        grandTotalApplication.SaleVat2Amount = long.Parse(responseMex.Data[12].ToString());
                                        grandTotalApplication.SaleVat3Amount = long.Parse(responseMex.Data[13].ToString());
                                        grandTotalApplication.SaleVat4Amount = long.Parse(responseMex.Data[14].ToString());
                                        grandTotalApplication.SaleVat5Amount = long.Parse(responseMex.Data[15].ToString());
                                        grandTotalApplication.SaleVat6Amount = long.Parse(responseMex.Data[16].ToString());
                                        grandTotalApplication.SaleReturnTicketCount = int.Parse(responseMex.Data[17].ToString());
                                        grandTotalApplication.SaleReturnPaymentAmounts = long.Parse(responseMex.Data[18].ToString());
                                        grandTotalApplication.SaleReturnPayment1Amount = long.Parse(responseMex.Data[19].ToString());
                                        grandTotalApplication.SaleReturnPayment2Amount = long.Parse(responseMex.Data[20].ToString());
                                        grandTotalApplication.SaleReturnPayment3Amount = long.Parse(responseMex.Data[21].ToString());
                                        grandTotalApplication.SaleReturnPayment4Amount = long.Parse(responseMex.Data[22].ToString());
                                        grandTotalApplication.SaleReturnPayment5Amount = long.Parse(responseMex.Data[23].ToString());
                                        grandTotalApplication.SaleReturnPayment6Amount = long.Parse(responseMex.Data[24].ToString());
                                        grandTotalApplication.SaleReturnPayment7Amount = long.Parse(responseMex.Data[25].ToString());
                                        grandTotalApplication.SaleReturnVat1Amount = long.Parse(responseMex.Data[26].ToString());
                                        grandTotalApplication.SaleReturnVat2Amount = long.Parse(responseMex.Data[27].ToString());
                                        grandTotalApplication.SaleReturnVat3Amount = long.Parse(responseMex.Data[28].ToString());
                                        grandTotalApplication.SaleReturnVat4Amount = long.Parse(responseMex.Data[29].ToString());
                                        grandTotalApplication.SaleReturnVat5Amount = long.Parse(responseMex.Data[30].ToString());
                                        grandTotalApplication.SaleReturnVat6Amount = long.Parse(responseMex.Data[31].ToString());
                                        grandTotalApplication.PurchaseTicketCount = int.Parse(responseMex.Data[32].ToString());
                                        grandTotalApplication.PurchasePaymentAmounts = long.Parse(responseMex.Data[33].ToString());
                                        grandTotalApplication.PurchasePayment1Amount = long.Parse(responseMex.Data[34].ToString());
                                        grandTotalApplication.PurchasePayment2Amount = long.Parse(responseMex.Data[35].ToString());
                                        grandTotalApplication.PurchasePayment3Amount = long.Parse(responseMex.Data[36].ToString());
                                        grandTotalApplication.PurchasePayment4Amount = long.Parse(responseMex.Data[37].ToString());
                                        grandTotalApplication.PurchasePayment5Amount = long.Parse(responseMex.Data[38].ToString());
                                        grandTotalApplication.PurchasePayment6Amount = long.Parse(responseMex.Data[39].ToString());
                                        grandTotalApplication.PurchasePayment7Amount = long.Parse(responseMex.Data[40].ToString());
                                        grandTotalApplication.PurchaseVat1Amount = long.Parse(responseMex.Data[41].ToString());
                                        grandTotalApplication.PurchaseVat2Amount = long.Parse(responseMex.Data[42].ToString());
                                        grandTotalApplication.PurchaseVat3Amount = long.Parse(responseMex.Data[43].ToString());
                                        grandTotalApplication.PurchaseVat4Amount = long.Parse(responseMex.Data[44].ToString());
                                        grandTotalApplication.PurchaseVat5Amount = long.Parse(responseMex.Data[45].ToString());
                                        grandTotalApplication.PurchaseVat6Amount = long.Parse(responseMex.Data[46].ToString());
                                        grandTotalApplication.PurchaseReturnTicketCount = int.Parse(responseMex.Data[47].ToString());
                                        grandTotalApplication.PurchaseReturnPaymentAmounts = long.Parse(responseMex.Data[48].ToString());
                                        grandTotalApplication.PurchaseReturnPayment1Amount = long.Parse(responseMex.Data[49].ToString());
                                        grandTotalApplication.PurchaseReturnPayment2Amount = long.Parse(responseMex.Data[50].ToString());
                                        grandTotalApplication.PurchaseReturnPayment3Amount = long.Parse(responseMex.Data[51].ToString());
                                        grandTotalApplication.PurchaseReturnPayment4Amount = long.Parse(responseMex.Data[52].ToString());
                                        grandTotalApplication.PurchaseReturnPayment5Amount = long.Parse(responseMex.Data[53].ToString());
                                        grandTotalApplication.PurchaseReturnPayment6Amount = long.Parse(responseMex.Data[54].ToString());
                                        grandTotalApplication.PurchaseReturnPayment7Amount = long.Parse(responseMex.Data[55].ToString());
                                        grandTotalApplication.PurchaseReturnVat1Amount = long.Parse(responseMex.Data[56].ToString());
                                        grandTotalApplication.PurchaseReturnVat2Amount = long.Parse(responseMex.Data[57].ToString());
                                        grandTotalApplication.PurchaseReturnVat3Amount = long.Parse(responseMex.Data[58].ToString());
                                        grandTotalApplication.PurchaseReturnVat4Amount = long.Parse(responseMex.Data[59].ToString());
                                        grandTotalApplication.PurchaseReturnVat5Amount = long.Parse(responseMex.Data[60].ToString());
                                        grandTotalApplication.PurchaseReturnVat6Amount = long.Parse(responseMex.Data[61].ToString());
                                        grandTotalApplication.CorrectionTotalCount = int.Parse(responseMex.Data[62].ToString());
                                        grandTotalApplication.SaleCorrectionCount = int.Parse(responseMex.Data[63].ToString());
                                        grandTotalApplication.SaleCorrectionAmount = long.Parse(responseMex.Data[64].ToString());
                                        grandTotalApplication.SaleReturnCorrectionCount = int.Parse(responseMex.Data[65].ToString());
                                        grandTotalApplication.SaleReturnCorrectionAmount = long.Parse(responseMex.Data[66].ToString());
                                        grandTotalApplication.PurchaseCorrectionCount = int.Parse(responseMex.Data[67].ToString());
                                        grandTotalApplication.PurchaseCorrectionAmount = long.Parse(responseMex.Data[68].ToString());
                                        grandTotalApplication.PurchaseReturnCorrectionCount = int.Parse(responseMex.Data[69].ToString());
                                        grandTotalApplication.PurchaseReturnCorrectionAmount = long.Parse(responseMex.Data[70].ToString());
                                    }
                                    break;
                                // Echo 246 uses exactly the same two layouts and thresholds as
                                // echo 245, but fills the day-total classes instead of the
                                // grand-total ones. The index maps are written out once per echo
                                // code, so a layout change must be made in both places.
                                case 246:
                                    response = new APIBaseResponse(GlobalConst.E_SUCCESS);
                                    // As with echo 245, 63 to 70 entries select the five-payment
                                    // layout, and fewer than 63 leave a bare success
                                    // APIBaseResponse.
                                    if (responseMex.Data.Length >= 63 && responseMex.Data.Length < 71)
                                    {
                                        APIDayTotalStatusResponse dayTotal = new APIDayTotalStatusResponse(GlobalConst.E_SUCCESS);
                                        response = dayTotal;
                                        dayTotal.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                        dayTotal.OperationTotalCount = int.Parse(responseMex.Data[1].ToString());
                                        dayTotal.SaleTicketCount = int.Parse(responseMex.Data[2].ToString());
                                        dayTotal.SalePaymentAmounts = long.Parse(responseMex.Data[3].ToString());
                                        dayTotal.SalePayment1Amount = long.Parse(responseMex.Data[4].ToString());
                                        dayTotal.SalePayment2Amount = long.Parse(responseMex.Data[5].ToString());
                                        dayTotal.SalePayment3Amount = long.Parse(responseMex.Data[6].ToString());
                                        dayTotal.SalePayment4Amount = long.Parse(responseMex.Data[7].ToString());
                                        dayTotal.SalePayment5Amount = long.Parse(responseMex.Data[8].ToString());
                                        dayTotal.SaleVat1Amount = long.Parse(responseMex.Data[9].ToString());
                                        dayTotal.SaleVat2Amount = long.Parse(responseMex.Data[10].ToString());
                                        dayTotal.SaleVat3Amount = long.Parse(responseMex.Data[11].ToString());
                                        dayTotal.SaleVat4Amount = long.Parse(responseMex.Data[12].ToString());
                                        dayTotal.SaleVat5Amount = long.Parse(responseMex.Data[13].ToString());
                                        dayTotal.SaleVat6Amount = long.Parse(responseMex.Data[14].ToString());
                                        dayTotal.SaleReturnTicketCount = int.Parse(responseMex.Data[15].ToString());
                                        dayTotal.SaleReturnPaymentAmounts = long.Parse(responseMex.Data[16].ToString());
                                        dayTotal.SaleReturnPayment1Amount = long.Parse(responseMex.Data[17].ToString());
                                        dayTotal.SaleReturnPayment2Amount = long.Parse(responseMex.Data[18].ToString());
                                        dayTotal.SaleReturnPayment3Amount = long.Parse(responseMex.Data[19].ToString());
                                        dayTotal.SaleReturnPayment4Amount = long.Parse(responseMex.Data[20].ToString());
                                        dayTotal.SaleReturnPayment5Amount = long.Parse(responseMex.Data[21].ToString());
                                        dayTotal.SaleReturnVat1Amount = long.Parse(responseMex.Data[22].ToString());
                                        dayTotal.SaleReturnVat2Amount = long.Parse(responseMex.Data[23].ToString());
                                        dayTotal.SaleReturnVat3Amount = long.Parse(responseMex.Data[24].ToString());
                                        dayTotal.SaleReturnVat4Amount = long.Parse(responseMex.Data[25].ToString());
                                        dayTotal.SaleReturnVat5Amount = long.Parse(responseMex.Data[26].ToString());
                                        dayTotal.SaleReturnVat6Amount = long.Parse(responseMex.Data[27].ToString());
                                        dayTotal.PurchaseTicketCount = int.Parse(responseMex.Data[28].ToString());
                                        dayTotal.PurchasePaymentAmounts = long.Parse(responseMex.Data[29].ToString());
                                        dayTotal.PurchasePayment1Amount = long.Parse(responseMex.Data[30].ToString());
                                        dayTotal.PurchasePayment2Amount = long.Parse(responseMex.Data[31].ToString());
                                        dayTotal.PurchasePayment3Amount = long.Parse(responseMex.Data[32].ToString());
                                        dayTotal.PurchasePayment4Amount = long.Parse(responseMex.Data[33].ToString());
                                        dayTotal.PurchasePayment5Amount = long.Parse(responseMex.Data[34].ToString());
                                        dayTotal.PurchaseVat1Amount = long.Parse(responseMex.Data[35].ToString());
                                        dayTotal.PurchaseVat2Amount = long.Parse(responseMex.Data[36].ToString());
                                        dayTotal.PurchaseVat3Amount = long.Parse(responseMex.Data[37].ToString());
                                        dayTotal.PurchaseVat4Amount = long.Parse(responseMex.Data[38].ToString());
                                        dayTotal.PurchaseVat5Amount = long.Parse(responseMex.Data[39].ToString());
                                        dayTotal.PurchaseVat6Amount = long.Parse(responseMex.Data[40].ToString());
                                        dayTotal.PurchaseReturnTicketCount = int.Parse(responseMex.Data[41].ToString());
                                        dayTotal.PurchaseReturnPaymentAmounts = long.Parse(responseMex.Data[42].ToString());
                                        dayTotal.PurchaseReturnPayment1Amount = long.Parse(responseMex.Data[43].ToString());
                                        dayTotal.PurchaseReturnPayment2Amount = long.Parse(responseMex.Data[44].ToString());
                                        dayTotal.PurchaseReturnPayment3Amount = long.Parse(responseMex.Data[45].ToString());
                                        dayTotal.PurchaseReturnPayment4Amount = long.Parse(responseMex.Data[46].ToString());
                                        dayTotal.PurchaseReturnPayment5Amount = long.Parse(responseMex.Data[47].ToString());
                                        dayTotal.PurchaseReturnVat1Amount = long.Parse(responseMex.Data[48].ToString());
                                        dayTotal.PurchaseReturnVat2Amount = long.Parse(responseMex.Data[49].ToString());
                                        dayTotal.PurchaseReturnVat3Amount = long.Parse(responseMex.Data[50].ToString());
                                        dayTotal.PurchaseReturnVat4Amount = long.Parse(responseMex.Data[51].ToString());
                                        dayTotal.PurchaseReturnVat5Amount = long.Parse(responseMex.Data[52].ToString());
                                        dayTotal.PurchaseReturnVat6Amount = long.Parse(responseMex.Data[53].ToString());
                                        dayTotal.CorrectionTotalCount = int.Parse(responseMex.Data[54].ToString());
                                        dayTotal.SaleCorrectionCount = int.Parse(responseMex.Data[55].ToString());
                                        dayTotal.SaleCorrectionAmount = long.Parse(responseMex.Data[56].ToString());
                                        dayTotal.SaleReturnCorrectionCount = int.Parse(responseMex.Data[57].ToString());
                                        dayTotal.SaleReturnCorrectionAmount = long.Parse(responseMex.Data[58].ToString());
                                        dayTotal.PurchaseCorrectionCount = int.Parse(responseMex.Data[59].ToString());
                                        dayTotal.PurchaseCorrectionAmount = long.Parse(responseMex.Data[60].ToString());
                                        dayTotal.PurchaseReturnCorrectionCount = int.Parse(responseMex.Data[61].ToString());
                                        dayTotal.PurchaseReturnCorrectionAmount = long.Parse(responseMex.Data[62].ToString());
                                    }
                                    else if (responseMex.Data.Length >= 71)
                                    {
                                        // The block offsets here match the grand-total application
                                        // layout: sale at 2, sale return at 17, purchase at 32,
                                        // purchase return at 47, corrections at 62 to 70.
                                        APIDayTotalStatusApplicationResponse dayTotalApplication = new APIDayTotalStatusApplicationResponse(GlobalConst.E_SUCCESS);
                                        response = dayTotalApplication;
                                        dayTotalApplication.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                        dayTotalApplication.OperationTotalCount = int.Parse(responseMex.Data[1].ToString());
                                        dayTotalApplication.SaleTicketCount = int.Parse(responseMex.Data[2].ToString());
                                        dayTotalApplication.SalePaymentAmounts = long.Parse(responseMex.Data[3].ToString());
                                        dayTotalApplication.SalePayment1Amount = long.Parse(responseMex.Data[4].ToString());
                                        dayTotalApplication.SalePayment2Amount = long.Parse(responseMex.Data[5].ToString());
                                        dayTotalApplication.SalePayment3Amount = long.Parse(responseMex.Data[6].ToString());
                                        dayTotalApplication.SalePayment4Amount = long.Parse(responseMex.Data[7].ToString());
                                        dayTotalApplication.SalePayment5Amount = long.Parse(responseMex.Data[8].ToString());
                                        dayTotalApplication.SalePayment6Amount = long.Parse(responseMex.Data[9].ToString());
                                        dayTotalApplication.SalePayment7Amount = long.Parse(responseMex.Data[10].ToString());
                                        dayTotalApplication.SaleVat1Amount = long.Parse(responseMex.Data[11].ToString());
                                        dayTotalApplication.SaleVat2Amount = long.Parse(responseMex.Data[12].ToString());
                                        dayTotalApplication.SaleVat3Amount = long.Parse(responseMex.Data[13].ToString());
                                        dayTotalApplication.SaleVat4Amount = long.Parse(responseMex.Data[14].ToString());
                                        dayTotalApplication.SaleVat5Amount = long.Parse(responseMex.Data[15].ToString());
                                        dayTotalApplication.SaleVat6Amount = long.Parse(responseMex.Data[16].ToString());
                                        dayTotalApplication.SaleReturnTicketCount = int.Parse(responseMex.Data[17].ToString());
                                        dayTotalApplication.SaleReturnPaymentAmounts = long.Parse(responseMex.Data[18].ToString());
                                        dayTotalApplication.SaleReturnPayment1Amount = long.Parse(responseMex.Data[19].ToString());
                                        dayTotalApplication.SaleReturnPayment2Amount = long.Parse(responseMex.Data[20].ToString());
                                        dayTotalApplication.SaleReturnPayment3Amount = long.Parse(responseMex.Data[21].ToString());
                                        dayTotalApplication.SaleReturnPayment4Amount = long.Parse(responseMex.Data[22].ToString());
                                        dayTotalApplication.SaleReturnPayment5Amount = long.Parse(responseMex.Data[23].ToString());
                                        dayTotalApplication.SaleReturnPayment6Amount = long.Parse(responseMex.Data[24].ToString());
                                        dayTotalApplication.SaleReturnPayment7Amount = long.Parse(responseMex.Data[25].ToString());
                                        dayTotalApplication.SaleReturnVat1Amount = long.Parse(responseMex.Data[26].ToString());
                                        dayTotalApplication.SaleReturnVat2Amount = long.Parse(responseMex.Data[27].ToString());
                                        dayTotalApplication.SaleReturnVat3Amount = long.Parse(responseMex.Data[28].ToString());
                                        dayTotalApplication.SaleReturnVat4Amount = long.Parse(responseMex.Data[29].ToString());
                                        dayTotalApplication.SaleReturnVat5Amount = long.Parse(responseMex.Data[30].ToString());
                                        dayTotalApplication.SaleReturnVat6Amount = long.Parse(responseMex.Data[31].ToString());
                                        dayTotalApplication.PurchaseTicketCount = int.Parse(responseMex.Data[32].ToString());
                                        dayTotalApplication.PurchasePaymentAmounts = long.Parse(responseMex.Data[33].ToString());
                                        dayTotalApplication.PurchasePayment1Amount = long.Parse(responseMex.Data[34].ToString());
                                        dayTotalApplication.PurchasePayment2Amount = long.Parse(responseMex.Data[35].ToString());
                                        dayTotalApplication.PurchasePayment3Amount = long.Parse(responseMex.Data[36].ToString());
                                        dayTotalApplication.PurchasePayment4Amount = long.Parse(responseMex.Data[37].ToString());
                                        dayTotalApplication.PurchasePayment5Amount = long.Parse(responseMex.Data[38].ToString());
                                        dayTotalApplication.PurchasePayment6Amount = long.Parse(responseMex.Data[39].ToString());
                                        dayTotalApplication.PurchasePayment7Amount = long.Parse(responseMex.Data[40].ToString());
                                        dayTotalApplication.PurchaseVat1Amount = long.Parse(responseMex.Data[41].ToString());
                                        dayTotalApplication.PurchaseVat2Amount = long.Parse(responseMex.Data[42].ToString());
                                        dayTotalApplication.PurchaseVat3Amount = long.Parse(responseMex.Data[43].ToString());
                                        dayTotalApplication.PurchaseVat4Amount = long.Parse(responseMex.Data[44].ToString());
                                        dayTotalApplication.PurchaseVat5Amount = long.Parse(responseMex.Data[45].ToString());
                                        dayTotalApplication.PurchaseVat6Amount = long.Parse(responseMex.Data[46].ToString());
                                        dayTotalApplication.PurchaseReturnTicketCount = int.Parse(responseMex.Data[47].ToString());
                                        dayTotalApplication.PurchaseReturnPaymentAmounts = long.Parse(responseMex.Data[48].ToString());
                                        dayTotalApplication.PurchaseReturnPayment1Amount = long.Parse(responseMex.Data[49].ToString());
                                        dayTotalApplication.PurchaseReturnPayment2Amount = long.Parse(responseMex.Data[50].ToString());
                                        dayTotalApplication.PurchaseReturnPayment3Amount = long.Parse(responseMex.Data[51].ToString());
                                        dayTotalApplication.PurchaseReturnPayment4Amount = long.Parse(responseMex.Data[52].ToString());
                                        dayTotalApplication.PurchaseReturnPayment5Amount = long.Parse(responseMex.Data[53].ToString());
                                        dayTotalApplication.PurchaseReturnPayment6Amount = long.Parse(responseMex.Data[54].ToString());
                                        dayTotalApplication.PurchaseReturnPayment7Amount = long.Parse(responseMex.Data[55].ToString());
                                        dayTotalApplication.PurchaseReturnVat1Amount = long.Parse(responseMex.Data[56].ToString());
                                        dayTotalApplication.PurchaseReturnVat2Amount = long.Parse(responseMex.Data[57].ToString());
                                        dayTotalApplication.PurchaseReturnVat3Amount = long.Parse(responseMex.Data[58].ToString());
                                        dayTotalApplication.PurchaseReturnVat4Amount = long.Parse(responseMex.Data[59].ToString());
                                        dayTotalApplication.PurchaseReturnVat5Amount = long.Parse(responseMex.Data[60].ToString());
                                        dayTotalApplication.PurchaseReturnVat6Amount = long.Parse(responseMex.Data[61].ToString());
                                        dayTotalApplication.CorrectionTotalCount = int.Parse(responseMex.Data[62].ToString());
                                        dayTotalApplication.SaleCorrectionCount = int.Parse(responseMex.Data[63].ToString());
                                        dayTotalApplication.SaleCorrectionAmount = long.Parse(responseMex.Data[64].ToString());
                                        dayTotalApplication.SaleReturnCorrectionCount = int.Parse(responseMex.Data[65].ToString());
                                        dayTotalApplication.SaleReturnCorrectionAmount = long.Parse(responseMex.Data[66].ToString());
                                        dayTotalApplication.PurchaseCorrectionCount = int.Parse(responseMex.Data[67].ToString());
                                        dayTotalApplication.PurchaseCorrectionAmount = long.Parse(responseMex.Data[68].ToString());
                                        dayTotalApplication.PurchaseReturnCorrectionCount = int.Parse(responseMex.Data[69].ToString());
                                        dayTotalApplication.PurchaseReturnCorrectionAmount = long.Parse(responseMex.Data[70].ToString());
                                    }
                                    break;
                                // Echo 249 needs ten entries. NotTrasmittedCount comes from entry
                                // 1. Entries 2 to 9 hold four count-and-amount pairs for sale,
                                // sale return, purchase and purchase return, with each count as
                                // int and each amount as long.
                                case 249:
                                    response = new APINotTrasmittedCounterStatusResponse(GlobalConst.E_SUCCESS);
                                    if (responseMex.Data.Length >= 10)
                                    {
                                        APINotTrasmittedCounterStatusResponse notTransmitted = response as APINotTrasmittedCounterStatusResponse;
                                        notTransmitted.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                        notTransmitted.NotTrasmittedCount = int.Parse(responseMex.Data[1].ToString());
                                        notTransmitted.SaleTicketCount = int.Parse(responseMex.Data[2].ToString());
                                        notTransmitted.SaleAmount = long.Parse(responseMex.Data[3].ToString());
                                        notTransmitted.SaleReturnTicketCount = int.Parse(responseMex.Data[4].ToString());
                                        notTransmitted.SaleReturnAmount = long.Parse(responseMex.Data[5].ToString());
                                        notTransmitted.PurchaseTicketCount = int.Parse(responseMex.Data[6].ToString());
                                        notTransmitted.PurchaseAmount = long.Parse(responseMex.Data[7].ToString());
                                        notTransmitted.PurchaseReturnTicketCount = int.Parse(responseMex.Data[8].ToString());
                                        notTransmitted.PurchaseReturnAmount = long.Parse(responseMex.Data[9].ToString());
                                    }
                                    break;
                                // Echo 250 needs thirty entries: Cash in entry 1, then fourteen
                                // count-and-amount pairs. In order these are deposit, withdrawal,
                                // four void kinds in entries 6 to 13, and from entry 14 discount
                                // and add-on alternating for sale, sale return, purchase and
                                // purchase return. Each pair has the count first as int and the
                                // amount second as long.
                                case 250:
                                    response = new APIDrawerCounterStatusResponse(GlobalConst.E_SUCCESS);
                                    if (responseMex.Data.Length >= 30)
                                    {
                                        APIDrawerCounterStatusResponse drawerCounter = response as APIDrawerCounterStatusResponse;
                                        drawerCounter.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                        drawerCounter.Cash = long.Parse(responseMex.Data[1].ToString());
                                        drawerCounter.DepositCount = int.Parse(responseMex.Data[2].ToString());
                                        drawerCounter.DepositAmount = long.Parse(responseMex.Data[3].ToString());
                                        drawerCounter.WithdrawalCount = int.Parse(responseMex.Data[4].ToString());
                                        drawerCounter.WithdrawalAmount = long.Parse(responseMex.Data[5].ToString());
                                        drawerCounter.SaleVoidCount = int.Parse(responseMex.Data[6].ToString());
                                        drawerCounter.SaleVoidAmount = long.Parse(responseMex.Data[7].ToString());
                                        drawerCounter.SaleReturnVoidCount = int.Parse(responseMex.Data[8].ToString());
                                        drawerCounter.SaleReturnVoidAmount = long.Parse(responseMex.Data[9].ToString());
                                        drawerCounter.PurchaseVoidCount = int.Parse(responseMex.Data[10].ToString());
                                        drawerCounter.PurchaseVoidAmount = long.Parse(responseMex.Data[11].ToString());
                                        drawerCounter.PurchaseReturnVoidCount = int.Parse(responseMex.Data[12].ToString());
                                        drawerCounter.PurchaseReturnVoidAmount = long.Parse(responseMex.Data[13].ToString());
                                        drawerCounter.SaleDiscountCount = int.Parse(responseMex.Data[14].ToString());
                                        drawerCounter.SaleDiscountAmount = long.Parse(responseMex.Data[15].ToString());
                                        drawerCounter.SaleAddonCount = int.Parse(responseMex.Data[16].ToString());
                                        drawerCounter.SaleAddonAmount = long.Parse(responseMex.Data[17].ToString());
                                        drawerCounter.SaleReturnDiscountCount = int.Parse(responseMex.Data[18].ToString());
                                        drawerCounter.SaleReturnDiscountAmount = long.Parse(responseMex.Data[19].ToString());
                                        drawerCounter.SaleReturnAddonCount = int.Parse(responseMex.Data[20].ToString());
                                        drawerCounter.SaleReturnAddonAmount = long.Parse(responseMex.Data[21].ToString());
                                        drawerCounter.PurchaseDiscountCount = int.Parse(responseMex.Data[22].ToString());
                                        drawerCounter.PurchaseDiscountAmount = long.Parse(responseMex.Data[23].ToString());
                                        drawerCounter.PurchaseAddonCount = int.Parse(responseMex.Data[24].ToString());
                                        drawerCounter.PurchaseAddonAmount = long.Parse(responseMex.Data[25].ToString());
                                        drawerCounter.PurchaseReturnDiscountCount = int.Parse(responseMex.Data[26].ToString());
                                        drawerCounter.PurchaseReturnDiscountAmount = long.Parse(responseMex.Data[27].ToString());
                                        drawerCounter.PurchaseReturnAddonCount = int.Parse(responseMex.Data[28].ToString());
                                        drawerCounter.PurchaseReturnAddonAmount = long.Parse(responseMex.Data[29].ToString());
                                    }
                                    break;
                                // Echo 251 and echo 252 share one nine-entry layout: four
                                // count-and-amount pairs for sale, sale return, purchase and
                                // purchase return in entries 1 to 8.
                                case 251:
                                    response = new APIStatisticReportResponse(GlobalConst.E_SUCCESS);
                                    if (responseMex.Data.Length >= 9)
                                    {
                                        APIStatisticReportResponse statisticReport = response as APIStatisticReportResponse;
                                        statisticReport.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                        statisticReport.SaleCount = int.Parse(responseMex.Data[1].ToString());
                                        statisticReport.SaleAmount = long.Parse(responseMex.Data[2].ToString());
                                        statisticReport.SaleReturnCount = int.Parse(responseMex.Data[3].ToString());
                                        statisticReport.SaleReturnAmount = long.Parse(responseMex.Data[4].ToString());
                                        statisticReport.PurchaseCount = int.Parse(responseMex.Data[5].ToString());
                                        statisticReport.PurchaseAmount = long.Parse(responseMex.Data[6].ToString());
                                        statisticReport.PurchaseReturnCount = int.Parse(responseMex.Data[7].ToString());
                                        statisticReport.PurchaseReturnAmount = long.Parse(responseMex.Data[8].ToString());
                                    }
                                    break;
                                // Same layout as echo 251, written into
                                // APIStatisticDiscountReportResponse.
                                case 252:
                                    response = new APIStatisticDiscountReportResponse(GlobalConst.E_SUCCESS);
                                    if (responseMex.Data.Length >= 9)
                                    {
                                        APIStatisticDiscountReportResponse discountReport = response as APIStatisticDiscountReportResponse;
                                        discountReport.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                        discountReport.SaleCount = int.Parse(responseMex.Data[1].ToString());
                                        discountReport.SaleAmount = long.Parse(responseMex.Data[2].ToString());
                                        discountReport.SaleReturnCount = int.Parse(responseMex.Data[3].ToString());
                                        discountReport.SaleReturnAmount = long.Parse(responseMex.Data[4].ToString());
                                        discountReport.PurchaseCount = int.Parse(responseMex.Data[5].ToString());
                                        discountReport.PurchaseAmount = long.Parse(responseMex.Data[6].ToString());
                                        discountReport.PurchaseReturnCount = int.Parse(responseMex.Data[7].ToString());
                                        discountReport.PurchaseReturnAmount = long.Parse(responseMex.Data[8].ToString());
                                    }
                                    break;
                                // Echo 254 copies entries 1 to 8 into Data_00 through Data_07 with
                                // byte.Parse. Each entry's text must be a whole number from 0 to
                                // 255; 256 would throw OverflowException.
                                case 254:
                                    response = new APIStatisticAllowedDataResponse(GlobalConst.E_SUCCESS);
                                    if (responseMex.Data.Length >= 9)
                                    {
                                        APIStatisticAllowedDataResponse allowedData = response as APIStatisticAllowedDataResponse;
                                        allowedData.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                        allowedData.Data_00 = byte.Parse(responseMex.Data[1].ToString());
                                        allowedData.Data_01 = byte.Parse(responseMex.Data[2].ToString());
                                        allowedData.Data_02 = byte.Parse(responseMex.Data[3].ToString());
                                        allowedData.Data_03 = byte.Parse(responseMex.Data[4].ToString());
                                        allowedData.Data_04 = byte.Parse(responseMex.Data[5].ToString());
                                        allowedData.Data_05 = byte.Parse(responseMex.Data[6].ToString());
                                        allowedData.Data_06 = byte.Parse(responseMex.Data[7].ToString());
                                        allowedData.Data_07 = byte.Parse(responseMex.Data[8].ToString());
                                    }
                                    break;
                                // Echo 247 reads six long amounts from entries 1 to 6 and
                                // DocumentNumber from entry 7. IsOpen comes from entry 8 through
                                // bool.Parse, which needs the text True or False.
                                case 247:
                                    response = new APITicketTotalStatusResponse(GlobalConst.E_SUCCESS);
                                    if (responseMex.Data.Length >= 9)
                                    {
                                        APITicketTotalStatusResponse ticketTotal = response as APITicketTotalStatusResponse;
                                        ticketTotal.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                        ticketTotal.ExtraChargeAmount = long.Parse(responseMex.Data[1].ToString());
                                        ticketTotal.DiscountAmount = long.Parse(responseMex.Data[2].ToString());
                                        ticketTotal.VoidAmount = long.Parse(responseMex.Data[3].ToString());
                                        ticketTotal.ReturnAmount = long.Parse(responseMex.Data[4].ToString());
                                        ticketTotal.SubTotal = long.Parse(responseMex.Data[5].ToString());
                                        ticketTotal.Remainder = long.Parse(responseMex.Data[6].ToString());
                                        ticketTotal.DocumentNumber = int.Parse(responseMex.Data[7].ToString());
                                        ticketTotal.IsOpen = bool.Parse(responseMex.Data[8].ToString());
                                    }
                                    break;
                                // Echo 248 reads int fields from entries 1 to 4 and 6, while
                                // LastFDFiscalSignature in entry 5 is parsed as long.
                                case 248:
                                    response = new APITicketInfoResponse(GlobalConst.E_SUCCESS);
                                    if (responseMex.Data.Length >= 7)
                                    {
                                        APITicketInfoResponse ticketInfo = response as APITicketInfoResponse;
                                        ticketInfo.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                        ticketInfo.TicketType = int.Parse(responseMex.Data[1].ToString());
                                        ticketInfo.TicketDayCount = int.Parse(responseMex.Data[2].ToString());
                                        ticketInfo.DocumentDayCount = int.Parse(responseMex.Data[3].ToString());
                                        ticketInfo.LastFDDocumentNumber = int.Parse(responseMex.Data[4].ToString());
                                        ticketInfo.LastFDFiscalSignature = long.Parse(responseMex.Data[5].ToString());
                                        ticketInfo.ReasonOfdRefusal = int.Parse(responseMex.Data[6].ToString());
                                    }
                                    break;
                                // Echo 255 fills APIPrinterInfoResponse in stages by entry count
                                // rather than behind one guard. One entry gives only the operator
                                // code, fourteen or more add the identity fields and the counters,
                                // and eighteen or more add NumberOfOperators. The braces give this
                                // case its own scope for printerInfo and infoLength.
                                case 255:
                                    {
                                        response = new APIPrinterInfoResponse(GlobalConst.E_SUCCESS);
                                        APIPrinterInfoResponse printerInfo = response as APIPrinterInfoResponse;
                                        int infoLength = responseMex.Data.Length;
                                        if (infoLength >= 1)
                                        {
                                            printerInfo.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                        }
                                        if (infoLength >= 14)
                                        {
                                            printerInfo.Model = responseMex.Data[1].ToString();
                                            printerInfo.Version = responseMex.Data[2].ToString();
                                            // VersionMD5 comes from entry 13, out of order with
                                            // the fields around it, so inserting a field into this
                                            // layout must keep that index in mind.
                                            printerInfo.VersionMD5 = responseMex.Data[13].ToString();
                                            printerInfo.SerialNumber = responseMex.Data[3].ToString();
                                            printerInfo.State = int.Parse(responseMex.Data[4].ToString());
                                            printerInfo.ActualFM = responseMex.Data[5].ToString();
                                            // The integer is cast straight to FFDVersionEnum. The
                                            // cast does not check that the value names a defined
                                            // member, so an unknown number is stored as is.
                                            printerInfo.RegistrationProtocolVersion = (FFDVersionEnum)int.Parse(responseMex.Data[6].ToString());
                                            printerInfo.ECRVersion = responseMex.Data[7].ToString();
                                            printerInfo.IconCount = int.Parse(responseMex.Data[8].ToString());
                                            printerInfo.PrinterDot = int.Parse(responseMex.Data[9].ToString());
                                            printerInfo.IconWidthMaxValue = int.Parse(responseMex.Data[10].ToString());
                                            printerInfo.IconHeigthMaxValue = int.Parse(responseMex.Data[11].ToString());
                                            printerInfo.IconKbMaxValue = int.Parse(responseMex.Data[12].ToString());
                                        }
                                        if (infoLength >= 14)
                                        {
                                            printerInfo.PowerOnCounter = long.Parse(responseMex.Data[14].ToString());
                                            printerInfo.CutCounter = long.Parse(responseMex.Data[15].ToString());
                                            printerInfo.PrintedPapaer = long.Parse(responseMex.Data[16].ToString());
                                        }
                                        if (infoLength >= 18)
                                        {
                                            printerInfo.NumberOfOperators = int.Parse(responseMex.Data[17].ToString());
                                        }
                                    }
                                    break;
                                // Echo 72 reports file-system geometry. VolumeFreeKb is computed
                                // from bytes per sector, sectors per cluster and free clusters,
                                // entries 4, 3 and 2, rather than read from the reply.
                                case 72:
                                    response = new APIDiskInfoResponse(GlobalConst.E_SUCCESS);
                                    if (responseMex.Data.Length >= 7)
                                    {
                                        APIDiskInfoResponse diskInfo = response as APIDiskInfoResponse;
                                        diskInfo.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                        diskInfo.TotalClusters = int.Parse(responseMex.Data[1].ToString());
                                        diskInfo.FreeClusters = int.Parse(responseMex.Data[2].ToString());
                                        diskInfo.SectorPerClusters = int.Parse(responseMex.Data[3].ToString());
                                        diskInfo.BytesPerSectors = int.Parse(responseMex.Data[4].ToString());
                                        diskInfo.RootDirectories = int.Parse(responseMex.Data[5].ToString());
                                        diskInfo.FileSystemType = int.Parse(responseMex.Data[6].ToString());
                                        // The first factor is widened to long, so the whole
                                        // product is 64-bit. 4096 bytes × 64 sectors × 100,000
                                        // clusters is 26,214,400,000, beyond the int range, and
                                        // dividing by 1024 gives 25,600,000 KB, which fits back
                                        // into int. With 512 × 8 × 1000 the product is 4,096,000
                                        // bytes, or 4000 KB.
                                        diskInfo.VolumeFreeKb = (int)((long)int.Parse(responseMex.Data[4].ToString()) * int.Parse(responseMex.Data[3].ToString()) * int.Parse(responseMex.Data[2].ToString()) / 1024);
                                    }
                                    break;
                                // Echo 38 parses the three ping statuses, the four last-connection
                                // results and ActualTimeout as ushort, so negative text or values
                                // above 65,535 throw OverflowException. Last1206, Last1068 and
                                // LastOFDError are plain ints.
                                case 38:
                                    response = new APIServerStatusResponse(GlobalConst.E_SUCCESS);
                                    if (responseMex.Data.Length >= 7)
                                    {
                                        APIServerStatusResponse serverStatus = response as APIServerStatusResponse;
                                        serverStatus.OperatorCode = int.Parse(responseMex.Data[0].ToString());
                                        serverStatus.OFDPingStatus = ushort.Parse(responseMex.Data[1].ToString());
                                        serverStatus.OISMPingStatus = ushort.Parse(responseMex.Data[2].ToString());
                                        serverStatus.ASOKPPingStatus = ushort.Parse(responseMex.Data[3].ToString());
                                        serverStatus.OFDLastRealConnectionResult = ushort.Parse(responseMex.Data[4].ToString());
                                        serverStatus.OISMMCLastRealConnectionResult = ushort.Parse(responseMex.Data[5].ToString());
                                        serverStatus.OISMNotifyLastRealConnectionResult = ushort.Parse(responseMex.Data[6].ToString());
                                        serverStatus.ASOKPLastRealConnectionResult = ushort.Parse(responseMex.Data[7].ToString());
                                        serverStatus.ActualTimeout = ushort.Parse(responseMex.Data[8].ToString());
                                        serverStatus.Last1206 = int.Parse(responseMex.Data[9].ToString());
                                        serverStatus.Last1068 = int.Parse(responseMex.Data[10].ToString());
                                        serverStatus.LastOFDError = int.Parse(responseMex.Data[11].ToString());
                                    }
                                    break;

                            }

                            // After parsing, a reply whose own error code differs from E_SUCCESS
                            // triggers a second exchange that asks the printer for its last error.
                            // The typed response built above is kept, and only OperatorCode,
                            // ErrorCode and ErrorDescription are overwritten, so callers still get
                            // the parsed fields with the error. This step is skipped when the
                            // request was itself the last-error command, so a failing last-error
                            // request does not set off another one.
                            if (requestMex.Command != BeldaZaConst.SCMD_GET_LAST_ERROR
                                && operationResult.OperationIsOK
                                && responseMex.ErrorCode != GlobalConst.E_SUCCESS)
                            {

                                    // Waits 50 milliseconds between the failed command and the
                                    // follow-up request on the same port, blocking the calling
                                    // thread for that time.
                                    System.Threading.Thread.Sleep(50);
                                    // The follow-up request carries only the operator password
                                    // bytes as data; nothing from requestMex is repeated.
                                    BeldaZaRequestMessage getErrorRequestMessage = new BeldaZaRequestMessage(BeldaZaConst.SCMD_GET_LAST_ERROR);
                                    BeldaZaResponseMessage getLastErrorResponseMessage = new BeldaZaResponseMessage();
                                    List<byte> data2Send = new List<byte>();
                                    data2Send.AddRange(operatorPassword);
                                    getErrorRequestMessage.Data = data2Send.ToArray();
                                    // Uses the same parser and the same _port by reference, so any
                                    // port object the first exchange left in the field is used
                                    // again here.
                                    OperationResult getLastErrorOperationResult = BeldaZaProtocolParser.SendProtocolMessage(ref _port, getErrorRequestMessage, out getLastErrorResponseMessage);
                                    if (getLastErrorResponseMessage != null && getLastErrorOperationResult.OperationIsOK)
                                    {
                                        AppLog.LogMessageOnFile("SendCommandToPrinter -> getLastErrorResponseMessage -> OperationIsOK");
                                        // The follow-up reply must hold operator code, error code
                                        // and description text in entries 0 to 2. With fewer
                                        // entries the whole typed response is replaced through
                                        // CreateErrorResponse with E_PROTOCOL_ERROR, which drops
                                        // the fields parsed from the first reply.
                                        if (getLastErrorResponseMessage.Data.Length >= 3)
                                        {
                                            // ErrorCode comes from the last-error reply, not from
                                            // responseMex, so the caller sees the printer's last
                                            // recorded error. The description starts as that
                                            // reply's raw text before any lookup is appended.
                                            response.OperatorCode = int.Parse(getLastErrorResponseMessage.Data[0].ToString());
                                            response.ErrorCode = int.Parse(getLastErrorResponseMessage.Data[1].ToString());
                                            response.ErrorDescription = string.Format("{0}", getLastErrorResponseMessage.Data[2]);

                                            // Three error codes use their own lookup keys, G_3501,
                                            // G_2432 and G_2083, instead of the echo-code key used
                                            // for every other error. For 3501, every parenthesised
                                            // group is extracted, so a description such as 'fail
                                            // (12) and (7)' yields '12;7'. The final text is the
                                            // raw description, a colon, and what
                                            // Re6Cache.Current.GetErorrDescription returns for
                                            // that key and list.
                                            if (response.ErrorCode == 3501)
                                            {
                                                Regex regex3501 = new Regex(@"\((.*?)\)");
                                                string error3501Code = string.Join(";", regex3501.Matches(response.ErrorDescription).Cast<Match>().Select(x => x.Value.Replace("(", "").Replace(")", "")).ToArray());
                                                response.ErrorDescription = string.Format("{0}: {1}", getLastErrorResponseMessage.Data[2], Re6Cache.Current.GetErorrDescription("G_3501", error3501Code));
                                            }
                                            else if (response.ErrorCode == 2432)
                                            {
                                                // For 2432 the pattern captures an opening
                                                // parenthesis and at most one following character,
                                                // and the brackets are then stripped. So '(7)'
                                                // contributes '7', and two groups give a
                                                // semicolon-joined pair such as '7;9'.
                                                Regex regex2432 = new Regex(@"\((.?)");
                                                string error2432Code = string.Join(";", regex2432.Matches(response.ErrorDescription).Cast<Match>().Select(x => x.Value.Replace("(", "").Replace(")", "")).ToArray());
                                                response.ErrorDescription = string.Format("{0}: {1}", getLastErrorResponseMessage.Data[2], Re6Cache.Current.GetErorrDescription("G_2432", error2432Code));
                                            }
                                            else if (response.ErrorCode == 2083)
                                            {
                                                // Same extraction as for 2432, looked up under the
                                                // G_2083 key.
                                                Regex regex2083 = new Regex(@"\((.?)");
                                                string error2083Code = string.Join(";", regex2083.Matches(response.ErrorDescription).Cast<Match>().Select(x => x.Value.Replace("(", "").Replace(")", "")).ToArray());
                                                response.ErrorDescription = string.Format("{0}: {1}", getLastErrorResponseMessage.Data[2], Re6Cache.Current.GetErorrDescription("G_2083", error2083Code));
                                            }
                                            else if (response.ErrorCode != GlobalConst.E_SUCCESS)
                                            {
                                                // Any other code that differs from E_SUCCESS uses
                                                // the full-parenthesis extraction shown for 3501 and
                                                // looks up the detail by echo code. A last-error
                                                // reply reporting E_SUCCESS matches none of these
                                                // branches and keeps the raw text as its
                                                // description.
                                                Regex r = new Regex(@"\((.*?)\)");
                                                string errorCode = string.Join(";", r.Matches(response.ErrorDescription).Cast<Match>().Select(x => x.Value.Replace("(", "").Replace(")", "")).ToArray());
                                                // The lookup key is the echo code in uppercase
                                                // hexadecimal followed by h, so CommandEco 133 gives
                                                // 85h and 241 gives F1h. It is the first reply's
                                                // echo code, not the last-error reply's.
                                                string eco = $"{responseMex.CommandEco:X}h";
                                                response.ErrorDescription = string.Format("{0}: {1}", getLastErrorResponseMessage.Data[2], Re6Cache.Current.GetErorrDescription(eco, errorCode));
                                            }
                                        }

                                        else
                                        {
                                            // The follow-up reply arrived but was too short. Its
                                            // entry count is logged and also written into the
                                            // description passed to CreateErrorResponse.
                                            AppLog.LogMessageOnFile("SendCommandToPrinter -> getLastErrorResponseMessage -> data length {0}", getLastErrorResponseMessage.Data.Length);
                                            response = CreateErrorResponse(requestMex.Command, new APIBaseResponse(GlobalConst.E_PROTOCOL_ERROR) { ErrorDescription = string.Format("Custom RUS Get Last Error Response Message data length:{0}", getLastErrorResponseMessage.Data.Length) });
                                        }
                                    }
                                    else if (getLastErrorResponseMessage == null)
                                    {
                                        // A null follow-up reply is reported with its own message
                                        // and again replaces the typed response.
                                        AppLog.LogMessageOnFile("SendCommandToPrinter -> getLastErrorResponseMessage -> Response Message null");
                                        response = CreateErrorResponse(requestMex.Command, new APIBaseResponse(GlobalConst.E_PROTOCOL_ERROR) { ErrorDescription = "Custom RUS Get Last Error Response Message null" });
                                    }
                                    else
                                    {
                                        // The follow-up reply exists but its transport failed. Its
                                        // error code is logged and placed in the description text,
                                        // while the base response handed to CreateErrorResponse
                                        // carries E_PROTOCOL_ERROR.
                                        AppLog.LogMessageOnFile("SendCommandToPrinter -> getLastErrorResponseMessage -> {0}", getLastErrorResponseMessage.ErrorCode);
                                        response = CreateErrorResponse(requestMex.Command, new APIBaseResponse(GlobalConst.E_PROTOCOL_ERROR) { ErrorDescription = string.Format("Custom RUS Get Last Error Response Message error code:{0}", getLastErrorResponseMessage.ErrorCode) });
                                    }
                            }
                        }
                        else if (responseMex == null)
                        {
                            // The first exchange produced no reply object. CreateErrorResponse
                            // receives null as its base response, the same as for a closed port.
                            AppLog.LogMessageOnFile("SendCommandToPrinter -> Response Message null");
                            response = CreateErrorResponse(requestMex.Command, null);
                        }
                        else
                        {
                            // The transport failed but a reply object is present. Its error code
                            // is logged unless the command is a file read or write, and
                            // operationResult.Message becomes the description.
                            if (!(requestMex.Command == BeldaZaConst.SCMD_FILE_READ || requestMex.Command == BeldaZaConst.SCMD_FILE_WRITE))
                            {
                                AppLog.LogMessageOnFile("SendCommandToPrinter -> {0}", responseMex.ErrorCode);
                            }
                            response = CreateErrorResponse(requestMex.Command, new APIBaseResponse(GlobalConst.E_PROTOCOL_ERROR) { ErrorDescription = operationResult.Message });
                        }
                    }
                    else
                    {
                        // Closed port: nothing is sent and nothing is logged before
                        // CreateErrorResponse builds the result.
                        response = CreateErrorResponse(requestMex.Command, null);
                    }
                }
                catch (Exception ex)
                {
                    // Any exception inside the exchange is logged and swallowed, including
                    // FormatException, OverflowException, InvalidCastException or
                    // IndexOutOfRangeException from the parsing above. The method then returns
                    // whatever response held when the exception fired: the initial success object
                    // if no case had assigned one yet, or a partly filled typed object otherwise.
                    AppLog.LogMessageOnFile(ex);
                }
            }

            // Single exit point, returning the outcome of the password check, the parsing, the
            // follow-up query or the error mapping above.
            return response;
        }
        #endregion
    }
}
