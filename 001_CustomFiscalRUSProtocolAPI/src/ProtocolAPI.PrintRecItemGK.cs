/*
 * Builds and sends the printer command that records one receipt line: a sale, purchase or one of
 * their returns. The operator password is checked first, then a chain of range and length checks
 * runs; each check runs only while every earlier one has passed, so the first failure is the one
 * returned. On success the command body is assembled in the shared tmpData buffer: password, two
 * flag bytes, fixed numeric fields, and then optional blocks whose presence follows the flags. A
 * goods-code payload is built separately in tmpData2 and appended after a two-byte count. The
 * finished body is logged, and it is sent only if no error was recorded while building it.
 */
using Custom.Fiscal.RUSProtocolAPI.BeldaZa;
using Custom.Fiscal.RUSProtocolAPI.Enums;
using Custom.Fiscal.RUSProtocolAPI.Log;
using Custom.Fiscal.RUSProtocolAPI.PrinterCodePages;
using System;
using System.Collections;
using System.Collections.Generic;
using Custom.Fiscal.RUSProtocolAPI.Utils;
using static Custom.Fiscal.RUSProtocolAPI.BeldaZa.BeldaZaProtocolParser;

namespace Custom.Fiscal.RUSProtocolAPI
{
    public partial class ProtocolAPI
    {
        /// <summary>
        /// Returns the password check, validation or build error when one occurs, and otherwise the
        /// result of SendCommandToPrinter. The order of the optional blocks in the body matches the
        /// bit order of flags1 and flags2. Callers must set each has… flag together with the data
        /// it announces, because the blocks carry no tags of their own.
        /// </summary>
        public APIBaseResponse PrintRecItem(string operatorPassword, ReceiptItemTypeEnum itemType, bool hasDiscountAddon,
            bool hasPaymentSubj, bool hasGoodsAssortment, bool hasNumberCustomsDeclaration, bool excludeModifier,
            PaymentWayEnum paymentWayType, PaymentSubjectEnum paymentSubject, string codeCountryProducer,
            long quantity, long amount, long excise, int deptNumber, int discountAddonType1,
            int discountAddonType2, long discountAddonAmount, string text, string paymentSubjectText,
            CodeOfGoodsEnum goodsType, string goodsAssortmentGTIN, string goodsAssortmentSerial,
            string numberCustomsDeclarationText, bool hasDiscountAddon2, int discountAddonType3, int discountAddonType4,
            long discountAddonAmount2, bool operationBetweenOrganizations, bool subdividedMKGoods_tag1291, bool branchOfpaymentSubject_tag1260,
            int MKCodeType_tag2100, int MKCodeLength, String MKCode_tag2000, int CodeField91Position, int CodeField92Position, int CodeType, bool hasCodeMeasureType_tag2108, 
            int CodeMeasureType_tag2108, long Numerator_tag1293, long Denominator_tag1294, String FOIV_tag1262, DateTime DateOfDocReason_tag1263,
            String NumberOfDocReason_tag1264, String ValueOfBrunchProperty_tag1265, bool MKCodeNoOism, bool GK)
        {
            BeldaZaRequestMessage requestMex;
            // Every later step is guarded by ErrorCode == E_SUCCESS, so a wrong password skips all
            // validation and building and is returned unchanged.
            APIBaseResponse apiResponse = CheckOperatorPassword(operatorPassword);

            if (apiResponse.ErrorCode == GlobalConst.E_SUCCESS)
            {
                // Null or empty is allowed here, and the body then gets three zero bytes. More
                // than three characters is rejected because the field is written with a fixed
                // width of three.
                if (!string.IsNullOrEmpty(codeCountryProducer) && codeCountryProducer.Length > 3)
                {
                    apiResponse = new APIBaseResponse(GlobalConst.E_INVALID_VALUE)
                    {
                        ErrorDescription = "code of country producer out of bound"
                    };

                }
            }

            if (apiResponse.ErrorCode == GlobalConst.E_SUCCESS)
            {
                // The upper bound 9999999999 fits the 5-byte field written below: 2^40 is about
                // 1.1e12, which is greater than 9999999999.
                if (quantity < 0 || quantity > 9999999999)
                {
                    apiResponse = new APIBaseResponse(GlobalConst.E_INVALID_VALUE)
                    {
                        ErrorDescription = "quantity out of bound"
                    };

                }
            }

            if (apiResponse.ErrorCode == GlobalConst.E_SUCCESS)
            {
                // amount and excise share the same upper bound but are written as 8-byte fields.
                if (amount < 0 || amount > 9999999999)
                {
                    apiResponse = new APIBaseResponse(GlobalConst.E_INVALID_VALUE)
                    {
                        ErrorDescription = "amount out of bound"
                    };
                }
            }

            if (apiResponse.ErrorCode == GlobalConst.E_SUCCESS)
            {
                if (excise < 0 || excise > 9999999999)
                {
                    apiResponse = new APIBaseResponse(GlobalConst.E_INVALID_VALUE)
                    {
                        ErrorDescription = "excise out of bound"
                    };
                }
            }

            if (apiResponse.ErrorCode == GlobalConst.E_SUCCESS)
            {
                // Department 0 through 16 is accepted. It is sent as a single byte.
                if (deptNumber < 0 || deptNumber > 16)
                {
                    apiResponse = new APIBaseResponse(GlobalConst.E_INVALID_VALUE)
                    {
                        ErrorDescription = "deptNumber out of bound"
                    };
                }
            }

            if (apiResponse.ErrorCode == GlobalConst.E_SUCCESS)
            {
                // Both discount type selectors must be 0 or 1 even when hasDiscountAddon is false.
                // Only the value 1 sets a bit in the discount flag byte.
                if (discountAddonType1 < 0 || discountAddonType1 > 1)
                {
                    apiResponse = new APIBaseResponse(GlobalConst.E_INVALID_VALUE)
                    {
                        ErrorDescription = "discountAddonType1 out of bound"
                    };
                }
            }

            if (apiResponse.ErrorCode == GlobalConst.E_SUCCESS)
            {
                if (discountAddonType2 < 0 || discountAddonType2 > 1)
                {
                    apiResponse = new APIBaseResponse(GlobalConst.E_INVALID_VALUE)
                    {
                        ErrorDescription = "discountAddonType2 out of bound"
                    };
                }
            }

            if (apiResponse.ErrorCode == GlobalConst.E_SUCCESS)
            {
                // text, paymentSubjectText, goodsAssortmentGTIN, goodsAssortmentSerial and
                // numberCustomsDeclarationText are all read through .Length, so these checks count
                // characters, not encoded bytes.
                if (text.Length > 128)
                {
                    apiResponse = new APIBaseResponse(GlobalConst.E_INVALID_VALUE)
                    {
                        ErrorDescription = "text too long"
                    };
                }
            }

            if (apiResponse.ErrorCode == GlobalConst.E_SUCCESS)
            {
                if (paymentSubjectText.Length > 64)
                {
                    apiResponse = new APIBaseResponse(GlobalConst.E_INVALID_VALUE)
                    {
                        ErrorDescription = "paymentSubjectText too long"
                    };
                }
            }

            if (apiResponse.ErrorCode == GlobalConst.E_SUCCESS)
            {
                if (goodsAssortmentGTIN.Length > 14)
                {
                    apiResponse = new APIBaseResponse(GlobalConst.E_INVALID_VALUE)
                    {
                        ErrorDescription = "goodsAssortmentGTIN too long"
                    };
                }
            }

            if (apiResponse.ErrorCode == GlobalConst.E_SUCCESS)
            {
                if (goodsAssortmentSerial.Length > 256)
                {
                    apiResponse = new APIBaseResponse(GlobalConst.E_INVALID_VALUE)
                    {
                        ErrorDescription = "goodsAssortmentSerial too long"
                    };
                }
            }

            if (apiResponse.ErrorCode == GlobalConst.E_SUCCESS)
            {
                if (numberCustomsDeclarationText.Length > 32)
                {
                    apiResponse = new APIBaseResponse(GlobalConst.E_INVALID_VALUE)
                    {
                        ErrorDescription = "numberCustomsDeclarationText too long"
                    };
                }
            }

            // The hex test runs before the success check, so it runs even after an earlier
            // failure. Its result matters only for the ofd_data goods type.
            bool IsHexStr = checkHexStr(goodsAssortmentSerial);

            if (apiResponse.ErrorCode == GlobalConst.E_SUCCESS)
            {
                // ofd_data serials are parsed two characters at a time as hex bytes further down,
                // so a serial that checkHexStr rejects is refused here before any bytes are built.
                if (!IsHexStr && goodsType == CodeOfGoodsEnum.ofd_data)
                {
                    apiResponse = new APIBaseResponse(GlobalConst.E_INVALID_VALUE)
                    {
                        ErrorDescription = "OFD Data format not correct"
                    };
                }
            }


            if (apiResponse.ErrorCode == GlobalConst.E_SUCCESS)
            {
                // Eight booleans in this order, index 0 first, are packed into one byte by
                // ConvertToByte. The optional blocks later in the body appear in the same order:
                // discount, payment subject, goods code, customs declaration, then the second
                // discount. Bit 4 (excludeModifier) has no block of its own.
                BitArray flags1 = new BitArray(new bool[] {
                    hasDiscountAddon,
                    hasPaymentSubj,
                    hasGoodsAssortment,
                    hasNumberCustomsDeclaration,
                    excludeModifier,
                    hasDiscountAddon2,
                    false,
                    false });

                // Second flag byte. Its first, second, third and fourth entries announce, in that
                // order, the operation-between-organizations marker, the numerator/denominator
                // pair, the payment-subject branch block and the measure-type byte.
                BitArray flags2 = new BitArray(new bool[] {
                    operationBetweenOrganizations,
                    subdividedMKGoods_tag1291,
                    branchOfpaymentSubject_tag1260,
                    hasCodeMeasureType_tag2108,
                    false, false, false, false });

                // tmpData and tmpData2 are not declared in this method. FieldReset is called
                // before anything is appended to them, so this command starts from whatever state
                // FieldReset leaves.
                FieldReset();

                // The formatted password bytes are both the start of the body and the first
                // argument to SendCommandToPrinter, which is why they are kept in a local.
                byte[] passwordBytes = FormatOperatorPassword(operatorPassword);
                tmpData.AddRange(passwordBytes);

                tmpData.Add(ConvertToByte(flags1));
                tmpData.Add(ConvertToByte(flags2));
                // Convert.ToByte on the enum values throws OverflowException if an underlying
                // value falls outside 0..255.
                tmpData.Add(Convert.ToByte(paymentWayType));
                tmpData.Add(Convert.ToByte(paymentSubject));
                // Written with no length prefix; a code shorter than three characters is padded
                // with zero bytes to its fixed three bytes.
                tmpData.AddRange(GarraVio.GetBytesFromString(codeCountryProducer));
                // Example: "RU" writes two string bytes, then the loop runs once for i = 2 and
                // adds one zero byte. A null code writes whatever GarraVio returns, then three
                // zeros.
                for (int i = string.IsNullOrEmpty(codeCountryProducer) ? 0 : codeCountryProducer.Length; i < 3; i++)
                    tmpData.Add(0x00);

                tmpLongValue = quantity;
                // ConvertIntToByteArray writes the value into exactly the given number of bytes.
                // Here it is 5 bytes for quantity, and 8 for amount and excise just below.
                tmpData.AddRange(ConvertIntToByteArray(tmpLongValue, 5));

                tmpLongValue = amount;
                tmpData.AddRange(ConvertIntToByteArray(tmpLongValue, 8));

                tmpLongValue = excise;
                tmpData.AddRange(ConvertIntToByteArray(tmpLongValue, 8));
                tmpData.Add(Convert.ToByte(deptNumber));

                // The discount block is a one-byte flag set plus an 8-byte amount. When
                // hasDiscountAddon is false, neither is written and discountAddonAmount is
                // ignored.
                if (hasDiscountAddon)
                {
                    BitArray discountAddonFlags = new BitArray(new bool[]{
                        discountAddonType1 == 1,
                        discountAddonType2 == 1,
                        false, false, false, false, false, false });
                    tmpData.Add(ConvertToByte(discountAddonFlags));
                    tmpLongValue = discountAddonAmount;
                    tmpData.AddRange(ConvertIntToByteArray(tmpLongValue, 8));
                }

                // text is always sent, even when empty, as a length-prefixed string.
                tmpData.AddRange(GarraVio.GetBytesFromLengthPrefixedString(text));

                if (hasPaymentSubj)
                {
                    tmpData.AddRange(GarraVio.GetBytesFromLengthPrefixedString(paymentSubjectText));
                }


                if (hasGoodsAssortment)
                {
                    // Each goods type appends a different payload to tmpData2. A goodsType not
                    // listed here leaves tmpData2 as FieldReset left it, and only its count is
                    // then written.
                    switch (goodsType)
                    {
                        // The four marking goods types (tobacco, shoes, medicines, furs) share one
                        // layout: a fixed four-byte header specific to the type, then the GTIN and
                        // the serial, each length-prefixed.
                        case CodeOfGoodsEnum.tobacco:
                            tmpData2.Add(0);
                            tmpData2.Add(0);
                            tmpData2.Add(5);
                            tmpData2.Add(0);
                            tmpData2.AddRange(GarraVio.GetBytesFromLengthPrefixedString(goodsAssortmentGTIN));
                            tmpData2.AddRange(GarraVio.GetBytesFromLengthPrefixedString(goodsAssortmentSerial));
                            break;

                        case CodeOfGoodsEnum.shoes:
                            tmpData2.Add(0);
                            tmpData2.Add(0);
                            tmpData2.Add(32);
                            tmpData2.Add(21);
                            tmpData2.AddRange(GarraVio.GetBytesFromLengthPrefixedString(goodsAssortmentGTIN));
                            tmpData2.AddRange(GarraVio.GetBytesFromLengthPrefixedString(goodsAssortmentSerial));
                            break;

                        case CodeOfGoodsEnum.medicines:
                            tmpData2.Add(0);
                            tmpData2.Add(0);
                            tmpData2.Add(77);
                            tmpData2.Add(68);
                            tmpData2.AddRange(GarraVio.GetBytesFromLengthPrefixedString(goodsAssortmentGTIN));
                            tmpData2.AddRange(GarraVio.GetBytesFromLengthPrefixedString(goodsAssortmentSerial));
                            break;

                        case CodeOfGoodsEnum.furs:
                            tmpData2.Add(0);
                            tmpData2.Add(0);
                            tmpData2.Add(70);
                            tmpData2.Add(82);
                            tmpData2.AddRange(GarraVio.GetBytesFromLengthPrefixedString(goodsAssortmentGTIN));
                            tmpData2.AddRange(GarraVio.GetBytesFromLengthPrefixedString(goodsAssortmentSerial));
                            break;

                        // Raw data: a serial of at least 31 characters starting with "01" is cut
                        // into 16 characters, then, if "21" follows, the next 15 characters, a GS
                        // (0x1D) separator and the remainder. Shorter serials are sent whole.
                        case CodeOfGoodsEnum.row_data:
                            // Example: a 40-character serial starting "01" with "21" at index 16
                            // gives 0x31, 16 characters, 15 characters, 0x1D and the last 9
                            // characters, 42 bytes in all. The two-byte count written below is
                            // then 42.
                            tmpData2.Add(0x31);
                            // The length test guarantees Substring(16, 2) and Substring(31, …)
                            // stay in range, since the serial has at least 31 characters.
                            if (goodsAssortmentSerial.Length > 30)
                            {
                                if (goodsAssortmentSerial.Substring(0, 2) == "01")
                                {
                                    tmpData2.AddRange(GarraVio.GetBytesFromString(goodsAssortmentSerial.Substring(0, 16)));

                                    // When "21" is not at position 16, the rest follows
                                    // unchanged.
                                    if (goodsAssortmentSerial.Substring(16, 2) == "21")
                                    {
                                        tmpData2.AddRange(GarraVio.GetBytesFromString(goodsAssortmentSerial.Substring(16, 15)));
                                        tmpData2.Add(0x1D);
                                        tmpData2.AddRange(GarraVio.GetBytesFromString(goodsAssortmentSerial.Substring(31, goodsAssortmentSerial.Length - 31)));
                                    }
                                    else
                                    {
                                        tmpData2.AddRange(GarraVio.GetBytesFromString(goodsAssortmentSerial.Substring(16)));
                                    }
                                }
                                else
                                {
                                    tmpData2.AddRange(GarraVio.GetBytesFromString(goodsAssortmentSerial));
                                }
                            }
                            else
                            {
                                tmpData2.AddRange(GarraVio.GetBytesFromString(goodsAssortmentSerial));
                            }
                            break;

                        case CodeOfGoodsEnum.ofd_data:
                            // Example: serial "0A1B" becomes 0x32, 0x0A, 0x1B, so the count
                            // written below is 3. The loop steps by two, reading each pair of hex
                            // digits as one byte.
                            tmpData2.Add(0x32);
                            for (int i = 0; i < goodsAssortmentSerial.Length; i += 2)
                            {
                                byte b = byte.Parse(goodsAssortmentSerial.Substring(i, 2), System.Globalization.NumberStyles.HexNumber);
                                tmpData2.Add(b);
                            }
                            break;

                        case CodeOfGoodsEnum.MK:
                            // The MK payload is 0x33, the MKCodeType_tag2100 byte, a body that
                            // depends on that type, then four trailing bytes: the field 91
                            // position, the field 92 position, CodeType and the MKCodeNoOism flag.
                            // A type value not handled below writes no body, but the trailing
                            // bytes are still added.
                            tmpData2.Add(0x33);
                            tmpData2.AddRange(ConvertIntToByteArray(MKCodeType_tag2100, 1));
                            switch (MKCodeType_tag2100)
                            {
                                // Type 0 and type 0xFF send the code unchanged after the
                                // caller-supplied MKCodeLength. That length is not compared with
                                // the string's real length.
                                case 0x00:
                                    tmpData2.AddRange(ConvertIntToByteArray(MKCodeLength, 1));
                                    tmpData2.AddRange(GarraVio.GetBytesFromString(MKCode_tag2000));
                                    break;
                                case 0x01:
                                    // Positions are 1-based. The part before field 91 is sent,
                                    // then GS, the characters from field 91 up to field 92, then
                                    // GS and the characters from field 92 to MKCodeLength. In this
                                    // branch no length byte is written.
                                    if (CodeField92Position > 0 && CodeField91Position > 0)
                                    {
                                        // Example: MKCodeLength 40, field 91 at 32 and field 92 at
                                        // 37 give code78PDF = characters 0 to 30 (31 characters)
                                        // and code91 = 5 characters from index 31. code92 = 40 −
                                        // 37 + 1 = 4 characters from index 36, so the code ends at
                                        // index 39.
                                        String code78PDF = MKCode_tag2000.Substring(0, CodeField91Position - 1);
                                        String code91 = MKCode_tag2000.Substring(CodeField91Position - 1, CodeField92Position - CodeField91Position);
                                        String code92 = MKCode_tag2000.Substring(CodeField92Position - 1, MKCodeLength - CodeField92Position + 1);
                                        tmpData2.AddRange(GarraVio.GetBytesFromString(code78PDF));
                                        tmpData2.Add(0x1D);
                                        tmpData2.AddRange(GarraVio.GetBytesFromString(code91));
                                        tmpData2.Add(0x1D);
                                        tmpData2.AddRange(GarraVio.GetBytesFromString(code92));
                                    }
                                    else
                                    {
                                        // When either position is 0 or negative, the code is not
                                        // split and is sent whole, with a length byte as in type
                                        // 0.
                                        tmpData2.AddRange(ConvertIntToByteArray(MKCodeLength, 1));
                                        tmpData2.AddRange(GarraVio.GetBytesFromString(MKCode_tag2000));
                                    }
                                    break;
                                case 0x02:
                                    // For types 2 through 5 the length byte is written before
                                    // parsing. If MKParser.ParseMK rejects the code, the error is
                                    // recorded but building goes on; the later success check then
                                    // stops the send, so the partial body is only logged.
                                    tmpData2.AddRange(ConvertIntToByteArray(MKCodeLength, 1));
                                    if (MKParser.ParseMK(MKCode_tag2000, true, 0x1D))
                                    {
                                        tmpData2.AddRange(GarraVio.GetBytesFromString(MKCode_tag2000));
                                    }
                                    else
                                    {
                                        apiResponse = new APIBaseResponse(GlobalConst.E_INVALID_VALUE)
                                        {
                                            ErrorDescription = "Error in MK_Code, probably missing 0x1D <GS>"
                                        };
                                    }
                                    break;
                                case 0x03:
                                    tmpData2.AddRange(ConvertIntToByteArray(MKCodeLength, 1));
                                    if (MKParser.ParseMK(MKCode_tag2000, true, 0x1D))
                                    {
                                        tmpData2.AddRange(GarraVio.GetBytesFromString(MKCode_tag2000));
                                    }
                                    else
                                    {
                                        apiResponse = new APIBaseResponse(GlobalConst.E_INVALID_VALUE)
                                        {
                                            ErrorDescription = "Error in MK_Code, probably missing 0x1D <GS>"
                                        };
                                    }
                                    break;
                                case 0x04:
                                    tmpData2.AddRange(ConvertIntToByteArray(MKCodeLength, 1));
                                    if (MKParser.ParseMK(MKCode_tag2000, true, 0x1D))
                                    {
                                        tmpData2.AddRange(GarraVio.GetBytesFromString(MKCode_tag2000));
                                    }
                                    else
                                    {
                                        apiResponse = new APIBaseResponse(GlobalConst.E_INVALID_VALUE)
                                        {
                                            ErrorDescription = "Error in MK_Code, probably missing 0x1D <GS>"
                                        };
                                    }
                                    break;
                                case 0x05:
                                    tmpData2.AddRange(ConvertIntToByteArray(MKCodeLength, 1));
                                    if(MKParser.ParseMK(MKCode_tag2000, true, 0x1D))
                                    {
                                        tmpData2.AddRange(GarraVio.GetBytesFromString(MKCode_tag2000));
                                    }
                                    else
                                    {
                                        apiResponse = new APIBaseResponse(GlobalConst.E_INVALID_VALUE)
                                        {
                                            ErrorDescription = "Error in MK_Code, probably missing 0x1D <GS>"
                                        };
                                    }
                                    break;
                                case 0xFF:
                                    tmpData2.AddRange(ConvertIntToByteArray(MKCodeLength, 1));
                                    tmpData2.AddRange(GarraVio.GetBytesFromString(MKCode_tag2000));
                                    break;
                            }
                            tmpData2.AddRange(ConvertIntToByteArray(CodeField91Position, 1));
                            tmpData2.AddRange(ConvertIntToByteArray(CodeField92Position, 1));
                            tmpData2.AddRange(ConvertIntToByteArray(CodeType, 1));
                            // The last MK byte is 1 when MKCodeNoOism is set and 0 otherwise.
                            if (MKCodeNoOism)
                            {
                                tmpData2.AddRange(ConvertIntToByteArray(0x01, 1));
                            }
                            else
                            {
                                tmpData2.AddRange(ConvertIntToByteArray(0x00, 1));
                            }
                            break;
                        case CodeOfGoodsEnum.GK:
                            // GK payload: 0x34, the MKCodeLength byte, the raw code string and the
                            // CodeType byte. It has no position fields and no MKCodeNoOism flag.
                            tmpData2.Add(0x34);
                            tmpData2.AddRange(ConvertIntToByteArray(MKCodeLength, 1));
                            tmpData2.AddRange(GarraVio.GetBytesFromString(MKCode_tag2000));
                            tmpData2.AddRange(ConvertIntToByteArray(CodeType, 1));
                            break;
                    }
                    // Both branches do the same thing. The payload is preceded by its byte count
                    // in two bytes, so for example the 42-byte raw-data payload above is written
                    // as a count of 42 followed by the 42 bytes.
                    if (goodsType == CodeOfGoodsEnum.ofd_data)
                    {
                        tmpData.AddRange(ConvertIntToByteArray(tmpData2.Count, 2));
                        tmpData.AddRange(tmpData2);
                    }
                    else
                    {
                        tmpData.AddRange(ConvertIntToByteArray(tmpData2.Count, 2));
                        tmpData.AddRange(tmpData2);
                    }
                }

                // The customs declaration number is sent as a length-prefixed string, only when
                // its flag is set.
                if (hasNumberCustomsDeclaration)
                {
                    tmpData.AddRange(GarraVio.GetBytesFromLengthPrefixedString(numberCustomsDeclarationText));
                }

                // The second discount block has the same layout as the first: flags from type 3
                // and type 4 (only the value 1 sets a bit), then an 8-byte amount.
                // discountAddonType3 and discountAddonType4 are not range-checked.
                if (hasDiscountAddon2)
                {
                    BitArray discountAddonFlags2 = new BitArray(new bool[]{
                        discountAddonType3 == 1,
                        discountAddonType4 == 1,
                        false, false, false, false, false, false });
                    tmpData.Add(ConvertToByte(discountAddonFlags2));
                    tmpLongValue = discountAddonAmount2;
                    tmpData.AddRange(ConvertIntToByteArray(tmpLongValue, 8));
                }

                if (subdividedMKGoods_tag1291)
                {
                    // Integer division by 100 drops any remainder. Example: a numerator of 250 is
                    // sent as 2, and 99 is sent as 0. Each value is written in 8 bytes.
                    tmpLongValue = Numerator_tag1293 / 100;
                    tmpData.AddRange(ConvertIntToByteArray(tmpLongValue, 8));
                    tmpLongValue = Denominator_tag1294 / 100;
                    tmpData.AddRange(ConvertIntToByteArray(tmpLongValue, 8));
                }

                if (branchOfpaymentSubject_tag1260)
                {
                    // FOIV_tag1262 is written with no length prefix, unlike the two strings that
                    // follow, so the receiver gets no byte count for it from this field.
                    tmpData.AddRange(GarraVio.GetBytesFromString(FOIV_tag1262));
                    // The date takes three bytes: year minus 2000, month and day. Example:
                    // 2024-03-05 becomes 24, 3, 5. A year before 2000 or after 2255 makes
                    // Convert.ToByte throw OverflowException.
                    tmpData.Add(Convert.ToByte(DateOfDocReason_tag1263.Year - 2000));
                    tmpData.Add(Convert.ToByte(DateOfDocReason_tag1263.Month));
                    tmpData.Add(Convert.ToByte(DateOfDocReason_tag1263.Day));
                    tmpData.AddRange(GarraVio.GetBytesFromLengthPrefixedString(NumberOfDocReason_tag1264));
                    tmpData.AddRange(GarraVio.GetBytesFromLengthPrefixedString(ValueOfBrunchProperty_tag1265));
                }
                if (hasCodeMeasureType_tag2108)
                {
                    // The measure type is sent as one byte, only when hasCodeMeasureType_tag2108
                    // is set. That same flag also sets bit 3 of flags2.
                    tmpData.AddRange(ConvertIntToByteArray(CodeMeasureType_tag2108, 1));
                }

                // If itemType matches none of the four cases below, the command ID stays 0.
                byte recItemTypeID = 0;

                // Only the command ID depends on itemType. The body built above is the same for a
                // sale, purchase or return.
                switch (itemType)
                {
                    case ReceiptItemTypeEnum.Sale:
                        recItemTypeID = BeldaZaConst.SCMD_SALE;
                        break;
                    case ReceiptItemTypeEnum.Purchase:
                        recItemTypeID = BeldaZaConst.SCMD_PURCHASE;
                        break;
                    case ReceiptItemTypeEnum.SaleReturn:
                        recItemTypeID = BeldaZaConst.SCMD_SALE_RETURN;
                        break;
                    case ReceiptItemTypeEnum.PurchaseReturn:
                        recItemTypeID = BeldaZaConst.SCMD_PURCHASE_RETURN;
                        break;
                }

                // Create the request message and send it to the printer
                requestMex = new BeldaZaRequestMessage(recItemTypeID);
                requestMex.Data = tmpData.ToArray();

                // The body is logged before the last success check, so a body whose MK code failed
                // parsing is still logged even though it is not sent.
                AppLog.LogMessageOnFile("requestMex.Data -> {0}", requestMex.Data);
                if (apiResponse.ErrorCode == GlobalConst.E_SUCCESS)
                {
                    // The password bytes are passed along with the message, and the printer's
                    // reply becomes the returned response.
                    apiResponse = SendCommandToPrinter(passwordBytes, requestMex);
                }
            }

            // When any check failed, this is the response from the first failure. When the MK code
            // failed to parse, it is that build error. Otherwise it is the printer's reply.
            return apiResponse;
        }
        
    }
}
