/*
 * Builds and sends printer commands for icons, barcodes, raw commands, closing non-fiscal
 * documents and a set of FM queries. Every public method starts with CheckOperatorPassword and
 * goes on only while the response's ErrorCode stays zero, so the caller receives the first failure
 * found. When the checks pass, each method calls FieldReset and appends the formatted operator
 * password to the shared instance list tmpData, followed by its own fields. It then copies tmpData
 * into a BeldaZaRequestMessage and passes it to SendCommandToPrinter together with the same
 * password bytes. The FM queries go through five private helpers that differ only in the payload
 * appended after the password, and these return an APIFMResponse even when validation fails.
 */
using Custom.Fiscal.RUSProtocolAPI.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Custom.Fiscal.RUSProtocolAPI
{
    /// <summary>
    /// API class
    /// </summary>
    public partial class ProtocolAPI
    {
        /// <summary>
        /// Print image
        /// </summary>
        /// <param name="operatorPassword"></param>
        /// <returns></returns>
        public BeldaZa.APIBaseResponse PrintIcon(string operatorPassword, int iconNumber, int windowHeight, int startX, int startY)
        {
            // PrintIcon's checks form a chain. Each check runs only while ErrorCode is still zero,
            // so a later check never overwrites an earlier error, and the caller sees the
            // description of the first rule broken. Nothing is sent to the printer unless every
            // check passes.
            BeldaZa.APIBaseResponse response = CheckOperatorPassword(operatorPassword);

            if (response.ErrorCode == 0)
            {
                // Accepted icon numbers are 1 through 25 plus the special value 255. For example,
                // 0 and 26 are rejected, while 255 falls through the nested test and is kept.
                // Because the largest accepted value is 255, the Convert.ToByte that writes the
                // icon number below cannot overflow.
                if (iconNumber < 1 || iconNumber > 25)
                {
                    if (iconNumber != 255) //Bar code test
                    {
                        response = new BeldaZa.APIBaseResponse(GlobalConst.E_INVALID_VALUE) { ErrorDescription = "iconNumber out of bound" };
                    }
                }
            }

            if (response.ErrorCode == 0)
            {
                // Zero is allowed for windowHeight and only negatives are rejected. The height and
                // both coordinates are later written as two bytes each, and this method sets no
                // upper limit on any of them.
                if (windowHeight < 0)
                {
                    response = new BeldaZa.APIBaseResponse(GlobalConst.E_INVALID_VALUE) { ErrorDescription = "windowHeight negative" };
                }
            }

            if (response.ErrorCode == 0)
            {
                // The sign test runs before the multiple-of-8 test, so -8 is reported as negative
                // even though -8 % 8 is 0 in C#.
                if (startX < 0)
                {
                    response = new BeldaZa.APIBaseResponse(GlobalConst.E_INVALID_VALUE) { ErrorDescription = "startX negative" };
                }
            }

            if (response.ErrorCode == 0)
            {
                // startY is only required to be non-negative; unlike startX, it has no alignment
                // rule.
                if (startY < 0)
                {
                    response = new BeldaZa.APIBaseResponse(GlobalConst.E_INVALID_VALUE) { ErrorDescription = "statY negative" };
                }
            }

            if (response.ErrorCode == 0)
            {
                // startX must fall on an 8-unit boundary: 0, 8 and 16 pass, while 12 fails because
                // 12 % 8 is 4.
                if (startX % 8 != 0)
                {
                    response = new BeldaZa.APIBaseResponse(GlobalConst.E_INVALID_VALUE) { ErrorDescription = "startX must be multiple of 8" };
                }
            }

            if (response.ErrorCode == 0)
            {
                // FieldReset runs before anything is appended to tmpData. tmpData is an instance
                // field reused by every payload builder in this file, so calls on one ProtocolAPI
                // instance must not overlap while a payload is being assembled.
                this.FieldReset();

                //password
                byte[] operatorPass = this.FormatOperatorPassword(operatorPassword);
                // The formatted password leads every payload built in this file, and the same
                // bytes are passed separately to SendCommandToPrinter.
                this.tmpData.AddRange(operatorPass);

                //icon number
                this.tmpData.Add(Convert.ToByte(iconNumber));

                // For the test value 255, a length-prefixed string is inserted right after the
                // icon byte and before the window height. Icons 1 to 25 go straight from the icon
                // number to the height, so the printer sees two different layouts depending on
                // this value.
                if (iconNumber == 255)
                {
                    // String for bar code test, just to mix it with image
                    string BufferString = "t=20240508T1051&s=10.00&fn=9999078902017031&i=82&fp=4120060825&n=1"; //zero char in front of LenghtPrefix compulsory (because on the Printer side is treated as String)
                    // This uses the length-prefixed encoder rather than the plain
                    // GetBytesFromString used by the barcode methods.
                    this.tmpData.AddRange(PrinterCodePages.GarraVio.GetBytesFromLengthPrefixedString(BufferString));
                }

                //window height
                this.tmpData.AddRange(BeldaZa.BeldaZaProtocolParser.ConvertIntToByteArray(windowHeight, 2));

                //start X
                this.tmpData.AddRange(BeldaZa.BeldaZaProtocolParser.ConvertIntToByteArray(startX, 2));

                //start Y
                this.tmpData.AddRange(BeldaZa.BeldaZaProtocolParser.ConvertIntToByteArray(startY, 2));

                // After the three coordinates, the test icon appends six text blocks of the same
                // shape. Each block is a four-byte zero field, a two-byte width, a two-byte
                // vertical position and a length-prefixed string. Icons 1 to 25 skip this part, so
                // for them the payload ends with startY.
                if (iconNumber == 255)
                {
                    // String for bar code test, just to mix it with image

                    string tvl1 = "РН ККТ:0000000001060237";
                    string tvl2 = "ФН     9999078902017033";
                    string tvl3 = " 123456079 123456789 123456789 123456789";
                    string tvl4 = "ФП:           396585054";
                    string tvl5 = "Смена             00044";
                    string tvl6 = "Чек               00001";

                    // All six blocks share the width 184. Their vertical positions step by 24 (8,
                    // 32, 56, 80, 104 and 128), so each line sits 24 units below the previous one.
                    int tvl1_SizeX = 184; // 23 chars * 8
                    int tvl1_SizeY = 8;

                    // The four-byte field comes first in each block and is written as 0 for every
                    // one of the six lines.
                    this.tmpData.AddRange(BeldaZa.BeldaZaProtocolParser.ConvertIntToByteArray(0, 4)); // 0: смесь 1: чисто
                    this.tmpData.AddRange(BeldaZa.BeldaZaProtocolParser.ConvertIntToByteArray(tvl1_SizeX, 2));
                    this.tmpData.AddRange(BeldaZa.BeldaZaProtocolParser.ConvertIntToByteArray(tvl1_SizeY, 2));
                    this.tmpData.AddRange(PrinterCodePages.GarraVio.GetBytesFromLengthPrefixedString(tvl1));

                    int tvl2_SizeX = 184; // 23 chars * 8
                    // Second block: 8 + 24 = 32.
                    int tvl2_SizeY = 32;

                    this.tmpData.AddRange(BeldaZa.BeldaZaProtocolParser.ConvertIntToByteArray(0, 4)); // 0: смесь 1: чисто
                    this.tmpData.AddRange(BeldaZa.BeldaZaProtocolParser.ConvertIntToByteArray(tvl2_SizeX, 2));
                    this.tmpData.AddRange(BeldaZa.BeldaZaProtocolParser.ConvertIntToByteArray(tvl2_SizeY, 2));
                    this.tmpData.AddRange(PrinterCodePages.GarraVio.GetBytesFromLengthPrefixedString(tvl2));

                    int tvl3_SizeX = 184; // 23 chars * 8
                    // Third block: 32 + 24 = 56.
                    int tvl3_SizeY = 56;

                    this.tmpData.AddRange(BeldaZa.BeldaZaProtocolParser.ConvertIntToByteArray(0, 4)); // 0: смесь 1: чисто
                    this.tmpData.AddRange(BeldaZa.BeldaZaProtocolParser.ConvertIntToByteArray(tvl3_SizeX, 2));
                    this.tmpData.AddRange(BeldaZa.BeldaZaProtocolParser.ConvertIntToByteArray(tvl3_SizeY, 2));
                    this.tmpData.AddRange(PrinterCodePages.GarraVio.GetBytesFromLengthPrefixedString(tvl3));

                    int tvl4_SizeX = 184; // 23 chars * 8
                    // Fourth block: 56 + 24 = 80.
                    int tvl4_SizeY = 80;

                    this.tmpData.AddRange(BeldaZa.BeldaZaProtocolParser.ConvertIntToByteArray(0, 4)); // 0: смесь 1: чисто
                    this.tmpData.AddRange(BeldaZa.BeldaZaProtocolParser.ConvertIntToByteArray(tvl4_SizeX, 2));
                    this.tmpData.AddRange(BeldaZa.BeldaZaProtocolParser.ConvertIntToByteArray(tvl4_SizeY, 2));
                    this.tmpData.AddRange(PrinterCodePages.GarraVio.GetBytesFromLengthPrefixedString(tvl4));

                    int tvl5_SizeX = 184; // 23 chars * 8
                    // Fifth block: 80 + 24 = 104.
                    int tvl5_SizeY = 104;

                    this.tmpData.AddRange(BeldaZa.BeldaZaProtocolParser.ConvertIntToByteArray(0, 4)); // 0: смесь 1: чисто
                    this.tmpData.AddRange(BeldaZa.BeldaZaProtocolParser.ConvertIntToByteArray(tvl5_SizeX, 2));
                    this.tmpData.AddRange(BeldaZa.BeldaZaProtocolParser.ConvertIntToByteArray(tvl5_SizeY, 2));
                    this.tmpData.AddRange(PrinterCodePages.GarraVio.GetBytesFromLengthPrefixedString(tvl5));

                    int tvl6_SizeX = 184; // 23 chars * 8
                    // Sixth and last block: 104 + 24 = 128. Nothing is appended after its string,
                    // so the payload ends with this text.
                    int tvl6_SizeY = 128;

                    this.tmpData.AddRange(BeldaZa.BeldaZaProtocolParser.ConvertIntToByteArray(0, 4)); // 0: смесь 1: чисто
                    this.tmpData.AddRange(BeldaZa.BeldaZaProtocolParser.ConvertIntToByteArray(tvl6_SizeX, 2));
                    this.tmpData.AddRange(BeldaZa.BeldaZaProtocolParser.ConvertIntToByteArray(tvl6_SizeY, 2));
                    this.tmpData.AddRange(PrinterCodePages.GarraVio.GetBytesFromLengthPrefixedString(tvl6)); //zero char in front of LenghtPrefix compulsory (because on the Printer side is treated as String)

                }

                //command DD
                BeldaZa.BeldaZaRequestMessage request = new BeldaZa.BeldaZaRequestMessage(BeldaZa.BeldaZaConst.SCMD_PRINT_ICON);
                // List.ToArray copies the bytes, so the request holds its own array independent of
                // tmpData.
                request.Data = this.tmpData.ToArray();

                // The printer's reply replaces the password-check response, so from here on the
                // result reflects SendCommandToPrinter alone.
                response = SendCommandToPrinter(operatorPass, request);

            }

            // Returns either the first validation error or the printer's response, never both.
            return response;
        }


        /// <summary>
        /// Print 1D barcodes
        /// </summary>
        /// <param name="operatorPassword"></param>
        /// <param name="height"></param>
        /// <param name="scale"></param>
        /// <param name="position"></param>
        /// <param name="barcodeType"></param>
        /// <param name="noAscii"></param>
        /// <param name="noChecksum"></param>
        /// <param name="textDoubleHeight"></param>
        /// <param name="noHeaderNoFooter"></param>
        /// <param name="text"></param>
        /// <returns></returns>
        public BeldaZa.APIBaseResponse PrintBarcode1D(string operatorPassword, int height, int scale, BarcodePositionEnum position, Barcode1DTypeEnum barcodeType, bool noAscii, bool noChecksum, bool textDoubleHeight, bool noHeaderNoFooter, string text)
        {
            // Besides the password, no field is range-checked here. Height and scale are written
            // as two bytes each, and the position, type and mode as one byte each.
            BeldaZa.APIBaseResponse response = CheckOperatorPassword(operatorPassword);
            // Convert.ToByte throws OverflowException for an enum value outside 0 to 255, and this
            // conversion runs before the password result is examined.
            byte barcodeTypeByte = Convert.ToByte((int)barcodeType);
            // The array order fixes which flag lands in which position of the mode byte: index 0
            // is noAscii, 1 is noChecksum, 4 is textDoubleHeight and 5 is noHeaderNoFooter.
            // Positions 2, 3, 6 and 7 are always false. ConvertToByte packs these eight flags into
            // the single mode byte appended below.
            System.Collections.BitArray mode = new System.Collections.BitArray(new bool[] { noAscii, noChecksum, false, false, textDoubleHeight, noHeaderNoFooter, false, false });

            if (response.ErrorCode == 0)
            {
                // The payload after the password is: selector 0, height (2 bytes), scale (2),
                // position (1), auto-width fixed at 0 (1), barcode type (1), mode (1), then the
                // text bytes. No length field precedes the text, so it runs to the end of the
                // data.
                this.FieldReset();

                //password
                byte[] operatorPass = this.FormatOperatorPassword(operatorPassword);
                // The selector byte that follows the password tells the printer how to read the
                // rest. It is 0 here, 1 in PrintBarcode2D and 2 in PrintBarcodeCompact, and all
                // three are sent with the same SCMD_PRINT_BARCODE command.
                this.tmpData.AddRange(operatorPass);

                //1D - 2D
                this.tmpData.Add(0);

                //height
                this.tmpData.AddRange(BeldaZa.BeldaZaProtocolParser.ConvertIntToByteArray(height, 2));

                //scale
                this.tmpData.AddRange(BeldaZa.BeldaZaProtocolParser.ConvertIntToByteArray(scale, 2));

                //position
                this.tmpData.Add(Convert.ToByte((int)position));

                //auto-width
                this.tmpData.Add(0);

                //barcode type
                this.tmpData.Add(barcodeTypeByte);

                //mode
                this.tmpData.Add(ConvertToByte(mode));

                //text
                this.tmpData.AddRange(PrinterCodePages.GarraVio.GetBytesFromString(text));

                //command DE
                BeldaZa.BeldaZaRequestMessage request = new BeldaZa.BeldaZaRequestMessage(BeldaZa.BeldaZaConst.SCMD_PRINT_BARCODE);
                request.Data = this.tmpData.ToArray();

                // As in the other builders, the printer response replaces the password-check
                // result.
                response = SendCommandToPrinter(operatorPass, request);

            }

            return response;
        }


        /// <summary>
        /// Print 2D barcode (QR)
        /// </summary>
        /// <param name="operatorPassword"></param>
        /// <param name="scale"></param>
        /// <param name="barcodeType"></param>
        /// <param name="type"></param>
        /// <param name="inputText"></param>
        /// <returns></returns>
        public BeldaZa.APIBaseResponse PrintBarcode2D(string operatorPassword, int scale, Barcode2DTypeEnum barcodeType, int type, string inputText)
        {
            // Only the password is checked. barcodeType, scale and type are not range-checked and
            // are each written as two bytes.
            BeldaZa.APIBaseResponse response = CheckOperatorPassword(operatorPassword);

            if (response.ErrorCode == 0)
            {
                this.FieldReset();

                //password
                byte[] operatorPass = this.FormatOperatorPassword(operatorPassword);
                // The payload after the password is: selector 1, barcode type (2 bytes), scale
                // (2), type (2), then the text. Unlike the 1D variant, the barcode type takes two
                // bytes rather than one. As in the 1D variant, the text is encoded without a
                // length prefix and ends the payload.
                this.tmpData.AddRange(operatorPass);

                //2D
                this.tmpData.Add(1);

                //barcode type
                this.tmpData.AddRange(BeldaZa.BeldaZaProtocolParser.ConvertIntToByteArray((int)barcodeType, 2));

                //scale
                this.tmpData.AddRange(BeldaZa.BeldaZaProtocolParser.ConvertIntToByteArray(scale, 2));

                //type
                this.tmpData.AddRange(BeldaZa.BeldaZaProtocolParser.ConvertIntToByteArray(type, 2));

                //inputText
                this.tmpData.AddRange(PrinterCodePages.GarraVio.GetBytesFromString(inputText));

                //command DE
                BeldaZa.BeldaZaRequestMessage request = new BeldaZa.BeldaZaRequestMessage(BeldaZa.BeldaZaConst.SCMD_PRINT_BARCODE);
                request.Data = this.tmpData.ToArray();

                // The result is the printer's response when the password check passed, otherwise
                // the password error.
                response = SendCommandToPrinter(operatorPass, request);
            }


            return response;
        }


        /// <summary>
        /// Print 1D barcode compact
        /// </summary>
        /// <param name="operatorPassword"></param>
        /// <param name="scale"></param>
        /// <param name="text"></param>
        /// <returns></returns>
        public BeldaZa.APIBaseResponse PrintBarcodeCompact(string operatorPassword, int scale, string text)
        {
            // The compact form carries only selector 2, a two-byte scale and the text. The payload
            // is therefore the password bytes, then three fixed bytes, then the encoded text.
            BeldaZa.APIBaseResponse response = CheckOperatorPassword(operatorPassword);

            if (response.ErrorCode == 0)
            {
                this.FieldReset();

                //password
                byte[] operatorPass = this.FormatOperatorPassword(operatorPassword);
                // As with the other barcode variants, the selector right after the password
                // decides how the printer parses what follows under SCMD_PRINT_BARCODE.
                this.tmpData.AddRange(operatorPass);

                //1D compact
                this.tmpData.Add(2);

                //scale
                this.tmpData.AddRange(BeldaZa.BeldaZaProtocolParser.ConvertIntToByteArray(scale, 2));

                //text
                this.tmpData.AddRange(PrinterCodePages.GarraVio.GetBytesFromString(text));

                //command DE
                BeldaZa.BeldaZaRequestMessage request = new BeldaZa.BeldaZaRequestMessage(BeldaZa.BeldaZaConst.SCMD_PRINT_BARCODE);
                request.Data = this.tmpData.ToArray();

                response = SendCommandToPrinter(operatorPass, request);

            }

            return response;
        }


        /// <summary>
        /// Print by manual command with reprint
        /// </summary>
        /// <param name="operatorPassword"></param>
        /// <param name="command"></param>
        /// <param name="inputBuffer"></param>
        /// <returns></returns>
        public BeldaZa.APIBaseResponse PrintByManualCommand(string operatorPassword, byte command, List<byte> inputBuffer)
        {
            // The command byte is chosen by the caller, and inputBuffer is appended unchanged
            // after the password. The caller therefore owns the whole layout beyond the password
            // prefix, and nothing here checks that the bytes suit the command.
            BeldaZa.APIBaseResponse response = CheckOperatorPassword(operatorPassword);


            if (response.ErrorCode == 0)
            {
                this.FieldReset();

                //password
                byte[] operatorPass = this.FormatOperatorPassword(operatorPassword);
                // Only the password precedes the caller's bytes. A null inputBuffer makes the
                // following List.AddRange throw ArgumentNullException, while an empty buffer sends
                // the password alone.
                this.tmpData.AddRange(operatorPass);

                //Input buffer
                this.tmpData.AddRange(inputBuffer);

                //command 
                BeldaZa.BeldaZaRequestMessage request = new BeldaZa.BeldaZaRequestMessage(command);
                // The request is built with the caller's command byte instead of a BeldaZaConst
                // constant.
                request.Data = this.tmpData.ToArray();

                response = SendCommandToPrinter(operatorPass, request);
            }

            return response;
        }


        /// <summary>
        /// Close not fiscal document
        /// </summary>
        /// <param name="operatorPassword"></param>
        /// <param name="printSerialNum"></param>
        /// <param name="paperCut"></param>
        /// <returns></returns>
        public BeldaZa.APIBaseResponse CloseNotFiscallDocument(string operatorPassword, bool printSerialNum, bool paperCut)
        {
            BeldaZa.APIBaseResponse response = CheckOperatorPassword(operatorPassword);

            if (response.ErrorCode == 0)
            {
                // Both flags are stored inverted: element 1 is set when the serial number should
                // not be printed, and element 2 when the paper should not be cut. For example,
                // printSerialNum true with paperCut false gives {false, false, true, false, false,
                // false, false, false}. Elements 0 and 3 to 7 are always false.
                System.Collections.BitArray docParamByte = new System.Collections.BitArray(new bool[] { false, !printSerialNum, !paperCut, false, false, false, false, false });
                this.FieldReset();

                byte[] operatorPass = this.FormatOperatorPassword(operatorPassword);
                this.tmpData.AddRange(operatorPass);

                // The payload after the password is exactly two bytes: the packed flag byte and a
                // fixed zero byte, which this method has no parameter to change.
                this.tmpData.Add(ConvertToByte(docParamByte));

                this.tmpData.Add(0);

                BeldaZa.BeldaZaRequestMessage request = new BeldaZa.BeldaZaRequestMessage(BeldaZa.BeldaZaConst.SCMD_CLOSE_NOT_FISCAL);
                request.Data = this.tmpData.ToArray();

                response = SendCommandToPrinter(operatorPass, request);

            }

            return response;
        }

        /// <summary>
        /// Sends an FM command whose payload is just the operator password. The password-check
        /// result is wrapped in an APIFMResponse, so callers get that type even when the password
        /// fails.
        /// </summary>
        private BeldaZa.APIFMResponse CallFMCommand(string operatorPassword, byte fmCommand)
        {
            BeldaZa.APIFMResponse response = new BeldaZa.APIFMResponse(CheckOperatorPassword(operatorPassword));

            // When the password fails, the wrapped error is returned and no request is built.
            if (response.ErrorCode == 0)
            {
                this.FieldReset();

                byte[] operatorPass = this.FormatOperatorPassword(operatorPassword);
                this.tmpData.AddRange(operatorPass);

                BeldaZa.BeldaZaRequestMessage request = new BeldaZa.BeldaZaRequestMessage(fmCommand);
                request.Data = this.tmpData.ToArray();

                response = SendCommandToPrinter(operatorPass, request) as BeldaZa.APIFMResponse;
            }

            return response;
        }
        /// <summary>
        /// Sends an FM command with the password followed by a four-byte document number. Zero is
        /// accepted; negatives are rejected with E_INVALID_VALUE and nothing is sent.
        /// </summary>
        private BeldaZa.APIFMResponse CallFMCommandWithDocumentNumber(string operatorPassword, byte fmCommand, int documentNumber)
        {
            BeldaZa.APIFMResponse response = new BeldaZa.APIFMResponse(CheckOperatorPassword(operatorPassword));

            if (response.ErrorCode == 0)
            {
                if (documentNumber < 0)
                {
                    response = new BeldaZa.APIFMResponse(GlobalConst.E_INVALID_VALUE) { ErrorDescription = "documentNumber negative" };
                }
                else
                {
                    this.FieldReset();

                    byte[] operatorPass = this.FormatOperatorPassword(operatorPassword);
                    this.tmpData.AddRange(operatorPass);

                    // Four bytes cover the full non-negative int range, so any documentNumber that
                    // passes the check fits.
                    this.tmpData.AddRange(BeldaZa.BeldaZaProtocolParser.ConvertIntToByteArray(documentNumber, 4));

                    BeldaZa.BeldaZaRequestMessage request = new BeldaZa.BeldaZaRequestMessage(fmCommand);
                    request.Data = this.tmpData.ToArray();

                    response = SendCommandToPrinter(operatorPass, request) as BeldaZa.APIFMResponse;
                }
            }

            return response;
        }
        /// <summary>
        /// Sends an FM command with one parameter byte after the password. A negative param1 is
        /// rejected. Values above 255 pass that check but make Convert.ToByte throw
        /// OverflowException, so callers must keep param1 within 0 to 255.
        /// </summary>
        private BeldaZa.APIFMResponse CallFMCommandWithByte(string operatorPassword, byte fmCommand, int param1)
        {
            BeldaZa.APIFMResponse response = new BeldaZa.APIFMResponse(CheckOperatorPassword(operatorPassword));

            if (response.ErrorCode == 0)
            {

                if (param1 < 0)
                {
                    response = new BeldaZa.APIFMResponse(GlobalConst.E_INVALID_VALUE) { ErrorDescription = "param1 negative" };
                }
                else
                {
                    this.FieldReset();

                    byte[] operatorPass = this.FormatOperatorPassword(operatorPassword);
                    this.tmpData.AddRange(operatorPass);

                    this.tmpData.Add(Convert.ToByte(param1));

                    BeldaZa.BeldaZaRequestMessage request = new BeldaZa.BeldaZaRequestMessage(fmCommand);
                    request.Data = this.tmpData.ToArray();

                    response = SendCommandToPrinter(operatorPass, request) as BeldaZa.APIFMResponse;
                }
            }
            return response;
        }
        /// <summary>
        /// Sends two single-byte parameters after the password. param1 is tested before param2, so
        /// when both are negative the description names param1. Each value must also stay within 0
        /// to 255 for Convert.ToByte.
        /// </summary>
        private BeldaZa.APIFMResponse CallFMCommandWithTwoBytes(string operatorPassword, byte fmCommand, int param1, int param2)
        {
            BeldaZa.APIFMResponse response = new BeldaZa.APIFMResponse(CheckOperatorPassword(operatorPassword));

            if (response.ErrorCode == 0)
            {
                if (param1 < 0)
                {
                    response = new BeldaZa.APIFMResponse(GlobalConst.E_INVALID_VALUE) { ErrorDescription = "param1 negative" };
                }
                else if (param2 < 0)
                {
                    response = new BeldaZa.APIFMResponse(GlobalConst.E_INVALID_VALUE) { ErrorDescription = "param2 negative" };
                }
                else
                {
                    this.FieldReset();

                    byte[] operatorPass = this.FormatOperatorPassword(operatorPassword);
                    this.tmpData.AddRange(operatorPass);

                    // The byte order is param1 then param2, matching the argument order callers
                    // pass.
                    this.tmpData.Add(Convert.ToByte(param1));
                    this.tmpData.Add(Convert.ToByte(param2));

                    BeldaZa.BeldaZaRequestMessage request = new BeldaZa.BeldaZaRequestMessage(fmCommand);
                    request.Data = this.tmpData.ToArray();

                    response = SendCommandToPrinter(operatorPass, request) as BeldaZa.APIFMResponse;
                }
            }
            return response;
        }
        /// <summary>
        /// Appends a caller-built byte array after the password, for the FM queries whose payload
        /// has several fields. Null or zero-length data is rejected with E_INVALID_VALUE before
        /// anything is sent.
        /// </summary>
        private BeldaZa.APIFMResponse CallFMCommandWithData(string operatorPassword, byte fmCommand, byte[] paramData)
        {
            BeldaZa.APIFMResponse response = new BeldaZa.APIFMResponse(CheckOperatorPassword(operatorPassword));

            if (response.ErrorCode == 0)
            {

                if (paramData == null || paramData.Length == 0)
                {
                    response = new BeldaZa.APIFMResponse(GlobalConst.E_INVALID_VALUE) { ErrorDescription = "paramData null oe empty" };
                }
                else
                {
                    this.FieldReset();

                    byte[] operatorPass = this.FormatOperatorPassword(operatorPassword);
                    this.tmpData.AddRange(operatorPass);

                    // The array is appended unchanged, so the caller fixes the field order and
                    // widths.
                    this.tmpData.AddRange(paramData);

                    BeldaZa.BeldaZaRequestMessage request = new BeldaZa.BeldaZaRequestMessage(fmCommand);
                    request.Data = this.tmpData.ToArray();

                    response = SendCommandToPrinter(operatorPass, request) as BeldaZa.APIFMResponse;
                }
            }
            return response;
        }


        /// <summary>
        /// GetSessionCounter
        /// </summary>
        /// <param name="operatorPassword"></param>
        /// <param name="counterType"></param>
        /// <returns></returns>
        public BeldaZa.APIFMResponse FMGetSessionCounter(string operatorPassword, FMCounterTypeEnum counterType)
        {
            // The counter type's enum value becomes the single parameter byte. The overload with
            // an operation type uses a different command constant and adds a second byte.
            return this.CallFMCommandWithByte(operatorPassword, BeldaZa.BeldaZaConst.SCMD_FM_SESSION_COUNTER, (int)counterType);
        }

        /// <summary>
        /// GetOperationCounter
        /// </summary>
        /// <param name="operatorPassword"></param>
        /// <param name="counterType"></param>
        /// <returns></returns>
        public BeldaZa.APIFMResponse FMGetOperationCounter(string operatorPassword, FMCounterTypeEnum counterType)
        {
            // Same one-byte layout as the session counter, sent under the operations-counter
            // command.
            return this.CallFMCommandWithByte(operatorPassword, BeldaZa.BeldaZaConst.SCMD_FM_OPERATIONS_COUNTER, (int)counterType);
        }


        /// <summary>
        /// GetSessionCounter
        /// </summary>
        /// <param name="operatorPassword"></param>
        /// <param name="counterType"></param>
        /// <param name="operationType"></param>
        /// <returns></returns>
        public BeldaZa.APIFMResponse FMGetSessionCounter(string operatorPassword, FMCounterTypeEnum counterType, FMOperationTypeEnum operationType)
        {
            // The counter type is sent first and the operation type second, one byte each, through
            // CallFMCommandWithTwoBytes.
            return this.CallFMCommandWithTwoBytes(operatorPassword, BeldaZa.BeldaZaConst.SCMD_FM_SESSION_COUNTER_BY_TYPE, (int)counterType, (int)operationType);
        }

        /// <summary>
        /// GetFormat
        /// </summary>
        /// <param name="operatorPassword"></param>
        /// <returns></returns>
        public BeldaZa.APIFMResponse FMGetFormat(string operatorPassword)
        {
            // This is a password-only request with no parameters after the password.
            return this.CallFMCommand(operatorPassword, BeldaZa.BeldaZaConst.SCMD_FM_FORMAT);
        }

        /// <summary>
        /// FMRemainedValidity
        /// </summary>
        /// <param name="operatorPassword"></param>
        /// <param name="date"></param>
        /// <returns></returns>
        public BeldaZa.APIFMResponse FMRemainedValidity(string operatorPassword, DateTime date)
        {
            List<byte> paramData = new List<byte>();

            // The year is sent as its offset from 2000. The offset must lie between 0 and 255 for
            // Convert.ToByte, so years before 2000 or after 2255 throw OverflowException, and this
            // happens before the password is checked.
            paramData.Add(Convert.ToByte(date.Year - 2000));
            paramData.Add(Convert.ToByte(date.Month));
            paramData.Add(Convert.ToByte(date.Day));
            paramData.Add(Convert.ToByte(date.Hour));
            // Five bytes in all: year offset, month, day, hour and minute. Seconds and smaller
            // units are not sent, so two DateTime values within the same minute produce identical
            // payloads.
            paramData.Add(Convert.ToByte(date.Minute));

            // The five-byte array is never empty, so CallFMCommandWithData's empty check passes,
            // and only the password can fail validation.
            return this.CallFMCommandWithData(operatorPassword, BeldaZa.BeldaZaConst.SCMD_FM_REMAINED_VALIDITY, paramData.ToArray());
        }


        /// <summary>
        /// FMGetFreeMemory
        /// </summary>
        /// <param name="operatorPassword"></param>
        /// <returns></returns>
        public BeldaZa.APIFMResponse FMGetFreeMemory(string operatorPassword)
        {
            return this.CallFMCommand(operatorPassword, BeldaZa.BeldaZaConst.SCMD_FM_FREE_MEM_RESOURCE);
        }

        /// <summary>
        /// FMNotTrasminttedCounter
        /// </summary>
        /// <param name="operatorPassword"></param>
        /// <returns></returns>
        public BeldaZa.APIFMResponse FMNotTrasminttedCounter(string operatorPassword)
        {
            // Takes only the password, like the other parameterless FM queries that share
            // CallFMCommand.
            return this.CallFMCommand(operatorPassword, BeldaZa.BeldaZaConst.SCMD_FM_NOT_TRASMITTED_COUNTER);
        }

        /// <summary>
        /// FMGetTotalDataSize
        /// </summary>
        /// <param name="operatorPassword"></param>
        /// <returns></returns>
        public BeldaZa.APIFMResponse FMGetTotalDataSize(string operatorPassword)
        {
            return this.CallFMCommand(operatorPassword, BeldaZa.BeldaZaConst.SCMD_FM_TOTAL_DATA_SIZE);
        }


        /// <summary>
        /// FMGetRegistrationDocumentTVL
        /// </summary>
        /// <param name="operatorPassword"></param>
        /// <returns></returns>
        public BeldaZa.APIFMResponse FMGetRegistrationDocumentTVL(string operatorPassword)
        {
            return this.CallFMCommand(operatorPassword, BeldaZa.BeldaZaConst.SCMD_FM_REGISTRATION_DOC_TVL);
        }

        /// <summary>
        /// FMGetStatusMC
        /// </summary>
        /// <param name="operatorPassword"></param>
        /// <returns></returns>
        public BeldaZa.APIFMResponse FMGetStatusMC(string operatorPassword)
        {
            return this.CallFMCommand(operatorPassword, BeldaZa.BeldaZaConst.SCMD_FM_REQUEST_MC_STATUS);
        }

        /// <summary>
        /// FMGetNotificationMC
        /// </summary>
        /// <param name="operatorPassword"></param>
        /// <returns></returns>
        public BeldaZa.APIFMResponse FMGetNotificationMC(string operatorPassword)
        {
            return this.CallFMCommand(operatorPassword, BeldaZa.BeldaZaConst.SCMD_FM_REQUEST_MC_NOTIFICATION);
        }

        /// <summary>
        /// FMGetDocumentByNumber
        /// </summary>
        /// <param name="operatorPassword"></param>
        /// <param name="documentNumber"></param>
        /// <returns></returns>
        public BeldaZa.APIFMResponse FMGetDocumentByNumber(string operatorPassword, int documentNumber)
        {
            // The document number is sent as four bytes through CallFMCommandWithDocumentNumber.
            // FMGetFiscalDocumentByNumber, FMGetFiscalDocumentACKFromServer and
            // FMGetFiscalDocument share this layout and differ only in the command constant.
            return this.CallFMCommandWithDocumentNumber(operatorPassword, BeldaZa.BeldaZaConst.SCMD_FM_FIND_DOCUMENT_BY_NUMBER, documentNumber);
        }


        /// <summary>
        /// FMStatus
        /// </summary>
        /// <param name="operatorPassword"></param>
        /// <returns></returns>
        public BeldaZa.APIFMResponse FMStatus(string operatorPassword)
        {
            return this.CallFMCommand(operatorPassword, BeldaZa.BeldaZaConst.SCMD_FM_GET_STATUS);
        }

        /// <summary>
        /// FMSerialNumber
        /// </summary>
        /// <param name="operatorPassword"></param>
        /// <returns></returns>
        public BeldaZa.APIFMResponse FMSerialNumber(string operatorPassword)
        {
            return this.CallFMCommand(operatorPassword, BeldaZa.BeldaZaConst.SCMD_FM_GET_SERIAL_NUMBER);
        }

        /// <summary>
        /// FMExpiryDate
        /// </summary>
        /// <param name="operatorPassword"></param>
        /// <returns></returns>
        public BeldaZa.APIFMResponse FMExpiryDate(string operatorPassword)
        {
            return this.CallFMCommand(operatorPassword, BeldaZa.BeldaZaConst.SCMD_FM_GET_EXP_DATE);
        }

        /// <summary>
        /// FMVersion
        /// </summary>
        /// <param name="operatorPassword"></param>
        /// <returns></returns>
        public BeldaZa.APIFMResponse FMVersion(string operatorPassword)
        {
            return this.CallFMCommand(operatorPassword, BeldaZa.BeldaZaConst.SCMD_FM_GET_MEM_VERSION);
        }

        /// <summary>
        /// FMOfdStatus
        /// </summary>
        /// <param name="operatorPassword"></param>
        /// <returns></returns>
        public BeldaZa.APIFMResponse FMOfdStatus(string operatorPassword)
        {
            return this.CallFMCommand(operatorPassword, BeldaZa.BeldaZaConst.SCMD_FM_GET_OFD_STATUS);
        }

        /// <summary>
        /// FMGetFiscalDocumentByNumber
        /// </summary>
        /// <param name="operatorPassword"></param>
        /// <param name="documentNumber"></param>
        /// <returns></returns>
        public BeldaZa.APIFMResponse FMGetFiscalDocumentByNumber(string operatorPassword, int documentNumber)
        {
            // Same four-byte layout as FMGetDocumentByNumber, under a different command constant.
            return this.CallFMCommandWithDocumentNumber(operatorPassword, BeldaZa.BeldaZaConst.SCMD_FM_GET_DOCUMENT_BY_NUMBER, documentNumber);
        }

        /// <summary>
        /// FMGetFiscalDocumentACKFromServer
        /// </summary>
        /// <param name="operatorPassword"></param>
        /// <param name="documentNumber"></param>
        /// <returns></returns>
        public BeldaZa.APIFMResponse FMGetFiscalDocumentACKFromServer(string operatorPassword, int documentNumber)
        {
            // A negative documentNumber is rejected inside the helper with E_INVALID_VALUE before
            // anything is sent.
            return this.CallFMCommandWithDocumentNumber(operatorPassword, BeldaZa.BeldaZaConst.SCMD_FM_GET_DOCUMENT_ACK_FROM_SERVER, documentNumber);
        }

        /// <summary>
        /// FMGetCountNotACKFromServer
        /// </summary>
        /// <param name="operatorPassword"></param>
        /// <returns></returns>
        public BeldaZa.APIFMResponse FMGetCountNotACKFromServer(string operatorPassword)
        {
            return this.CallFMCommand(operatorPassword, BeldaZa.BeldaZaConst.SCMD_FM_GET_DOCUMENT_NACK_NUM_FROM_SERVER);
        }

        /// <summary>
        /// FMGetFiscalizationTotals
        /// </summary>
        /// <param name="operatorPassword"></param>
        /// <param name="registrationNumber"></param>
        /// <returns></returns>
        public BeldaZa.APIFMResponse FMGetFiscalizationTotals(string operatorPassword, int registrationNumber)
        {
            // registrationNumber becomes one byte through CallFMCommandWithByte, so only values
            // from 0 to 255 can be sent.
            return this.CallFMCommandWithByte(operatorPassword, BeldaZa.BeldaZaConst.SCMD_FM_GET_FISC_TOTALS, registrationNumber);
        }

        /// <summary>
        /// FMGetFiscalizationSTVL
        /// </summary>
        /// <param name="operatorPassword"></param>
        /// <param name="registrationNumber"></param>
        /// <param name="tvlTag"></param>
        /// <returns></returns>
        public BeldaZa.APIFMResponse FMGetFiscalizationSTVL(string operatorPassword, int registrationNumber, int tvlTag)
        {
            // The checks run in the same chained style as PrintIcon, and the three-byte payload is
            // built only after both pass.
            BeldaZa.APIFMResponse response = new BeldaZa.APIFMResponse(CheckOperatorPassword(operatorPassword));


            if (response.ErrorCode == 0)
            {
                if (registrationNumber < 0)
                {
                    // Only negative values are rejected here, even though the description says out
                    // of bound.
                    response = new BeldaZa.APIFMResponse(GlobalConst.E_INVALID_VALUE) { ErrorDescription = "registrationNumber out of bound" };
                }
            }

            if (response.ErrorCode == 0)
            {
                // tvlTag must be between 1000 and 19999 inclusive. For example, 999 and 20000 are
                // rejected, while 1000 and 19999 pass, and any accepted value fits in the two
                // bytes written below.
                if (tvlTag < 1000 || tvlTag > 19999)
                {
                    response = new BeldaZa.APIFMResponse(GlobalConst.E_INVALID_VALUE) { ErrorDescription = "tvlTag out of bound" };
                }
            }

            if (response.ErrorCode == 0)
            {
                List<byte> paramData = new List<byte>();

                // The payload is three bytes: the registration number (one byte), then the tag
                // (two bytes). A registrationNumber above 255 passes the negative check, but
                // Convert.ToByte throws OverflowException for it.
                paramData.Add(Convert.ToByte(registrationNumber));
                paramData.AddRange(BeldaZa.BeldaZaProtocolParser.ConvertIntToByteArray(tvlTag, 2));

                // This returns straight away. The password is checked a second time inside
                // CallFMCommandWithData.
                return CallFMCommandWithData(operatorPassword, BeldaZa.BeldaZaConst.SCMD_FM_GET_STVL, paramData.ToArray());
            }

            // Reached only when a check failed; returns that error without sending anything.
            return response;
        }

        /// <summary>
        /// FMGetFiscalDocument
        /// </summary>
        /// <param name="operatorPassword"></param>
        /// <param name="documentNumber"></param>
        /// <returns></returns>
        public BeldaZa.APIFMResponse FMGetFiscalDocument(string operatorPassword, int documentNumber)
        {
            // Uses the four-byte document-number layout under SCMD_FM_GET_DOCUMENT.
            return this.CallFMCommandWithDocumentNumber(operatorPassword, BeldaZa.BeldaZaConst.SCMD_FM_GET_DOCUMENT, documentNumber);
        }

        /// <summary>
        /// FMGetFiscalDocumentTVL
        /// </summary>
        /// <param name="operatorPassword"></param>
        /// <returns></returns>
        public BeldaZa.APIFMResponse FMGetFiscalDocumentTVL(string operatorPassword)
        {
            // This is a password-only request; any document selection comes from printer-side
            // state, not from this call.
            return this.CallFMCommand(operatorPassword, BeldaZa.BeldaZaConst.SCMD_FM_GET_DOCUMENT_TVL);
        }

        /// <summary>
        /// FMGetRecentSessionParams
        /// </summary>
        /// <param name="operatorPassword"></param>
        /// <returns></returns>
        public BeldaZa.APIFMResponse FMGetRecentSessionParams(string operatorPassword)
        {
            // Takes only the password, like the other parameterless FM queries.
            return this.CallFMCommand(operatorPassword, BeldaZa.BeldaZaConst.SCMD_FM_GET_SESSION_PARAMS);
        }

        /// <summary>
        /// FMGenericCommand
        /// </summary>
        /// <param name="operatorPassword"></param>
        /// <param name="format"></param>
        /// <param name="retry"></param>
        /// <param name="logEnable"></param>
        /// <param name="semaphore"></param>
        /// <param name="timeout"></param>
        /// <param name="command"></param>
        /// <returns></returns>
        public BeldaZa.APIFMResponse FMGenericCommand(string operatorPassword, int format, int retry, bool logEnable, bool semaphore, int timeout, List<byte> command)
        {
            // The payload is format, retry, logEnable and semaphore as one byte each, then a
            // two-byte timeout, then the command bytes. Convert.ToByte turns true into 1 and false
            // into 0, and it throws OverflowException when format or retry is outside 0 to 255.
            List<byte> paramData = new List<byte>();

            paramData.Add(Convert.ToByte(format));
            paramData.Add(Convert.ToByte(retry));
            paramData.Add(Convert.ToByte(logEnable));
            paramData.Add(Convert.ToByte(semaphore));
            paramData.AddRange(BeldaZa.BeldaZaProtocolParser.ConvertIntToByteArray(timeout, 2));
            // A null command list makes this AddRange throw ArgumentNullException before the
            // password is checked. An empty list leaves only the six fixed bytes.
            paramData.AddRange(command);

            // paramData is never empty because the fixed fields alone take 6 bytes, so the empty
            // check in CallFMCommandWithData cannot fail for this call.
            return CallFMCommandWithData(operatorPassword, BeldaZa.BeldaZaConst.SCMD_FM_GENERIC_COMMAND, paramData.ToArray());
        }

    }
}
