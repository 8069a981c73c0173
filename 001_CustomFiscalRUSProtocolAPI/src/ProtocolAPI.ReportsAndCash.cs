/*
 * Builds and sends the printer commands for daily reports with and without clearing, statistic
 * reports, and cash deposits and withdrawals. Every public method first calls
 * CheckOperatorPassword and sends a command only when that check reports E_SUCCESS; otherwise it
 * returns a failure response without calling the printer. Each payload is built in the shared
 * tmpData buffer after FieldReset. The order is the formatted operator password, then option bytes
 * made from eight-element BitArrays through ConvertToByte, then any optional fields or numeric
 * values. The payload goes into a BeldaZaRequestMessage with a command constant, and
 * SendCommandToPrinter receives it together with the password bytes; its result becomes the return
 * value.
 */
using Custom.Fiscal.RUSProtocolAPI.BeldaZa;
using Custom.Fiscal.RUSProtocolAPI.PrinterCodePages;
using RJCP.IO.Ports;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Custom.Fiscal.RUSProtocolAPI.Enums;

namespace Custom.Fiscal.RUSProtocolAPI
{
    public partial class ProtocolAPI
    {
        /// <summary>
        /// Requests a daily report with SCMD_DAILY_REPORT_NO_CLEAR. The payload is the password
        /// bytes, an options byte with every element false, and a second byte whose only settable
        /// element is AddCashDrawer at index 6.
        /// </summary>
        public BeldaZa.APIXReportResponse XReport(string operatorPassword, bool AddCashDrawer)
        {
            // Wrapping the password-check result gives the method its return value when the
            // password is rejected, with that check's error code preserved.
            BeldaZa.APIXReportResponse XReportResponse = new BeldaZa.APIXReportResponse(CheckOperatorPassword(operatorPassword));

            if (XReportResponse.ErrorCode == GlobalConst.E_SUCCESS)
            {
                // All eight elements are false, so this byte carries no report options in this
                // overload.
                BitArray OptionsReport = new BitArray(new bool[8]);
                // Element position sets the flag's place in the byte: AddCashDrawer sits at index
                // 6. The array must keep exactly eight elements so that ConvertToByte yields the
                // single byte the payload expects.
                BitArray OptionsArray = new BitArray(new bool[] { false, false, false, false, false, false, AddCashDrawer, false });

                // tmpData is shared instance state and is appended to only after FieldReset, so
                // keep this call ahead of the first Add.
                FieldReset();

                // The same formatted bytes go both into the payload and, separately, into
                // SendCommandToPrinter, so both places see an identical password encoding.
                byte[] operatorPasswordBytes = FormatOperatorPassword(operatorPassword);
                tmpData.AddRange(operatorPasswordBytes);
                // Order matters: the report options byte comes directly after the password, and
                // the array options byte follows it.
                tmpData.Add(ConvertToByte(OptionsReport));
                tmpData.Add(ConvertToByte(OptionsArray));
                BeldaZa.BeldaZaRequestMessage xReportRequest = new BeldaZa.BeldaZaRequestMessage(BeldaZaConst.SCMD_DAILY_REPORT_NO_CLEAR)
                {
                    Data = tmpData.ToArray()
                };
                // The printer's reply replaces the password-check response, and the `as` cast
                // gives it the X-report response type.
                XReportResponse = SendCommandToPrinter(operatorPasswordBytes, xReportRequest) as BeldaZa.APIXReportResponse;
            }

            return XReportResponse;
        }
        /// <summary>
        /// Same as the two-argument XReport, except that ignorePaper is placed at index 3 of the
        /// second options byte. For example, ignorePaper = true and AddCashDrawer = true set
        /// elements 3 and 6 and leave all others false.
        /// </summary>
        public BeldaZa.APIXReportResponse XReport(string operatorPassword, bool AddCashDrawer, bool ignorePaper)
        {
            BeldaZa.APIXReportResponse XReportResponse = new BeldaZa.APIXReportResponse(CheckOperatorPassword(operatorPassword));

            if (XReportResponse.ErrorCode == GlobalConst.E_SUCCESS)
            {
                BitArray OptionsReport = new BitArray(new bool[8]);
                BitArray OptionsArray = new BitArray(new bool[] { false, false, false, ignorePaper, false, false, AddCashDrawer, false });

                FieldReset();

                byte[] operatorPasswordBytes = FormatOperatorPassword(operatorPassword);
                tmpData.AddRange(operatorPasswordBytes);
                tmpData.Add(ConvertToByte(OptionsReport));
                tmpData.Add(ConvertToByte(OptionsArray));
                BeldaZa.BeldaZaRequestMessage xReportRequest = new BeldaZa.BeldaZaRequestMessage(BeldaZaConst.SCMD_DAILY_REPORT_NO_CLEAR)
                {
                    Data = tmpData.ToArray()
                };
                XReportResponse = SendCommandToPrinter(operatorPasswordBytes, xReportRequest) as BeldaZa.APIXReportResponse;
            }

            return XReportResponse;
        }

        /// <summary>
        /// Requests a daily report with SCMD_DAILY_REPORT_CLEAR. In the first options byte, index 1
        /// holds the inverse of print and index 2 holds saveOnFile. The second byte is always sent
        /// as 0x00.
        /// </summary>
        public BeldaZa.APIZReportResponse ZReport(string operatorPassword, bool print, bool saveOnFile)
        {
            BeldaZa.APIZReportResponse ZReportResponse = new BeldaZa.APIZReportResponse(CheckOperatorPassword(operatorPassword));

            if (ZReportResponse.ErrorCode == GlobalConst.E_SUCCESS)
            {
                // print is inverted, so print = true with saveOnFile = false gives an all-false
                // array, while print = false sets index 1.
                BitArray OptionsReport = new BitArray(new bool[] { false, !print, saveOnFile, false, false, false, false, false });

                FieldReset();

                byte[] operatorPasswordBytes = FormatOperatorPassword(operatorPassword);
                tmpData.AddRange(operatorPasswordBytes);
                tmpData.Add(ConvertToByte(OptionsReport));
                // A literal zero stands in for the array options byte, so no cash-drawer or other
                // array flags can be set through this overload.
                tmpData.Add(0x00);
                BeldaZa.BeldaZaRequestMessage zReportRequest = new BeldaZa.BeldaZaRequestMessage(BeldaZaConst.SCMD_DAILY_REPORT_CLEAR)
                {
                    Data = tmpData.ToArray()
                };
                ZReportResponse = SendCommandToPrinter(operatorPasswordBytes, zReportRequest) as BeldaZa.APIZReportResponse;
            }

            return ZReportResponse;
        }
        /// <summary>
        /// Same as the three-flag ZReport, but the second byte is built from a BitArray with
        /// AddCashDrawer at index 6 instead of the fixed 0x00.
        /// </summary>
        public BeldaZa.APIZReportResponse ZReport(string operatorPassword, bool print, bool saveOnFile, bool AddCashDrawer)
        {
            BeldaZa.APIZReportResponse ZReportResponse = new BeldaZa.APIZReportResponse(CheckOperatorPassword(operatorPassword));

            if (ZReportResponse.ErrorCode == GlobalConst.E_SUCCESS)
            {
                BitArray OptionsReport = new BitArray(new bool[] { false, !print, saveOnFile, false, false, false, false, false });
                BitArray OptionsArray = new BitArray(new bool[] { false, false, false, false, false, false, AddCashDrawer, false });

                FieldReset();

                byte[] operatorPasswordBytes = FormatOperatorPassword(operatorPassword);
                tmpData.AddRange(operatorPasswordBytes);
                tmpData.Add(ConvertToByte(OptionsReport));
                tmpData.Add(ConvertToByte(OptionsArray));
                BeldaZa.BeldaZaRequestMessage zReportRequest = new BeldaZa.BeldaZaRequestMessage(BeldaZaConst.SCMD_DAILY_REPORT_CLEAR)
                {
                    Data = tmpData.ToArray()
                };
                ZReportResponse = SendCommandToPrinter(operatorPasswordBytes, zReportRequest) as BeldaZa.APIZReportResponse;
            }

            return ZReportResponse;
        }
        /// <summary>
        /// Extends the first options byte with SaveOnSD at index 3, saveTXT at index 4 and
        /// saveTXTonSD at index 5, beside the inverted print flag at index 1 and saveOnFile at
        /// index 2.
        /// </summary>
        public BeldaZa.APIZReportResponse ZReport(string operatorPassword, bool print, bool saveOnFile, bool AddCashDrawer, bool SaveOnSD, bool saveTXT, bool saveTXTonSD)
        {
            BeldaZa.APIZReportResponse ZReportResponse = new BeldaZa.APIZReportResponse(CheckOperatorPassword(operatorPassword));

            if (ZReportResponse.ErrorCode == GlobalConst.E_SUCCESS)
            {
                BitArray OptionsReport = new BitArray(new bool[] { false, !print, saveOnFile, SaveOnSD, saveTXT, saveTXTonSD, false, false });
                BitArray OptionsArray = new BitArray(new bool[] { false, false, false, false, false, false, AddCashDrawer, false });

                FieldReset();

                byte[] operatorPasswordBytes = FormatOperatorPassword(operatorPassword);
                tmpData.AddRange(operatorPasswordBytes);
                tmpData.Add(ConvertToByte(OptionsReport));
                tmpData.Add(ConvertToByte(OptionsArray));
                BeldaZa.BeldaZaRequestMessage zReportRequest = new BeldaZa.BeldaZaRequestMessage(BeldaZaConst.SCMD_DAILY_REPORT_CLEAR)
                {
                    Data = tmpData.ToArray()
                };
                ZReportResponse = SendCommandToPrinter(operatorPasswordBytes, zReportRequest) as BeldaZa.APIZReportResponse;
            }

            return ZReportResponse;
        }
        /// <summary>
        /// Adds two optional text fields. Their presence flags sit at indices 0 and 1 of the second
        /// options byte, and each field is appended after the option bytes only when its flag is
        /// true.
        /// </summary>
        public BeldaZa.APIZReportResponse ZReport(string operatorPassword, bool print, bool saveOnFile, bool AddCashDrawer, bool SaveOnSD, bool saveTXT, bool saveTXTonSD, bool hasAddressOfPayment, string addressOfPayment, bool hasPlaceOfPayment, string placeOfPayment)
        {
            BeldaZa.APIZReportResponse ZReportResponse = new BeldaZa.APIZReportResponse(CheckOperatorPassword(operatorPassword));

            if (ZReportResponse.ErrorCode == GlobalConst.E_SUCCESS)
            {
                BitArray OptionsReport = new BitArray(new bool[] { false, !print, saveOnFile, SaveOnSD, saveTXT, saveTXTonSD, false, false });
                // The presence flags here must match the fields appended below. A flag set without
                // its field, or a field without its flag, would leave the device reading the
                // payload differently from how it was built.
                BitArray OptionsArray = new BitArray(new bool[] { hasAddressOfPayment, hasPlaceOfPayment, false, false, false, false, AddCashDrawer, false });

                FieldReset();

                byte[] operatorPasswordBytes = FormatOperatorPassword(operatorPassword);
                tmpData.AddRange(operatorPasswordBytes);
                tmpData.Add(ConvertToByte(OptionsReport));
                tmpData.Add(ConvertToByte(OptionsArray));

                // When hasAddressOfPayment is false, addressOfPayment is not read at all, so any
                // value, including null, is ignored.
                if (hasAddressOfPayment)
                {
                    tmpData.AddRange(GarraVio.GetBytesFromLengthPrefixedString(addressOfPayment));
                }

                // The place field always follows the address field, matching the order of their
                // flags at index 0 then index 1.
                if (hasPlaceOfPayment)
                {
                    tmpData.AddRange(GarraVio.GetBytesFromLengthPrefixedString(placeOfPayment));
                }

                BeldaZa.BeldaZaRequestMessage zReportRequest = new BeldaZa.BeldaZaRequestMessage(BeldaZaConst.SCMD_DAILY_REPORT_CLEAR)
                {
                    Data = tmpData.ToArray()
                };
                ZReportResponse = SendCommandToPrinter(operatorPasswordBytes, zReportRequest) as BeldaZa.APIZReportResponse;
            }

            return ZReportResponse;
        }
        /// <summary>
        /// Same as the previous ZReport, plus ignorePaper at index 3 of the second options byte.
        /// The address and place flags stay at indices 0 and 1, with AddCashDrawer at index 6.
        /// </summary>
        public BeldaZa.APIZReportResponse ZReport(string operatorPassword, bool print, bool saveOnFile, bool AddCashDrawer, bool SaveOnSD, bool saveTXT, bool saveTXTonSD, bool ignorePaper, bool hasAddressOfPayment, string addressOfPayment, bool hasPlaceOfPayment, string placeOfPayment)
        {
            BeldaZa.APIZReportResponse ZReportResponse = new BeldaZa.APIZReportResponse(CheckOperatorPassword(operatorPassword));

            if (ZReportResponse.ErrorCode == GlobalConst.E_SUCCESS)
            {
                BitArray OptionsReport = new BitArray(new bool[] { false, !print, saveOnFile, SaveOnSD, saveTXT, saveTXTonSD, false, false });
                BitArray OptionsArray = new BitArray(new bool[] { hasAddressOfPayment, hasPlaceOfPayment, false, ignorePaper, false, false, AddCashDrawer, false });

                FieldReset();

                byte[] operatorPasswordBytes = FormatOperatorPassword(operatorPassword);
                tmpData.AddRange(operatorPasswordBytes);
                tmpData.Add(ConvertToByte(OptionsReport));
                tmpData.Add(ConvertToByte(OptionsArray));

                if (hasAddressOfPayment)
                {
                    tmpData.AddRange(GarraVio.GetBytesFromLengthPrefixedString(addressOfPayment));
                }

                if (hasPlaceOfPayment)
                {
                    tmpData.AddRange(GarraVio.GetBytesFromLengthPrefixedString(placeOfPayment));
                }

                BeldaZa.BeldaZaRequestMessage zReportRequest = new BeldaZa.BeldaZaRequestMessage(BeldaZaConst.SCMD_DAILY_REPORT_CLEAR)
                {
                    Data = tmpData.ToArray()
                };
                ZReportResponse = SendCommandToPrinter(operatorPasswordBytes, zReportRequest) as BeldaZa.APIZReportResponse;
            }

            return ZReportResponse;
        }
        /// <summary>
        /// Adds two session fields to the address and place fields. Their flags sit at indices 4
        /// and 5 of the second options byte, and the fields are appended in flag order: address,
        /// place, the 1278 string, then the 1279 bytes.
        /// </summary>
        public BeldaZa.APIZReportResponse ZReport(string operatorPassword, bool print, bool saveOnFile, bool AddCashDrawer, bool SaveOnSD, bool saveTXT, bool saveTXTonSD, bool hasAddressOfPayment, string addressOfPayment, bool hasPlaceOfPayment, string placeOfPayment, bool hasPropOfSession_1278, string PropOfSession_1278, bool hasDataOfSession_1279, List<byte> DataOfSession_1279)
        {
            BeldaZa.APIZReportResponse ZReportResponse = new BeldaZa.APIZReportResponse(CheckOperatorPassword(operatorPassword));

            if (ZReportResponse.ErrorCode == GlobalConst.E_SUCCESS)
            {
                BitArray OptionsReport = new BitArray(new bool[] { false, !print, saveOnFile, SaveOnSD, saveTXT, saveTXTonSD, false, false });
                // Index 3 is left false because this overload has no ignorePaper parameter; only
                // indices 0, 1, 4, 5 and 6 can be set.
                BitArray OptionsArray = new BitArray(new bool[] { hasAddressOfPayment, hasPlaceOfPayment, false, false, hasPropOfSession_1278, hasDataOfSession_1279, AddCashDrawer, false });

                FieldReset();

                byte[] operatorPasswordBytes = FormatOperatorPassword(operatorPassword);
                tmpData.AddRange(operatorPasswordBytes);
                tmpData.Add(ConvertToByte(OptionsReport));
                tmpData.Add(ConvertToByte(OptionsArray));

                if (hasAddressOfPayment)
                {
                    tmpData.AddRange(GarraVio.GetBytesFromLengthPrefixedString(addressOfPayment));
                }

                if (hasPlaceOfPayment)
                {
                    tmpData.AddRange(GarraVio.GetBytesFromLengthPrefixedString(placeOfPayment));
                }

                // The string goes through the same GarraVio helper used for the address and place
                // fields.
                if (hasPropOfSession_1278)
                {
                    tmpData.AddRange(GarraVio.GetBytesFromLengthPrefixedString(PropOfSession_1278));
                }

                // When hasDataOfSession_1279 is false, DataOfSession_1279 is never dereferenced.
                // When it is true, the list must be non-null because Count is read.
                if (hasDataOfSession_1279)
                {
                    // The list is written as a two-byte count followed by its raw bytes. For
                    // example, a three-byte list appends the value 3 in two bytes and then those
                    // three bytes, adding five bytes in total.
                    tmpData.AddRange(BeldaZa.BeldaZaProtocolParser.ConvertIntToByteArray(DataOfSession_1279.Count, 2));
                    tmpData.AddRange(DataOfSession_1279);
                }

                BeldaZa.BeldaZaRequestMessage zReportRequest = new BeldaZa.BeldaZaRequestMessage(BeldaZaConst.SCMD_DAILY_REPORT_CLEAR)
                {
                    Data = tmpData.ToArray()
                };
                ZReportResponse = SendCommandToPrinter(operatorPasswordBytes, zReportRequest) as BeldaZa.APIZReportResponse;
            }

            return ZReportResponse;
        }
        /// <summary>
        /// The most complete ZReport. It combines ignorePaper at index 3 with every optional field
        /// of the previous overload, using the same flag positions and the same order for appended
        /// fields.
        /// </summary>
        public BeldaZa.APIZReportResponse ZReport(string operatorPassword, bool print, bool saveOnFile, bool AddCashDrawer, bool SaveOnSD, bool saveTXT, bool saveTXTonSD, bool ignorePaper, bool hasAddressOfPayment, string addressOfPayment, bool hasPlaceOfPayment, string placeOfPayment, bool hasPropOfSession_1278, string PropOfSession_1278, bool hasDataOfSession_1279, List<byte> DataOfSession_1279)
        {
            BeldaZa.APIZReportResponse ZReportResponse = new BeldaZa.APIZReportResponse(CheckOperatorPassword(operatorPassword));

            if (ZReportResponse.ErrorCode == GlobalConst.E_SUCCESS)
            {
                BitArray OptionsReport = new BitArray(new bool[] { false, !print, saveOnFile, SaveOnSD, saveTXT, saveTXTonSD, false, false });
                // Every settable element of the second byte is used here except index 2 and index
                // 7, which stay false in every overload of this file.
                BitArray OptionsArray = new BitArray(new bool[] { hasAddressOfPayment, hasPlaceOfPayment, false, ignorePaper, hasPropOfSession_1278, hasDataOfSession_1279, AddCashDrawer, false });

                FieldReset();

                byte[] operatorPasswordBytes = FormatOperatorPassword(operatorPassword);
                tmpData.AddRange(operatorPasswordBytes);
                tmpData.Add(ConvertToByte(OptionsReport));
                tmpData.Add(ConvertToByte(OptionsArray));

                if (hasAddressOfPayment)
                {
                    tmpData.AddRange(GarraVio.GetBytesFromLengthPrefixedString(addressOfPayment));
                }

                if (hasPlaceOfPayment)
                {
                    tmpData.AddRange(GarraVio.GetBytesFromLengthPrefixedString(placeOfPayment));
                }

                if (hasPropOfSession_1278)
                {
                    tmpData.AddRange(GarraVio.GetBytesFromLengthPrefixedString(PropOfSession_1278));
                }

                if (hasDataOfSession_1279)
                {
                    tmpData.AddRange(BeldaZa.BeldaZaProtocolParser.ConvertIntToByteArray(DataOfSession_1279.Count, 2));
                    tmpData.AddRange(DataOfSession_1279);
                }

                BeldaZa.BeldaZaRequestMessage zReportRequest = new BeldaZa.BeldaZaRequestMessage(BeldaZaConst.SCMD_DAILY_REPORT_CLEAR)
                {
                    Data = tmpData.ToArray()
                };
                ZReportResponse = SendCommandToPrinter(operatorPasswordBytes, zReportRequest) as BeldaZa.APIZReportResponse;
            }

            return ZReportResponse;
        }

        /// <summary>
        /// Sends SCMD_STATISTIC_REPORT_NO_CLEAR with a payload of the password bytes followed by a
        /// two-byte selector chosen from reportType. This overload sends no option bytes.
        /// </summary>
        public BeldaZa.APIBaseResponse StatisticReportNoZeroing(string operatorPassword, StatisticReportEnum reportType)
        {
            // The selector starts at zero and keeps that value for any reportType the switch does
            // not list.
            int tmpShortValue = 0;
            BeldaZa.APIBaseResponse APIBaseResponseUser = CheckOperatorPassword(operatorPassword);

            if (APIBaseResponseUser.ErrorCode == GlobalConst.E_SUCCESS)
            {
                // Each listed enum member maps to one fixed selector value, and these values are
                // sent exactly as written.
                switch (reportType)
                {
                    case StatisticReportEnum.DepartmentDay:
                        tmpShortValue = 0x0014;
                        break;
                    case StatisticReportEnum.DepartmentPeriod:
                        tmpShortValue = 0x0015;
                        break;
                    case StatisticReportEnum.VAT:
                        tmpShortValue = 0x0033;
                        break;
                    case StatisticReportEnum.GeneralInfo:
                        tmpShortValue = 0x0001;
                        break;
                    case StatisticReportEnum.GeneralInfoExtended:
                        tmpShortValue = 0x0003;
                        break;
                    case StatisticReportEnum.GenerateIMG:
                        tmpShortValue = 0x0009;
                        break;
                }

                FieldReset();

                byte[] operatorPasswordBytes = FormatOperatorPassword(operatorPassword);
                tmpData.AddRange(operatorPasswordBytes);
                // Only the low two bytes of the selector are sent; every listed value fits in
                // them.
                tmpData.AddRange(BeldaZa.BeldaZaProtocolParser.ConvertIntToByteArray(tmpShortValue, 2));
                BeldaZa.BeldaZaRequestMessage statisticReportRequest = new BeldaZa.BeldaZaRequestMessage(BeldaZaConst.SCMD_STATISTIC_REPORT_NO_CLEAR)
                {
                    Data = tmpData.ToArray()
                };
                APIBaseResponseUser = SendCommandToPrinter(operatorPasswordBytes, statisticReportRequest);
            }

            return APIBaseResponseUser;
        }

        /// <summary>
        /// Like the two-argument StatisticReportNoZeroing, but with two option bytes between the
        /// password and the selector. The first holds the inverted print flag at index 1, and the
        /// second is all false.
        /// </summary>
        public BeldaZa.APIBaseResponse StatisticReportNoZeroing(string operatorPassword, bool print, StatisticReportEnum reportType)
        {
            int tmpShortValue = 0;
            BeldaZa.APIBaseResponse APIBaseResponseUser = CheckOperatorPassword(operatorPassword);

            // These arrays and the buffer fill below run before the password result is tested. If
            // the check fails, tmpData still holds the password and option bytes, but no request
            // is built and nothing is sent.
            BitArray OptionsReport = new BitArray(new bool[] { false, !print, false, false, false, false, false, false });
            BitArray OptionsArray = new BitArray(new bool[8]);

            FieldReset();

            byte[] operatorPasswordBytes = FormatOperatorPassword(operatorPassword);
            tmpData.AddRange(operatorPasswordBytes);
            tmpData.Add(ConvertToByte(OptionsReport));
            tmpData.Add(ConvertToByte(OptionsArray));

            // The selector is appended after the option bytes, so the payload is password, report
            // options, array options, then the two selector bytes.
            if (APIBaseResponseUser.ErrorCode == GlobalConst.E_SUCCESS)
            {
                switch (reportType)
                {
                    case StatisticReportEnum.DepartmentDay:
                        tmpShortValue = 0x0014;
                        break;
                    case StatisticReportEnum.DepartmentPeriod:
                        tmpShortValue = 0x0015;
                        break;
                    case StatisticReportEnum.VAT:
                        tmpShortValue = 0x0033;
                        break;
                    case StatisticReportEnum.GeneralInfo:
                        tmpShortValue = 0x0001;
                        break;
                    case StatisticReportEnum.GeneralInfoExtended:
                        tmpShortValue = 0x0003;
                        break;
                    case StatisticReportEnum.GenerateIMG:
                        tmpShortValue = 0x0009;
                        break;
                }

                // Same enum-to-selector mapping as the other no-clear overload, so keep the two
                // switches in step when a report type is added.
                tmpData.AddRange(BeldaZa.BeldaZaProtocolParser.ConvertIntToByteArray(tmpShortValue, 2));
                BeldaZa.BeldaZaRequestMessage statisticReportRequest = new BeldaZa.BeldaZaRequestMessage(BeldaZaConst.SCMD_STATISTIC_REPORT_NO_CLEAR)
                {
                    Data = tmpData.ToArray()
                };
                APIBaseResponseUser = SendCommandToPrinter(operatorPasswordBytes, statisticReportRequest);
            }

            return APIBaseResponseUser;
        }

        /// <summary>
        /// Sends SCMD_STATISTIC_REPORT_CLEAR. DepartmentDay is refused before anything is sent.
        /// DepartmentPeriod and VAT get the same selector values as in the no-clear reports.
        /// </summary>
        public BeldaZa.APIBaseResponse StatisticReportZeroing(string operatorPassword, StatisticReportEnum reportType)
        {
            int tmpShortValue = 0;
            BeldaZa.APIBaseResponse APIBaseResponseUser = CheckOperatorPassword(operatorPassword);

            if (APIBaseResponseUser.ErrorCode == GlobalConst.E_SUCCESS)
            {
                if (reportType == StatisticReportEnum.DepartmentDay)
                {
                    // The rejection replaces the successful password response, so the next check
                    // fails and the method returns E_INVALID_VALUE with its description.
                    APIBaseResponseUser = new BeldaZa.APIBaseResponse(GlobalConst.E_INVALID_VALUE)
                    {
                        ErrorDescription = "Report type not allowed"
                    };
                }

                // Re-testing ErrorCode lets a single path handle both a rejected password and a
                // refused report type, with no early return.
                if (APIBaseResponseUser.ErrorCode == GlobalConst.E_SUCCESS)
                {
                    switch (reportType)
                    {
                        case StatisticReportEnum.DepartmentPeriod:
                            tmpShortValue = 0x0015;
                            break;
                        case StatisticReportEnum.VAT:
                            tmpShortValue = 0x0033;
                            break;
                    }

                    FieldReset();

                    byte[] operatorPasswordBytes = FormatOperatorPassword(operatorPassword);
                    tmpData.AddRange(operatorPasswordBytes);
                    tmpData.AddRange(BeldaZa.BeldaZaProtocolParser.ConvertIntToByteArray(tmpShortValue, 2));
                    BeldaZa.BeldaZaRequestMessage statisticReportRequest = new BeldaZa.BeldaZaRequestMessage(BeldaZaConst.SCMD_STATISTIC_REPORT_CLEAR)
                    {
                        Data = tmpData.ToArray()
                    };
                    APIBaseResponseUser = SendCommandToPrinter(operatorPasswordBytes, statisticReportRequest);
                }
            }

            return APIBaseResponseUser;
        }

        /// <summary>
        /// Sends SCMD_DEPOSIT with the password bytes followed by the amount encoded in eight
        /// bytes. For example, amount = 1500 appends ConvertIntToByteArray(1500, 8).
        /// </summary>
        public APIDWResponse Deposit(string operatorPassword, long amount)
        {
            BeldaZa.APIDWResponse APIBaseResponseUser = new BeldaZa.APIDWResponse(CheckOperatorPassword(operatorPassword));

            if (APIBaseResponseUser.ErrorCode == GlobalConst.E_SUCCESS)
            {
                FieldReset();
                byte[] operatorPasswordBytes = FormatOperatorPassword(operatorPassword);

                tmpData.AddRange(operatorPasswordBytes);
                // The amount passes through the shared tmpLongValue field, which keeps this value
                // after the call returns.
                tmpLongValue = amount;
                tmpData.AddRange(BeldaZa.BeldaZaProtocolParser.ConvertIntToByteArray(tmpLongValue, 8));
                BeldaZa.BeldaZaRequestMessage DWRequest = new BeldaZa.BeldaZaRequestMessage(BeldaZaConst.SCMD_DEPOSIT)
                {
                    Data = tmpData.ToArray()
                };
                // The cast gives the printer's reply the deposit/withdrawal response type that the
                // method returns.
                APIBaseResponseUser = SendCommandToPrinter(operatorPasswordBytes, DWRequest) as BeldaZa.APIDWResponse;

            }

            return APIBaseResponseUser;
        }

        /// <summary>
        /// Adds two option bytes between the password and the amount. The first holds the inverted
        /// print flag at index 1 and saveTXT at index 4; the second holds ignorePaper at index 3.
        /// </summary>
        public APIDWResponse Deposit(string operatorPassword, bool print, bool saveTXT, bool ignorePaper, long amount)
        {

            BeldaZa.APIDWResponse APIBaseResponseUser = new BeldaZa.APIDWResponse(CheckOperatorPassword(operatorPassword));

            if (APIBaseResponseUser.ErrorCode == GlobalConst.E_SUCCESS)
            {

                // print = false sets index 1, and print = true leaves it clear, matching the
                // inversion used by the reports.
                BitArray OptionsReport = new BitArray(new bool[] { false, !print, false, false, saveTXT, false, false, false });
                BitArray OptionsArray = new BitArray(new bool[] { false, false, false, ignorePaper, false, false, false, false });
                
                FieldReset();
                byte[] operatorPasswordBytes = FormatOperatorPassword(operatorPassword);

                tmpData.AddRange(operatorPasswordBytes);

                tmpData.Add(ConvertToByte(OptionsReport));
                tmpData.Add(ConvertToByte(OptionsArray));

                tmpLongValue = amount;
                // The eight-byte amount comes last, after both option bytes.
                tmpData.AddRange(BeldaZa.BeldaZaProtocolParser.ConvertIntToByteArray(tmpLongValue, 8));
                BeldaZa.BeldaZaRequestMessage DWRequest = new BeldaZa.BeldaZaRequestMessage(BeldaZaConst.SCMD_DEPOSIT)
                {
                    Data = tmpData.ToArray()
                };
                APIBaseResponseUser = SendCommandToPrinter(operatorPasswordBytes, DWRequest) as BeldaZa.APIDWResponse;
            }

            return APIBaseResponseUser;
        }

        /// <summary>
        /// Sends SCMD_WITHDRAWAL with the same layout as the two-argument Deposit. The starting
        /// response is E_GENERIC_ERROR rather than the password-check result, so a rejected
        /// password returns that generic code instead of the check's own error.
        /// </summary>
        public APIDWResponse Withdrawal(string operatorPassword, long amount)
        {
            BeldaZa.APIDWResponse APIBaseResponseUser = new BeldaZa.APIDWResponse(GlobalConst.E_GENERIC_ERROR);

            // The check result is used only for its ErrorCode here and is not kept in the returned
            // response.
            if (CheckOperatorPassword(operatorPassword).ErrorCode == GlobalConst.E_SUCCESS)
            {
                FieldReset();
                byte[] operatorPasswordBytes = FormatOperatorPassword(operatorPassword);

                tmpData.AddRange(operatorPasswordBytes);
                tmpLongValue = amount;
                // The amount is encoded exactly as for a deposit: the long goes through
                // tmpLongValue into eight bytes.
                tmpData.AddRange(BeldaZa.BeldaZaProtocolParser.ConvertIntToByteArray(tmpLongValue, 8));
                BeldaZa.BeldaZaRequestMessage WDRequest = new BeldaZa.BeldaZaRequestMessage(BeldaZaConst.SCMD_WITHDRAWAL)
                {
                    Data = tmpData.ToArray()
                };
                APIBaseResponseUser = SendCommandToPrinter(operatorPasswordBytes, WDRequest) as BeldaZa.APIDWResponse;
            }

            return APIBaseResponseUser;
        }
        /// <summary>
        /// Withdrawal with print, saveTXT and ignorePaper options, using the same bit positions as
        /// the matching Deposit overload. As in the two-argument Withdrawal, a rejected password
        /// yields E_GENERIC_ERROR.
        /// </summary>
        public APIDWResponse Withdrawal(string operatorPassword, bool print, bool saveTXT, bool ignorePaper, long amount)
        {
            BeldaZa.APIDWResponse APIBaseResponseUser = new BeldaZa.APIDWResponse(GlobalConst.E_GENERIC_ERROR);

            if (CheckOperatorPassword(operatorPassword).ErrorCode == GlobalConst.E_SUCCESS)
            {

                // Index 1 is the inverted print flag and index 4 is saveTXT; every other element
                // is fixed at false.
                BitArray OptionsReport = new BitArray(new bool[] { false, !print, false, false, saveTXT, false, false, false });
                BitArray OptionsArray = new BitArray(new bool[] { false, false, false, ignorePaper, false, false, false, false });

                FieldReset();
                byte[] operatorPasswordBytes = FormatOperatorPassword(operatorPassword);

                tmpData.AddRange(operatorPasswordBytes);

                tmpData.Add(ConvertToByte(OptionsReport));
                tmpData.Add(ConvertToByte(OptionsArray));
                tmpLongValue = amount;
                // The payload ends with the eight-byte amount, after the password and the two
                // option bytes.
                tmpData.AddRange(BeldaZa.BeldaZaProtocolParser.ConvertIntToByteArray(tmpLongValue, 8));
                BeldaZa.BeldaZaRequestMessage WDRequest = new BeldaZa.BeldaZaRequestMessage(BeldaZaConst.SCMD_WITHDRAWAL)
                {
                    Data = tmpData.ToArray()
                };
                APIBaseResponseUser = SendCommandToPrinter(operatorPasswordBytes, WDRequest) as BeldaZa.APIDWResponse;
            }

            return APIBaseResponseUser;
        }
    }
}
