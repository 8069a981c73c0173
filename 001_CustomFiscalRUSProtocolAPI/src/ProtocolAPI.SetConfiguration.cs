/*
 * Builds printer configuration settings into fixed-layout byte payloads and writes each one
 * through SetParamValue under a parameter family constant. Each public method checks its arguments
 * in a fixed order and stops at the first failure, returning an E_INVALID_VALUE response with a
 * description; otherwise it packs the values into a List<byte> in the order the family layout
 * expects. The print-parameter overloads that take a second ticket format first try
 * FAMILY_PRN_PARAMS_017, and if the device answers E_UNSUPPORTED_COMMAND they resend the same
 * bytes under FAMILY_PRN_PARAMS. The general-configuration method reads the current
 * FAMILY_GENERAL_CONFIG value before writing, and the length of that value decides whether one
 * optional byte goes into the payload. The header and footer methods turn exactly nine text rows
 * into fixed-width records.
 */
using Custom.Fiscal.RUSProtocolAPI.BeldaZa;
using Custom.Fiscal.RUSProtocolAPI.Enums;
using Custom.Fiscal.RUSProtocolAPI.PrinterCodePages;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Custom.Fiscal.RUSProtocolAPI
{
    public partial class ProtocolAPI
    {

        /// <summary>
        /// Takes a single ticket format plus the cutter flag and the three file-related enum
        /// values, and always writes under FAMILY_PRN_PARAMS with no fallback family. Payload order
        /// is printEnergy, printSpeed, bottomLineFeed, interlineCompression, ticketFormat
        /// (requested as 4 bytes), cutterEnabled, directoryConfiguration, filenameConfiguration,
        /// filenameExtension.
        /// </summary>
        public BeldaZa.APIBaseResponse SetPrinterParameters(string operatorPassword, int printEnergy, int printSpeed, int bottomLineFeed, int interlineCompression, uint ticketFormat, int cutterEnabled, DirectoryConfigurationEnum directoryConfiguration, FilenameConfigurationEnum filenameConfiguration, FilenameExtensionEnum filenameExtension)
        {
            // Starts as success. Each later check runs only while the code is still E_SUCCESS, so
            // the caller sees only the first argument that failed.
            APIBaseResponse apiReturn = new APIBaseResponse(GlobalConst.E_SUCCESS);

            #region PARAMETERS CHECK
            // Accepts 0 to 12 inclusive. For example, 12 passes and 13 fails with "printEnergy out
            // of bound".
            if (printEnergy < 0 || printEnergy > 12)
            {
                apiReturn = new APIBaseResponse(GlobalConst.E_INVALID_VALUE) { ErrorDescription = "printEnergy out of bound" };
            }
            // This overload accepts only the three speeds 55, 70 and 100. A value of 60 fails here
            // even though the ten-step overloads further down accept it.
            if (apiReturn.ErrorCode == GlobalConst.E_SUCCESS && (printSpeed != 55 && printSpeed != 70 && printSpeed != 100))
            {
                apiReturn = new APIBaseResponse(GlobalConst.E_INVALID_VALUE) { ErrorDescription = "printSpeed out of bound" };
            }
            if (apiReturn.ErrorCode == GlobalConst.E_SUCCESS)
            {
                // Accepts 0 to 20 inclusive.
                if (bottomLineFeed < 0 || bottomLineFeed > 20)
                {
                    apiReturn = new APIBaseResponse(GlobalConst.E_INVALID_VALUE) { ErrorDescription = "bottomLineFeed out of bound" };
                }
            }
            if (apiReturn.ErrorCode == GlobalConst.E_SUCCESS)
            {
                // Accepts 0 to 2 inclusive.
                if (interlineCompression < 0 || interlineCompression > 2)
                {
                    apiReturn = new APIBaseResponse(GlobalConst.E_INVALID_VALUE) { ErrorDescription = "interlineCompression out of bound" };
                }
            }
            if (apiReturn.ErrorCode == GlobalConst.E_SUCCESS)
            {
                // Works as a flag, so only 0 or 1 is accepted.
                if (cutterEnabled < 0 || cutterEnabled > 1)
                {
                    apiReturn = new APIBaseResponse(GlobalConst.E_INVALID_VALUE) { ErrorDescription = "cutterEnabled out of bound" };
                }
            }
            #endregion

            // Reached only when every check above passed, so nothing is sent for an invalid
            // argument.
            if (apiReturn.ErrorCode == GlobalConst.E_SUCCESS)
            {
                List<byte> paramData = new List<byte>();

                // All four checked ints are now within 0..100, so Convert.ToByte cannot throw for
                // them. It throws OverflowException only for values outside 0..255.
                paramData.Add(Convert.ToByte(printEnergy));
                paramData.Add(Convert.ToByte(printSpeed));
                paramData.Add(Convert.ToByte(bottomLineFeed));
                paramData.Add(Convert.ToByte(interlineCompression));
                // The uint goes to BeldaZaProtocolParser.ConvertIntToByteArray with a requested
                // length of 4. Its bytes sit between interlineCompression and cutterEnabled, so
                // moving this line changes every later field offset.
                paramData.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(ticketFormat, 4));
                paramData.Add(Convert.ToByte(cutterEnabled));
                // The three enums are not range-checked. Convert.ToByte converts their numeric
                // value and throws OverflowException if it falls outside 0..255.
                paramData.Add(Convert.ToByte(directoryConfiguration));
                paramData.Add(Convert.ToByte(filenameConfiguration));
                paramData.Add(Convert.ToByte(filenameExtension));

                // The response from SetParamValue replaces the success placeholder and is returned
                // unchanged.
                apiReturn = SetParamValue(operatorPassword, GlobalConst.FAMILY_PRN_PARAMS, paramData.ToArray());
            }

            return apiReturn;
        }

        /// <summary>
        /// Takes two ticket formats and the cutter flag but no file enums. It tries
        /// FAMILY_PRN_PARAMS_017 first and falls back to FAMILY_PRN_PARAMS. Payload order is four
        /// single bytes, ticketFormat, ticketFormat2, then cutterEnabled.
        /// </summary>
        public BeldaZa.APIBaseResponse SetPrinterParameters(string operatorPassword, int printEnergy, int printSpeed, int bottomLineFeed, int interlineCompression, uint ticketFormat, uint ticketFormat2, int cutterEnabled)
        {
            APIBaseResponse apiReturn = new APIBaseResponse(GlobalConst.E_SUCCESS);

            #region PARAMETERS CHECK
            if (printEnergy < 0 || printEnergy > 12)
            {
                apiReturn = new APIBaseResponse(GlobalConst.E_INVALID_VALUE) { ErrorDescription = "printEnergy out of bound" };
            }
            // Same three-speed set as the first overload: 55, 70 or 100.
            if (apiReturn.ErrorCode == GlobalConst.E_SUCCESS && (printSpeed != 55 && printSpeed != 70 && printSpeed != 100))
            {
                apiReturn = new APIBaseResponse(GlobalConst.E_INVALID_VALUE) { ErrorDescription = "printSpeed out of bound" };
            }
            if (apiReturn.ErrorCode == GlobalConst.E_SUCCESS)
            {
                if (bottomLineFeed < 0 || bottomLineFeed > 20)
                {
                    apiReturn = new APIBaseResponse(GlobalConst.E_INVALID_VALUE) { ErrorDescription = "bottomLineFeed out of bound" };
                }
            }
            if (apiReturn.ErrorCode == GlobalConst.E_SUCCESS)
            {
                if (interlineCompression < 0 || interlineCompression > 2)
                {
                    apiReturn = new APIBaseResponse(GlobalConst.E_INVALID_VALUE) { ErrorDescription = "interlineCompression out of bound" };
                }
            }
            if (apiReturn.ErrorCode == GlobalConst.E_SUCCESS)
            {
                // Only 0 or 1 is accepted, since the value is sent as a single flag byte.
                if (cutterEnabled < 0 || cutterEnabled > 1)
                {
                    apiReturn = new APIBaseResponse(GlobalConst.E_INVALID_VALUE) { ErrorDescription = "cutterEnabled out of bound" };
                }
            }
            #endregion

            if (apiReturn.ErrorCode == GlobalConst.E_SUCCESS)
            {
                List<byte> paramData = new List<byte>();

                paramData.Add(Convert.ToByte(printEnergy));
                paramData.Add(Convert.ToByte(printSpeed));
                paramData.Add(Convert.ToByte(bottomLineFeed));
                paramData.Add(Convert.ToByte(interlineCompression));
                // Both formats are requested as 4 bytes each, ticketFormat first. The cutter byte
                // follows as the last field.
                paramData.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(ticketFormat, 4));
                paramData.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(ticketFormat2, 4));
                paramData.Add(Convert.ToByte(cutterEnabled));

                // The first attempt uses FAMILY_PRN_PARAMS_017.
                apiReturn = SetParamValue(operatorPassword, GlobalConst.FAMILY_PRN_PARAMS_017, paramData.ToArray());

                // Only E_UNSUPPORTED_COMMAND triggers the retry. Any other error from the first
                // call is returned as is. The retry sends the identical array, including
                // ticketFormat2, under FAMILY_PRN_PARAMS.
                if (apiReturn.ErrorCode == GlobalConst.E_UNSUPPORTED_COMMAND)
                {
                    apiReturn = SetParamValue(operatorPassword, GlobalConst.FAMILY_PRN_PARAMS, paramData.ToArray());
                }
            }

            return apiReturn;
        }

        /// <summary>
        /// Takes two ticket formats with no cutter flag and no file enums, so only four range
        /// checks run. It uses the same FAMILY_PRN_PARAMS_017 then FAMILY_PRN_PARAMS fallback as
        /// the overload above.
        /// </summary>
        public BeldaZa.APIBaseResponse SetPrinterParameters(string operatorPassword, int printEnergy, int printSpeed, int bottomLineFeed, int interlineCompression, uint ticketFormat, uint ticketFormat2)
        {
            APIBaseResponse apiReturn = new APIBaseResponse(GlobalConst.E_SUCCESS);

            #region PARAMETERS CHECK
            if (printEnergy < 0 || printEnergy > 12)
            {
                apiReturn = new APIBaseResponse(GlobalConst.E_INVALID_VALUE) { ErrorDescription = "printEnergy out of bound" };
            }
            // Accepts only 55, 70 or 100.
            if (apiReturn.ErrorCode == GlobalConst.E_SUCCESS && (printSpeed != 55 && printSpeed != 70 && printSpeed != 100))
            {
                apiReturn = new APIBaseResponse(GlobalConst.E_INVALID_VALUE) { ErrorDescription = "printSpeed out of bound" };
            }
            if (apiReturn.ErrorCode == GlobalConst.E_SUCCESS)
            {
                if (bottomLineFeed < 0 || bottomLineFeed > 20)
                {
                    apiReturn = new APIBaseResponse(GlobalConst.E_INVALID_VALUE) { ErrorDescription = "bottomLineFeed out of bound" };
                }
            }
            if (apiReturn.ErrorCode == GlobalConst.E_SUCCESS)
            {
                if (interlineCompression < 0 || interlineCompression > 2)
                {
                    apiReturn = new APIBaseResponse(GlobalConst.E_INVALID_VALUE) { ErrorDescription = "interlineCompression out of bound" };
                }
            }
            #endregion

            // Runs only when every check passed.
            if (apiReturn.ErrorCode == GlobalConst.E_SUCCESS)
            {
                List<byte> paramData = new List<byte>();

                paramData.Add(Convert.ToByte(printEnergy));
                paramData.Add(Convert.ToByte(printSpeed));
                paramData.Add(Convert.ToByte(bottomLineFeed));
                paramData.Add(Convert.ToByte(interlineCompression));
                paramData.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(ticketFormat, 4));
                // The payload ends here: four single bytes followed by the two 4-byte requests,
                // with no cutter byte.
                paramData.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(ticketFormat2, 4));

                apiReturn = SetParamValue(operatorPassword, GlobalConst.FAMILY_PRN_PARAMS_017, paramData.ToArray());

                // On E_UNSUPPORTED_COMMAND the same bytes are resent under FAMILY_PRN_PARAMS. Any
                // other result is kept.
                if (apiReturn.ErrorCode == GlobalConst.E_UNSUPPORTED_COMMAND)
                {
                    apiReturn = SetParamValue(operatorPassword, GlobalConst.FAMILY_PRN_PARAMS, paramData.ToArray());
                }
            }

            return apiReturn;
        }

        /// <summary>
        /// Takes two ticket formats and the file enums but no cutter flag. It also accepts a wider
        /// speed set than the overloads above. It uses the same two-family fallback.
        /// </summary>
        public BeldaZa.APIBaseResponse SetPrinterParameters(string operatorPassword, int printEnergy, int printSpeed, int bottomLineFeed, int interlineCompression, uint ticketFormat, uint ticketFormat2, DirectoryConfigurationEnum directoryConfiguration, FilenameConfigurationEnum filenameConfiguration, FilenameExtensionEnum filenameExtension)
        {
            APIBaseResponse apiReturn = new APIBaseResponse(GlobalConst.E_SUCCESS);

            #region PARAMETERS CHECK
            if (printEnergy < 0 || printEnergy > 12)
            {
                apiReturn = new APIBaseResponse(GlobalConst.E_INVALID_VALUE) { ErrorDescription = "printEnergy out of bound" };
            }
            // Accepts every multiple of 5 from 55 to 100 inclusive, ten values in all. For
            // example, 65 passes while 67 and 105 fail.
            if (apiReturn.ErrorCode == GlobalConst.E_SUCCESS && (
                printSpeed != 55 &&
                printSpeed != 60 &&
                printSpeed != 65 &&
                printSpeed != 70 &&
                printSpeed != 75 &&
                printSpeed != 80 &&
                printSpeed != 85 &&
                printSpeed != 90 &&
                printSpeed != 95 &&
                printSpeed != 100
                ))
            {
                apiReturn = new APIBaseResponse(GlobalConst.E_INVALID_VALUE) { ErrorDescription = "printSpeed out of bound" };
            }
            if (apiReturn.ErrorCode == GlobalConst.E_SUCCESS)
            {
                // Accepts 0 to 20 inclusive.
                if (bottomLineFeed < 0 || bottomLineFeed > 20)
                {
                    apiReturn = new APIBaseResponse(GlobalConst.E_INVALID_VALUE) { ErrorDescription = "bottomLineFeed out of bound" };
                }
            }
            if (apiReturn.ErrorCode == GlobalConst.E_SUCCESS)
            {
                if (interlineCompression < 0 || interlineCompression > 2)
                {
                    apiReturn = new APIBaseResponse(GlobalConst.E_INVALID_VALUE) { ErrorDescription = "interlineCompression out of bound" };
                }
            }
            #endregion

            // Runs only after all four checks succeed.
            if (apiReturn.ErrorCode == GlobalConst.E_SUCCESS)
            {
                List<byte> paramData = new List<byte>();

                paramData.Add(Convert.ToByte(printEnergy));
                paramData.Add(Convert.ToByte(printSpeed));
                paramData.Add(Convert.ToByte(bottomLineFeed));
                paramData.Add(Convert.ToByte(interlineCompression));
                paramData.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(ticketFormat, 4));
                paramData.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(ticketFormat2, 4));
                // With no cutter byte in this overload, the enum bytes follow ticketFormat2
                // directly. They are not checked, and Convert.ToByte throws OverflowException for
                // a numeric value above 255.
                paramData.Add(Convert.ToByte(directoryConfiguration));
                paramData.Add(Convert.ToByte(filenameConfiguration));
                paramData.Add(Convert.ToByte(filenameExtension));

                // The first attempt uses FAMILY_PRN_PARAMS_017.
                apiReturn = SetParamValue(operatorPassword, GlobalConst.FAMILY_PRN_PARAMS_017, paramData.ToArray());

                // The fallback to FAMILY_PRN_PARAMS sends the same array and happens only on
                // E_UNSUPPORTED_COMMAND.
                if (apiReturn.ErrorCode == GlobalConst.E_UNSUPPORTED_COMMAND)
                {
                    apiReturn = SetParamValue(operatorPassword, GlobalConst.FAMILY_PRN_PARAMS, paramData.ToArray());
                }
            }

            return apiReturn;
        }

        /// <summary>
        /// Takes the full set: two ticket formats, the cutter flag and the file enums, with the
        /// ten-value speed set. It uses the same two-family fallback.
        /// </summary>
        public BeldaZa.APIBaseResponse SetPrinterParameters(string operatorPassword, int printEnergy, int printSpeed, int bottomLineFeed, int interlineCompression, uint ticketFormat, uint ticketFormat2, int cutterEnabled, DirectoryConfigurationEnum directoryConfiguration, FilenameConfigurationEnum filenameConfiguration, FilenameExtensionEnum filenameExtension)
        {
            APIBaseResponse apiReturn = new APIBaseResponse(GlobalConst.E_SUCCESS);

            #region PARAMETERS CHECK
            if (printEnergy < 0 || printEnergy > 12)
            {
                apiReturn = new APIBaseResponse(GlobalConst.E_INVALID_VALUE) { ErrorDescription = "printEnergy out of bound" };
            }
            // Accepts the ten speeds 55, 60, …, 100. Any other value, such as 50, fails.
            if (apiReturn.ErrorCode == GlobalConst.E_SUCCESS && (
                printSpeed != 55 &&
                printSpeed != 60 &&
                printSpeed != 65 &&
                printSpeed != 70 &&
                printSpeed != 75 &&
                printSpeed != 80 &&
                printSpeed != 85 &&
                printSpeed != 90 &&
                printSpeed != 95 &&
                printSpeed != 100
                ))
            {
                apiReturn = new APIBaseResponse(GlobalConst.E_INVALID_VALUE) { ErrorDescription = "printSpeed out of bound" };
            }
            if (apiReturn.ErrorCode == GlobalConst.E_SUCCESS)
            {
                if (bottomLineFeed < 0 || bottomLineFeed > 20)
                {
                    apiReturn = new APIBaseResponse(GlobalConst.E_INVALID_VALUE) { ErrorDescription = "bottomLineFeed out of bound" };
                }
            }
            if (apiReturn.ErrorCode == GlobalConst.E_SUCCESS)
            {
                if (interlineCompression < 0 || interlineCompression > 2)
                {
                    apiReturn = new APIBaseResponse(GlobalConst.E_INVALID_VALUE) { ErrorDescription = "interlineCompression out of bound" };
                }
            }
            // The cutter flag must be 0 or 1.
            if (apiReturn.ErrorCode == GlobalConst.E_SUCCESS)
            {
                if (cutterEnabled < 0 || cutterEnabled > 1)
                {
                    apiReturn = new APIBaseResponse(GlobalConst.E_INVALID_VALUE) { ErrorDescription = "cutterEnabled out of bound" };
                }
            }
            #endregion

            // Reached only when all five checks succeed.
            if (apiReturn.ErrorCode == GlobalConst.E_SUCCESS)
            {
                List<byte> paramData = new List<byte>();

                paramData.Add(Convert.ToByte(printEnergy));
                paramData.Add(Convert.ToByte(printSpeed));
                paramData.Add(Convert.ToByte(bottomLineFeed));
                paramData.Add(Convert.ToByte(interlineCompression));
                paramData.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(ticketFormat, 4));
                paramData.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(ticketFormat2, 4));
                // The cutter byte sits between ticketFormat2 and directoryConfiguration. The same
                // payload without it is the layout of the overload above.
                paramData.Add(Convert.ToByte(cutterEnabled));
                paramData.Add(Convert.ToByte(directoryConfiguration));
                paramData.Add(Convert.ToByte(filenameConfiguration));
                paramData.Add(Convert.ToByte(filenameExtension));

                // The first attempt uses FAMILY_PRN_PARAMS_017, with FAMILY_PRN_PARAMS as the
                // fallback below.
                apiReturn = SetParamValue(operatorPassword, GlobalConst.FAMILY_PRN_PARAMS_017, paramData.ToArray());

                // The retry is attempted only on E_UNSUPPORTED_COMMAND.
                if (apiReturn.ErrorCode == GlobalConst.E_UNSUPPORTED_COMMAND)
                {
                    apiReturn = SetParamValue(operatorPassword, GlobalConst.FAMILY_PRN_PARAMS, paramData.ToArray());
                }
            }

            return apiReturn;
        }

        /// <summary>
        /// Writes thirteen boolean ticket options as one byte each under FAMILY_TICKET_CONFIG. The
        /// parameter order is the byte order on the wire.
        /// </summary>
        public BeldaZa.APIBaseResponse SetTicketConfigurationParameters(
            string operatorPassword,
            bool asyncPrint,
            bool cancelledDocPrint,
            bool notFiscTicketHeader,
            bool printPluCode,
            bool printSubtotal,
            bool printNumPieces,
            bool printOnlyIfNotZero,
            bool printPeriodical,
            bool printOperator,
            bool printUnitQty,
            bool ticketCopy,
            bool printDetailVat,
            bool saveTicketBmp
        )
        {
            APIBaseResponse apiReturn = new APIBaseResponse(GlobalConst.E_SUCCESS);

            // apiReturn was just set to success, so this block always runs. No argument is checked
            // first.
            if (apiReturn.ErrorCode == GlobalConst.E_SUCCESS)
            {
                List<byte> paramData = new List<byte>();

                // Convert.ToByte(bool) yields 1 for true and 0 for false. For example, if only
                // asyncPrint is true, the payload is 1 followed by twelve 0 bytes.
                paramData.Add(Convert.ToByte(asyncPrint));
                paramData.Add(Convert.ToByte(cancelledDocPrint));
                paramData.Add(Convert.ToByte(notFiscTicketHeader));
                paramData.Add(Convert.ToByte(printPluCode));
                paramData.Add(Convert.ToByte(printSubtotal));
                paramData.Add(Convert.ToByte(printNumPieces));
                paramData.Add(Convert.ToByte(printOnlyIfNotZero));
                paramData.Add(Convert.ToByte(printPeriodical));
                paramData.Add(Convert.ToByte(printOperator));
                paramData.Add(Convert.ToByte(printUnitQty));
                paramData.Add(Convert.ToByte(ticketCopy));
                paramData.Add(Convert.ToByte(printDetailVat));
                paramData.Add(Convert.ToByte(saveTicketBmp));

                // Sends the thirteen-byte array and returns whatever SetParamValue reports.
                apiReturn = SetParamValue(operatorPassword, GlobalConst.FAMILY_TICKET_CONFIG, paramData.ToArray());
            }

            return apiReturn;
        }

        /// <summary>
        /// deviceModel selects one of three manufacturer layouts. Each layout validates its own
        /// arguments and builds a different FAMILY_GENERAL_CONFIG payload. Arguments a layout does
        /// not use are neither checked nor sent.
        /// </summary>
        public BeldaZa.APIBaseResponse SetPrinterGeneralConfiguration(string operatorPassword, int deviceModel, int mandatorySubtotal, int NegativeCashDrawer, int cashDrawerVoltage, int fpuMode, int ExtraInfo, int displayBacklight, int displayContrast)
        {
            APIBaseResponse apiReturn = new APIBaseResponse(GlobalConst.E_SUCCESS);

            // Reads the current value before any validation. This call happens even when
            // deviceModel matches no branch. Only the length of paramValue.Value is used below, to
            // decide whether the NegativeCashDrawer byte is included.
            APIGetPrinterParamValueResponse paramValue = GetParamValue(operatorPassword, GlobalConst.FAMILY_GENERAL_CONFIG);

            // This branch's payload is mandatorySubtotal, an optional NegativeCashDrawer byte,
            // cashDrawerVoltage, fpuMode and ExtraInfo. The display arguments are ignored.
            if (deviceModel == (int)DeviceManufacturerEnum.DEVICE_MANUFACTURER_CRONUS)
            {
                #region PARAMETERS CHECK
                // Each flag-like value is limited to 0 or 1. The checks chain so that only the
                // first failure is reported.
                if (mandatorySubtotal < 0 || mandatorySubtotal > 1)
                {
                    apiReturn = new APIBaseResponse(GlobalConst.E_INVALID_VALUE) { ErrorDescription = "mandatorySubtotal out of bound" };
                }
                if (apiReturn.ErrorCode == GlobalConst.E_SUCCESS)
                {
                    // Accepts 0 to 2 inclusive.
                    if (cashDrawerVoltage < 0 || cashDrawerVoltage > 2)
                    {
                        apiReturn = new APIBaseResponse(GlobalConst.E_INVALID_VALUE) { ErrorDescription = "cashDrawerVoltage out of bound" };
                    }
                }
                if (apiReturn.ErrorCode == GlobalConst.E_SUCCESS)
                {
                    // Accepts 0 to 3 inclusive.
                    if (fpuMode < 0 || fpuMode > 3)
                    {
                        apiReturn = new APIBaseResponse(GlobalConst.E_INVALID_VALUE) { ErrorDescription = "fpuMode out of bound" };
                    }
                }
                if (apiReturn.ErrorCode == GlobalConst.E_SUCCESS)
                {
                    // The range 0..255 is exactly the byte range, so Convert.ToByte cannot
                    // overflow after this check passes.
                    if (ExtraInfo < 0 || ExtraInfo > 255)
                    {
                        apiReturn = new APIBaseResponse(GlobalConst.E_INVALID_VALUE) { ErrorDescription = "extraInfo out of bound" };
                    }
                }
                if (apiReturn.ErrorCode == GlobalConst.E_SUCCESS)
                {
                    if (NegativeCashDrawer < 0 || NegativeCashDrawer > 1)
                    {
                        apiReturn = new APIBaseResponse(GlobalConst.E_INVALID_VALUE) { ErrorDescription = "NegativeCashDrawer out of bound" };
                    }
                }
                #endregion

                // Runs only when all five checks succeed.
                if (apiReturn.ErrorCode == GlobalConst.E_SUCCESS)
                {
                    List<byte> paramData = new List<byte>();

                    // The payload is 4 bytes, or 5 when the NegativeCashDrawer byte is added.
                    paramData.Add(Convert.ToByte(mandatorySubtotal));
                    #region validazione nuvoprint
                    // Inclusion requires a current value of exactly 6 bytes (length > 5 and < 7).
                    // A 6-byte value gives a 5-byte payload. A null, 5-byte or 7-byte value gives
                    // 4 bytes.
                    if (paramValue.Value != null && paramValue.Value.Length > 5 && paramValue.Value.Length < 7)
                    {
                        paramData.Add(Convert.ToByte(NegativeCashDrawer));
                    }
                    #endregion
                    paramData.Add(Convert.ToByte(cashDrawerVoltage));
                    paramData.Add(Convert.ToByte(fpuMode));
                    paramData.Add(Convert.ToByte(ExtraInfo));

                    // Writes the assembled bytes back under the same family that was read above.
                    apiReturn = SetParamValue(operatorPassword, GlobalConst.FAMILY_GENERAL_CONFIG, paramData.ToArray());
                }

                return apiReturn;
            }

            else if (deviceModel == (int)DeviceManufacturerEnum.DEVICE_MANUFACTURER_KX)
            {

                #region PARAMETERS CHECK
                // Runs the same five checks as the first branch, then adds displayContrast and
                // displayBacklight.
                if (mandatorySubtotal < 0 || mandatorySubtotal > 1)
                {
                    apiReturn = new APIBaseResponse(GlobalConst.E_INVALID_VALUE) { ErrorDescription = "mandatorySubtotal out of bound" };
                }
                if (apiReturn.ErrorCode == GlobalConst.E_SUCCESS)
                {
                    if (cashDrawerVoltage < 0 || cashDrawerVoltage > 2)
                    {
                        apiReturn = new APIBaseResponse(GlobalConst.E_INVALID_VALUE) { ErrorDescription = "cashDrawerVoltage out of bound" };
                    }
                }
                if (apiReturn.ErrorCode == GlobalConst.E_SUCCESS)
                {
                    if (fpuMode < 0 || fpuMode > 3)
                    {
                        apiReturn = new APIBaseResponse(GlobalConst.E_INVALID_VALUE) { ErrorDescription = "fpuMode out of bound" };
                    }
                }
                if (apiReturn.ErrorCode == GlobalConst.E_SUCCESS)
                {
                    if (ExtraInfo < 0 || ExtraInfo > 255)
                    {
                        apiReturn = new APIBaseResponse(GlobalConst.E_INVALID_VALUE) { ErrorDescription = "extraInfo out of bound" };
                    }
                }
                if (apiReturn.ErrorCode == GlobalConst.E_SUCCESS)
                {
                    if (NegativeCashDrawer < 0 || NegativeCashDrawer > 1)
                    {
                        apiReturn = new APIBaseResponse(GlobalConst.E_INVALID_VALUE) { ErrorDescription = "NegativeCashDrawer out of bound" };
                    }
                }
                if (apiReturn.ErrorCode == GlobalConst.E_SUCCESS)
                {
                    // Accepts 0 to 9 inclusive.
                    if (displayContrast < 0 || displayContrast > 9)
                    {
                        apiReturn = new APIBaseResponse(GlobalConst.E_INVALID_VALUE) { ErrorDescription = "displayContrast out of bound" };
                    }
                }
                if (apiReturn.ErrorCode == GlobalConst.E_SUCCESS)
                {
                    // Accepts 0 to 100 inclusive.
                    if (displayBacklight < 0 || displayBacklight > 100)
                    {
                        apiReturn = new APIBaseResponse(GlobalConst.E_INVALID_VALUE) { ErrorDescription = "displayBacklight out of bound" };
                    }
                }
                #endregion

                // Runs only when all seven checks succeed.
                if (apiReturn.ErrorCode == GlobalConst.E_SUCCESS)
                {
                    List<byte> paramData = new List<byte>();

                    // The payload is 6 bytes, or 7 with the optional NegativeCashDrawer byte.
                    paramData.Add(Convert.ToByte(mandatorySubtotal));
                    #region validazione nuvoprint
                    // Uses the same exact-6-byte rule as the first branch. The NegativeCashDrawer
                    // byte goes second, so every later field shifts by one when it is present.
                    if (paramValue.Value != null && paramValue.Value.Length > 5 && paramValue.Value.Length < 7)
                    {
                        paramData.Add(Convert.ToByte(NegativeCashDrawer));
                    }
                    #endregion
                    paramData.Add(Convert.ToByte(cashDrawerVoltage));
                    paramData.Add(Convert.ToByte(fpuMode));
                    paramData.Add(Convert.ToByte(ExtraInfo));
                    // The display bytes go last, backlight before contrast, which is the reverse
                    // of the order they were checked in.
                    paramData.Add(Convert.ToByte(displayBacklight));
                    paramData.Add(Convert.ToByte(displayContrast));

                    apiReturn = SetParamValue(operatorPassword, GlobalConst.FAMILY_GENERAL_CONFIG, paramData.ToArray());
                }

                return apiReturn;
            }

            else if (deviceModel == (int)DeviceManufacturerEnum.DEVICE_MANUFACTURER_CUSTOM)
            {

                #region PARAMETERS CHECK
                // Repeats the first branch's five checks. The display arguments are not checked
                // here.
                if (mandatorySubtotal < 0 || mandatorySubtotal > 1)
                {
                    apiReturn = new APIBaseResponse(GlobalConst.E_INVALID_VALUE) { ErrorDescription = "mandatorySubtotal out of bound" };
                }
                if (apiReturn.ErrorCode == GlobalConst.E_SUCCESS)
                {
                    if (cashDrawerVoltage < 0 || cashDrawerVoltage > 2)
                    {
                        apiReturn = new APIBaseResponse(GlobalConst.E_INVALID_VALUE) { ErrorDescription = "cashDrawerVoltage out of bound" };
                    }
                }
                if (apiReturn.ErrorCode == GlobalConst.E_SUCCESS)
                {
                    if (fpuMode < 0 || fpuMode > 3)
                    {
                        apiReturn = new APIBaseResponse(GlobalConst.E_INVALID_VALUE) { ErrorDescription = "fpuMode out of bound" };
                    }
                }
                if (apiReturn.ErrorCode == GlobalConst.E_SUCCESS)
                {
                    if (ExtraInfo < 0 || ExtraInfo > 255)
                    {
                        apiReturn = new APIBaseResponse(GlobalConst.E_INVALID_VALUE) { ErrorDescription = "extraInfo out of bound" };
                    }
                }
                if (apiReturn.ErrorCode == GlobalConst.E_SUCCESS)
                {
                    if (NegativeCashDrawer < 0 || NegativeCashDrawer > 1)
                    {
                        apiReturn = new APIBaseResponse(GlobalConst.E_INVALID_VALUE) { ErrorDescription = "NegativeCashDrawer out of bound" };
                    }
                }
                #endregion

                // Builds the payload only when all checks pass.
                if (apiReturn.ErrorCode == GlobalConst.E_SUCCESS)
                {
                    List<byte> paramData = new List<byte>();

                    // This layout is mandatorySubtotal, the optional NegativeCashDrawer byte,
                    // fpuMode and ExtraInfo, so 3 or 4 bytes. cashDrawerVoltage has no slot here.
                    paramData.Add(Convert.ToByte(mandatorySubtotal));
                    #region validazione nuvoprint
                    // Unlike the other two branches, the lower bound is inclusive here. A current
                    // value of 5 or 6 bytes adds the byte: a 5-byte value gives a 4-byte payload,
                    // while a 7-byte value gives 3.
                    if (paramValue.Value != null && paramValue.Value.Length >= 5 && paramValue.Value.Length < 7)
                    {
                        paramData.Add(Convert.ToByte(NegativeCashDrawer));
                    }
                    #endregion
                    paramData.Add(Convert.ToByte(fpuMode));
                    paramData.Add(Convert.ToByte(ExtraInfo));

                    // Writes under FAMILY_GENERAL_CONFIG, as the other branches do.
                    apiReturn = SetParamValue(operatorPassword, GlobalConst.FAMILY_GENERAL_CONFIG, paramData.ToArray());
                }

                return apiReturn;
            }
            else
            {
                // Any deviceModel other than the three manufacturer values ends here.
                // GetParamValue has already been called by this point.
                apiReturn = new APIBaseResponse(GlobalConst.E_INVALID_VALUE) { ErrorDescription = "model not set" };
                return apiReturn;
            }

        }



        /// <summary>
        /// Serializes nine header rows into 45-character-wide records (layout byte plus 44 text
        /// positions) and writes them under FAMILY_HEADER.
        /// </summary>
        public BeldaZa.APIBaseResponse SetHeaderConfiguration(
            string operatorPassword,
            BeldaZa.APITkRow[] items
            )
        {
            APIBaseResponse apiReturn = new APIBaseResponse(GlobalConst.E_SUCCESS);

            // Exactly nine rows are required. Null, 8 or 10 rows all fail with the same message,
            // and nothing is sent. A null element inside the array would throw
            // NullReferenceException when items[i] is read.
            if (items == null || items.Length != 9)
            {
                apiReturn = new APIBaseResponse(GlobalConst.E_INVALID_VALUE) { ErrorDescription = "items null or out of bound" };
            }

            if (apiReturn.ErrorCode == GlobalConst.E_SUCCESS)
            {
                List<byte> paramData = new List<byte>();

                for (int i = 0; i < items.Length; i++)
                {
                    // Each record starts with the row's LayoutType converted to one byte.
                    paramData.Add(Convert.ToByte(items[i].LayoutType));
                    // A null Text is treated as empty, so that row becomes its layout byte
                    // followed by 44 zero bytes.
                    string stringItem = items[i].Text == null ? string.Empty : items[i].Text;
                    // Truncation counts characters. A 50-character text keeps only its first 44.
                    if (stringItem.Length > 44)
                    {
                        stringItem = stringItem.Substring(0, 44);
                    }
                    // The output of GarraVio.GetBytesFromString is appended unchanged.
                    paramData.AddRange(GarraVio.GetBytesFromString(stringItem));
                    // Padding is counted in characters of stringItem, not in bytes returned. A
                    // record is 45 bytes only when the conversion gives one byte per character.
                    // For example, "SHOP" adds 4 text bytes then 40 zeros, and nine such rows make
                    // 405 bytes.
                    for (int j = stringItem.Length; j < 44; j++)
                    {
                        paramData.Add(0x00);
                    }
                }

                // Sends all nine records in a single write.
                apiReturn = SetParamValue(operatorPassword, GlobalConst.FAMILY_HEADER, paramData.ToArray());
            }

            return apiReturn;
        }

        /// <summary>
        /// Like SetHeaderConfiguration, but each row has 100 positions after the layout byte, which
        /// may hold a font byte. Writes under FAMILY_HEADER_V2.
        /// </summary>
        public BeldaZa.APIBaseResponse SetHeaderConfiguration_V2(
            string operatorPassword,
            BeldaZa.APITkRow[] items
            )
        {
            APIBaseResponse apiReturn = new APIBaseResponse(GlobalConst.E_SUCCESS);

            // Still requires exactly nine non-null-array rows.
            if (items == null || items.Length != 9)
            {
                apiReturn = new APIBaseResponse(GlobalConst.E_INVALID_VALUE) { ErrorDescription = "items null or out of bound" };
            }

            if (apiReturn.ErrorCode == GlobalConst.E_SUCCESS)
            {
                List<byte> paramData = new List<byte>();

                for (int i = 0; i < items.Length; i++)
                {
                    paramData.Add(Convert.ToByte(items[i].LayoutType));
                    // A Font of 1 to 5 adds a font byte and shrinks the text field to 99. The
                    // record then stays 101 positions wide (1 + 1 + 99), matching the no-font
                    // record (1 + 100). Nine rows make 909 bytes when each character converts to
                    // one byte.
                    if (items[i].Font > 0 && items[i].Font <= 5)
                    {
                        paramData.Add(Convert.ToByte(items[i].Font));
                        string stringItem = items[i].Text == null ? string.Empty : items[i].Text;
                        // With a font byte present, the text is cut to 99 characters.
                        if (stringItem.Length > 99)
                        {
                            stringItem = stringItem.Substring(0, 99);
                        }
                        paramData.AddRange(GarraVio.GetBytesFromString(stringItem));
                        // Zero bytes pad the text up to 99 characters.
                        for (int j = stringItem.Length; j < 99; j++)
                        {
                            paramData.Add(0x00);
                        }
                    }
                    else
                    {
                        // A Font of 0, a negative value or anything above 5 gets no font byte. For
                        // example, Font 7 with "ABC" gives LayoutType, 3 text bytes and 97 zeros.
                        string stringItem = items[i].Text == null ? string.Empty : items[i].Text;
                        if (stringItem.Length > 100)
                        {
                            stringItem = stringItem.Substring(0, 100);
                        }
                        paramData.AddRange(GarraVio.GetBytesFromString(stringItem));
                        // Pads to 100 characters so this record matches the width of the font
                        // variant.
                        for (int j = stringItem.Length; j < 100; j++)
                        {
                            paramData.Add(0x00);
                        }
                    }
                }

                // Sends the nine records under FAMILY_HEADER_V2.
                apiReturn = SetParamValue(operatorPassword, GlobalConst.FAMILY_HEADER_V2, paramData.ToArray());
            }

            return apiReturn;
        }


        /// <summary>
        /// Uses the same record layout as SetHeaderConfiguration: nine rows, each a layout byte
        /// plus text cut or zero-padded to 44 characters. Writes under FAMILY_FOOTER.
        /// </summary>
        public BeldaZa.APIBaseResponse SetFooterConfiguration(
            string operatorPassword,
            BeldaZa.APITkRow[] items
            )
        {
            APIBaseResponse apiReturn = new APIBaseResponse(GlobalConst.E_SUCCESS);

            // Fails unless the array holds exactly nine rows.
            if (items == null || items.Length != 9)
            {
                apiReturn = new APIBaseResponse(GlobalConst.E_INVALID_VALUE) { ErrorDescription = "items null or out of bound" };
            }

            if (apiReturn.ErrorCode == GlobalConst.E_SUCCESS)
            {
                List<byte> paramData = new List<byte>();

                for (int i = 0; i < items.Length; i++)
                {
                    paramData.Add(Convert.ToByte(items[i].LayoutType));
                    string stringItem = items[i].Text == null ? string.Empty : items[i].Text;
                    // Text longer than 44 characters is cut.
                    if (stringItem.Length > 44)
                    {
                        stringItem = stringItem.Substring(0, 44);
                    }
                    paramData.AddRange(GarraVio.GetBytesFromString(stringItem));
                    // Zero-pads by character count up to 44, so a row with empty text gives 44
                    // zero bytes after the layout byte.
                    for (int j = stringItem.Length; j < 44; j++)
                    {
                        paramData.Add(0x00);
                    }
                }

                // Sends all nine footer records in one call.
                apiReturn = SetParamValue(operatorPassword, GlobalConst.FAMILY_FOOTER, paramData.ToArray());
            }

            return apiReturn;
        }

        /// <summary>
        /// Footer counterpart of SetHeaderConfiguration_V2, with the same 101-position rows and the
        /// optional font byte. Writes under FAMILY_FOOTER_V2.
        /// </summary>
        public BeldaZa.APIBaseResponse SetFooterConfiguration_V2(
            string operatorPassword,
            BeldaZa.APITkRow[] items
            )
        {
            APIBaseResponse apiReturn = new APIBaseResponse(GlobalConst.E_SUCCESS);

            // Fails unless the array is non-null and holds nine rows.
            if (items == null || items.Length != 9)
            {
                apiReturn = new APIBaseResponse(GlobalConst.E_INVALID_VALUE) { ErrorDescription = "items null or out of bound" };
            }

            if (apiReturn.ErrorCode == GlobalConst.E_SUCCESS)
            {
                List<byte> paramData = new List<byte>();

                for (int i = 0; i < items.Length; i++)
                {
                    paramData.Add(Convert.ToByte(items[i].LayoutType));
                    // Only fonts 1 through 5 add a font byte, which trims the text field from 100
                    // to 99 characters.
                    if (items[i].Font > 0 && items[i].Font <= 5)
                    {
                        paramData.Add(Convert.ToByte(items[i].Font));
                        string stringItem = items[i].Text == null ? string.Empty : items[i].Text;
                        if (stringItem.Length > 99)
                        {
                            stringItem = stringItem.Substring(0, 99);
                        }
                        paramData.AddRange(GarraVio.GetBytesFromString(stringItem));
                        for (int j = stringItem.Length; j < 99; j++)
                        {
                            paramData.Add(0x00);
                        }
                    }
                    else
                    {
                        // Rows with no valid font use all 100 text positions.
                        string stringItem = items[i].Text == null ? string.Empty : items[i].Text;
                        if (stringItem.Length > 100)
                        {
                            stringItem = stringItem.Substring(0, 100);
                        }
                        paramData.AddRange(GarraVio.GetBytesFromString(stringItem));
                        for (int j = stringItem.Length; j < 100; j++)
                        {
                            paramData.Add(0x00);
                        }
                    }

                }

                // Sends all nine footer records under FAMILY_FOOTER_V2.
                apiReturn = SetParamValue(operatorPassword, GlobalConst.FAMILY_FOOTER_V2, paramData.ToArray());
            }

            return apiReturn;
        }

    }
}
