namespace Custom.Fiscal.RUSProtocolAPI
{
    #region NameSpaces

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Custom.Fiscal.RUSProtocolAPI.BeldaZa;
    using Custom.Fiscal.RUSProtocolAPI.Log;
    using Custom.Fiscal.RUSProtocolAPI.PrinterCodePages;
    using System.Collections;
    using Custom.Fiscal.RUSProtocolAPI.Utils;
    using Custom.Fiscal.RUSProtocolAPI.Enums;
    #endregion

    /// <summary>
    /// Class that implements the all commands of CloudPRNET Protocol.
    /// </summary>
    public partial class ProtocolAPI
    {
        #region Methods

        #region 1. Označavanje robe

        /// <summary>
        /// This is command checks the Marking Code.
        /// </summary>
        /// <param name="operatorPassword">Operator or Administrator Password.</param>
        /// <param name="text">Headline.</param>
        /// <param name="MKCode">Marking Code in Hex representation.</param>
        /// <param name="subdividedMKGoods_tag1291">The information indicates whether MK assigned to commodity is split goods. Default should be false - "must be false". </param>
        /// <param name="MKCodeType_tag2100">Marking Code Type.</param>
        /// <param name="MKCodeLength">Marking Code length.</param>
        /// <param name="MKCode_tag2000">Marking Code.</param>
        /// <param name="CodeField91Position">Position of the additional segment (91) from part CIZ in the SCAN version of the marking code. It is possible to split the barcode into PLU part, MRC code and KB segment or pass the barcode completely in Data.<br> <br>If CodeField91Position > 0 and CodeField92Position > 0, then PLU must not contain the 91 field and Data must not contain the 92 field. Barcode is processed as a PLU, separator 0x1D, RF field, separator 0x1D and KB field.</br> <br>If CodeField91Position = 0 and CodeField92Position = 0, then the MK is processed as a single line.</br></param>
        /// <param name="CodeField92Position">Position of the additional segment (92) from part CIZ in the SCAN version of the code</param>
        /// <param name="CodeType">Code type. Параметр принимает следующие значения: <br> 0 – Остальные коды</br> <br> 1 – Предоставление МРЦ</br> <br>2 – Проверка МРЦ на уведомление </br> <br>3 – Отмена уведомления МРЦ</br></param>
        /// <param name="hasCodeMeasureType_tag2108">This flag indicates the availability of the 2108 MeasureType parameter in the command. Must be present in requests with CodeMeasureType = 3.</param>
        /// <param name="CodeMeasureType_tag2108">Measure type. Possible values are 0 – kg, 1 – g, 2 – l, 3 – cubic meters, 4 – unit. This parameter is sent only if HasCodeMeasureType_tag2108 = True</param>
        /// <param name="Numerator_tag1293">Numerator of the subdivided MKs sold<br> <br>The numerator is the selling quantity of the subdivided MK, and this must not be greater than the denominator.</br> <br>One millionth is supported: the minimum number that can be passed is 0.000001.</br> <br> Numerator ' 1000000 + Denominator ' 1000000 must not be less than 1 e 14, otherwise an error is returned:</br> <br>' | b | Code of goods ( 1292 ) | Quantity of goods ( 1291 ) \= True; numerator and denominator are both null | Numerator in Denominator must not be less than 12|</br> <br> Convert two numbers to this form: Numerator ' 1000000 + Denominator ' 1000000</br> <br> Numerator\='00012300056781' Denominator\='00400700003400'</br> <br> Numerator ' 1000000+= 123000567 .81 Denominator ' 1000000+= 400700003 .4</br> <br> Do not combine two numbers as they are. For example, 123000567 . 81 and 400700003 . 4 give 1234005678 . 1 and only 1234005678 .81 is required.</br> This information is used only for MK in fractional trade or retail chains.</param>
        /// <param name="Denominator_tag1294">Denominator of the subdivided MKs sold<br> <br>The numerator is the selling quantity of the subdivided MK.</br> <br> One millionth is supported: the minimum number that can be passed is 0.000001.</br> <br> Numerator ' 1000000 + Denominator ' 1000000</br> <br> must not be less than 1 e 14, otherwise an error is returned:</br> <br>' | b | Code of goods ( 1292 ) | Quantity of goods ( 1291 ) \= True; numerator and denominator are both null | Numerator in Denominator must not be less than 12 |</br> <br> Convert two numbers to this form: Numerator ' 1000000 + Denominator ' 1000000</br> <br> Numerator\='00012300056781' Denominator\='00400700003400'</br> <br> Numerator ' 1000000+= 123000567 .81 Denominator ' 1000000+= 400700003 .4</br> <br> Do not combine two numbers as they are. For example, 123000567 . 81 and 400700003 . 4 give 1234005678 . 1 and only 1234005678 .81 is required.</br> This information is used only for MK in fractional trade or retail chains.This information is used only for MK in fractional trade or retail chains.</param>
        /// <returns>CheckMKResponse.</returns>
        public APIBaseResponse CheckKM(string operatorPassword, string text, string MKCode, bool subdividedMKGoods_tag1291, int MKCodeType_tag2100, int MKCodeLength, string MKCode_tag2000, int CodeField91Position, int CodeField92Position, int CodeType, bool hasCodeMeasureType_tag2108, int CodeMeasureType_tag2108, long Numerator_tag1293, long Denominator_tag1294)
        {
            // Builds the 0x80 check request. A failed password check or a text longer than 128
            // characters skips both building and sending, and a code that fails ParseMK skips the
            // sending; that error response is returned.
            APIBaseResponse response = this.CheckOperatorPassword(operatorPassword);

            if (response.ErrorCode == GlobalConst.E_SUCCESS && text.Length > 128)
                response = new APIBaseResponse(GlobalConst.E_INVALID_VALUE)
                {
                    ErrorDescription = "text too long"
                };

            // This runs before the error check and does not affect the result, so a code that is
            // not hex still goes on to be sent.
            checkHexStr(MKCode);

            // CodeOfGoods is fixed to MK, so the MK block below is always built.
            Enum CodeOfGoods = Enums.CodeOfGoodsEnum.MK;

            if (response.ErrorCode == GlobalConst.E_SUCCESS)
            {
                // Only bit 2 is set, so this byte is always 0x04.
                BitArray itemFlags = new BitArray(new bool[8] { false, false, true, false, false, false, false, false });
                // Bit 1 flags split goods, bit 3 flags the measure type byte and bit 4 is always
                // set. For example, split goods with a measure type give 0x1A.
                BitArray typeOfCheckMK = new BitArray(new bool[] { false, subdividedMKGoods_tag1291, false, hasCodeMeasureType_tag2108, true, false, false, false });

                // This is called before anything is appended, so earlier command data does not
                // carry over into tmpData.
                this.FieldReset();
                byte[] operatorPasswordInBytes = this.FormatOperatorPassword(operatorPassword);

                tmpData.AddRange(operatorPasswordInBytes);

                tmpData.Add(this.ConvertToByte(itemFlags));

                tmpData.Add(this.ConvertToByte(typeOfCheckMK));

                tmpData.Add(Convert.ToByte(4));

                tmpData.Add(Convert.ToByte(1));

                tmpData.AddRange(GarraVio.GetBytesFromString("000"));

                tmpLongValue = 1000L;
                // The fixed 1000 quantity takes 5 bytes and the fixed 1000 price takes 8. The 0
                // after them also takes 8, so the device receives fixed values here, not the
                // caller's.
                tmpData.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(tmpLongValue, 5));

                tmpLongValue = 1000L;
                tmpData.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(tmpLongValue, 8));

                tmpLongValue = 0L;
                tmpData.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(tmpLongValue, 8));

                tmpData.Add(Convert.ToByte("0"));

                // The text goes in with a length prefix. That prefix is why the 128 character
                // limit above is checked before any bytes are built.
                tmpData.AddRange(GarraVio.GetBytesFromLengthPrefixedString(text));

                if (CodeOfGoods is Enums.CodeOfGoodsEnum && (Enums.CodeOfGoodsEnum)CodeOfGoods == Enums.CodeOfGoodsEnum.MK)
                {
                    tmpData2.Add(0x33);
                    tmpData2.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(MKCodeType_tag2100, 1));
                    switch (MKCodeType_tag2100)
                    {
                        case 0:
                            tmpData2.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(MKCodeLength, 1));
                            tmpData2.AddRange(GarraVio.GetBytesFromString(MKCode_tag2000));
                            break;
                        case 1:
                            // This split has the same layout and index rules as in CheckMK, with
                            // no length byte and 0x1D between the parts.
                            if (CodeField92Position > 0 && CodeField91Position > 0)
                            {
                                string code1 = MKCode_tag2000.Substring(0, CodeField91Position - 1);
                                string code2 = MKCode_tag2000.Substring(CodeField91Position - 1, CodeField92Position - CodeField91Position);
                                string code3 = MKCode_tag2000.Substring(CodeField92Position - 1, MKCodeLength - CodeField92Position + 1);

                                tmpData2.AddRange(GarraVio.GetBytesFromString(code1));
                                tmpData2.Add(0x1d);
                                tmpData2.AddRange(GarraVio.GetBytesFromString(code2));
                                tmpData2.Add(0x1d);
                                tmpData2.AddRange(GarraVio.GetBytesFromString(code3));
                            }
                            else
                            {
                                tmpData2.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(MKCodeLength, 1));
                                tmpData2.AddRange(GarraVio.GetBytesFromString(MKCode_tag2000));
                            }
                            break;
                        case 2:
                            tmpData2.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(MKCodeLength, 1));
                            // When ParseMK fails, the error response is stored and the send below
                            // is skipped.
                            if (MKParser.ParseMK(MKCode_tag2000, true, 0x1d))
                            {
                                tmpData2.AddRange(GarraVio.GetBytesFromString(MKCode_tag2000));
                            }
                            else
                            {
                                response = new APIBaseResponse(GlobalConst.E_INVALID_VALUE)
                                {
                                    ErrorDescription = "Error in MK_Code, probably missing 0x1D <GS>"
                                };
                            }
                            break;
                        case 3:
                            tmpData2.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(MKCodeLength, 1));
                            if (MKParser.ParseMK(MKCode_tag2000, true, 0x1d))
                            {
                                tmpData2.AddRange(GarraVio.GetBytesFromString(MKCode_tag2000));
                            }
                            else
                            {
                                response = new APIBaseResponse(GlobalConst.E_INVALID_VALUE)
                                {
                                    ErrorDescription = "Error in MK_Code, probably missing 0x1D <GS>"
                                };
                            }
                            break;
                        case 4:
                            tmpData2.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(MKCodeLength, 1));
                            if (MKParser.ParseMK(MKCode_tag2000, true, 0x1d))
                            {
                                tmpData2.AddRange(GarraVio.GetBytesFromString(MKCode_tag2000));
                            }
                            else
                            {
                                response = new APIBaseResponse(GlobalConst.E_INVALID_VALUE)
                                {
                                    ErrorDescription = "Error in MK_Code, probably missing 0x1D <GS>"
                                };
                            }
                            break;
                        case 5:
                            tmpData2.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(MKCodeLength, 1));
                            if (MKParser.ParseMK(MKCode_tag2000, true, 0x1d))
                            {
                                tmpData2.AddRange(GarraVio.GetBytesFromString(MKCode_tag2000));
                            }
                            else
                            {
                                response = new APIBaseResponse(GlobalConst.E_INVALID_VALUE)
                                {
                                    ErrorDescription = "Error in MK_Code, probably missing 0x1D <GS>"
                                };
                            }
                            break;
                        case 0xFF:
                            tmpData2.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(MKCodeLength, 1));
                            tmpData2.AddRange(GarraVio.GetBytesFromString(MKCode_tag2000));
                            break;
                    }
                    tmpData2.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(CodeField91Position, 1));
                    tmpData2.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(CodeField92Position, 1));
                    tmpData2.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(CodeType, 1));
                    // One zero byte and then two zero bytes close the block in place of the OISM
                    // flag and optional-field selector that CheckMK writes.
                    tmpData2.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(0L, 1));
                    tmpData2.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(0L, 2));
                }
                int lengthTlv = tmpData2.Count;

                tmpData.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(lengthTlv, 2));
                tmpData.AddRange(tmpData2);

                if (subdividedMKGoods_tag1291)
                {
                    // Each value is divided by 100 and the remainder is dropped, as in CheckMK.
                    // For example, 5000099 is sent as 50000.
                    tmpLongValue = Numerator_tag1293 / 100;
                    tmpData.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(tmpLongValue, 8));

                    tmpLongValue = Denominator_tag1294 / 100;
                    tmpData.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(tmpLongValue, 8));
                }

                // The measure byte is appended only when bit 3 of the type byte says it is there.
                // Writing it without that bit would break the layout the flag describes.
                if (hasCodeMeasureType_tag2108)
                {
                    tmpData.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(CodeMeasureType_tag2108, 1));
                }

                BeldaZaRequestMessage requestMex = new BeldaZaRequestMessage(BeldaZaConst.SCMD_SALE);
                requestMex.Data = tmpData.ToArray();
                AppLog.LogMessageOnFile("requestMex.Data -> {0}", requestMex.Data);

                if (response.ErrorCode == GlobalConst.E_SUCCESS)
                    response = this.SendCommandToPrinter(operatorPasswordInBytes, requestMex);
            }

            return response;
        }

        /// <summary>
        /// This is command checks the Marking Code.
        /// </summary>
        /// <param name="operatorPassword">Operator or Administrator Password.</param>
        /// <param name="hasCodeOfGoods1">This flag indicates the availability of the first Marking Code CodeOfGoods1 in the command. CodeOfGoods1 may be missing in error reporting mode.</param>
        /// <param name="goodsType">Goods Type.</param>
        /// <param name="subdividedKMGoods_tag1291">The information indicates whether MK assigned to commodity is split goods. Default should be false - "must be false".</param>
        /// <param name="quantity">The amount in units of measurement MR. The standard value is "1" without a point, comma or dash.</param>
        /// <param name="KMCodeType_tag2100">Marking Code Type.</param>
        /// <param name="KMCodeLength">Length – field length Code</param>
        /// <param name="KMCode_tag2000">Марking Code.</param>
        /// <param name="CodeField91Position">Position of the additional segment (91) from part CIZ in the SCAN version of the marking code. It is possible to split the barcode into PLU part, MRC code and KB segment or pass the barcode completely in Data.<br> <br>If CodeField91Position > 0 and CodeField92Position > 0, then PLU must not contain the 91 field and Data must not contain the 92 field. Barcode is processed as a PLU, separator 0x1D, RF field, separator 0x1D and KB field.</br> <br>If CodeField91Position = 0 and CodeField92Position = 0, then the MK is processed as a single line.</br></param>
        /// <param name="CodeField92Position">Position of the additional segment (92) from part CIZ in the SCAN version of the code.</param>
        /// <param name="CodeType_tag13XX">Code type. This parameter is established by Judicial act of the RF № 982 as of 28.10.2020. Параметр принимает следующие значения: <br> 0 - Other codes</br> <br> 1 - Presentation of MRP</br> <br>2 - check the MRP to record </br> <br>3 - Cancel MRP record.</br> <br>4 - Refusal to sell the MRP.</br></param>
        /// <param name="withoutOISM">Allow MK error and delegate verification to the OFD server.</param>
        /// <param name="hasMKID_tag2101">This flag indicates the presence of the MKID_tag2101 MCID in the command. Пары флагов HasPlaningStatus_tag2003 и HasMKID_tag2101 обязательно должны быть заполнены. – это инфрмация о статусе и id MK. Если их пропустить, будет ошибка и ФФД не пробьет кассовый чек. – An MCID is required in the HasPlaningStatus_tag2003=1 request.</param>
        /// <param name="MKID_tag2101">A product code for reporting the MK in an acceptable length. For example, last 10 characters</param>
        /// <param name="hasPlaningStatus_tag2003">This flag indicates the presence of planning status, flags HasPlaningStatus_tag2003 and HasMKID_tag2101 Пары флагов HasPlaningStatus_tag2003 и HasMKID_tag2101 обязательно должны быть заполнены. – это инфрмация о статусе и id MK. Если их пропустить, будет ошибка и ФФД не пробьет кассовый чек. – An MCID is required in the HasPlaningStatus_tag2003=1 request.<br> must be fill together in req. uest, otherwise fiskal document not print</br></param>
        /// <param name="PlaningStatus_tag2003">Product code type КМ – an integer from 1 to 11.8ff HasPlaningStatus (tag2003)=1, then the MCID (tag2101) and PlanningStatus (tag2003) tags are required in the request.</param>
        /// <param name="Numerator_tag1293">Numerator of the subdivided MKs sold<br> <br>The numerator is the selling quantity of the subdivided MK, and this must not be greater than the denominator.</br> <br>One millionth is supported: the minimum number that can be passed is 0.000001.</br> <br> Numerator ' 1000000 + Denominator ' 1000000 must not be less than 1 e 14, otherwise an error is returned:</br> <br>' | b | Code of goods ( 1292 ) | Quantity of goods ( 1291 ) \= True; numerator and denominator are both null | Numerator in Denominator must not be less than 12|</br> <br> Convert two numbers to this form: Numerator ' 1000000 + Denominator ' 1000000</br> <br> Numerator\='00012300056781' Denominator\='00400700003400'</br> <br> Numerator ' 1000000+= 123000567 .81 Denominator ' 1000000+= 400700003 .4</br> <br> Do not combine two numbers as they are. For example, 123000567 . 81 and 400700003 . 4 give 1234005678 . 1 and only 1234005678 .81 is required.</br> This information is used only for MK in fractional trade or retail chains.</param>
        /// <param name="Denominator_tag1294">Denominator of the subdivided MKs sold<br> <br>The numerator is the selling quantity of the subdivided MK.</br> <br> One millionth is supported: the minimum number that can be passed is 0.000001.</br> <br> Numerator ' 1000000 + Denominator ' 1000000</br> <br> must not be less than 1 e 14, otherwise an error is returned:</br> <br>' | b | Code of goods ( 1292 ) | Quantity of goods ( 1291 ) \= True; numerator and denominator are both null | Numerator in Denominator must not be less than 12 |</br> <br> Convert two numbers to this form: Numerator ' 1000000 + Denominator ' 1000000</br> <br> Numerator\='00012300056781' Denominator\='00400700003400'</br> <br> Numerator ' 1000000+= 123000567 .81 Denominator ' 1000000+= 400700003 .4</br> <br> Do not combine two numbers as they are. For example, 123000567 . 81 and 400700003 . 4 give 1234005678 . 1 and only 1234005678 .81 is required.</br> This information is used only for MK in fractional trade or retail chains.This information is used only for MK in fractional trade or retail chains.</param>
        /// <param name="CodeMeasureType_tag2108">Measure type. Possible values are 0 – kg, 1 – g, 2 – l, 3 – cubic meters, 4 – unit.</param>
        /// <param name="hasCodeOfGoods2">This flag indicates the availability of the second Marking Code CodeOfGoods2 in the command. When processing MK receipts HasCodeOfGoods2 should be false, but CodeOfGoods2 can contain None ASCII characters).</param>
        /// <param name="CodeOfGoods2Length">Length-Field Length CodeOfGoods2.</param>
        /// <param name="CodeOfGoods2">Goods Code 2- ASCII characters</param>
        /// <param name="CodeOfGoods2Type_tag13XX">Code type. This parameter is established by Judicial act of the RF № 982 as of 28.10.2020. Параметр принимает следующие значения: <br> 0 - Other codes</br> <br> 1 - Presentation of MRP</br> <br>2 - check the MRP to record </br> <br>3 - Cancel MRP record.</br> <br>4 - Refusal to sell the MRP.</br></param>
        /// <param name="hasCodeOfGoods3">This flag indicates the availability of the third Marking Code CodeOfGoods3 in the command. When processing MK receipts HasCodeOfGoods3 should be false, but CodeOfGoods3 can contain None ASCII characters).</param>
        /// <param name="CodeOfGoods3Length">Length-Field Length CodeOfGoods3.</param>
        /// <param name="CodeOfGoods3">Goods Code 3 - ASCII characters.</param>
        /// <param name="CodeOfGoods3Type_tag13XX">Code type. This parameter is established by Judicial act of the RF № 982 as of 28.10.2020. Параметр принимает следующие значения: <br> 0 - Other codes</br> <br> 1 - Presentation of MRP</br> <br>2 - check the MRP to record </br> <br>3 - Cancel MRP record.</br> <br>4 - Refusal to sell the MRP.</br></param> 
        /// <returns>CheckMK response.</returns>
        public APICheckMKResponse CheckMK(string operatorPassword,
            bool hasCodeOfGoods1,
            CodeOfGoodsEnum goodsType,
            bool subdividedKMGoods_tag1291,
            long quantity,
            int KMCodeType_tag2100,
            int KMCodeLength,
            string KMCode_tag2000,
            int CodeField91Position,
            int CodeField92Position,
            int CodeType_tag13XX,
            bool withoutOISM,
            bool hasMKID_tag2101,
            string MKID_tag2101,
            bool hasPlaningStatus_tag2003,
            int PlaningStatus_tag2003,
            long Numerator_tag1293,
            long Denominator_tag1294,
            int CodeMeasureType_tag2108,
            bool hasCodeOfGoods2,
            int CodeOfGoods2Length,
            string CodeOfGoods2,
            int CodeOfGoods2Type_tag13XX,
            bool hasCodeOfGoods3,
            int CodeOfGoods3Length,
            string CodeOfGoods3,
            int CodeOfGoods3Type_tag13XX
            )
        {
            // A failed password check is returned before the 0x93 request is built. Otherwise the
            // value returned is the cast of whatever comes back from the device, so it is null
            // when that reply is not an APICheckMKResponse.
            APICheckMKResponse apiCheckMKResponse = new APICheckMKResponse(this.CheckOperatorPassword(operatorPassword));
            if (apiCheckMKResponse.ErrorCode != GlobalConst.E_SUCCESS)
                return apiCheckMKResponse;
            byte[] operatorPasswordInBytes = this.FormatOperatorPassword(operatorPassword);

            // tmpData is a shared field, so it is cleared here before the password bytes go in.
            // Leftover bytes from an earlier command would otherwise end up in this request.
            tmpData.Clear();
            tmpData.AddRange(operatorPasswordInBytes);
             
            // Bit index 0 is the least significant bit of the byte. Only bit 2 carries
            // hasCodeOfGoods1, so the byte is 0x04 when it is set and 0x00 when it is not.
            BitArray typeOfCheckMK = new BitArray(new bool[8] { false, false, hasCodeOfGoods1, false, false, false, false, false });
            // Bit 1 flags split goods, bit 5 flags a second goods code and bit 6 flags a third.
            // For example, split goods with a second code give 0x22.
            BitArray typeOfCheckMK2 = new BitArray(new bool[8] { false, subdividedKMGoods_tag1291, false, false, false, hasCodeOfGoods2, hasCodeOfGoods3, false });
            
            tmpData.Add(this.ConvertToByte(typeOfCheckMK));
            tmpData.Add(this.ConvertToByte(typeOfCheckMK2)); 
            
            tmpLongValue = quantity;
            // The quantity is written into a fixed 5 byte field. Values that need more than 5
            // bytes do not fit it.
            tmpData.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(tmpLongValue, 5));
            
            // This only runs the hex check on the marking code. Its result does not stop the
            // build, and the code is later sent as a plain string, not decoded from hex.
            checkHexStr(KMCode_tag2000);

            // Only MK and GK fill tmpData2. For any other goods type it is cleared, so the TLV
            // is sent empty.
            switch (goodsType)
            {
                case CodeOfGoodsEnum.MK:
                    tmpData2.Clear();

                    // 0x33 opens the marking code block. Its second byte is the code type, and the
                    // layout of the bytes after it depends on that type.
                    tmpData2.Add(0x33);
                    tmpData2.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(KMCodeType_tag2100, 1));

                    // A code type not listed below writes no length and no code. The position,
                    // code type and trailing bytes still follow right after the type byte.
                    switch (KMCodeType_tag2100)
                    {
                        case 0:
                            tmpData2.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(KMCodeLength, 1));
                            tmpData2.AddRange(GarraVio.GetBytesFromString(KMCode_tag2000));
                            break;
                        case 1:
                            // The split form writes no length byte. The three parts go out
                            // separated by 0x1D. The first part ends just before
                            // CodeField91Position (a 1 based position), the second runs from there
                            // up to CodeField92Position, and the third from there to
                            // KMCodeLength. For example, positions 32 and 38 with length 50 give
                            // characters 0–30, 31–36 and 37–49. Positions and lengths outside the
                            // string throw ArgumentOutOfRangeException.
                            if (CodeField92Position > 0 && CodeField91Position > 0)
                            {
                                string code1 = KMCode_tag2000.Substring(0, CodeField91Position - 1);
                                string code2 = KMCode_tag2000.Substring(CodeField91Position - 1, CodeField92Position - CodeField91Position);
                                string code3 = KMCode_tag2000.Substring(CodeField92Position - 1, KMCodeLength - CodeField92Position + 1);

                                tmpData2.AddRange(GarraVio.GetBytesFromString(code1));
                                tmpData2.Add(0x1d);
                                tmpData2.AddRange(GarraVio.GetBytesFromString(code2));
                                tmpData2.Add(0x1d);
                                tmpData2.AddRange(GarraVio.GetBytesFromString(code3));
                            }
                            else
                            {
                                tmpData2.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(KMCodeLength, 1));
                                tmpData2.AddRange(GarraVio.GetBytesFromString(KMCode_tag2000));
                            }

                            break;
                        case 2:
                            // The length byte is written before the parse. If ParseMK fails, the
                            // error response is returned and nothing is sent.
                            tmpData2.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(KMCodeLength, 1));
                            if (MKParser.ParseMK(KMCode_tag2000, true, 0x1d))
                            {
                                tmpData2.AddRange(GarraVio.GetBytesFromString(KMCode_tag2000));
                            }
                            else
                            {
                                return new APICheckMKResponse(GlobalConst.E_INVALID_VALUE) { ErrorDescription = "Error in MK_Code, probably missing 0x1D <GS>" };
                            }
                            break;
                        case 3:
                            tmpData2.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(KMCodeLength, 1));
                            if (MKParser.ParseMK(KMCode_tag2000, true, 0x1d))
                            {
                                tmpData2.AddRange(GarraVio.GetBytesFromString(KMCode_tag2000));
                            }
                            else
                            {
                                return new APICheckMKResponse(GlobalConst.E_INVALID_VALUE) { ErrorDescription = "Error in MK_Code, probably missing 0x1D <GS>" };
                            }
                            break;
                        case 4:
                            tmpData2.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(KMCodeLength, 1));
                            if (MKParser.ParseMK(KMCode_tag2000, true, 0x1d))
                            {
                                tmpData2.AddRange(GarraVio.GetBytesFromString(KMCode_tag2000));
                            }
                            else
                            {
                                return new APICheckMKResponse(GlobalConst.E_INVALID_VALUE) { ErrorDescription = "Error in MK_Code, probably missing 0x1D <GS>" };
                            }
                            break;
                        case 0x05:
                            tmpData2.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(KMCodeLength, 1));
                            if (MKParser.ParseMK(KMCode_tag2000, true, 0x1d))
                            {
                                tmpData2.AddRange(GarraVio.GetBytesFromString(KMCode_tag2000));
                            }
                            else
                            {
                                return new APICheckMKResponse(GlobalConst.E_INVALID_VALUE) { ErrorDescription = "Error in MK_Code, probably missing 0x1D <GS>" };
                            }
                            break;
                        case 0xFF:
                            tmpData2.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(KMCodeLength, 1));
                            tmpData2.AddRange(GarraVio.GetBytesFromString(KMCode_tag2000));
                            break;
                    }

                    tmpData2.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(CodeField91Position, 1)); // CodeField91Position
                    tmpData2.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(CodeField92Position, 1)); // CodeField92Position
                    tmpData2.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(CodeType_tag13XX, 1)); // CodeType
                    // This byte is 1 when the MK error is allowed and checking is left to the OFD
                    // server, and 0 otherwise.
                    if (withoutOISM)
                    {
                        tmpData2.Add(0x1);
                    }
                    else
                    {
                        tmpData2.Add(0x0);
                    }

                    // A two byte selector (the low byte first, as written) says which optional
                    // fields follow. 1 means MKID only, 2 means planning status only, 3 means both
                    // with MKID first, and 0 means neither. A null MKID_tag2101 throws
                    // NullReferenceException when its flag is set.
                    if (hasMKID_tag2101 && !hasPlaningStatus_tag2003)
                    {
                        tmpData2.Add(0x01);
                        tmpData2.Add(0x00);
                        // The MKID length comes from the string's character count, not from an
                        // encoded byte count. The prefix matches only when each character encodes
                        // to one byte.
                        tmpData2.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(MKID_tag2101.Length, 1));
                        tmpData2.AddRange(GarraVio.GetBytesFromString(MKID_tag2101));
                    }
                    else if (!hasMKID_tag2101 & hasPlaningStatus_tag2003)
                    {
                        tmpData2.Add(0x02);
                        tmpData2.Add(0x00);
                        tmpData2.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(PlaningStatus_tag2003, 1));
                    }
                    else if (hasMKID_tag2101 & hasPlaningStatus_tag2003)
                    {
                        tmpData2.Add(0x03);
                        tmpData2.Add(0x00);
                        tmpData2.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(MKID_tag2101.Length, 1));
                        tmpData2.AddRange(GarraVio.GetBytesFromString(MKID_tag2101));
                        tmpData2.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(PlaningStatus_tag2003, 1));
                    }
                    else
                    {
                        tmpData2.Add(0x00);
                        tmpData2.Add(0x00);
                    }
                    break;
                case CodeOfGoodsEnum.GK:
                    tmpData2.Clear();
                    // A GK block uses tag 0x34. It holds the length, the code and then the code
                    // type, with no position fields.
                    tmpData2.Add(0x34);
                    tmpData2.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(KMCodeLength, 1));
                    tmpData2.AddRange(GarraVio.GetBytesFromString(KMCode_tag2000));
                    tmpData2.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(CodeType_tag13XX, 1));
                    break;
                default:
                    tmpData2.Clear();
                    break;
            }
            // The block's byte count goes before it as a 2 byte length. For example, an MK block
            // of 0x33, the type, the length, 20 code bytes, 4 single bytes and 2 selector bytes is
            // 28 long.
            int lengthTlv = tmpData2.Count;


            tmpData.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(lengthTlv, 2));
            tmpData.AddRange(tmpData2);

            // Numerator and denominator are sent only for split goods. Each is divided by 100 and
            // the remainder is dropped, so 12345 becomes 123. Each goes into an 8 byte field.
            if (subdividedKMGoods_tag1291)
            {
                tmpLongValue = Numerator_tag1293 / 100;
                tmpData.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(tmpLongValue, 8));

                tmpLongValue = Denominator_tag1294 / 100;
                tmpData.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(tmpLongValue, 8));
            }

            // The measure type byte is always written here, unlike CheckKM, which writes it only
            // when its flag is set.
            tmpData.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(CodeMeasureType_tag2108, 1));

            // Extra goods codes reuse tmpData2 as TLVs tagged 0x34. Each one's length comes from
            // the string's character count, not from CodeOfGoods2Length. The code 2 block must
            // come before the code 3 block to match the order of the flag bits.
            if (hasCodeOfGoods2)
            {
                tmpData2.Clear();
                tmpData2.Add(0x34);
                 
                tmpData2.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(CodeOfGoods2.Length, 1));
                tmpData2.AddRange(GarraVio.GetBytesFromString(CodeOfGoods2));
                tmpData2.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(CodeOfGoods2Type_tag13XX, 1));

                lengthTlv = tmpData2.Count;

                tmpData.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(lengthTlv, 2));
                tmpData.AddRange(tmpData2);
            }

            if (hasCodeOfGoods3)
            {
                tmpData2.Clear();
                tmpData2.Add(0x34);
                 
                tmpData2.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(CodeOfGoods3.Length, 1));
                tmpData2.AddRange(GarraVio.GetBytesFromString(CodeOfGoods3));
                tmpData2.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(CodeOfGoods3Type_tag13XX, 1));

                lengthTlv = tmpData2.Count;
               
                tmpData.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray(lengthTlv, 2));
                tmpData.AddRange(tmpData2);
            }
           
            var requestMex = new BeldaZaRequestMessage(BeldaZaConst.SCMD_MK_GK_VERIFICATION);
            requestMex.Data = tmpData.ToArray();
            
            AppLog.LogMessageOnFile("requestMex.Data -> {0}", requestMex.Data);

            return this.SendCommandToPrinter(operatorPasswordInBytes, requestMex) as APICheckMKResponse;
        }

        #endregion 
        #endregion
    }
}
