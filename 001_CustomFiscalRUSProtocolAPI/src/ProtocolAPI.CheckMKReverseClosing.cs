/*
 * Builds byte payloads for fiscal printer commands and sends them: a marking or goods code check,
 * a reversal entry, and two variants of receipt closing. Each public method first checks the
 * operator password and then its own field limits. It returns an error response without sending
 * when any check fails. Otherwise it calls FieldReset, appends the formatted password and the
 * command fields to the instance buffer tmpData, and wraps the bytes in a BeldaZaRequestMessage
 * with a command constant. SendCommandToPrinter sends that message together with the password
 * bytes. CheckMK also fills the second buffer tmpData2 so that its byte count can be written ahead
 * of it.
 */
using Custom.Fiscal.RUSProtocolAPI.Enums;
using System.Text.RegularExpressions;
using Custom.Fiscal.RUSProtocolAPI.PrinterCodePages;
using Custom.Fiscal.RUSProtocolAPI.Log;
using Custom.Fiscal.RUSProtocolAPI.BeldaZa;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using RJCP.IO.Ports;
using System.Text;
using Custom.Fiscal.RUSProtocolAPI.Utils;

namespace Custom.Fiscal.RUSProtocolAPI
{
    public partial class ProtocolAPI
    {
        /// <summary>
        /// Проверка кода маркировки
        /// </summary>
        public BeldaZa.APICheckMKResponse CheckMK(string operatorPassword,
                        CodeOfGoodsEnum goodsType, // Код товара
                        bool subdividedKMGoods_tag1291, // Признак дробного количества
                        long quantity, // Количество товара (тег 1023)
                        int KMCodeType_tag2100, // Формат кода маркировки
                        int KMCodeLength, // Длина кода маркировки
                        string KMCode_tag2000, // Код маркировки (тег 2000)
                        int CodeField91Position, // Позиция запятой в коде AI 91
                        int CodeField92Position, // Позиция запятой в коде AI 92
                        int CodeType_tag13XX, // Код искомой маркировки
                        bool withoutOISM, // Отсутствует передача (получение) КИЗа в ОИСМ
                        long Numerator_tag1293, // Числитель для дробного количества
                        long Denominator_tag1294, // Знаменатель для дробного количества
                        int CodeMeasureType_tag2108, // Мера количества
                        ReceiptTypeEnum docType)
        {
            BeldaZa.APICheckMKResponse retValue;
            // The password check comes first. A nonzero code returns at once, before FieldReset,
            // so no buffer is touched and nothing is sent.
            retValue = new BeldaZa.APICheckMKResponse(CheckOperatorPassword(operatorPassword));
            if (retValue.ErrorCode != 0)
                return retValue;

            // Reset filed before first use.
            FieldReset();
            // The formatted password bytes open the payload. The same array is passed again to
            // SendCommandToPrinter at the end.
            byte[] numPassword = FormatOperatorPassword(operatorPassword);
            tmpData.AddRange(numPassword);

            // The first configuration byte is all zero. The second sets only element 1, from the
            // fractional-quantity flag. Elements are in BitArray index order, index 0 first,
            // before ConvertToByte packs them into one byte.
            BitArray confByte = new BitArray(new bool[] 
                { false, false, false, false, false, false, false, false });
            BitArray confField1 = new BitArray(new bool[] 
                { false, subdividedKMGoods_tag1291, false, false, false, false, false, false });

            tmpData.Add(ConvertToByte(confByte));
            tmpData.Add(ConvertToByte(confField1));

            // tmpLongValue is an instance scratch field that the methods here reuse for every
            // numeric field. Quantity is written as a 5-byte field and is not range-checked in
            // this method.
            tmpLongValue = quantity;
            tmpData.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(tmpLongValue, 5));

            checkHexStr(KMCode_tag2000);

            // The code block is gathered in tmpData2 so that its size can be counted and written
            // before it. Only MK and GK add bytes here. Any other goodsType adds nothing to
            // tmpData2.
            switch (goodsType)
            {
                case CodeOfGoodsEnum.MK:
                    // An MK block starts with the byte 0x33, followed by the one-byte code format
                    // from tag 2100.
                    tmpData2.Add(0x33);
                    tmpData2.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(KMCodeType_tag2100, 1));

                    // The format decides how the code body is written. Formats 0 and 0xFF, and
                    // format 1 without both AI positions, send a length byte and then the code.
                    // Format 1 with both positions sends the code split by GS bytes, with no
                    // length byte. Formats 2 to 5 send a length byte and need the code to pass
                    // MKParser with GS before it is added. Any other format writes no body.
                    switch (KMCodeType_tag2100)
                    {
                        case 0:
                            // The caller supplies KMCodeLength. It is written as one byte and is
                            // not derived from KMCode_tag2000 here.
                            tmpData2.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(KMCodeLength, 1));
                            tmpData2.AddRange(GarraVio.GetBytesFromString(KMCode_tag2000));
                            break;
                        case 1:
                            if (CodeField92Position > 0 && CodeField91Position > 0)
                            {
                                // The AI positions are 1-based. With CodeField91Position 25,
                                // CodeField92Position 31 and KMCodeLength 40, the prefix is
                                // characters 0 to 23, AI 91 is indexes 24 to 29, and AI 92 is
                                // indexes 30 to 39. A code shorter than these offsets makes
                                // Substring throw ArgumentOutOfRangeException.
                                string prefAI01 = KMCode_tag2000.Substring(0, CodeField91Position - 1);
                                // AI 91 runs from its own position up to the character before AI
                                // 92. CodeField92Position must therefore be greater than
                                // CodeField91Position, or Substring gets a negative length and
                                // throws.
                                string AI91Val = KMCode_tag2000.Substring(CodeField91Position - 1, CodeField92Position - CodeField91Position);
                                // KMCodeLength sets where the last part ends, so it must not
                                // exceed the string length. It also decides how much of the code
                                // is sent on this path.
                                string AI92Val = KMCode_tag2000.Substring(CodeField92Position - 1, KMCodeLength - CodeField92Position + 1);

                                // The printer receives the prefix, GS, the AI 91 value, GS and the
                                // AI 92 value, in that order. No length byte precedes them on this
                                // path.
                                tmpData2.AddRange(GarraVio.GetBytesFromString(prefAI01));
                                tmpData2.Add(0x1D);
                                tmpData2.AddRange(GarraVio.GetBytesFromString(AI91Val));
                                tmpData2.Add(0x1D);
                                tmpData2.AddRange(GarraVio.GetBytesFromString(AI92Val));
                            }
                            else
                            {
                                // Without both AI positions, format 1 falls back to the same
                                // length-plus-code layout as format 0.
                                tmpData2.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(KMCodeLength, 1));
                                tmpData2.AddRange(GarraVio.GetBytesFromString(KMCode_tag2000));
                            }
                            break;
                        case 2:
                            tmpData2.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(KMCodeLength, 1));
                            // A code that does not parse with the GS separator returns error 3
                            // before any command is sent. The data already gathered stays in the
                            // buffers until the next FieldReset.
                            if (MKParser.ParseMK(KMCode_tag2000, true, 0x1D))
                            {
                                // The length byte is already in tmpData2 when the parse check
                                // runs. On success the code bytes follow it unchanged, with their
                                // GS bytes included.
                                tmpData2.AddRange(GarraVio.GetBytesFromString(KMCode_tag2000));
                            }
                            else
                            {
                                BeldaZa.APICheckMKResponse errorResponse = new BeldaZa.APICheckMKResponse(GlobalConst.E_INVALID_VALUE);
                                errorResponse.ErrorDescription = "Error in MK_Code, probably missing 0x1D <GS>";
                                return errorResponse;
                            }
                            break;
                        // Formats 3, 4 and 5 repeat the format 2 steps exactly: the length byte,
                        // the GS-aware parse, then either the raw code or an E_INVALID_VALUE
                        // response.
                        case 3:
                            tmpData2.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(KMCodeLength, 1));
                            if (MKParser.ParseMK(KMCode_tag2000, true, 0x1D))
                            {
                                tmpData2.AddRange(GarraVio.GetBytesFromString(KMCode_tag2000));
                            }
                            else
                            {
                                BeldaZa.APICheckMKResponse errorResponse = new BeldaZa.APICheckMKResponse(GlobalConst.E_INVALID_VALUE);
                                errorResponse.ErrorDescription = "Error in MK_Code, probably missing 0x1D <GS>";
                                return errorResponse;
                            }
                            break;
                        case 4:
                            tmpData2.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(KMCodeLength, 1));
                            if (MKParser.ParseMK(KMCode_tag2000, true, 0x1D))
                            {
                                tmpData2.AddRange(GarraVio.GetBytesFromString(KMCode_tag2000));
                            }
                            else
                            {
                                BeldaZa.APICheckMKResponse errorResponse = new BeldaZa.APICheckMKResponse(GlobalConst.E_INVALID_VALUE);
                                errorResponse.ErrorDescription = "Error in MK_Code, probably missing 0x1D <GS>";
                                return errorResponse;
                            }
                            break;
                        case 5:
                            tmpData2.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(KMCodeLength, 1));
                            if (MKParser.ParseMK(KMCode_tag2000, true, 0x1D))
                            {
                                tmpData2.AddRange(GarraVio.GetBytesFromString(KMCode_tag2000));
                            }
                            else
                            {
                                BeldaZa.APICheckMKResponse errorResponse = new BeldaZa.APICheckMKResponse(GlobalConst.E_INVALID_VALUE);
                                errorResponse.ErrorDescription = "Error in MK_Code, probably missing 0x1D <GS>";
                                return errorResponse;
                            }
                            break;
                        // Format 0xFF skips the parse and writes the length plus the code, as
                        // format 0 does.
                        case 0xFF:
                            tmpData2.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(KMCodeLength, 1));
                            tmpData2.AddRange(GarraVio.GetBytesFromString(KMCode_tag2000));
                            break;
                    }

                    // A zero AI position is sent as 0xFF. This substitution runs after the body is
                    // written, so the substring path above only sees the original values. For
                    // example, positions 0 and 31 go out as 0xFF and 31.
                    if (CodeField91Position == 0)
                    {
                        CodeField91Position = 0xFF;
                    }
                    if(CodeField92Position == 0)
                    {
                        CodeField92Position = 0xFF;
                    }
                    // Both AI positions and the tag 13XX code follow the body as one-byte fields,
                    // in that order.
                    tmpData2.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(CodeField91Position, 1));
                    tmpData2.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(CodeField92Position, 1));
                    tmpData2.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(CodeType_tag13XX, 1));
                    // The OISM flag is one byte: 0x01 when withoutOISM is set and 0x00 otherwise.
                    if (withoutOISM)
                    {
                        tmpData2.Add(0x01);
                    }
                    else
                    {
                        tmpData2.Add(0x00);
                    }
                    // A fixed two-byte zero field ends every MK block.
                    tmpData2.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(0L, 2));
                    break;
                case CodeOfGoodsEnum.GK:
                    // A GK block is shorter: 0x34, the one-byte length, the code bytes and the tag
                    // 13XX code. It has no format byte, AI positions, OISM flag or trailing zero
                    // field.
                    tmpData2.Add(0x34);
                    tmpData2.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(KMCodeLength, 1));
                    tmpData2.AddRange(GarraVio.GetBytesFromString(KMCode_tag2000));
                    tmpData2.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(CodeType_tag13XX, 1));
                    break;
            }
            // Calculation length
            int dataLength = tmpData2.Count;
            // The 2-byte length counts only the tmpData2 bytes and is written before them.
            // Example: a format 0 MK block with a 30-byte code holds 1+1+1+30+1+1+1+1+2 = 39
            // bytes.
            tmpData.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(dataLength, 2));
            tmpData.AddRange(tmpData2);

            if (goodsType == CodeOfGoodsEnum.MK)
            {
                // The numerator and denominator are sent only for MK goods with the fractional
                // flag set. Each is divided by 100 using integer division into an 8-byte field.
                // For example, 300 and 1000 are sent as 3 and 10, and any remainder is dropped.
                if (subdividedKMGoods_tag1291)
                {
                    tmpLongValue = Numerator_tag1293 / 100;
                    tmpData.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(tmpLongValue, 8));
                    tmpLongValue = Denominator_tag1294 / 100;
                    tmpData.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(tmpLongValue, 8));
                }
            }
            // The measure code from tag 2108 is written as one byte for every goods type, after
            // the optional fraction.
            tmpData.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(CodeMeasureType_tag2108, 1));

            // The receipt type adds one final byte, 0x80 to 0x83 for sale, purchase, sale return
            // and purchase return. Any other value adds no byte, so the payload ends with the
            // measure code.
            switch (docType)
            {
                case ReceiptTypeEnum.Sale:
                    tmpData.Add(0x80);
                    break;
                case ReceiptTypeEnum.Purchase:
                    tmpData.Add(0x81);
                    break;
                case ReceiptTypeEnum.SaleReturn:
                    tmpData.Add(0x82);
                    break;
                case ReceiptTypeEnum.PurchaseReturn:
                    tmpData.Add(0x83);
                    break;
            }

            // The payload goes out under SCMD_MK_GK_VERIFICATION, and the reply is cast to
            // APICheckMKResponse with as.
            BeldaZa.BeldaZaRequestMessage requestMex = new BeldaZa.BeldaZaRequestMessage(BeldaZaConst.SCMD_MK_GK_VERIFICATION);
            requestMex.Data = tmpData.ToArray();

            // The whole request byte array, code bytes included, is written to the log file before
            // the send.
            AppLog.LogMessageOnFile("requestMex.Data -> {0}", requestMex.Data);
            return (SendCommandToPrinter(numPassword, requestMex) as BeldaZa.APICheckMKResponse);
        }

        /// <summary>
        /// Метод для проверки передаваемого кода, на соответствие разрешённым символам
        /// </summary>
        private bool checkHexStr(string value)
        {
            // Returns true only for an even-length string in which every character is 0-9, A-F or
            // a-f. An empty string passes the length test, but the loop never runs, so the result
            // stays false. Non-ASCII characters become '?' under Encoding.ASCII and fail. Example:
            // "1A2b" gives true, "1A2" gives false for odd length, and "1G" gives false at 'G'.
            byte[] test = Encoding.ASCII.GetBytes(value);
            bool retVal = false;
            if (value.Length % 2 == 0)
            {
                for (int i = 0; i < test.Length; i++)
                {
                    // 48-57, 65-70 and 97-102 are the ASCII codes of 0-9, A-F and a-f. The first
                    // byte outside these ranges sets false and ends the loop.
                    if (((test[i] >= 48) && (test[i] <= 57)) || (test[i] >= 65 && test[i] <= 70) || (test[i] >= 97 && test[i] <= 102))
                    {
                        retVal = true;
                    }
                    else
                    {
                        retVal = false;
                        break;
                    }
                }
            }
            else
            {
                retVal = false;
            }
            return retVal;
        }

        /// <summary>
        /// Checks the quantity, the department and the text in turn, then sends a reversal entry.
        /// The payload is the password, a 5-byte quantity, an 8-byte amount, one department byte
        /// and the length-prefixed text.
        /// </summary>
        public BeldaZa.APIEntryReverseResponse EntryReverse(string operatorPassword,
            long quantity, // quantity 1 with a precision of 3 decimal places
            long amount, // The amount 123 with a precision of 2 decimal places
            int deptNumber,
            string text
            )
        {
            // A failed password check carries its code through every later step. Each check below
            // then skips itself, and nothing is sent.
            BeldaZa.APIEntryReverseResponse retValue = new BeldaZa.APIEntryReverseResponse(CheckOperatorPassword(operatorPassword));
            if ((retValue.ErrorCode == 0))
            {
                // Quantity must lie in 0 to 9999999999, the largest ten-digit value. This fits the
                // 5-byte field below, whose maximum is 1099511627775.
                if ((quantity < 0) || (quantity > 9999999999))
                {
                    retValue = new BeldaZa.APIEntryReverseResponse(GlobalConst.E_INVALID_VALUE)
                    {
                        ErrorDescription = "quantity out of bound"
                    }; ;
                }
            }
            
            // Each later check runs only while ErrorCode is still 0, so the first failing check
            // decides the description returned.
            if ((retValue.ErrorCode == 0))
            {
                // Departments 0 to 16 are accepted. This range also keeps the Convert.ToByte call
                // below from throwing OverflowException.
                if ((deptNumber < 0) || (deptNumber > 16))
                {
                    retValue = new BeldaZa.APIEntryReverseResponse(GlobalConst.E_INVALID_VALUE)
                    {
                        ErrorDescription = "deptNumber out of bound"
                    };
                }
            }

            if ((retValue.ErrorCode == 0))
            {
                // Text longer than 57 characters is rejected. A null text throws
                // NullReferenceException here rather than returning an error code.
                if ((text.Length > 57))
                {
                    retValue = new BeldaZa.APIEntryReverseResponse(GlobalConst.E_INVALID_VALUE)
                    {
                        ErrorDescription = "text too long"
                    };
                }
            }
            
            // FieldReset and the send run only when all checks passed. Otherwise the error
            // response built above is returned unchanged.
            if (retValue.ErrorCode == 0)
            {
                // Reset filed before first use.
                FieldReset();

                byte[] numPassword = FormatOperatorPassword(operatorPassword);
                tmpData.AddRange(numPassword);

                tmpLongValue = quantity;
                tmpData.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(tmpLongValue, 5));

                tmpLongValue = amount;
                // The amount has no range or sign check before it goes into its 8-byte field.
                tmpData.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(tmpLongValue, 8));

                tmpData.Add(Convert.ToByte(deptNumber));

                // GarraVio writes the text as a length-prefixed string, so no separate length
                // field is added here.
                tmpData.AddRange(GarraVio.GetBytesFromLengthPrefixedString(text));

                BeldaZa.BeldaZaRequestMessage requestMex = new BeldaZa.BeldaZaRequestMessage(BeldaZaConst.SCMD_ENTRY_REVERSE);
                requestMex.Data = tmpData.ToArray();
               
                retValue = (SendCommandToPrinter(numPassword, requestMex) as BeldaZa.APIEntryReverseResponse);
            }

            return retValue;
        }

        /// <summary>
        /// Closes the receipt with five payment amounts and up to three optional strings. Each has*
        /// flag both sets a bit in the first configuration byte and decides whether its string is
        /// appended. This keeps the flag and the payload in step.
        /// </summary>
        public BeldaZa.APICheckClosingResponse CheckClosing(string operatorPassword,
            long amountPaymentType1,
            long amountPaymentType2,
            long amountPaymentType3,
            long amountPaymentType4,
            long amountPaymentType5,
            bool hasAdditionalPropertyCheck,
            string additionalPropertyCheckText,
            bool hasFieldReceiver,
            string receiver,
            bool hasFieldReceiverInn,
            string receiverInn,
            bool subtotalRounding
        )
        {
            BeldaZa.APICheckClosingResponse retValue = new BeldaZa.APICheckClosingResponse(CheckOperatorPassword(operatorPassword));
            // Length limits apply only to fields whose flag is set, so a string whose flag is
            // clear may be null. The limits are 16 for the additional property text, 256 for the
            // receiver and 12 for the INN.
            if ((retValue.ErrorCode == 0) && hasAdditionalPropertyCheck)
            {
                if(additionalPropertyCheckText.Length > 16)
                {
                    retValue = new BeldaZa.APICheckClosingResponse(GlobalConst.E_INVALID_VALUE)
                    {
                        ErrorDescription = "additionalPropertyCheckText too long"
                    };
                }
            }
            if ((retValue.ErrorCode == 0) && hasFieldReceiver)
            {
                if (receiver.Length > 256)
                {
                    retValue = new BeldaZa.APICheckClosingResponse(GlobalConst.E_INVALID_VALUE)
                    {
                        ErrorDescription = "receiver too long"
                    };
                }
            }
            if ((retValue.ErrorCode == 0) && hasFieldReceiverInn)
            {
                if (receiverInn.Length > 12)
                {
                    retValue = new BeldaZa.APICheckClosingResponse(GlobalConst.E_INVALID_VALUE)
                    {
                        ErrorDescription = "receiverInn too long"
                    };
                }
            }
            if (retValue.ErrorCode == 0)
            {
                // Elements in BitArray index order: 0 is the additional property, 1 the receiver,
                // 2 the INN and 3 subtotal rounding, with 4 to 7 clear. For example, setting only
                // the receiver and rounding makes elements 1 and 3 true.
                BitArray confByte = new BitArray(new bool[]{ hasAdditionalPropertyCheck, hasFieldReceiver, hasFieldReceiverInn, subtotalRounding, false, false, false, false });

                // Reset filed before first use.
                FieldReset();

                byte[] numPassword = FormatOperatorPassword(operatorPassword);
                tmpData.AddRange(numPassword);

                tmpData.Add(ConvertToByte(confByte));
                // The second configuration byte is always zero in this overload.
                tmpData.Add(0);

                // The five amounts are written in payment-type order, each as an 8-byte field,
                // with no range or sign checks.
                tmpLongValue = amountPaymentType1;
                tmpData.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(tmpLongValue, 8));
                tmpLongValue = amountPaymentType2;
                tmpData.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(tmpLongValue, 8));
                tmpLongValue = amountPaymentType3;
                tmpData.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(tmpLongValue, 8));
                tmpLongValue = amountPaymentType4;
                tmpData.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(tmpLongValue, 8));
                tmpLongValue = amountPaymentType5;
                tmpData.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(tmpLongValue, 8));

                // The optional strings follow the amounts in a fixed order: the property text,
                // then the receiver, then the INN. Each is written only when its flag is set,
                // matching the bits above.
                if (hasAdditionalPropertyCheck)
                {
                    tmpData.AddRange(GarraVio.GetBytesFromLengthPrefixedString(additionalPropertyCheckText));
                }
                if (hasFieldReceiver)
                {
                    tmpData.AddRange(GarraVio.GetBytesFromLengthPrefixedString(receiver));
                }
                if (hasFieldReceiverInn)
                {
                    tmpData.AddRange(GarraVio.GetBytesFromLengthPrefixedString(receiverInn));
                }

                BeldaZa.BeldaZaRequestMessage requestMex = new BeldaZa.BeldaZaRequestMessage(BeldaZaConst.SCMD_CHECK_CLOSING);
                requestMex.Data = tmpData.ToArray();
                
                retValue = (SendCommandToPrinter(numPassword, requestMex) as BeldaZa.APICheckClosingResponse);
            }
            // A nonzero code from either the local checks or the printer reply leads to a new
            // response. It carries the same error code and description.
            if (retValue.ErrorCode != 0)
            {
                Regex matcher = new Regex(@"\((.*?)\)");
                MatchCollection matches = matcher.Matches(retValue.ErrorDescription);
                string itemGUIDsDelimited = string.Join(";", matches.Cast<Match>()
                       .Select(x => x.Value.Replace("(", "").Replace(")", "")).ToArray());
                retValue = new BeldaZa.APICheckClosingResponse(retValue.ErrorCode)
                {
                    ErrorDescription = retValue.ErrorDescription
                };
            }
            return retValue;
        }

        /// <summary>
        /// Closure of Customer Order (CheckClosing) with specified type of rounding. 
        /// Attention: only one rounding is allowed, any setting while a rounding exists is ignored. 
        /// </summary>
        /// <param name="operatorPassword">Выбранный пароль</param>
        /// <param name="amountPaymentCash">Сумма итога чека по 1-му типу оплаты</param>
        /// <param name="cashRounding">Округление до рубля с учетом копеек</param>
        /// <param name="amountPaymentCashless">Сумма итога чека по 2-му типу оплаты</param>
        /// <param name="amountPaymentAdvance">Сумма итога чека по 3-му типу оплаты</param>
        /// <param name="amountPaymentCredit">Сумма итога чека по 4-му типу оплаты</param>
        /// <param name="amountPaymentOther">Сумма итога чека по 5-му типу оплаты</param>
        /// <param name="additionalRounding">Округление суммы чека</param>
        /// <param name="hasAdditionalPropertyCheck">Признак наличия ДРЕКВ</param>
        /// <param name="additionalPropertyCheckText">Текст ДРЕКВ</param>
        /// <param name="hasFieldReceiver">Признак наличия тега 1227</param>
        /// <param name="receiver">Покупатель (1227)</param>
        /// <param name="hasFieldReceiverInn">Признак наличия ИНН (тег 1228)</param>
        /// <param name="receiverInn">ИНН (Тег 1228)</param>
        /// <param name="hasAdditionalUserProperty">Признак наличия пары «ИРН – значение реквизита»</param>
        /// <param name="additionalUserPropertyName">Наименование дополнительного реквизита 
        /// пользователя (тег 1085)</param>
        /// <param name="additionalUserPropertyValue">Значение реквизита (тег 1086)</param>
        public BeldaZa.APICheckClosingResponse CheckClosing(string operatorPassword,
            long amountPaymentCash,
            bool cashRounding,
            long amountPaymentCashless,
            long amountPaymentAdvance,
            long amountPaymentCredit,
            long amountPaymentOther,
            RoundingEnum additionalRounding,
            bool hasAdditionalPropertyCheck,
            string additionalPropertyCheckText,
            bool hasFieldReceiver,
            string receiver,
            bool hasFieldReceiverInn,
            string receiverInn,
            bool hasAdditionalUserProperty,
            string additionalUserPropertyName,
            string additionalUserPropertyValue
            )
        {
            // This overload adds cash rounding, one payment-type rounding choice and an optional
            // pair of user property name and value. The pair is checked and appended in the same
            // way as the other optional strings.
            BeldaZa.APICheckClosingResponse retValue = new BeldaZa.APICheckClosingResponse(CheckOperatorPassword(operatorPassword));
            if ((retValue.ErrorCode == 0) && hasAdditionalPropertyCheck)
            {
                if (additionalPropertyCheckText.Length > 16)
                {
                    retValue = new BeldaZa.APICheckClosingResponse(GlobalConst.E_INVALID_VALUE)
                    {
                        ErrorDescription = "additionalPropertyCheckText too long"
                    };
                }
            }
            if ((retValue.ErrorCode == 0) && hasFieldReceiver)
            {
                if (receiver.Length > 256)
                {
                    retValue = new BeldaZa.APICheckClosingResponse(GlobalConst.E_INVALID_VALUE)
                    {
                        ErrorDescription = "receiver too long"
                    };
                }
            }
            if ((retValue.ErrorCode == 0) && hasFieldReceiverInn)
            {
                if (receiverInn.Length > 12)
                {
                    retValue = new BeldaZa.APICheckClosingResponse(GlobalConst.E_INVALID_VALUE)
                    {
                        ErrorDescription = "receiverInn too long"
                    };
                }
            }
            // The user property name is limited to 64 characters and its value to 256. Both checks
            // depend on the same flag, so both strings must be non-null when it is set.
            if ((retValue.ErrorCode == 0) && hasAdditionalUserProperty)
            {
                if (additionalUserPropertyName.Length > 64)
                {
                    retValue = new BeldaZa.APICheckClosingResponse(GlobalConst.E_INVALID_VALUE)
                    {
                        ErrorDescription = "additional User Property Name too long"
                    };
                }
            }
            if ((retValue.ErrorCode == 0) && hasAdditionalUserProperty)
            {
                if (additionalUserPropertyValue.Length > 256)
                {
                    retValue = new BeldaZa.APICheckClosingResponse(GlobalConst.E_INVALID_VALUE)
                    {
                        ErrorDescription = "additional User Property Value too long"
                    };
                }
            }

            if (retValue.ErrorCode == 0)
            {
                // Element 3 takes cashRounding and element 4 the user property flag. Elements 5 to
                // 7 start clear, and the switch below may rebuild the array to set them.
                BitArray confByte = new BitArray(new bool[] { hasAdditionalPropertyCheck, hasFieldReceiver, hasFieldReceiverInn, cashRounding, hasAdditionalUserProperty, false, false, false });
                // The rounding choice is coded in elements 5 to 7. Cashless sets 5, advance sets
                // 6, credit sets 5 and 6, other sets 7, and none leaves all three clear. A value
                // not listed keeps the array built above, which equals NoRounding. For example,
                // credit rounding with only the receiver set makes elements 1, 5 and 6 true.
                switch (additionalRounding)
                {
                    case RoundingEnum.NoRounding:
                        confByte = new BitArray(new bool[] { hasAdditionalPropertyCheck, hasFieldReceiver, hasFieldReceiverInn, cashRounding, hasAdditionalUserProperty, false, false, false });
                        break;
                    case RoundingEnum.CashlessRounding:
                        confByte = new BitArray(new bool[] { hasAdditionalPropertyCheck, hasFieldReceiver, hasFieldReceiverInn, cashRounding, hasAdditionalUserProperty, true, false, false });
                        break;
                    case RoundingEnum.AdvanceRounding:
                        confByte = new BitArray(new bool[] { hasAdditionalPropertyCheck, hasFieldReceiver, hasFieldReceiverInn, cashRounding, hasAdditionalUserProperty, false, true, false });
                        break;
                    case RoundingEnum.CreditRounding:
                        confByte = new BitArray(new bool[] { hasAdditionalPropertyCheck, hasFieldReceiver, hasFieldReceiverInn, cashRounding, hasAdditionalUserProperty, true, true, false });
                        break;
                    case RoundingEnum.OtherRounding:
                        confByte = new BitArray(new bool[] { hasAdditionalPropertyCheck, hasFieldReceiver, hasFieldReceiverInn, cashRounding, hasAdditionalUserProperty, false, false, true });
                        break;

                }
                // Reset filed before first use.
                FieldReset();

                byte[] numPassword = FormatOperatorPassword(operatorPassword);
                tmpData.AddRange(numPassword);

                tmpData.Add(ConvertToByte(confByte));
                tmpData.Add(0);               

                // The cash, cashless, advance, credit and other amounts fill the five 8-byte slots
                // in that order. This is the same slot order the other overload uses for types 1
                // to 5.
                tmpLongValue = amountPaymentCash;
                tmpData.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(tmpLongValue, 8));
                tmpLongValue = amountPaymentCashless;
                tmpData.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(tmpLongValue, 8));
                tmpLongValue = amountPaymentAdvance;
                tmpData.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(tmpLongValue, 8));
                tmpLongValue = amountPaymentCredit;
                tmpData.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(tmpLongValue, 8));
                tmpLongValue = amountPaymentOther;
                tmpData.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(tmpLongValue, 8));

                if (hasAdditionalPropertyCheck)
                {
                    tmpData.AddRange(GarraVio.GetBytesFromLengthPrefixedString(additionalPropertyCheckText));
                }
                if (hasFieldReceiver)
                {
                    tmpData.AddRange(GarraVio.GetBytesFromLengthPrefixedString(receiver));
                }
                if (hasFieldReceiverInn)
                {
                    tmpData.AddRange(GarraVio.GetBytesFromLengthPrefixedString(receiverInn));
                }
                // The user property goes out as two length-prefixed strings, name first and then
                // value, after the INN.
                if (hasAdditionalUserProperty)
                {
                    tmpData.AddRange(GarraVio.GetBytesFromLengthPrefixedString(additionalUserPropertyName));
                    tmpData.AddRange(GarraVio.GetBytesFromLengthPrefixedString(additionalUserPropertyValue));
                }

                // Both overloads use SCMD_CHECK_CLOSING. They differ only in the configuration
                // bits and the trailing strings that the payload carries.
                BeldaZa.BeldaZaRequestMessage requestMex = new BeldaZa.BeldaZaRequestMessage(BeldaZaConst.SCMD_CHECK_CLOSING);
                requestMex.Data = tmpData.ToArray();

                retValue = (SendCommandToPrinter(numPassword, requestMex) as BeldaZa.APICheckClosingResponse);
            }
            // Failures from validation and from the printer both pass through here and come back
            // as a new response with the same code and description.
            if (retValue.ErrorCode != 0)
            {
                Regex matcher = new Regex(@"\((.*?)\)");
                MatchCollection matches = matcher.Matches(retValue.ErrorDescription);
                string itemGUIDsDelimited = string.Join(";", matches.Cast<Match>()
                       .Select(x => x.Value.Replace("(", "").Replace(")", "")).ToArray());
                retValue = new BeldaZa.APICheckClosingResponse(retValue.ErrorCode)
                {
                    ErrorDescription = retValue.ErrorDescription
                };
            }
            // A successful printer reply is returned as received from SendCommandToPrinter.
            return retValue;
        }
    }
}
