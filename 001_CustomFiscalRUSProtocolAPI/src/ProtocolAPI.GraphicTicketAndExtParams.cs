/*
 * Builds and sends printer requests for drawing on a graphic ticket, checking server status,
 * reading and writing device parameter families, and asking for information and fiscal document
 * reports. Public methods lay out fixed fields in either the shared tmpData buffer or a local byte
 * list. The bytes then go to SendCommandToPrinter, SendExtCommandToPrinter, GetParamValue or
 * SetParamValue. Getters decode the returned parameter bytes at fixed offsets into typed response
 * objects, and the matching setters encode the same layout before writing. Report methods go
 * through the private SetExtParamValue, which prefixes the password and a two-byte family code and
 * returns an APIAdvancedResponse even when the password check fails.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Custom.Fiscal.RUSProtocolAPI.BeldaZa;
using Custom.Fiscal.RUSProtocolAPI.Enums;

using Custom.Fiscal.RUSProtocolAPI.PrinterCodePages;

#endregion



namespace Custom.Fiscal.RUSProtocolAPI
{
    public partial class ProtocolAPI
    {
        /// <summary>
        /// Sends a two-dimensional barcode draw command with the extended layout. After the
        /// password come the flag byte, a zero byte, one rotation byte, and two bytes each for X
        /// and Y. Next are the code type byte, a zero, two bytes of scale, two zero bytes and then
        /// the text bytes. Nothing is sent when CheckOperatorPassword fails; its response is
        /// returned as it is.
        /// </summary>
        public APIBaseResponse InsertLineToGraphicTicket(string operatorPassword, bool Print, bool SaveOnFile, int Rotation, int positionX, int positionY, Barcode2DTypeEnum CodeType, int scale, int Flags, string text)
        {
            APIBaseResponse apiResp = CheckOperatorPassword(operatorPassword);
            if (apiResp.ErrorCode == 0)
            {
                // Only the first two of the eight flag positions are used; the other six stay
                // false, so the packed byte carries Print and SaveOnFile alone.
                BitArray cmdFlags = new BitArray(new bool[] { Print, SaveOnFile, false, false, false, false, false, false });
                // Convert.ToByte throws OverflowException if the enum's numeric value lies outside
                // 0 to 255, so a code type must fit in one byte.
                byte codetype = Convert.ToByte((int)CodeType);
                // tmpData is shared by the command builders in this class. FieldReset must run
                // before anything is appended, and the payload is taken from tmpData only after
                // every field is added.
                FieldReset();
                byte[] opPassword = FormatOperatorPassword(operatorPassword);

                tmpData.AddRange(opPassword);
                tmpData.Add(ConvertToByte(cmdFlags));
                tmpData.Add(0);
                // Rotation takes one byte, so a value outside 0 to 255 makes Convert.ToByte throw
                // before any command is sent.
                tmpData.Add(Convert.ToByte(Rotation));
                // Positions take two bytes each, so X and Y can hold values that one byte cannot,
                // such as 300.
                tmpData.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(positionX, 2));
                tmpData.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(positionY, 2));
                tmpData.Add(codetype);
                tmpData.Add(0);
                // Scale gets two bytes in this command, unlike the one-byte scale in
                // GraphicTicketBarcodeQR.
                tmpData.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(scale, 2));
                tmpData.Add(0);
                tmpData.Add(0);
                tmpData.AddRange(GarraVio.GetBytesFromLengthPrefixedString(text));
                // List.ToArray copies the payload, so later changes to tmpData do not alter this
                // message.
                BeldaZaRequestMessage message = new BeldaZaRequestMessage(BeldaZaConst.SCMD_GRAPHIC_TICKET_INSERT_BARCODE_QREXT) { Data = tmpData.ToArray() };

                // The formatted password goes along with the message, and the printer's response
                // replaces the successful password check result.
                apiResp = SendCommandToPrinter(opPassword, message);

            }

            return apiResp;
        }

        /// <summary>
        /// Sends a QR barcode draw command with a shorter layout than InsertLineToGraphicTicket. It
        /// has no code type byte, and a one-byte scale and one zero byte come right before the text
        /// bytes. The password check decides whether anything is sent.
        /// </summary>
        public APIBaseResponse GraphicTicketBarcodeQR(string operatorPassword, bool Print, bool SaveOnFile, int Rotation, int positionX, int positionY, int scale, string text)
        {
            APIBaseResponse apiResp = CheckOperatorPassword(operatorPassword);
            // The flag array is built before the password check but is used only when the check
            // succeeds.
            BitArray cmdFlags = new BitArray(new bool[] { Print, SaveOnFile, false, false, false, false, false, false });
            if (apiResp.ErrorCode == 0)
            {
                FieldReset();
                byte[] opPassword = FormatOperatorPassword(operatorPassword);

                tmpData.AddRange(opPassword);
                tmpData.Add(ConvertToByte(cmdFlags));
                tmpData.Add(0);
                tmpData.Add(Convert.ToByte(Rotation));
                tmpData.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(positionX, 2));
                tmpData.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(positionY, 2));
                // Scale must be 0 to 255 here; Convert.ToByte throws on a larger or negative
                // value.
                tmpData.Add(Convert.ToByte(scale));
                tmpData.Add(0);
                tmpData.AddRange(GarraVio.GetBytesFromLengthPrefixedString(text));
                BeldaZaRequestMessage message = new BeldaZaRequestMessage(BeldaZaConst.SCMD_GRAPHIC_TICKET_INSERT_BARCODE_QR) { Data = tmpData.ToArray() };

                apiResp = SendCommandToPrinter(opPassword, message);

            }

            return apiResp;
        }

        /// <summary>
        /// Sends a text draw command: flags, a zero byte, rotation, two-byte X and Y, and one byte
        /// each for horizontal and vertical scale. These are followed by the font size, style and
        /// text, encoded together by GarraVio.GetBytesFromLengthPrefixedStringWithSizeAndStyle.
        /// </summary>
        public APIBaseResponse GraphicTicketText(string operatorPassword, bool Print, bool SaveOnFile, int TextRotation, int TextX, int TextY, int TextScaleX,
                                                 int TextScaleY, int FontSize, int FontStyle, string Text)
        {
            APIBaseResponse apiResp = CheckOperatorPassword(operatorPassword);
            if (apiResp.ErrorCode == 0)
            {
                // Bit 0 of the flag byte means print and bit 1 means save to file, as in the two
                // barcode commands above.
                BitArray cmdFlags = new BitArray(new bool[] { Print, SaveOnFile, false, false, false, false, false, false });
                FieldReset();
                byte[] opPassword = FormatOperatorPassword(operatorPassword);

                tmpData.AddRange(opPassword);
                tmpData.Add(ConvertToByte(cmdFlags));
                tmpData.Add(0);
                // TextRotation, TextScaleX and TextScaleY are each one byte; a value such as 256
                // or -1 throws OverflowException from Convert.ToByte.
                tmpData.Add(Convert.ToByte(TextRotation));
                tmpData.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(TextX, 2));
                tmpData.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(TextY, 2));
                tmpData.Add(Convert.ToByte(TextScaleX));
                tmpData.Add(Convert.ToByte(TextScaleY));
                tmpData.AddRange(GarraVio.GetBytesFromLengthPrefixedStringWithSizeAndStyle(FontSize, FontStyle, Text));
                BeldaZaRequestMessage message = new BeldaZaRequestMessage(BeldaZaConst.SCMD_GRAPHIC_TICKET_INSERT_TEXT) { Data = tmpData.ToArray() };

                apiResp = SendCommandToPrinter(opPassword, message);
            }

            return apiResp;
        }

        /// <summary>
        /// Asks the printer for server status and picks which servers to ping through one flag
        /// byte: position 0 for OFD, 1 for OISM and 2 for ASOKP. For example, pinging only OISM
        /// sets just position 1.
        /// </summary>
        public APIServerStatusResponse GetServerStatusResponse(string operatorPassword, bool OFDServerPing, bool OISMServerPing, bool ASOKPServerPing)
        {
            // The password check result is wrapped in the status response type, so a failed check
            // returns its error code in that type and no command is sent.
            APIServerStatusResponse serverAps = new APIServerStatusResponse(CheckOperatorPassword(operatorPassword));

            if (serverAps.ErrorCode == 0)
            {
                FieldReset();
                byte[] opPassword = FormatOperatorPassword(operatorPassword);
                tmpData.AddRange(opPassword);
                BitArray cmdFlags = new BitArray(new bool[] { OFDServerPing, OISMServerPing, ASOKPServerPing, false, false, false, false, false });
                tmpData.Add(ConvertToByte(cmdFlags));
                BeldaZaRequestMessage message = new BeldaZaRequestMessage(BeldaZaConst.SCMD_SERVER_STATUS) { Data = tmpData.ToArray() };

                // The reply is cast with as, so the caller receives null when SendCommandToPrinter
                // hands back a response of another type.
                serverAps = SendCommandToPrinter(opPassword, message) as APIServerStatusResponse;
            }


            return serverAps;
        }

        /// <summary>
        ///     Gets the value of the RTC corrector
        /// </summary>
        /// <returns>
        /// Returns <value>APIGetRTCCorrectionResponse</value>.
        /// </returns>
        public APIGetRTCCorrectionResponse GetRTCCorrection(string operatorPassword)
        {
            // Reads the corrector through the generic parameter getter under FAMILY_RTC_PARAMS,
            // the same family that SetRTCCorrection writes.
            APIGetPrinterParamValueResponse paramResp = GetParamValue(operatorPassword, GlobalConst.FAMILY_RTC_PARAMS);
            if (paramResp != null && paramResp.ErrorCode == GlobalConst.E_SUCCESS)
            {
                if (paramResp.Value != null)
                {
                    // BitConverter.ToInt32 decodes the first four bytes in the host's byte order,
                    // so the value must hold at least four bytes.
                    APIGetRTCCorrectionResponse result = new APIGetRTCCorrectionResponse(0)
                    {
                        RTCCorrection = BitConverter.ToInt32(paramResp.Value.Skip(0).Take(4).ToArray(), 0)
                    };

                    return result;
                }

                // A successful read that carries no value is reported as a protocol error, not as
                // a zero corrector.
                return new APIGetRTCCorrectionResponse(GlobalConst.E_PROTOCOL_ERROR) { ErrorDescription = "Response malformed" };
            }
            else
            {
                // The error code and description from GetParamValue pass through unchanged.
                return new APIGetRTCCorrectionResponse(paramResp.ErrorCode) { ErrorDescription = paramResp.ErrorDescription };
            }

        }

        /// <summary>
        /// Sets the value of the RTC corrector
        /// </summary>
        /// <param name="operatorPassword">operator password</param>
        /// <returns>Returns <value>APIBaseResponse</value>.</returns>
        public APIBaseResponse SetRTCCorrection(string operatorPassword, int rtcCorrector)
        {
            // The response starts as success, so the range test always runs. The response becomes
            // an error only when that test fails, and then nothing is written.
            APIBaseResponse rtcCorrParam = new APIBaseResponse(GlobalConst.E_SUCCESS);
            if (rtcCorrParam.ErrorCode == GlobalConst.E_SUCCESS)
            {
                // The accepted range is -63 to 63 inclusive: 63 goes through, while 64 or -64
                // returns E_INVALID_VALUE.
                if (rtcCorrector < -63 || rtcCorrector > 63)
                {
                    rtcCorrParam = new APIBaseResponse(GlobalConst.E_INVALID_VALUE)
                    {
                        ErrorDescription = "The value of the RTC corrector is out of range."
                    };
                }
            }

            if (rtcCorrParam.ErrorCode == GlobalConst.E_SUCCESS)
            {
                List<byte> bytes = new List<byte>();
                // The corrector is written as four bytes, the same width that GetRTCCorrection
                // decodes from the start of the value.
                bytes.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(rtcCorrector, 4));

                // The password is not checked in this method; it is passed to SetParamValue with
                // the family code and the encoded value.
                rtcCorrParam = SetParamValue(operatorPassword, GlobalConst.FAMILY_RTC_PARAMS, bytes.ToArray());
            }

            return rtcCorrParam;
        }

        /// <summary>
        /// Get the name of the Ethernet locator
        /// </summary>
        public APIGetEthLocatorNameResponse GetEthLocatorName(string operatorPassword)
        {
            // Reads the locator name parameter and decodes at most its first forty bytes. Take
            // stops early on a shorter value, so fewer bytes do not throw here.
            APIGetPrinterParamValueResponse paramResp = GetParamValue(operatorPassword,
                GlobalConst.FAMILY_ETH_LOCATOR);
            if (paramResp != null && paramResp.ErrorCode == GlobalConst.E_SUCCESS)
            {
                if (paramResp.Value != null)
                {
                    APIGetEthLocatorNameResponse result = new APIGetEthLocatorNameResponse(GlobalConst.E_SUCCESS)
                    { EthLocatorName = GarraVio.GetUnicodeStringFromBytes(paramResp.Value.Skip(0).Take(40).ToArray()) };

                    return result;
                }

                // A successful read with a null value is treated as a malformed response.
                return new APIGetEthLocatorNameResponse(GlobalConst.E_PROTOCOL_ERROR) { ErrorDescription = "Response malformed" };
            }
            else
            {
                return new APIGetEthLocatorNameResponse(paramResp.ErrorCode) { ErrorDescription = paramResp.ErrorDescription };
            }
        }


        /// <summary>
        /// Set the name of the Ethernet locator
        /// </summary>
        public APIBaseResponse SetEthLocatorName(string operatorPassword, string ethLocatorName)
        {
            APIBaseResponse ethLocatorPar = new APIBaseResponse(GlobalConst.E_SUCCESS);
            if (ethLocatorPar.ErrorCode == GlobalConst.E_SUCCESS)
            {
                // A name longer than 40 characters is refused with E_INVALID_VALUE before any
                // bytes are built, while exactly 40 is allowed. The name must not be null, because
                // its Length is read first.
                if (ethLocatorName.Length > 40)
                {
                    ethLocatorPar = new APIBaseResponse(GlobalConst.E_INVALID_VALUE)
                    {
                        ErrorDescription = "The Length of the RTC corrector is out of range."
                    };
                }
            }

            if (ethLocatorPar.ErrorCode == 0)
            {
                List<byte> bytes = new List<byte>();
                bytes.AddRange(GarraVio.GetBytesFromString(ethLocatorName));

                // Zero bytes pad from the name's character count up to 40, so a 10-character name
                // gets 30 zero bytes. The total is 40 bytes only when GetBytesFromString gives one
                // byte per character.
                for (int i = ethLocatorName.Length; i < 40; i++)
                {
                    bytes.Add(0x00);
                }
                ethLocatorPar = SetParamValue(operatorPassword, GlobalConst.FAMILY_ETH_LOCATOR, bytes.ToArray());
            }

            return ethLocatorPar;
        }

        /// <summary>
        /// Gets the value of the IP address settings
        /// </summary>
        /// <returns>
        /// Returns <value>APIRemoteServerSettingsResponse</value>.
        /// </returns>
        public APIRemoteServerSettingsResponse GetRemoteServerSettings(string operatorPassword)
        {
            // Reads the remote server access table in one parameter read and decodes it at fixed
            // offsets.
            APIGetPrinterParamValueResponse paramResp = GetParamValue(operatorPassword, GlobalConst.FAMILY_TABLE_REMOTE_SERVER_ACCES);
            if (paramResp != null && paramResp.ErrorCode == GlobalConst.E_SUCCESS)
            {
                if (paramResp.Value != null && paramResp.Value.Length >= 8)
                {
                    // Byte 0 is the channel, 1 to 64 the address, 65 the time zone, 66 to 129 the
                    // user name and 130 to 193 the password. At 194 is a two-byte event period, at
                    // 196, 200, 204 and 208 four-byte bit configurations, at 212 the operation
                    // byte and at 213 to 244 the group. Two-byte ACT timeout and attempts sit at
                    // 248 and 250, file timeout and attempts at 252 and 254; bytes 245 to 247 are
                    // skipped. int.Parse of a byte's text gives the byte value, so 3 becomes enum
                    // value 3.
                    APIRemoteServerSettingsResponse result = new APIRemoteServerSettingsResponse(GlobalConst.E_SUCCESS)
                    {
                        ServerChannel = (ServerChannelEnum)int.Parse(paramResp.Value[0].ToString()),
                        ServerAddress = GarraVio.GetUnicodeStringFromBytes(paramResp.Value.Skip(1).Take(64).ToArray()),
                        ServerTimeZone = (ServerTimeZoneEnum)int.Parse(paramResp.Value[65].ToString()),
                        UserName = GarraVio.GetUnicodeStringFromBytes(paramResp.Value.Skip(66).Take(64).ToArray()),
                        UserPassword = GarraVio.GetUnicodeStringFromBytes(paramResp.Value.Skip(130).Take(64).ToArray()),
                        TimeEventPeriod = BitConverter.ToUInt16(paramResp.Value.Skip(194).Take(2).ToArray(), 0),
                        EventBitConfiguration = BitConverter.ToUInt32(paramResp.Value.Skip(196).Take(4).ToArray(), 0),
                        InternalEventBitConfiguration = BitConverter.ToUInt32(paramResp.Value.Skip(200).Take(4).ToArray(), 0),
                        ACLConfiguration = BitConverter.ToUInt32(paramResp.Value.Skip(204).Take(4).ToArray(), 0),
                        LogConfiguration = BitConverter.ToUInt32(paramResp.Value.Skip(208).Take(4).ToArray(), 0),
                        ServerOperation = (ServerOperationEnum)int.Parse(paramResp.Value[212].ToString()),
                        Group = GarraVio.GetUnicodeStringFromBytes(paramResp.Value.Skip(213).Take(32).ToArray()),
                        ACTTimeout = BitConverter.ToUInt16(paramResp.Value.Skip(248).Take(2).ToArray(), 0),
                        ACTAttempts = BitConverter.ToUInt16(paramResp.Value.Skip(250).Take(2).ToArray(), 0),
                        FileTimeout = BitConverter.ToUInt16(paramResp.Value.Skip(252).Take(2).ToArray(), 0),
                        FileAttempts = BitConverter.ToUInt16(paramResp.Value.Skip(254).Take(2).ToArray(), 0)
                    };

                    return result;
                }

                return new APIRemoteServerSettingsResponse(GlobalConst.E_PROTOCOL_ERROR) { ErrorDescription = "Response malformed" };
            }
            else
            {
                return new APIRemoteServerSettingsResponse(paramResp.ErrorCode) { ErrorDescription = paramResp.ErrorDescription };
            }

        }

        /// <summary>
        /// Get the TAG1011 time zone settings
        /// </summary>
        public APITimeZone1011SettingsResponse GetTimeZone1011Settings(string operatorPassword)
        {
            // The time zone setting is the first byte of the FAMILY_TABLE_TIME_ZONE_TAG parameter.
            APIGetPrinterParamValueResponse paramResp = GetParamValue(operatorPassword, GlobalConst.FAMILY_TABLE_TIME_ZONE_TAG);
            if (paramResp != null && paramResp.ErrorCode == GlobalConst.E_SUCCESS)
            {
                if (paramResp.Value != null && paramResp.Value.Length >= 2)
                {
                    // The initializer copies ErrorCode, ErrorDescription and OperatorCode from the
                    // parameter response over the constructor's code; on this path that code is
                    // already E_SUCCESS.
                    APITimeZone1011SettingsResponse result = new APITimeZone1011SettingsResponse(GlobalConst.E_SUCCESS)
                    {
                        TimeZone1011 = (TimeZoneTAGEnum)int.Parse(paramResp.Value[0].ToString()),
                        ErrorCode = paramResp.ErrorCode,
                        ErrorDescription = paramResp.ErrorDescription,
                        OperatorCode = paramResp.OperatorCode
                    };

                    return result;
                }

                return new APITimeZone1011SettingsResponse(GlobalConst.E_PROTOCOL_ERROR) { ErrorDescription = "Response malformed" };
            }
            else
            {
                return new APITimeZone1011SettingsResponse(paramResp.ErrorCode) { ErrorDescription = paramResp.ErrorDescription };
            }
        }

        /// <summary>
        /// Set the TAG1011 time zone settings
        /// </summary>
        public APIBaseResponse SetTimeZone1011Settings(string operatorPassword, TimeZoneTAGEnum SettingsTimeZone)
        {
            // Starts as success, so the block always runs. The enum becomes the one-byte parameter
            // value, and Convert.ToByte throws if the enum's number does not fit in 0 to 255.
            APIBaseResponse setTZTag1011 = new APIBaseResponse(GlobalConst.E_SUCCESS);

            if (setTZTag1011.ErrorCode == 0)
            {
                List<byte> bytes = new List<byte>();
                bytes.Add(Convert.ToByte(SettingsTimeZone));

                setTZTag1011 = SetParamValue(operatorPassword, GlobalConst.FAMILY_TABLE_TIME_ZONE_TAG, bytes.ToArray());
            }

            return setTZTag1011;
        }

        /// <summary>
        /// Gets information about the FM. Display.
        /// </summary>
        /// <param name="operatorPassword">operator password</param>
        /// <param name="destination">printing destinationdestination - 0-buffer, 1-external display through ECR</param>
        /// <param name="documentType">type of the FM information document</param>
        /// <returns>
        /// Returns <value>APIAdvancedResponse</value>.
        /// </returns>
        public APIAdvancedResponse GetFMInfo(string operatorPassword, int destination, FMInfoEnum documentType)
        {
            // The initial success response only lets the block run; the value returned is whatever
            // SetExtParamValue produces.
            APIAdvancedResponse apiResp = new APIAdvancedResponse(GlobalConst.E_SUCCESS);
            if (apiResp.ErrorCode == GlobalConst.E_SUCCESS)
            {
                // The payload is eight bytes: destination and then document type, four bytes each.
                List<byte> bytes = new List<byte>();
                bytes.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(destination, 4));
                bytes.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray((int)documentType, 4));

                apiResp = SetExtParamValue(operatorPassword, GlobalConst.FAMILY_FM_INFO,
                    bytes.ToArray());
            }

            return apiResp;
        }

        /// <summary>
        /// Gets information about the ECR. Display
        /// </summary>
        /// <param name="operatorPassword">operator password</param>
        /// <param name="destination">printing destinationdestination - 0-buffer, 1-external display through ECR</param>
        /// <returns>
        /// Returns <value>APIAdvancedResponse</value>.
        /// </returns>
        public APIAdvancedResponse GetECRInfo(string operatorPassword, int destination)
        {
            APIAdvancedResponse apiResp = new APIAdvancedResponse(GlobalConst.E_SUCCESS);
            if (apiResp.ErrorCode == GlobalConst.E_SUCCESS)
            {
                // Only the four-byte destination is sent; the FAMILY_ECR_INFO code chooses the
                // report.
                List<byte> bytes = new List<byte>();
                bytes.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(destination, 4));

                apiResp = SetExtParamValue(operatorPassword, GlobalConst.FAMILY_ECR_INFO,
                    bytes.ToArray());
            }

            return apiResp;
        }

        /// <summary>
        /// Gets information about the ECR with no images. Display
        /// </summary>
        /// <param name="operatorPassword">operator password</param>
        /// <param name="destination">printing destinationdestination - 0-buffer, 1-external display through ECR</param>
        /// <returns>
        /// Returns <value>APIAdvancedResponse</value>.
        /// </returns>
        public APIAdvancedResponse GetECRInfoNoImg(string operatorPassword, int destination)
        {
            APIAdvancedResponse apiResp = new APIAdvancedResponse(GlobalConst.E_SUCCESS);
            if (apiResp.ErrorCode == GlobalConst.E_SUCCESS)
            {
                // Same four-byte payload as GetECRInfo; only the family code differs,
                // FAMILY_ECR_INFO_709.
                List<byte> bytes = new List<byte>();
                bytes.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(destination, 4));

                apiResp = SetExtParamValue(operatorPassword, GlobalConst.FAMILY_ECR_INFO_709,
                    bytes.ToArray());
            }

            return apiResp;
        }

        /// <summary>
        /// Gets the font settings for PrintECRTag
        /// </summary>
        /// <returns>
        /// Returns <value>APIGetECRFontSettings</value>.
        /// </returns>
        public APIGetECRFontSettings GetEcrFontSettings(string operatorPassword)
        {
            APIGetPrinterParamValueResponse paramResp = GetParamValue(operatorPassword, GlobalConst.FAMILY_FONT_SETTINGS);
            if (paramResp != null && paramResp.ErrorCode == GlobalConst.E_SUCCESS)
            {
                // Five four-byte unsigned values are decoded from offsets 0, 4, 8, 12 and 16,
                // which is 20 bytes in all.
                APIGetECRFontSettings result = new APIGetECRFontSettings(GlobalConst.E_SUCCESS)
                {
                    FontSizeGroup1 = BitConverter.ToUInt32(paramResp.Value.Skip(0).Take(4).ToArray(), 0),
                    FontSizeGroup2 = BitConverter.ToUInt32(paramResp.Value.Skip(4).Take(4).ToArray(), 0),
                    FontSizeGroup3 = BitConverter.ToUInt32(paramResp.Value.Skip(8).Take(4).ToArray(), 0),
                    FontSizeGroup4 = BitConverter.ToUInt32(paramResp.Value.Skip(12).Take(4).ToArray(), 0),
                    FontSizeGroup5 = BitConverter.ToUInt32(paramResp.Value.Skip(16).Take(4).ToArray(), 0),
                };

                return result;
            }
            else
            {
                return new APIGetECRFontSettings(paramResp.ErrorCode) { ErrorDescription = paramResp.ErrorDescription };
            }
        }

        /// <summary>
        /// Sets font settings for PrintECRTag
        /// </summary>
        /// <returns>
        /// Returns <value>APIBaseResponse</value>.
        /// </returns>
        public APIBaseResponse SetEcrFontSettings(string operatorPassword, uint group1, uint group2, uint group3, uint group4, uint group5)
        {
            APIBaseResponse ecrFontSet = new APIBaseResponse(GlobalConst.E_SUCCESS);
            if (ecrFontSet.ErrorCode == GlobalConst.E_SUCCESS)
            {
                // Writes the five groups in the order GetEcrFontSettings reads them, four bytes
                // each, as one 20-byte parameter value.
                List<byte> bytes = new List<byte>();

                bytes.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(group1, 4));
                bytes.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(group2, 4));
                bytes.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(group3, 4));
                bytes.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(group4, 4));
                bytes.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(group5, 4));

                ecrFontSet = SetParamValue(operatorPassword, GlobalConst.FAMILY_FONT_SETTINGS, bytes.ToArray());
            }

            return ecrFontSet;
        }

        /// <summary>
        /// Printing fiscal document buffer with the specified number.
        /// </summary>
        /// <param name="operatorPassword">operator password</param>
        /// <param name="destination">printing destinationdestination - 0-buffer, 1-external display through ECR</param>
        /// <param name="firstFD">First fiscal document for printing</param>
        /// <param name="lastFD">Last fiscal document for printing</param>
        /// <param name="reportType">Type of the report that is printed type - 0-short, 1-medium, 3-long</param>
        /// <returns>
        /// Returns <value>APIAdvancedResponse</value>.
        /// </returns>
        public APIAdvancedResponse GetFDbyNumber(string operatorPassword, int destination, int firstFD, int lastFD, LastFiscalDocumentEnum reportType)
        {
            APIAdvancedResponse apiResp = new APIAdvancedResponse(GlobalConst.E_SUCCESS);
            if (apiResp.ErrorCode == GlobalConst.E_SUCCESS)
            {
                // The payload is destination, first document number, last document number and
                // report type, four bytes each in that order, 16 bytes after the family code.
                List<byte> bytes = new List<byte>();
                bytes.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(destination, 4));
                bytes.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(firstFD, 4));
                bytes.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(lastFD, 4));
                bytes.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray((int)reportType, 4));

                apiResp = SetExtParamValue(operatorPassword, GlobalConst.FAMILY_REPORT_BY_NUMBER,
                    bytes.ToArray());
            }

            return apiResp;
        }

        /// <summary>
        /// Printing a list of fiscal document containing the OFD confirmation
        /// </summary>
        /// <param name="operatorPassword">operator password</param>
        /// <param name="destination">printing destinationdestination - 0-buffer, 1-external display through ECR</param>
        /// <param name="firstFD">First fiscal document for printing</param>
        /// <param name="lastFD">Last fiscal document for printing</param>
        /// <returns>
        /// Returns <value>APIAdvancedResponse</value>.
        /// </returns>
        public APIAdvancedResponse GetOFDConfirmation(string operatorPassword, int destination, int firstFD, int lastFD)
        {
            APIAdvancedResponse apiResp = new APIAdvancedResponse(GlobalConst.E_SUCCESS);
            if (apiResp.ErrorCode == GlobalConst.E_SUCCESS)
            {
                // Same layout as GetFDbyNumber without the report type, 12 bytes in all.
                List<byte> bytes = new List<byte>();
                bytes.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(destination, 4));
                bytes.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(firstFD, 4));
                bytes.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(lastFD, 4));

                apiResp = SetExtParamValue(operatorPassword, GlobalConst.FAMILY_OFD_CONFIRMATION,
                    bytes.ToArray());
            }

            return apiResp;
        }

        /// <summary>
        /// Sends a parameter-family request through SendExtCommandToPrinter using
        /// SCMD_GET_PARAM_FAMILY. The body is the password bytes, the two-byte family code and then
        /// the caller's data. The report methods above all reach the printer through this overload.
        /// </summary>
        private APIAdvancedResponse SetExtParamValue(string operatorPassword, int paramValue, byte[] data)
        {
            APIBaseResponse apiResp = CheckOperatorPassword(operatorPassword);
            if (apiResp.ErrorCode == GlobalConst.E_SUCCESS)
            {

                // FieldReset runs before tmpData is filled, in the same order the other builders
                // use.
                FieldReset();
                byte[] opPassword = FormatOperatorPassword(operatorPassword);
                tmpData.AddRange(opPassword);
                tmpData.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(paramValue, 2));
                tmpData.AddRange(data);

                BeldaZaRequestMessage message = new BeldaZaRequestMessage(BeldaZaConst.SCMD_GET_PARAM_FAMILY) { Data = tmpData.ToArray() };

                apiResp = SendExtCommandToPrinter(opPassword, message);


            }
            // A failed password check or a plain base reply is wrapped with new
            // APIAdvancedResponse(apiResp), so callers always get the advanced type with the
            // original error.
            return apiResp as APIAdvancedResponse ?? new APIAdvancedResponse(apiResp);
        }

        /// <summary>
        /// Method used by different API calls, with different parameters
        /// </summary>
        private APIAdvancedResponse SetExtParamValue(string operatorPassword, int paramValue)
        {
            // Builds the same request as the three-argument overload but with nothing after the
            // family code.
            APIBaseResponse apiResp = CheckOperatorPassword(operatorPassword);
            if (apiResp.ErrorCode == GlobalConst.E_SUCCESS)
            {
                FieldReset();
                byte[] opPassword = FormatOperatorPassword(operatorPassword);
                tmpData.AddRange(opPassword);
                tmpData.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(paramValue, 2));
                BeldaZaRequestMessage message = new BeldaZaRequestMessage(BeldaZaConst.SCMD_GET_PARAM_FAMILY) { Data = tmpData.ToArray() };
                apiResp = SendExtCommandToPrinter(opPassword, message);
            }
            // Same wrapping as the other overload, so a base response still arrives as
            // APIAdvancedResponse.
            return apiResp as APIAdvancedResponse ?? new APIAdvancedResponse(apiResp);
        }


    }
}
