/*
 * Checks one receipt line (a sale, a purchase, or a return of either), encodes it as a single
 * printer command and sends it. PrintRecItem first checks the operator password, then runs range
 * and length checks, each of which runs only while the response still reports success. Two flag
 * bytes tell the printer which optional blocks follow. The payload is then written in a fixed
 * order: password, flags, payment way and subject, country code, quantity, amount, excise and
 * department, followed by each optional block whose flag is set. The goods-code block is built on
 * its own in tmpData2 and written with a two-byte length in front. The command code comes from the
 * item type, and the request is sent only if no check failed, including the marking-code checks
 * made while the payload is built.
 */
using System;
using Custom.Fiscal.RUSProtocolAPI;
using Custom.Fiscal.RUSProtocolAPI.Enums;
using Custom.Fiscal.RUSProtocolAPI.Log;
using Custom.Fiscal.RUSProtocolAPI.BeldaZa;
using Custom.Fiscal.RUSProtocolAPI.PrinterCodePages;
using Custom.Fiscal.RUSProtocolAPI.Utils;
using System.Collections.Generic;

namespace Custom.Fiscal.RUSProtocolAPI
{
    public partial class ProtocolAPI
    {        
        #region Custom RUS
        public BeldaZa.APIBaseResponse PrintRecItem(string operatorPassword, ReceiptItemTypeEnum itemType, bool hasDiscountAddon, bool hasPaymentSubj, bool hasGoodsAssortment, bool hasNumberCustomsDeclaration, bool excludeModifier, PaymentWayEnum paymentWayType, PaymentSubjectEnum paymentSubject, string codeCountryProducer, long quantity, long amount, long excise, int deptNumber, int discountAddonType1, int discountAddonType2, long discountAddonAmount, string text, string paymentSubjectText, CodeOfGoodsEnum goodsType, string goodsAssortmentGTIN, string goodsAssortmentSerial, string numberCustomsDeclarationText, bool hasDiscountAddon2, int discountAddonType3, int discountAddonType4, long discountAddonAmount2, bool operationBetweenOrganizations, bool subdividedMKGoods_tag1291, bool branchOfpaymentSubject_tag1260, int MKCodeType_tag2100, int MKCodeLength, string MKCode_tag2000, int CodeField91Position, int CodeField92Position, int CodeType_13XX, bool hasCodeMeasureType_tag2108, int CodeMeasureType_tag2108, long Numerator_tag1293, long Denominator_tag1294, string FOIV_tag1262, DateTime DateOfDocReason_tag1263, string NumberOfDocReason_tag1264, string ValueOfBrunchProperty_tag1265, bool MKCodeNoOism)
        {
            // The password check comes first. If it fails, its response is returned unchanged,
            // because every later check and the send are gated on E_SUCCESS.
            BeldaZa.APIBaseResponse response = CheckOperatorPassword(operatorPassword);
            // The four checks in this group are not chained to each other. Each one that fails
            // replaces the response, so when several fail, the caller sees the last failing
            // description.
            if (response.ErrorCode == GlobalConst.E_SUCCESS)
            {
                // Null or empty is accepted here; the field has no length prefix and is padded
                // to its fixed three bytes when it is written.
                if (!string.IsNullOrEmpty(codeCountryProducer) && codeCountryProducer.Length > 3)
                {
                    response = new BeldaZa.APIBaseResponse(GlobalConst.E_INVALID_VALUE)
                    {
                        ErrorDescription = "code of country producer out of bound"
                    };
                }
                // The upper bound of 9999999999 (ten digits) fits in the five bytes used to encode
                // quantity, since five bytes hold values up to 1099511627775.
                if (quantity < 0 || quantity > 9999999999)
                {
                    response = new BeldaZa.APIBaseResponse(GlobalConst.E_INVALID_VALUE)
                    {
                        ErrorDescription = "quantity out of bound"
                    };
                }
                // Amount and excise share the ten-digit bound but are encoded in eight bytes each.
                if (amount < 0 || amount > 9999999999)
                {
                    response = new BeldaZa.APIBaseResponse(GlobalConst.E_INVALID_VALUE)
                    {
                        ErrorDescription = "amount out of bound"
                    };
                }
                // A value of exactly 0 passes every one of these checks. Only negative values or
                // values above ten digits are rejected.
                if (excise < 0 || excise > 9999999999)
                {
                    response = new BeldaZa.APIBaseResponse(GlobalConst.E_INVALID_VALUE)
                    {
                        ErrorDescription = "excise out of bound"
                    };
                }
            }
            if (response.ErrorCode == GlobalConst.E_SUCCESS)
            {
                // Department numbers 0 to 16 are accepted. The value is written later as a single
                // byte.
                if ((deptNumber < 0) || (deptNumber > 16))
                {
                    response = new BeldaZa.APIBaseResponse(GlobalConst.E_INVALID_VALUE)
                    {
                        ErrorDescription = "deptNumber out of bound"
                    };
                }
            }
            if (response.ErrorCode == GlobalConst.E_SUCCESS)
            {
                // Each discount type must be 0 or 1, because it is stored as one bit. A value of 1
                // sets the bit in the discount byte built below, and 0 leaves it clear.
                if ((discountAddonType1 < 0) || (discountAddonType1 > 1))
                {
                    response = new BeldaZa.APIBaseResponse(GlobalConst.E_INVALID_VALUE)
                    {
                        ErrorDescription = "discountAddonType1 out of bound"
                    };
                }
            }
            if (response.ErrorCode == GlobalConst.E_SUCCESS)
            {
                if ((discountAddonType2 < 0) || (discountAddonType2 > 1))
                {
                    response = new BeldaZa.APIBaseResponse(GlobalConst.E_INVALID_VALUE)
                    {
                        ErrorDescription = "discountAddonType2 out of bound"
                    };
                }
            }
            if (response.ErrorCode == GlobalConst.E_SUCCESS)
            {
                // The limits on this and the following lengths are counted in characters of the
                // string, not in encoded bytes.
                if (text.Length > 128)
                {
                    response = new BeldaZa.APIBaseResponse(GlobalConst.E_INVALID_VALUE)
                    {
                        ErrorDescription = "text too long"
                    };
                }
            }
            if (response.ErrorCode == GlobalConst.E_SUCCESS)
            {
                if (paymentSubjectText.Length > 64)
                {
                    response = new BeldaZa.APIBaseResponse(GlobalConst.E_INVALID_VALUE)
                    {
                        ErrorDescription = "paymentSubjectText too long"
                    };
                }
            }
            if (response.ErrorCode == GlobalConst.E_SUCCESS)
            {
                // The GTIN limit of 14 characters applies to every goods type, even though only
                // some of the goods-code layouts below write the GTIN.
                if (goodsAssortmentGTIN.Length > 14)
                {
                    response = new BeldaZa.APIBaseResponse(GlobalConst.E_INVALID_VALUE)
                    {
                        ErrorDescription = "goodsAssortmentGTIN too long"
                    };
                }
            }
            if (response.ErrorCode == GlobalConst.E_SUCCESS)
            {
                if (goodsAssortmentSerial.Length > 256)
                {
                    response = new BeldaZa.APIBaseResponse(GlobalConst.E_INVALID_VALUE)
                    {
                        ErrorDescription = "goodsAssortmentSerial too long"
                    };
                }
            }
            if (response.ErrorCode == GlobalConst.E_SUCCESS)
            {
                // This is the last length check. The customs declaration number is sent only when
                // hasNumberCustomsDeclaration is set, but it is checked either way.
                if (numberCustomsDeclarationText.Length > 32)
                {
                    response = new BeldaZa.APIBaseResponse(GlobalConst.E_INVALID_VALUE)
                    {
                        ErrorDescription = "numberCustomsDeclarationText too long"
                    };
                }
            }


            // The hex check runs whether or not the earlier checks passed. Its result matters only
            // for the ofd_data goods type, whose serial is later parsed two characters at a time
            // as hex bytes.
            bool isHexOnly = checkHexStr(goodsAssortmentSerial);

            if (response.ErrorCode == GlobalConst.E_SUCCESS)
            {
                // Rejecting a serial that is not hex here keeps the ofd_data branch below from
                // reaching byte.Parse with characters it cannot read.
                if ((!isHexOnly) && (goodsType == CodeOfGoodsEnum.ofd_data))
                {
                    response = new BeldaZa.APIBaseResponse(GlobalConst.E_INVALID_VALUE)
                    {
                        ErrorDescription = "OFD Data format not correct"
                    };

                }
            };

            if (response.ErrorCode == GlobalConst.E_SUCCESS)
            {
                // BitArray index 0 takes the first element, so the flags keep this order in the
                // first flag byte. Each flag decides whether a matching optional block is appended
                // further down: discount, payment-subject text, goods code, customs declaration
                // number, and second discount.
                System.Collections.BitArray byte1 = new System.Collections.BitArray(new bool[] {
                    hasDiscountAddon,
                    hasPaymentSubj,                         
                    hasGoodsAssortment,
                    hasNumberCustomsDeclaration,
                    excludeModifier,
                    hasDiscountAddon2,
                    false,
                    false
                });
                // This empty BitArray is always replaced by one of the two eight-element arrays
                // below.
                System.Collections.BitArray byte2 = new System.Collections.BitArray(new bool[] { });

                // For the GK goods type, the second bit is forced to false. This matches the later
                // step that skips the numerator and denominator for GK, so the flag and the
                // payload agree.
                if (goodsType == CodeOfGoodsEnum.GK)
                    byte2 = new System.Collections.BitArray(new bool[] {
                        operationBetweenOrganizations,
                        false,
                        branchOfpaymentSubject_tag1260,
                        hasCodeMeasureType_tag2108,
                        false,
                        false,
                        false,
                        false
                });
                else
                    byte2 = new System.Collections.BitArray(new bool[] {
                        operationBetweenOrganizations,
                        subdividedMKGoods_tag1291,
                        branchOfpaymentSubject_tag1260,
                        hasCodeMeasureType_tag2108,
                        false,
                        false,
                        false,
                        false
                });


                // FieldReset runs before anything is added. The payload is assembled in the class
                // fields tmpData, tmpData2 and tmpLongValue rather than in locals.
                FieldReset();
                // The formatted password is both the first bytes of the payload and the first
                // argument to SendCommandToPrinter at the end.
                byte[] passwordBytes = FormatOperatorPassword(operatorPassword);
                tmpData.AddRange(passwordBytes);
                tmpData.Add(ConvertToByte(byte1));
                tmpData.Add(ConvertToByte(byte2));
                // Payment way and payment subject are each sent as one byte, converted from their
                // enum values.
                tmpData.Add(Convert.ToByte(paymentWayType));
                tmpData.Add(Convert.ToByte(paymentSubject));
                // The country code has no length prefix. It is padded with zero bytes to a width
                // of three, counted in characters. For example, a two-character code gets one zero
                // byte, and a null or empty code gets three.
                tmpData.AddRange(GarraVio.GetBytesFromString(codeCountryProducer));
                for (int i = string.IsNullOrEmpty(codeCountryProducer) ? 0 : codeCountryProducer.Length; i < 3; i++)
                    tmpData.Add(0x00);
                tmpLongValue = quantity;
                // Quantity takes 5 bytes, while amount and excise take 8 bytes each. The byte
                // widths are the second argument to ConvertIntToByteArray.
                tmpData.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(tmpLongValue, 5));
                tmpLongValue = amount;
                tmpData.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(tmpLongValue, 8));
                tmpLongValue = excise;
                tmpData.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(tmpLongValue, 8));
                tmpData.Add(Convert.ToByte(deptNumber));
                // The discount block is a bit byte made from the two type values, followed by an
                // eight-byte amount. It is written only when the first flag byte announces it, so
                // the printer can find the fields that come after it.
                if (hasDiscountAddon)
                {
                    System.Collections.BitArray byte3 = new System.Collections.BitArray(new bool[] {
                      discountAddonType1==1,
                      discountAddonType2==1,
                      false,
                      false,
                      false,
                      false,
                      false,
                      false
                });
                    tmpData.Add(ConvertToByte(byte3));
                    tmpLongValue = discountAddonAmount;
                    tmpData.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(tmpLongValue, 8));
                }
                // The item text is always written, with a length prefix. The optional blocks after
                // it follow the same order as their bits in the first flag byte.
                tmpData.AddRange(GarraVio.GetBytesFromLengthPrefixedString(text));
                if (hasPaymentSubj)
                    tmpData.AddRange(GarraVio.GetBytesFromLengthPrefixedString(paymentSubjectText));
                // The goods-code block is built in tmpData2 first, because its total size must be
                // known before it is written to tmpData.
                if (hasGoodsAssortment)
                {
                    switch (goodsType)
                    {
                        // For tobacco, shoes, medicines and furs, the layout is the same: a
                        // four-byte constant for the goods type, then the GTIN and the serial,
                        // each with a length prefix. Only the constant differs.
                        case CodeOfGoodsEnum.tobacco:
                            tmpData2.Add((byte)0x00);
                            tmpData2.Add((byte)0x00);
                            tmpData2.Add((byte)0x05);
                            tmpData2.Add((byte)0x00);
                            tmpData2.AddRange(GarraVio.GetBytesFromLengthPrefixedString(goodsAssortmentGTIN));
                            tmpData2.AddRange(GarraVio.GetBytesFromLengthPrefixedString(goodsAssortmentSerial));
                            break;
                        case CodeOfGoodsEnum.shoes:
                            tmpData2.Add((byte)0x00);
                            tmpData2.Add((byte)0x00);
                            tmpData2.Add((byte)0x20);
                            tmpData2.Add((byte)0x15);
                            tmpData2.AddRange(GarraVio.GetBytesFromLengthPrefixedString(goodsAssortmentGTIN));
                            tmpData2.AddRange(GarraVio.GetBytesFromLengthPrefixedString(goodsAssortmentSerial));
                            break;
                        case CodeOfGoodsEnum.medicines:
                            tmpData2.Add((byte)0x00);
                            tmpData2.Add((byte)0x00);
                            tmpData2.Add((byte)0x4D);
                            tmpData2.Add((byte)0x44);
                            tmpData2.AddRange(GarraVio.GetBytesFromLengthPrefixedString(goodsAssortmentGTIN));
                            tmpData2.AddRange(GarraVio.GetBytesFromLengthPrefixedString(goodsAssortmentSerial));
                            break;
                        case CodeOfGoodsEnum.furs:
                            tmpData2.Add((byte)0x00);
                            tmpData2.Add((byte)0x00);
                            tmpData2.Add((byte)0x46);
                            tmpData2.Add((byte)0x52);
                            tmpData2.AddRange(GarraVio.GetBytesFromLengthPrefixedString(goodsAssortmentGTIN));
                            tmpData2.AddRange(GarraVio.GetBytesFromLengthPrefixedString(goodsAssortmentSerial));
                            break;
                        // For row data, a serial of at least 31 characters that starts with "01"
                        // is read as a GTIN part of 16 characters: "01" plus 14 digits. Shorter
                        // serials are sent whole.
                        case CodeOfGoodsEnum.row_data:
                            // Row data starts with a single marker byte, and the serial is written
                            // without a length prefix. The outer two-byte length carries its size
                            // instead.
                            tmpData2.Add((byte)0x31);
                            
                            if (goodsAssortmentSerial.Length > 30)
                            {
                                // Example: a 31-character serial made of "01", 14 digits, "21" and
                                // 13 more characters is sent as its first 16 characters, then 15
                                // characters starting with "21", then GS, and then nothing,
                                // because the remainder is empty.
                                if (goodsAssortmentSerial.Substring(0, 2)== @"01")
                                {
                                    tmpData2.AddRange(GarraVio.GetBytesFromString(goodsAssortmentSerial.Substring(0,16)));
                                    // When AI "21" follows, its 15 characters are copied, then a
                                    // GS separator (0x1D), then the rest; otherwise the rest
                                    // follows unchanged.
                                    if (goodsAssortmentSerial.Substring(16, 2) == @"21")
                                    {
                                        tmpData2.AddRange(GarraVio.GetBytesFromString(goodsAssortmentSerial.Substring(16, 15)));
                                        tmpData2.Add(0x1D);
                                        tmpData2.AddRange(GarraVio.GetBytesFromString(goodsAssortmentSerial.Substring(31, goodsAssortmentSerial.Length-31)));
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
                                tmpData2.AddRange(GarraVio.GetBytesFromString(goodsAssortmentSerial));
                            
                            break;
                        case CodeOfGoodsEnum.ofd_data:
                            // Each pair of hex characters becomes one byte. For example, "0A1F"
                            // becomes 0x0A and 0x1F.
                            tmpData2.Add((byte)0x32);
                            for (int i = 0; i < goodsAssortmentSerial.Length; i += 2)
                            {
                                byte temp = byte.Parse(goodsAssortmentSerial.Substring(i, 2), System.Globalization.NumberStyles.HexNumber);
                                tmpData2.Add(temp);
                            }

                            break;

                        case CodeOfGoodsEnum.MK:
                            // The MK layout is a marker byte, then the code type as one byte, then
                            // a body that depends on that type. Four trailing bytes follow for
                            // every type: the positions of fields 91 and 92, CodeType_13XX, and a
                            // no-OISM flag.
                            tmpData2.Add((byte)0x33);
                            tmpData2.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(MKCodeType_tag2100, 1));
                            switch (MKCodeType_tag2100)
                            {
                                // Types 0x00 and 0xFF write a one-byte length taken from
                                // MKCodeLength, then the code text unchanged. The length byte
                                // comes from the argument, not from the string.
                                case 0x00:
                                    tmpData2.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(MKCodeLength, 1));
                                    tmpData2.AddRange(GarraVio.GetBytesFromString(MKCode_tag2000));
                                    break;
                                case 0x01:
                                    // The positions are 1-based. Part 1 runs up to field 91, part
                                    // 2 from there up to field 92, and part 3 from field 92 to
                                    // MKCodeLength. No length byte is written in this path, and GS
                                    // separators are inserted between the parts.
                                    if ((CodeField92Position > 0) && (CodeField91Position > 0))
                                    {
                                        // For example, with CodeField91Position 32,
                                        // CodeField92Position 42 and MKCodeLength 44, part1 is
                                        // characters 0–30, part2 is 31–40, and part3 is 41–43.
                                        var part1 = MKCode_tag2000.Substring(0, CodeField91Position - 1);
                                        var part2 = MKCode_tag2000.Substring(CodeField91Position - 1, CodeField92Position - CodeField91Position);
                                        var part3 = MKCode_tag2000.Substring(CodeField92Position - 1, MKCodeLength - CodeField92Position + 1);

                                        tmpData2.AddRange(GarraVio.GetBytesFromString(part1));
                                        tmpData2.Add(0x1D);
                                        tmpData2.AddRange(GarraVio.GetBytesFromString(part2));
                                        tmpData2.Add(0x1D);
                                        tmpData2.AddRange(GarraVio.GetBytesFromString(part3));
                                    }
                                    else
                                    {
                                        // When either field position is zero, type 0x01 falls back
                                        // to the same length-prefixed form as type 0x00.
                                        tmpData2.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(MKCodeLength, 1));
                                        tmpData2.AddRange(GarraVio.GetBytesFromString(MKCode_tag2000));
                                    }
                                    break;

                                // Types 2 to 5 must contain a GS character (29), as checked by
                                // ParseMK; on failure the response is set to an error, but
                                // building continues.
                                case 0x02:
                                    {
                                        // If ParseMK fails, the length byte has already been added
                                        // but the code text is not. The error response set here
                                        // also stops the send at the end, because sending requires
                                        // E_SUCCESS.
                                        tmpData2.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(MKCodeLength, 1));
                                        if (MKParser.ParseMK(MKCode_tag2000, true, 29))
                                        {
                                            tmpData2.AddRange(GarraVio.GetBytesFromString(MKCode_tag2000));
                                        }
                                        else
                                        {
                                            response = new BeldaZa.APIBaseResponse(GlobalConst.E_INVALID_VALUE)
                                            {
                                                ErrorDescription = "Error in MK_Code, probably missing 0x1D <GS>"
                                            };
                                        }
                                    }
                                    break;

                                case 0x03:
                                    {
                                        // This is the same handling as type 0x02. Types 0x02 to
                                        // 0x05 differ only in the type byte already written.
                                        tmpData2.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(MKCodeLength, 1));
                                        if (MKParser.ParseMK(MKCode_tag2000, true, 29))
                                        {
                                            tmpData2.AddRange(GarraVio.GetBytesFromString(MKCode_tag2000));
                                        }
                                        else
                                        {
                                            response = new BeldaZa.APIBaseResponse(GlobalConst.E_INVALID_VALUE)
                                            {
                                                ErrorDescription = "Error in MK_Code, probably missing 0x1D <GS>"
                                            };
                                        }
                                    }
                                    break;
                                case 0x04:
                                    {
                                        tmpData2.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(MKCodeLength, 1));
                                        if (MKParser.ParseMK(MKCode_tag2000, true, 29))
                                        {
                                            tmpData2.AddRange(GarraVio.GetBytesFromString(MKCode_tag2000));
                                        }
                                        else
                                        {
                                            response = new BeldaZa.APIBaseResponse(GlobalConst.E_INVALID_VALUE)
                                            {
                                                ErrorDescription = "Error in MK_Code, probably missing 0x1D <GS>"
                                            };
                                        }
                                    }
                                    break;
                                case 0x05:
                                    {
                                        tmpData2.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(MKCodeLength, 1));
                                        if (MKParser.ParseMK(MKCode_tag2000, true, 29))
                                        {
                                            tmpData2.AddRange(GarraVio.GetBytesFromString(MKCode_tag2000));
                                        }
                                        else
                                        {
                                            response = new BeldaZa.APIBaseResponse(GlobalConst.E_INVALID_VALUE)
                                            {
                                                ErrorDescription = "Error in MK_Code, probably missing 0x1D <GS>"
                                            };
                                        }
                                    }
                                    break;
                                case 0xFF:
                                    {
                                        // A code type not matched by any case writes no body, so
                                        // only the type byte and the four trailing bytes are sent.
                                        tmpData2.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(MKCodeLength, 1));
                                        tmpData2.AddRange(GarraVio.GetBytesFromString(MKCode_tag2000));
                                    }
                                    break;

                            }
                            // The field positions are sent even for code types that did not use
                            // them to split the code.
                            tmpData2.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(CodeField91Position, 1));
                            tmpData2.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(CodeField92Position, 1));
                            tmpData2.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(CodeType_13XX, 1));
                            // MKCodeNoOism becomes a one-byte flag: 1 when set, 0 otherwise.
                            if (MKCodeNoOism)
                                tmpData2.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(1, 1));
                            else
                                tmpData2.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(0, 1));

                            break;

                        case CodeOfGoodsEnum.GK:
                            // The GK layout is a marker byte, a one-byte length from MKCodeLength,
                            // the code text and CodeType_13XX. It has no field positions and no
                            // no-OISM flag.
                            tmpData2.Add((byte)0x34);
                            tmpData2.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(MKCodeLength, 1));
                            tmpData2.AddRange(GarraVio.GetBytesFromString(MKCode_tag2000));
                            tmpData2.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(CodeType_13XX, 1));
                            break;
                            
                    }

                    // Either branch writes the size of tmpData2 as a two-byte length, followed by
                    // the block itself. An unmatched goods type gives an empty block with a length
                    // of zero.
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
                // The customs declaration number, when flagged, follows the goods block and
                // carries its own length prefix.
                if (hasNumberCustomsDeclaration)
                    tmpData.AddRange(GarraVio.GetBytesFromLengthPrefixedString(numberCustomsDeclarationText));
                if (hasDiscountAddon2)
                {
                    // The second discount uses the same layout as the first: a bit byte from types
                    // 3 and 4, then an eight-byte amount. It is announced by the sixth bit of the
                    // first flag byte.
                    System.Collections.BitArray byte3 = new System.Collections.BitArray(new bool[] {
                      discountAddonType3==1,
                      discountAddonType4==1,
                      false,
                      false,
                      false,
                      false,
                      false,
                      false
                    });
                    tmpData.Add(ConvertToByte(byte3));
                    tmpLongValue = discountAddonAmount2;
                    tmpData.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(tmpLongValue, 8));
                }

                // The numerator and denominator are skipped for GK, matching the cleared bit in
                // the second flag byte.
                if (goodsType != CodeOfGoodsEnum.GK)
                    if (subdividedMKGoods_tag1291)
                    {
                        // Both values are divided by 100 using integer division before encoding,
                        // so any remainder is dropped. For example, 250 is sent as 2.
                        tmpLongValue = Numerator_tag1293 / 100;
                        tmpData.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(tmpLongValue, 8));
                        tmpLongValue = Denominator_tag1294 / 100;
                        tmpData.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(tmpLongValue, 8));
                    }
                if (branchOfpaymentSubject_tag1260)
                {
                    // FOIV_tag1262 is written without a length prefix, unlike the document number
                    // and the value that follow.
                    tmpData.AddRange(GarraVio.GetBytesFromString(FOIV_tag1262));
                    // The date takes three bytes: the year as an offset from 2000, then the month,
                    // then the day. Convert.ToByte throws if the year is below 2000 or more than
                    // 255 years after it.
                    tmpData.Add(Convert.ToByte(DateOfDocReason_tag1263.Year - 2000));
                    tmpData.Add(Convert.ToByte(DateOfDocReason_tag1263.Month));
                    tmpData.Add(Convert.ToByte(DateOfDocReason_tag1263.Day));
                    tmpData.AddRange(GarraVio.GetBytesFromLengthPrefixedString(NumberOfDocReason_tag1264));
                    tmpData.AddRange(GarraVio.GetBytesFromLengthPrefixedString(ValueOfBrunchProperty_tag1265));

                }
                if (hasCodeMeasureType_tag2108)
                {
                    // The measure code is a single byte and is the last field of the payload.
                    tmpData.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(CodeMeasureType_tag2108, 1));
                }

                // An item type not matched below leaves the command code at 0.
                byte itemTypeCode = 0;
                switch (itemType)
                {
                    case ReceiptItemTypeEnum.Sale:
                        itemTypeCode = BeldaZaConst.SCMD_SALE;
                        break;
                    case ReceiptItemTypeEnum.Purchase:
                        itemTypeCode = BeldaZaConst.SCMD_PURCHASE;
                        break;
                    case ReceiptItemTypeEnum.SaleReturn:
                        itemTypeCode = BeldaZaConst.SCMD_SALE_RETURN;
                        break;
                    case ReceiptItemTypeEnum.PurchaseReturn:
                        itemTypeCode = BeldaZaConst.SCMD_PURCHASE_RETURN;
                        break;
                }
                BeldaZa.BeldaZaRequestMessage requestMex = new BeldaZa.BeldaZaRequestMessage(itemTypeCode);

                // The request carries only the data assembled in tmpData; the command code was set
                // when the message was created.
                requestMex.Data = tmpData.ToArray();
                // The payload is logged even when a check has already failed. In that case nothing
                // is sent.
                Log.AppLog.LogMessageOnFile("requestMex.Data -> {0}", requestMex.Data);
                // This check also catches errors set while building the MK block, so an invalid
                // marking code stops the command even after encoding has finished.
                if (response.ErrorCode == GlobalConst.E_SUCCESS)
                    response = SendCommandToPrinter(passwordBytes, requestMex);
            }
            // The caller receives the first failing check's response, or the last failure among
            // the first group of four, or the printer's reply when the command was sent.
            return response;
        }
        #endregion
    }
}
