/*
 * Builds one receipt-item command (sale, purchase, or a return of either) and sends it to the
 * fiscal printer. PrintRecItem first checks the operator password, then runs a chain of range and
 * length checks in which only the first failure is kept in res. If all checks pass, it writes the
 * password, two flag bytes and the fixed item fields into the class member tmpData. It builds any
 * goods-assortment code separately in tmpData2 and appends it behind a two-byte count. It then
 * adds the optional blocks in the order their flags appear. The command byte comes from the item
 * type, the payload is logged without the password bytes, and the message goes out only if res
 * still reports success.
 */
using Custom.Fiscal.RUSProtocolAPI.BeldaZa;
using Custom.Fiscal.RUSProtocolAPI.Enums;
using Custom.Fiscal.RUSProtocolAPI.Log;
using Custom.Fiscal.RUSProtocolAPI.PrinterCodePages;
using Custom.Fiscal.RUSProtocolAPI.Utils;
using RJCP.IO.Ports;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Custom.Fiscal.RUSProtocolAPI
{
    public partial class ProtocolAPI
    {

        /// <summary>
        /// Returns either the first validation error or the printer's response. Each has* flag sets
        /// a bit in a header byte and also decides whether its block is appended, so a flag and its
        /// data always travel together. The long values quantity, amount and excise must lie in
        /// 0..9999999999. Several text parameters are read for their Length even when their block
        /// is not sent.
        /// </summary>
        public APIBaseResponse PrintRecItem(
            string operatorPassword,
            ReceiptItemTypeEnum itemType,
            bool hasDiscountAddon,
            bool hasPaymentSubj,
            bool hasGoodsAssortment,
            bool hasNumberCustomsDeclaration,
            bool excludeModifier,
            PaymentWayEnum paymentWayType,
            PaymentSubjectEnum paymentSubject,
            string codeCountryProducer,
            long quantity,
            bool extQuantity,
            long amount,
            long excise,
            int deptNumber,
            int discountAddonType1,
            int discountAddonType2,
            long discountAddonAmount,
            string text,
            string paymentSubjectText,
            CodeOfGoodsEnum goodsType,
            string goodsAssortmentGTIN,
            string goodsAssortmentSerial,
            string numberCustomsDeclarationText,
            bool hasDiscountAddon2,
            int discountAddonType3,
            int discountAddonType4,
            long discountAddonAmount2,
            bool operationBetweenOrganizations,
            bool subdividedMKGoods_tag1291,
            bool branchOfpaymentSubject_tag1260,
            int MKCodeType_tag2100,
            int MKCodeLength,
            string MKCode_tag2000,
            int CodeField91Position,
            int CodeField92Position,
            int CodeType_13XX,
            bool hasCodeMeasureType_tag2108,
            int CodeMeasureType_tag2108,
            long Numerator_tag1293,
            long Denominator_tag1294,
            string FOIV_tag1262,
            DateTime DateOfDocReason_tag1263,
            string NumberOfDocReason_tag1264,
            string ValueOfBrunchProperty_tag1265,
            bool MKCodeNoOism
            )
        {



            // Every later step is guarded by res.ErrorCode. A failed password check therefore
            // skips all other checks and the send, and its response is returned unchanged.
            APIBaseResponse res = CheckOperatorPassword(operatorPassword);
            
            // Only a non-empty country code is length-checked. A null or empty code passes here,
            // and the padding loop further down then adds three zero bytes for it.
            if (res.ErrorCode == GlobalConst.E_SUCCESS)
            {
                // verificare parametri in regola
                if ((!string.IsNullOrEmpty(codeCountryProducer) && (codeCountryProducer.Length > 3)))
                {
                    res = new APIBaseResponse(GlobalConst.E_INVALID_VALUE)
                    {
                        ErrorDescription = "code of country producer out of bound"
                    };
                }
            }
            // The cap 9999999999 is below 2^40, so any accepted quantity fits the five-byte field
            // written further down. Zero is accepted.
            if (res.ErrorCode == GlobalConst.E_SUCCESS)
            {
                // verificare parametri in regola
                if ((quantity < 0) || (quantity > 9999999999L))
                {
                    res = new APIBaseResponse(GlobalConst.E_INVALID_VALUE)
                    {
                        ErrorDescription = "quantity out of bound"
                    };
                }
            }
            // Amount and excise use the same 0..9999999999 range as quantity, although each is
            // written in eight bytes.
            if (res.ErrorCode == GlobalConst.E_SUCCESS)
            {
                // verificare parametri in regola
                if ((amount < 0) || (amount > 9999999999L))
                {
                    res = new APIBaseResponse(GlobalConst.E_INVALID_VALUE)
                    {
                        ErrorDescription = "amount out of bound"
                    };
                }
            }
            if (res.ErrorCode == GlobalConst.E_SUCCESS)
            {
                // verificare parametri in regola
                if ((excise < 0) || (excise > 9999999999L))
                {
                    res = new APIBaseResponse(GlobalConst.E_INVALID_VALUE)
                    {
                        ErrorDescription = "excise out of bound"
                    };
                }
            }

            // Departments 0 through 16 are accepted, 17 values in all, so the single-byte
            // conversion further down stays in range.
            if (res.ErrorCode == GlobalConst.E_SUCCESS)
            {
                // verificare parametri in regola
                if ((deptNumber < 0) || (deptNumber > 16))
                {
                    res = new APIBaseResponse(GlobalConst.E_INVALID_VALUE)
                    {
                        ErrorDescription = "deptNumber out of bound"
                    };
                }
            }

            // Only the first pair of discount types is range-checked. discountAddonType3 and
            // discountAddonType4 go into the second discount byte without a check, where any value
            // other than 1 clears its bit.
            if (res.ErrorCode == GlobalConst.E_SUCCESS)
            {
                // verificare parametri in regola
                if ((discountAddonType1 < 0) || (discountAddonType1 > 1))
                {
                    res = new APIBaseResponse(GlobalConst.E_INVALID_VALUE)
                    {
                        ErrorDescription = "discountAddonType1 out of bound"
                    };
                }
            }

            if (res.ErrorCode == GlobalConst.E_SUCCESS)
            {
                // verificare parametri in regola
                if ((discountAddonType2 < 0) || (discountAddonType2 > 1))
                {
                    res = new APIBaseResponse(GlobalConst.E_INVALID_VALUE)
                    {
                        ErrorDescription = "discountAddonType2 out of bound"
                    };
                }
            }

            // These length checks run whatever the has* flags are. text, paymentSubjectText,
            // goodsAssortmentGTIN, goodsAssortmentSerial and numberCustomsDeclarationText are each
            // read here even when their block will not be sent. The limits count string
            // characters, not encoded bytes.
            if (res.ErrorCode == GlobalConst.E_SUCCESS)
            {
                // verificare parametri in regola
                if ((text.Length > 128))
                {
                    res = new APIBaseResponse(GlobalConst.E_INVALID_VALUE)
                    {
                        ErrorDescription = "text too long"
                    };
                }
            }

            if (res.ErrorCode == GlobalConst.E_SUCCESS)
            {
                // verificare parametri in regola
                if ((paymentSubjectText.Length > 64))
                {
                    res = new APIBaseResponse(GlobalConst.E_INVALID_VALUE)
                    {
                        ErrorDescription = "paymentSubjectText too long"
                    };
                }
            }

            if (res.ErrorCode == GlobalConst.E_SUCCESS)
            {
                // verificare parametri in regola
                if ((goodsAssortmentGTIN.Length > 14))
                {
                    res = new APIBaseResponse(GlobalConst.E_INVALID_VALUE)
                    {
                        ErrorDescription = "goodsAssortmentGTIN too long"
                    };
                }
            }

            if (res.ErrorCode == GlobalConst.E_SUCCESS)
            {
                // verificare parametri in regola
                if ((goodsAssortmentSerial.Length > 256))
                {
                    res = new APIBaseResponse(GlobalConst.E_INVALID_VALUE)
                    {
                        ErrorDescription = "goodsAssortmentSerial too long"
                    };
                }
            }

            if (res.ErrorCode == GlobalConst.E_SUCCESS)
            {
                // verificare parametri in regola
                if ((numberCustomsDeclarationText.Length > 32))
                {
                    res = new APIBaseResponse(GlobalConst.E_INVALID_VALUE)
                    {
                        ErrorDescription = "numberCustomsDeclarationText too long"
                    };
                }
            }

            // checkHexStr runs outside the success guard, so it is called even after an earlier
            // check has failed. Its result only matters for ofd_data, whose serial is decoded as
            // hex pairs further down.
            bool hasTextOnlyHex = checkHexStr(goodsAssortmentSerial);
            if (res.ErrorCode == GlobalConst.E_SUCCESS){
                if (!hasTextOnlyHex && goodsType == CodeOfGoodsEnum.ofd_data)
                {
                    res = new APIBaseResponse(GlobalConst.E_INVALID_VALUE)
                    {
                        ErrorDescription = "OFD Data format not correct"
                    };
                }
            }

            // From here the request is assembled. The only error that can still arise is an MK
            // parse failure, and that does not stop the building.
            if (res.ErrorCode == GlobalConst.E_SUCCESS)
            {

                // First header byte: one presence bit per optional block, in this array order.
                // hasDiscountAddon, hasPaymentSubj, hasGoodsAssortment,
                // hasNumberCustomsDeclaration and hasDiscountAddon2 are reused further down to
                // decide which blocks follow.
                BitArray bitArray1 = new BitArray(new[] {
                    hasDiscountAddon,
                    hasPaymentSubj,
                    hasGoodsAssortment,
                    hasNumberCustomsDeclaration,
                    excludeModifier,
                    hasDiscountAddon2,
                    false, // tag 1191 int // bit used for partial payment but ignored for now.
                    false //reserved for future purpose
                });

                // Empty placeholder; both branches below replace it with an eight-element array.
                BitArray bitArray2 = new BitArray(new bool[] { });

                if (goodsType == CodeOfGoodsEnum.GK)
                {
                    // For GK the subdivided-goods bit is forced to 0. This matches the block below, where
                    // the numerator and denominator are written only for non-GK goods, so the flag
                    // and the payload stay consistent.
                    bitArray2 = new BitArray(new[] {
                    operationBetweenOrganizations,
                    false, //for GK this does not exist, so we force this to false.
                    branchOfpaymentSubject_tag1260,
                    hasCodeMeasureType_tag2108,
                    false, //reserved for future purpose
                    false, //reserved for future purpose
                    false, //reserved for future purpose
                    false //reserved for future purpose                    
                });
                }
                else { 
                    // Second header byte for all goods except GK. Its second element is the
                    // subdivided-goods flag, which is paired with the numerator and denominator
                    // block near the end.
                    bitArray2 = new BitArray(new[] {
                    operationBetweenOrganizations,
                    subdividedMKGoods_tag1291,
                    branchOfpaymentSubject_tag1260,
                    hasCodeMeasureType_tag2108,
                    false, //reserved for future purpose
                    false, //reserved for future purpose
                    false, //reserved for future purpose
                    false //reserved for future purpose                    
                });
                }

                // tmpData, tmpData2 and tmpLongValue are class members, not locals. FieldReset is
                // called before this method appends anything to them.
                FieldReset();

                // The formatted password is written as the leading part of the payload and is also
                // passed to SendCommandToPrinter. Its length is used to cut it out of the logged
                // copy.
                byte[] passwordFormatted = FormatOperatorPassword(operatorPassword);

                // for protocol compatibility
                tmpData.AddRange(passwordFormatted);
                // The two header bytes follow the password directly. ConvertToByte turns each
                // eight-element BitArray into one byte.
                tmpData.Add(ConvertToByte(bitArray1));
                tmpData.Add(ConvertToByte(bitArray2));

                // Payment way and subject go out as single bytes. Convert.ToByte throws
                // OverflowException for an enum whose underlying value is outside 0..255.
                tmpData.Add(Convert.ToByte(paymentWayType));
                tmpData.Add(Convert.ToByte(paymentSubject));
                // The country code is sent without a length prefix. Its length is capped at 3
                // characters by the checks above, and a shorter code is padded with zero bytes to 3.
                tmpData.AddRange(GarraVio.GetBytesFromString(codeCountryProducer));
                // For example, a two-character code gets one zero byte and a three-character code
                // gets none.
                for (int i = string.IsNullOrEmpty(codeCountryProducer) ? 0 : codeCountryProducer.Length; i < 3; i++)
                    tmpData.Add(0x00);
                if (extQuantity)
                {
                    // The extended-quantity flag is bit 39 of the 5-byte quantity field. The
                    // 9999999999 cap checked above is below 0x8000000000 (549755813888), so the flag
                    // never collides with the value. For example, quantity 1500 with extQuantity
                    // becomes 0x80000005DC.
                    long factor = 0x8000000000;
                    tmpLongValue = quantity;
                    tmpLongValue += factor;
                    tmpData.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(tmpLongValue, 5));
                }
                else
                {
                    // Without the flag the plain value is sent, so 1500 becomes the five-byte
                    // value 0x00000005DC.
                    tmpLongValue = quantity;
                    tmpData.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(tmpLongValue, 5));
                }

                // tmpLongValue is reused as the scratch value for every numeric field. Amount and
                // excise take eight bytes each.
                tmpLongValue = amount;
                tmpData.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(tmpLongValue, 8));

                tmpLongValue = excise;
                tmpData.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(tmpLongValue, 8));

                // deptNumber was checked above to be within 0..16, so this conversion cannot
                // overflow.
                tmpData.Add(Convert.ToByte(deptNumber));

                //if discount addon
                if (hasDiscountAddon)
                {
                    // Discount flag byte: the first position is set only when discountAddonType1
                    // is 1 and the second only when discountAddonType2 is 1, and the rest are
                    // zero. The eight-byte discount amount follows it.
                    BitArray bitArray3 = new BitArray(new[] {
                        (discountAddonType1 == 1),
                        (discountAddonType2 == 1),
                        false,
                        false,
                        false,
                        false,
                        false,
                        false
                    });
                    tmpData.Add(ConvertToByte(bitArray3));
                    tmpLongValue = discountAddonAmount;
                    tmpData.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(tmpLongValue, 8));
                }

                // add receipt text
                tmpData.AddRange(GarraVio.GetBytesFromLengthPrefixedString(text));

                // if has payment subject
                if (hasPaymentSubj)
                {
                    // Sent only when hasPaymentSubj is set, which matches the second bit of the
                    // first header byte.
                    tmpData.AddRange(GarraVio.GetBytesFromLengthPrefixedString(paymentSubjectText));
                }

                // if goods assortment
                if (hasGoodsAssortment)
                {
                    // Each goods kind writes its own marker or header into tmpData2, then its
                    // code. A goodsType not listed here adds nothing to tmpData2, and the two-byte
                    // count is still written.
                    switch (goodsType)
                    {
                        // The four fixed kinds (tobacco, shoes, medicines, furs) share one layout:
                        // a four-byte header that differs by kind, then the GTIN and the serial,
                        // each length-prefixed.
                        case CodeOfGoodsEnum.tobacco:
                            tmpData2.Add(0x00);
                            tmpData2.Add(0x00);
                            tmpData2.Add(0x05);
                            tmpData2.Add(0x00);
                            tmpData2.AddRange(GarraVio.GetBytesFromLengthPrefixedString(goodsAssortmentGTIN));
                            tmpData2.AddRange(GarraVio.GetBytesFromLengthPrefixedString(goodsAssortmentSerial));
                            break;
                        case CodeOfGoodsEnum.shoes:
                            tmpData2.Add(0x00);
                            tmpData2.Add(0x00);
                            tmpData2.Add(0x20);
                            tmpData2.Add(0x15);
                            tmpData2.AddRange(GarraVio.GetBytesFromLengthPrefixedString(goodsAssortmentGTIN));
                            tmpData2.AddRange(GarraVio.GetBytesFromLengthPrefixedString(goodsAssortmentSerial));
                            break;
                        case CodeOfGoodsEnum.medicines:
                            tmpData2.Add(0x00);
                            tmpData2.Add(0x00);
                            tmpData2.Add(0x4D);
                            tmpData2.Add(0x44);
                            tmpData2.AddRange(GarraVio.GetBytesFromLengthPrefixedString(goodsAssortmentGTIN));
                            tmpData2.AddRange(GarraVio.GetBytesFromLengthPrefixedString(goodsAssortmentSerial));
                            break;
                        case CodeOfGoodsEnum.furs:
                            tmpData2.Add(0x00);
                            tmpData2.Add(0x00);
                            tmpData2.Add(0x46);
                            tmpData2.Add(0x52);
                            tmpData2.AddRange(GarraVio.GetBytesFromLengthPrefixedString(goodsAssortmentGTIN));
                            tmpData2.AddRange(GarraVio.GetBytesFromLengthPrefixedString(goodsAssortmentSerial));
                            break;
                        // Raw code: one marker byte, then the serial as bytes without a length
                        // prefix. Its size is carried only by the two-byte count added when
                        // tmpData2 is appended.
                        case CodeOfGoodsEnum.row_data:
                            tmpData2.Add(0x31);
                            // Codes shorter than 31 characters are copied unchanged.
                            if (goodsAssortmentSerial.Length > 30)
                            {
                                // Detect GS1 data inside a row data
                                if (goodsAssortmentSerial.Substring(0, 2) == "01")
                                {
                                    // GS1 row data starts with AI "01" followed by 14 digits,
                                    // which is 16 characters. When AI "21" follows, the next 15
                                    // characters (the AI plus 13 characters of serial) are copied,
                                    // then a GS (29) separator is inserted before the rest;
                                    // otherwise the rest follows unchanged. For example, a
                                    // 37-character code is sent as 16 + 15 characters, then GS,
                                    // then the remaining 6.
                                    tmpData2.AddRange(GarraVio.GetBytesFromString(goodsAssortmentSerial.Substring(0, 16)));

                                    // The serial is longer than 30 characters here, so
                                    // Substring(16, 2) and the split at index 31 both stay inside
                                    // the string.
                                    if (goodsAssortmentSerial.Substring(16, 2) == "21")
                                    {
                                        tmpData2.AddRange(GarraVio.GetBytesFromString(goodsAssortmentSerial.Substring(16, 15)));
                                        tmpData2.Add(29);
                                        tmpData2.AddRange(GarraVio.GetBytesFromString(goodsAssortmentSerial.Substring(31, goodsAssortmentSerial.Length-31)));
                                    }
                                    else
                                    {
                                        // Without AI 21 the part after the GTIN is copied as is,
                                        // and no GS separator is inserted.
                                        tmpData2.AddRange(GarraVio.GetBytesFromString(goodsAssortmentSerial.Substring(16)));
                                    }
                                }
                                else
                                {
                                    // A long code that does not start with 01 is copied whole,
                                    // with no separators added.
                                    tmpData2.AddRange(GarraVio.GetBytesFromString(goodsAssortmentSerial));
                                }
                            }
                            else
                            {
                                tmpData2.AddRange(GarraVio.GetBytesFromString(goodsAssortmentSerial));
                            }
                            break;
                        case CodeOfGoodsEnum.ofd_data:
                            // OFD data: a marker byte, then the serial decoded two hex characters
                            // at a time, so "0A1F" becomes bytes 0x0A and 0x1F.
                            tmpData2.Add(0x32);

                            // The loop steps by two. An odd-length serial makes Substring(i, 2)
                            // throw ArgumentOutOfRangeException on its last character.
                            for (int i = 0; i < goodsAssortmentSerial.Length; i += 2)
                            {
                                byte b = byte.Parse(goodsAssortmentSerial.Substring(i, 2), System.Globalization.NumberStyles.HexNumber);
                                tmpData2.Add(b);
                            }

                            break;
                        case CodeOfGoodsEnum.MK:
                            // MK marker byte, then the code type as one byte. The type also
                            // selects the layout of the code in the switch below.
                            tmpData2.Add(0x33);
                            tmpData2.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(MKCodeType_tag2100, 1));

                            switch (MKCodeType_tag2100)
                            {
                                // Types 0 and 255 write the length byte and the code without
                                // parsing it.
                                case 0:
                                    tmpData2.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(MKCodeLength, 1));
                                    tmpData2.AddRange(GarraVio.GetBytesFromString(MKCode_tag2000));
                                    break;
                                case 1:
                                    // The split form is used only when both positions are
                                    // positive, and it writes no length byte before the three
                                    // parts.
                                    if ((CodeField92Position > 0) && (CodeField91Position > 0))
                                    {
                                        // The positions are 1-based. Everything before field 91
                                        // goes first, then the characters from field 91 up to
                                        // field 92, then those from field 92 to MKCodeLength, each
                                        // part separated by GS (29). For example, positions 32 and
                                        // 42 with MKCodeLength 44 send characters 1..31, then
                                        // 32..41, then 42..44.
                                        string MKCode_TMP_1 = MKCode_tag2000.Substring(0, (CodeField91Position - 1));
                                        string MKCode_TMP_2 = MKCode_tag2000.Substring((CodeField91Position - 1), CodeField92Position - CodeField91Position);
                                        string MKCode_TMP_3 = MKCode_tag2000.Substring(CodeField92Position - 1, MKCodeLength - CodeField92Position + 1);
                                        tmpData2.AddRange(GarraVio.GetBytesFromString(MKCode_TMP_1));
                                        tmpData2.Add(29);
                                        tmpData2.AddRange(GarraVio.GetBytesFromString(MKCode_TMP_2));
                                        tmpData2.Add(29);
                                        tmpData2.AddRange(GarraVio.GetBytesFromString(MKCode_TMP_3));
                                    }
                                    else
                                    {
                                        // If either position is zero or negative, the code goes
                                        // out whole behind its length byte, as for type 0.
                                        tmpData2.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(MKCodeLength, 1));
                                        tmpData2.AddRange(GarraVio.GetBytesFromString(MKCode_tag2000));
                                    }
                                    break;
                                // Types 2 to 5 share one layout: the length byte, then the code
                                // only if MKParser.ParseMK accepts it with GS (29) as the
                                // separator. When it is rejected, only the length byte stays in
                                // tmpData2.
                                case 2:
                                    tmpData2.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(MKCodeLength, 1));
                                    // When parsing fails, res is set to an error but building
                                    // continues. The send at the end is then skipped because it
                                    // checks res again.
                                    if (MKParser.ParseMK(MKCode_tag2000, true, 29))
                                    {
                                        tmpData2.AddRange(GarraVio.GetBytesFromString(MKCode_tag2000));
                                    }
                                    else
                                    {
                                        res = new APIBaseResponse(GlobalConst.E_INVALID_VALUE)
                                        {
                                            ErrorDescription = "Error in MK_Code, probably missing 0x1D <GS>"
                                        };
                                    }
                                    break;
                                case 3:
                                    tmpData2.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(MKCodeLength, 1));
                                    // Same layout and parse check as type 2.
                                    if (MKParser.ParseMK(MKCode_tag2000, true, 29))
                                    {
                                        tmpData2.AddRange(GarraVio.GetBytesFromString(MKCode_tag2000));
                                    }
                                    else
                                    {
                                        res = new APIBaseResponse(GlobalConst.E_INVALID_VALUE)
                                        {
                                            ErrorDescription = "Error in MK_Code, probably missing 0x1D <GS>"
                                        };
                                    }
                                    break;
                                case 4:
                                    tmpData2.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(MKCodeLength, 1));
                                    // Same layout and parse check as type 2.
                                    if (MKParser.ParseMK(MKCode_tag2000, true, 29))
                                    {
                                        tmpData2.AddRange(GarraVio.GetBytesFromString(MKCode_tag2000));
                                    }
                                    else
                                    {
                                        res = new APIBaseResponse(GlobalConst.E_INVALID_VALUE)
                                        {
                                            ErrorDescription = "Error in MK_Code, probably missing 0x1D <GS>"
                                        };
                                    }
                                    break;
                                case 5:
                                    tmpData2.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(MKCodeLength, 1));
                                    // Same layout and parse check as type 2.
                                    if ( MKParser.ParseMK(MKCode_tag2000, true, 29) )
                                    {
                                        tmpData2.AddRange(GarraVio.GetBytesFromString(MKCode_tag2000));
                                    }
                                    else
                                    {
                                        res = new APIBaseResponse(GlobalConst.E_INVALID_VALUE)
                                        {
                                            ErrorDescription = "Error in MK_Code, probably missing 0x1D <GS>"
                                        };
                                    }
                                    break;
                                case 255:
                                    tmpData2.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(MKCodeLength, 1));
                                    tmpData2.AddRange(GarraVio.GetBytesFromString(MKCode_tag2000));
                                    break;
                            }

                            // Whatever the type, the field 91 and field 92 positions,
                            // CodeType_13XX and the flag byte follow, one byte each. A type not
                            // listed above adds only these four bytes after the type byte.
                            tmpData2.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(CodeField91Position, 1));
                            tmpData2.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(CodeField92Position, 1));
                            tmpData2.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(CodeType_13XX, 1));

                            // MKCodeNoOism is sent as one byte: 1 when set, 0 otherwise.
                            if (MKCodeNoOism)
                            {
                                tmpData2.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(1, 1));
                            }
                            else
                            {
                                tmpData2.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(0, 1));
                            }

                            break;
                        case CodeOfGoodsEnum.GK:
                            // GK: the marker, a one-byte length, the code, then the code type. No
                            // field positions and no flag byte are sent, unlike MK.
                            tmpData2.Add(0x34);
                            tmpData2.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(MKCodeLength, 1));
                            tmpData2.AddRange(GarraVio.GetBytesFromString(MKCode_tag2000));
                            tmpData2.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(CodeType_13XX, 1));
                            break;
                    }

                    // The goods block goes into tmpData as a two-byte count of tmpData2 followed
                    // by its bytes, so the block's end can be found whatever the kind wrote.
                    if (goodsType == CodeOfGoodsEnum.ofd_data)
                    {
                        tmpData.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(tmpData2.Count, 2));
                        tmpData.AddRange(tmpData2);

                    }
                    else  
                    {
                        tmpData.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(tmpData2.Count, 2));
                        tmpData.AddRange(tmpData2);
                    }
                }

                // if number customs declaration
                if (hasNumberCustomsDeclaration)
                {
                    // The customs declaration number is length-prefixed and was limited to 32
                    // characters by the checks above.
                    tmpData.AddRange(GarraVio.GetBytesFromLengthPrefixedString(numberCustomsDeclarationText));
                }

                //if discount addon
                if (hasDiscountAddon2)
                {
                    // The second discount byte uses the same layout as the first, built from
                    // discountAddonType3 and discountAddonType4. It comes after the customs
                    // declaration and is followed by an eight-byte amount.
                    BitArray bitArray3 = new BitArray(new[] {
                        (discountAddonType3 == 1),
                        (discountAddonType4 == 1),
                        false,
                        false,
                        false,
                        false,
                        false,
                        false
                    });
                    tmpData.Add(ConvertToByte(bitArray3));
                    tmpLongValue = discountAddonAmount2;
                    tmpData.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(tmpLongValue, 8));
                }

                // The guard matches the second header byte, whose subdivided-goods bit is forced
                // off for GK. Either way, the flag and these two fields stay consistent.
                if (subdividedMKGoods_tag1291 && (goodsType != CodeOfGoodsEnum.GK))
                {
                    // Integer division by 100 drops the last two digits, so 250 becomes 2 and 99
                    // becomes 0. Each result is sent in eight bytes.
                    tmpLongValue = Numerator_tag1293 / 100;
                    tmpData.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(tmpLongValue, 8));
                    tmpLongValue = Denominator_tag1294 / 100;
                    tmpData.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(tmpLongValue, 8));
                }

                // Present when branchOfpaymentSubject_tag1260 is set, the third element of the
                // second header byte. FOIV_tag1262 is written without a length prefix or padding.
                if (branchOfpaymentSubject_tag1260)
                {
                    tmpData.AddRange(GarraVio.GetBytesFromString(FOIV_tag1262));

                    // The date takes three bytes: year minus 2000, month and day, so year 2024
                    // gives 24. Convert.ToByte throws OverflowException for a year before 2000 or
                    // after 2255.
                    tmpData.Add(Convert.ToByte(DateOfDocReason_tag1263.Year - 2000));
                    tmpData.Add(Convert.ToByte(DateOfDocReason_tag1263.Month));
                    tmpData.Add(Convert.ToByte(DateOfDocReason_tag1263.Day));

                    // The document number and the property value that follow are both
                    // length-prefixed.
                    tmpData.AddRange(GarraVio.GetBytesFromLengthPrefixedString(NumberOfDocReason_tag1264));
                    tmpData.AddRange(GarraVio.GetBytesFromLengthPrefixedString(ValueOfBrunchProperty_tag1265));
                }

                // The last optional field, one byte, is present when the fourth element of the
                // second header byte is set.
                if (hasCodeMeasureType_tag2108)
                {
                    tmpData.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(CodeMeasureType_tag2108, 1));
                }

                // prepare command
                byte command = 0x00;

                // An item type other than these four leaves the command byte at 0x00.
                switch (itemType)
                {
                    case ReceiptItemTypeEnum.Sale:
                        command = BeldaZaConst.SCMD_SALE;
                        break;
                    case ReceiptItemTypeEnum.Purchase:
                        command = BeldaZaConst.SCMD_PURCHASE;
                        break;
                    case ReceiptItemTypeEnum.SaleReturn:
                        command = BeldaZaConst.SCMD_SALE_RETURN;
                        break;
                    case ReceiptItemTypeEnum.PurchaseReturn:
                        command = BeldaZaConst.SCMD_PURCHASE_RETURN;
                        break;
                }

                // create message
                BeldaZaRequestMessage requestMex = new BeldaZaRequestMessage(command);
                // Data holds the whole of tmpData, password included. It is set and logged before
                // the final check, so a request with a rejected MK code is still built and logged.
                requestMex.Data = tmpData.ToArray();
                // Skip(passwordFormatted.Length) drops the leading password bytes, so the password
                // does not reach the log file.
                AppLog.LogMessageOnFile("requestMex.Data -> {0}", requestMex.Data.Skip(passwordFormatted.Length).ToArray());
                // send message
                if (res.ErrorCode == GlobalConst.E_SUCCESS)
                {
                    // Reached only when every check and any MK parsing succeeded. The printer's
                    // response then replaces res.
                    res = SendCommandToPrinter(passwordFormatted, requestMex);
                }
            }
            // Returns the password check result, the first validation or MK parse error, or the
            // printer's response.
            return res;
        }
    }
}
