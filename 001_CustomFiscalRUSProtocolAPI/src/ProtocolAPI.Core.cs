using Custom.Fiscal.RUSProtocolAPI.BeldaZa;
using Custom.Fiscal.RUSProtocolAPI.Comunication;
using Custom.Fiscal.RUSProtocolAPI.Enums;
using Custom.Fiscal.RUSProtocolAPI.Log;
using Custom.Fiscal.RUSProtocolAPI.PrinterCodePages;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace Custom.Fiscal.RUSProtocolAPI
{
    /// <summary>
    /// Core part of ProtocolAPI: the link to the printer, the shared payload buffers and the
    /// helpers every command builder uses.
    /// </summary>
    public partial class ProtocolAPI
    {
        #region Shared fields
        private List<byte> tmpData;
        private List<byte> tmpData2;
        private long tmpLongValue;
        private PortInterface _port;

        /// <summary>
        /// Response type of each command echo that has one of its own; every other command answers
        /// with APIBaseResponse.
        /// </summary>
        private static readonly Dictionary<Type, byte[]> responseTypes = new Dictionary<Type, byte[]>
        {
            { typeof(APIGetPrinterParamValueResponse), new byte[] { 0x04, 0x09 } },
            { typeof(APICheckMKResponse), new byte[] { 0x93 } },
            { typeof(APIXReportResponse), new byte[] { 0x40 } },
            { typeof(APIRegistrationOpenResponse), new byte[] { 0x1D } },
            { typeof(APIRegistrationCloseResponse), new byte[] { 0x1E } },
            { typeof(APIOpenFiscalDayResponse), new byte[] { 0xD9 } },
            { typeof(APIZReportResponse), new byte[] { 0x41 } },
            { typeof(APIGetReportPaymentResponse), new byte[] { 0x1F } },
            { typeof(APIDWResponse), new byte[] { 0x50, 0x51 } },
            { typeof(APITestHardwareResponse), new byte[] { 0x2F } },
            { typeof(APIFileGetSizeResponse), new byte[] { 0x4A } },
            { typeof(APIFileReadResponse), new byte[] { 0x4C } },
            { typeof(APIEntryReverseResponse), new byte[] { 0x84 } },
            { typeof(APIItemModifierResponse), new byte[] { 0x91 } },
            { typeof(APISubtotalModifierResponse), new byte[] { 0x90 } },
            { typeof(APICheckSubtotalResponse), new byte[] { 0x89 } },
            { typeof(APICheckClosingResponse), new byte[] { 0x85 } },
            { typeof(APILastErrorResponse), new byte[] { 0xD7 } },
            { typeof(APIFMStatusResponse), new byte[] { 0xE0 } },
            { typeof(APIFMSerialNumberResponse), new byte[] { 0xE1 } },
            { typeof(APIFMExpireResponse), new byte[] { 0xE2 } },
            { typeof(APIFMOFDStatusResponse), new byte[] { 0xE4 } },
            { typeof(APIFMRecentSessionParamsResponse), new byte[] { 0xEC } },
            { typeof(APIFMGetFreeMemoryResponse), new byte[] { 0xC5 } },
            { typeof(APIFMVersionResponse), new byte[] { 0xE3 } },
            { typeof(APIFMGetNACKCountResponse), new byte[] { 0xE7 } },
            { typeof(APIFMGetFormatResponse), new byte[] { 0xC3 } },
            { typeof(APIFMStatusMCResponse), new byte[] { 0xC9 } },
            { typeof(APIFMNotificationsMCResponse), new byte[] { 0xCA } },
            { typeof(APIFMResponse), new byte[] { 0xC0, 0xC1, 0xC2, 0xC4, 0xC6, 0xC7, 0xC8, 0xCF, 0xE5, 0xE6, 0xE8, 0xE9, 0xEA, 0xEB, 0xEF } },
            { typeof(APIGetDateResponse), new byte[] { 0xF0 } },
            { typeof(APIPrinterStatusResponse), new byte[] { 0xF1 } },
            { typeof(APIShiftStatusResponse), new byte[] { 0xF2 } },
            { typeof(APIReceiptStatusResponse), new byte[] { 0xF3 } },
            { typeof(APILastReceiptDataResponse), new byte[] { 0xF4 } },
            { typeof(APINotTrasmittedCounterStatusResponse), new byte[] { 0xF9 } },
            { typeof(APIDrawerCounterStatusResponse), new byte[] { 0xFA } },
            { typeof(APIStatisticReportResponse), new byte[] { 0xFB } },
            { typeof(APIStatisticDiscountReportResponse), new byte[] { 0xFC } },
            { typeof(APIStatisticAllowedDataResponse), new byte[] { 0xFE } },
            { typeof(APITicketTotalStatusResponse), new byte[] { 0xF7 } },
            { typeof(APITicketInfoResponse), new byte[] { 0xF8 } },
            { typeof(APIPrinterInfoResponse), new byte[] { 0xFF } },
            { typeof(APIDiskInfoResponse), new byte[] { 0x48 } },
            { typeof(APIServerStatusResponse), new byte[] { 0x26 } },
        };
        #endregion

        /// <summary>
        /// Creates the link object; call Open before sending commands.
        /// </summary>
        public ProtocolAPI()
        {
            tmpData = new List<byte>();
            tmpData2 = new List<byte>();
            _port = new PortInterface();
            GarraVio.InitializeGarraVio();
        }

        /// <summary>
        /// Opens the link: for Ethernet the parameters are the port number and the IP address; for
        /// RS232 the eight serial parameters PortInterface.Open lists.
        /// </summary>
        public bool Open(ComunicationTypeEnum comunicationType, params object[] openParams)
        {
            return _port.Open(comunicationType, openParams);
        }

        /// <summary>
        /// Closes the link opened last.
        /// </summary>
        public bool Close()
        {
            return _port.Close();
        }

        /// <summary>
        /// The level logging reads, set from the configuration before each command.
        /// </summary>
        private LogLevelEnum LogLevel
        {
            get { return AppLog.LogLevel; }
            set { AppLog.LogLevel = value; }
        }

        /// <summary>
        /// A password is 1 to 6 characters [0-9A-Za-z]; anything else is error 3.
        /// </summary>
        private APIBaseResponse CheckOperatorPassword(string operatorPassword)
        {
            if (operatorPassword == null || !Regex.IsMatch(operatorPassword, "^[0-9A-Za-z]{1,6}$"))
                return new APIBaseResponse(GlobalConst.E_INVALID_VALUE) { ErrorDescription = "operatorPassword null or out of bound" };
            return new APIBaseResponse(GlobalConst.E_SUCCESS);
        }

        /// <summary>
        /// The password travels as its ASCII bytes.
        /// </summary>
        private byte[] FormatOperatorPassword(string operatorPassword)
        {
            return Encoding.ASCII.GetBytes(operatorPassword ?? string.Empty);
        }

        /// <summary>
        /// Clears the shared payload buffers before a command is built.
        /// </summary>
        private void FieldReset()
        {
            tmpData.Clear();
            tmpData2.Clear();
            tmpLongValue = 0;
        }

        /// <summary>
        /// Packs up to eight flags into one byte, index i at bit i (LSB first).
        /// </summary>
        private byte ConvertToByte(BitArray bits)
        {
            byte value = 0;
            for (int i = 0; i < bits.Count && i < 8; i++)
            {
                if (bits[i])
                    value |= (byte)(1 << i);
            }
            return value;
        }

        /// <summary>
        /// Command 0x04: the operator password, then the parameter number as 2 bytes.
        /// </summary>
        private APIGetPrinterParamValueResponse GetParamValue(string operatorPassword, int paramFamily)
        {
            return GetParamValue(operatorPassword, BeldaZaConst.SCMD_GET_PARAM_FAMILY, BeldaZaProtocolParser.ConvertIntToByteArray(paramFamily, 2));
        }

        /// <summary>
        /// Command 0x09: the operator password, the parameter number and the row as 2 bytes each.
        /// </summary>
        private APIGetPrinterParamValueResponse GetParamRowValue(string operatorPassword, int paramFamily, int row)
        {
            List<byte> data = new List<byte>(BeldaZaProtocolParser.ConvertIntToByteArray(paramFamily, 2));
            data.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(row, 2));
            return GetParamValue(operatorPassword, BeldaZaConst.SCMD_GET_PARAM_FAMILY_ROW, data.ToArray());
        }

        private APIGetPrinterParamValueResponse GetParamValue(string operatorPassword, byte command, byte[] data)
        {
            APIBaseResponse response = CheckOperatorPassword(operatorPassword);
            if (response.ErrorCode == GlobalConst.E_SUCCESS)
            {
                FieldReset();
                byte[] opPass = FormatOperatorPassword(operatorPassword);
                tmpData.AddRange(opPass);
                tmpData.AddRange(data);
                response = SendCommandToPrinter(opPass, new BeldaZaRequestMessage(command) { Data = tmpData.ToArray() });
            }
            return response as APIGetPrinterParamValueResponse ?? new APIGetPrinterParamValueResponse(response);
        }

        /// <summary>
        /// Builds the response type of the command carrying the error of inner; with no inner, the
        /// connection error.
        /// </summary>
        private APIBaseResponse CreateErrorResponse(byte command, APIBaseResponse inner = null)
        {
            if (inner == null)
                inner = new APIBaseResponse(GlobalConst.E_CONNECTION_ERROR) { ErrorDescription = "Custom RUS printer not connected" };
            Type responseType = typeof(APIBaseResponse);
            foreach (KeyValuePair<Type, byte[]> item in responseTypes)
            {
                if (Array.IndexOf(item.Value, command) >= 0)
                    responseType = item.Key;
            }
            APIBaseResponse response = (APIBaseResponse)Activator.CreateInstance(responseType, inner.ErrorCode);
            response.ErrorDescription = inner.ErrorDescription;
            return response;
        }

        /// <summary>
        /// Sends a request whose reply comes in the extended format (printed information texts).
        /// </summary>
        private APIAdvancedResponse SendExtCommandToPrinter(byte[] operatorPassword, BeldaZaRequestMessage requestMex)
        {
            if (!_port.PortIsOpened)
                return new APIAdvancedResponse(CreateErrorResponse(requestMex.Command, null));
            BeldaZaResponseMessage responseMex;
            OperationResult result = BeldaZaProtocolParser.SendProtocolExtMessage(ref _port, requestMex, out responseMex);
            if (!result.OperationIsOK)
                return new APIAdvancedResponse(GlobalConst.E_PROTOCOL_ERROR) { ErrorDescription = result.Message };
            return new APIAdvancedResponse(responseMex.ErrorCode) { ErrorDescription = string.Format("{0}", responseMex.Data[0]), Value = responseMex.PrinterData };
        }
    }
}
