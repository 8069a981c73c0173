/*
 * Registers one sale, purchase or return item with the fiscal device. It first checks the
 * arguments, then builds a byte payload in the shared tmpData buffer, sends it under a command
 * picked from itemType, and returns the device's answer. The checks run one after another, and
 * only the first failure is kept, because each later check needs response to still be E_SUCCESS.
 * The payload starts with a fixed part: password, two flag bytes, payment way and subject, country
 * code, quantity, amount, excise and section. Optional blocks follow in a fixed order, and each
 * appears only when its flag bit in the flag bytes is set. The goods-code block is first put
 * together in tmpData2, so that its size can go in front of it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Custom.Fiscal.RUSProtocolAPI.BeldaZa;
using Custom.Fiscal.RUSProtocolAPI.Enums;

namespace Custom.Fiscal.RUSProtocolAPI
{
    public partial class ProtocolAPI
    {
        /// <summary>
        /// Функция регистрации некоторого продукта /услуги
        /// [RUS-168 FD2.0] функция переписана с учетом измененного протокола передачи данных
        /// </summary>
        /// <param name="operatorPassword">Пароль оператора [0-9A-Za-z]{1,6}</param>
        /// <param name="itemType">Тип регстрации продажа/покупка</param>
        /// <param name="hasDiscountAddon">Признак наличия доп.реквизита(скидка/наценка)</param>
        /// <param name="hasPaymentSubj">Признак наличия поля "признак предмета расчета"</param>
        /// <param name="hasGoodsAssortment">Признак наличия поля "Маркировка товара в цифровом формате"</param>
        /// <param name="hasNumberCustomsDeclaration">Признак наличия поля "Номер таможенной декларации"</param>
        /// <param name="paymentWayType">Способ оплаты</param>
        /// <param name="codeCountryProducer">Код страны производителя</param>
        /// <param name="quantity">Количество предмета расчета</param>
        /// <param name="amount">Сумма покупки</param>
        /// <param name="excise">Сумма акциза в том числе</param>
        /// <param name="deptNumber">Номер секции [1-16]</param>
        /// <param name="text">Наименование предмета расчета, до 128 символов</param>
        /// <param name="discountAddonAmount">Сумма доп.реквизита</param>
        /// <param name="discountAddonType1">Досальнительный реквизит 1</param>
        /// <param name="discountAddonType2">Дополнительный реквизит 2</param>
        /// <param name="paymentSubjectText">Наименование признака предмета расчета</param>
        /// <param name="operationBetweenOrganizations">Признак товара насыщенного маркой</param>
        public APIBaseResponse PrintRecItem(string operatorPassword, ReceiptItemTypeEnum itemType,
                                                              bool hasDiscountAddon, bool hasPaymentSubj, bool hasGoodsAssortment, bool hasNumberCustomsDeclaration, bool excludeModifier, PaymentWayEnum paymentWayType, PaymentSubjectEnum paymentSubject, string codeCountryProducer, long quantity, long amount, long excise, int deptNumber, int discountAddonType1, int discountAddonType2, long discountAddonAmount, string text, string paymentSubjectText, CodeOfGoodsEnum goodsType, string goodsAssortmentGTIN, string goodsAssortmentSerial, string numberCustomsDeclarationText, bool hasDiscountAddon2, int discountAddonType3, int discountAddonType4, long discountAddonAmount2, bool operationBetweenOrganizations, bool subdividedMKGoods_tag1291, bool branchOfpaymentSubject_tag1260, int MKCodeType_tag2100, int MKCodeLength, string MKCode_tag2000, int CodeField91Position, int CodeField92Position, int CodeType, int CodeMeasureType_tag2108, Int64 Numerator_tag1293, Int64 Denominator_tag1294, string FOIV_tag1262, DateTime DateOfDocReason_tag1263, string NumberOfDocReason_tag1264, string ValueOfBrunchProperty_tag1265)
        {
            #region Проверка параметров

            // Every later check runs only while ErrorCode is still E_SUCCESS, so a failed password
            // check skips all the others. When any check fails, nothing is built or sent, and that
            // check's response is returned.
            var response = CheckOperatorPassword(operatorPassword);

            /// Для метода RUS-82
            if ((response.ErrorCode == GlobalConst.E_SUCCESS) && (!string.IsNullOrEmpty(codeCountryProducer) && (codeCountryProducer.Length > 3)))
                response = new APIBaseResponse(GlobalConst.E_INVALID_VALUE)
                {
                    ErrorDescription = "code of country producer out of bound"
                };
            // The upper bound is ten nines. Quantity is later written into 5 bytes, which hold
            // values up to 2^40 − 1 (about 1.1 × 10^12), so every accepted value fits. Zero is
            // accepted.
            if ((response.ErrorCode == GlobalConst.E_SUCCESS) && (quantity < 0 || quantity > 9999999999))
                response = new APIBaseResponse(GlobalConst.E_INVALID_VALUE)
                {
                    ErrorDescription = "quantity out of bound"
                };
            // Same bound as quantity, although amount is written into 8 bytes.
            if ((response.ErrorCode == GlobalConst.E_SUCCESS) && (amount < 0 || amount > 9999999999))
                response = new APIBaseResponse(GlobalConst.E_INVALID_VALUE)
                {
                    ErrorDescription = "amount out of bound"
                };
            // Excise gets the same range check as amount and the same 8-byte width.
            if ((response.ErrorCode == GlobalConst.E_SUCCESS) && (excise < 0 || excise > 9999999999))
                response = new APIBaseResponse(GlobalConst.E_INVALID_VALUE)
                {
                    ErrorDescription = "excise out of bound"
                };
            // Values 0 through 16 are accepted, so 0 passes this check. The section number is
            // later sent as a single byte.
            if (response.ErrorCode == GlobalConst.E_SUCCESS)
                if ((deptNumber < 0) || (deptNumber > 16))
                    response = new APIBaseResponse(GlobalConst.E_INVALID_VALUE)
                    {
                        ErrorDescription = "deptNumber out of bound"
                    };
            // Only 0 or 1 is accepted, because the value becomes one bit of the discount flag
            // byte.
            if (response.ErrorCode == GlobalConst.E_SUCCESS)
                if ((discountAddonType1 < 0) || (discountAddonType1 > 1))
                    response = new APIBaseResponse(GlobalConst.E_INVALID_VALUE)
                    {
                        ErrorDescription = "discountAddonType1 out of bound"
                    };
            // Same 0-or-1 rule as discountAddonType1; this value sets the second bit of that byte.
            if (response.ErrorCode == GlobalConst.E_SUCCESS)
                if ((discountAddonType2 < 0) || (discountAddonType2 > 1))
                    response = new APIBaseResponse(GlobalConst.E_INVALID_VALUE)
                    {
                        ErrorDescription = "discountAddonType2 out of bound"
                    };

            // Length is counted in characters and read directly, so text must not be null. The
            // check runs whatever the flags are.
            if ((response.ErrorCode == GlobalConst.E_SUCCESS) && text.Length > 128)
                response = new APIBaseResponse(GlobalConst.E_INVALID_VALUE)
                {
                    ErrorDescription = "text too long"
                };

            // This runs even when hasPaymentSubj is false, so paymentSubjectText must still be a
            // non-null string of at most 64 characters.
            if ((response.ErrorCode == GlobalConst.E_SUCCESS) && paymentSubjectText.Length > 64)
                response = new APIBaseResponse(GlobalConst.E_INVALID_VALUE)
                {
                    ErrorDescription = "paymentSubjectText too long"
                };

            /// Для метода RUS-170 FD2.0
            if ((response.ErrorCode == GlobalConst.E_SUCCESS) && goodsAssortmentGTIN.Length > 14)
                response = new APIBaseResponse(GlobalConst.E_INVALID_VALUE)
                {
                    ErrorDescription = "goodsAssortmentGTIN too long"
                };

            // The serial is length-checked here for every goods type. The same string is also used
            // for raw and hex-encoded goods data.
            if ((response.ErrorCode == GlobalConst.E_SUCCESS) && goodsAssortmentSerial.Length > 256)
                response = new APIBaseResponse(GlobalConst.E_INVALID_VALUE)
                {
                    ErrorDescription = "goodsAssortmentSerial too long"
                };

            // As with the other strings, this runs whether or not hasNumberCustomsDeclaration is
            // set, so the text must not be null.
            if ((response.ErrorCode == GlobalConst.E_SUCCESS) && numberCustomsDeclarationText.Length > 32)
                response = new APIBaseResponse(GlobalConst.E_INVALID_VALUE)
                {
                    ErrorDescription = "numberCustomsDeclarationText too long"
                };

            /// Проверка serial number на то, что это строка в НЕХ формате
            bool isHexSerial = checkHexStr(goodsAssortmentSerial);
            // checkHexStr is called for every goods type, but its result can only reject ofd_data.
            // For that type the serial is later parsed two characters at a time as hex, and this
            // check guards that parsing.
            if ((response.ErrorCode == GlobalConst.E_SUCCESS) && (isHexSerial != true && goodsType == CodeOfGoodsEnum.ofd_data))
                response = new APIBaseResponse(GlobalConst.E_INVALID_VALUE)
                {
                    ErrorDescription = "OFD Data format not correct"
                };

            #endregion Проверка параметров

            // The payload is built only when every check above has passed.
            if (response.ErrorCode == GlobalConst.E_SUCCESS)
            {
                /// Для метода RUS-168 FD2.0
                BitArray tmpFlags = new BitArray(new[] { hasDiscountAddon, hasPaymentSubj, hasGoodsAssortment, hasNumberCustomsDeclaration, excludeModifier, hasDiscountAddon2, false, false });
                // Each flag sits next to the block it announces. In the first flag byte,
                // hasDiscountAddon, hasPaymentSubj, hasGoodsAssortment,
                // hasNumberCustomsDeclaration and hasDiscountAddon2 each gate one block appended
                // below, and excludeModifier gates none. In this second byte,
                // subdividedMKGoods_tag1291 gates the numerator/denominator pair and
                // branchOfpaymentSubject_tag1260 gates the authority/document block. A flag and
                // its block must change together, or the receiver will read the later fields at
                // the wrong offsets.
                BitArray tmpFlags2 = new BitArray(new[] { operationBetweenOrganizations, subdividedMKGoods_tag1291, branchOfpaymentSubject_tag1260, false, false, false, false, false });
                // tmpData, tmpData2 and tmpLongValue are instance state, not locals, and
                // FieldReset is called before anything is appended to them.
                FieldReset();
                
                // The formatted password is kept in a local because it is needed twice: as the
                // start of the payload and again as an argument to SendCommandToPrinter.
                byte[] pass = FormatOperatorPassword(operatorPassword);
                tmpData.AddRange(pass);
                // ConvertToByte packs the eight BitArray entries into one byte. Only the first six
                // are in use; the last two are always false.
                tmpData.Add(ConvertToByte(tmpFlags));
                tmpData.Add(ConvertToByte(tmpFlags2));
                // Convert.ToByte on an enum uses its numeric value, which must be between 0 and
                // 255 or OverflowException is thrown.
                tmpData.Add(Convert.ToByte(paymentWayType));
                tmpData.Add(Convert.ToByte(paymentSubject));
                // The country code has no length prefix, so an empty or shorter code is padded
                // with zero bytes to its fixed three bytes and the fields after it stay in place.
                tmpData.AddRange(PrinterCodePages.GarraVio.GetBytesFromString(codeCountryProducer));
                // The padding is counted in characters. A two-character code starts the loop at 2
                // and adds one zero; a null or empty code starts at 0 and adds three. The earlier
                // length check means the loop never needs to go past three.
                for (int i = string.IsNullOrEmpty(codeCountryProducer) ? 0 : codeCountryProducer.Length; i < 3; i++)
                    tmpData.Add(0x00);
                // tmpLongValue is only a holding variable; each numeric field is copied into it
                // and then written big or small by ConvertIntToByteArray at the width given (5
                // bytes here).
                tmpLongValue = quantity;
                tmpData.AddRange(BeldaZa.BeldaZaProtocolParser.ConvertIntToByteArray(tmpLongValue, 5));
                tmpLongValue = amount;
                // The amount takes 8 bytes, so the field is wider than the range check needs.
                tmpData.AddRange(BeldaZa.BeldaZaProtocolParser.ConvertIntToByteArray(tmpLongValue, 8));
                tmpLongValue = excise;
                tmpData.AddRange(BeldaZa.BeldaZaProtocolParser.ConvertIntToByteArray(tmpLongValue, 8));
                // The range check above limits the section number to 0–16, so this conversion
                // cannot overflow.
                tmpData.Add(Convert.ToByte(deptNumber));

                // The discount block is a flag byte followed by an 8-byte amount. It is present
                // only when hasDiscountAddon is set, which also set the first bit of the first
                // flag byte.
                if (hasDiscountAddon)
                {
                    // Since the types were limited to 0 or 1, comparing with 1 maps each one
                    // straight to its bit. The other six bits stay clear.
                    BitArray tmpFlags_1 = new BitArray(new[] { discountAddonType1 == 1, discountAddonType2 == 1, false, false, false, false, false, false });
                    tmpData.Add(ConvertToByte(tmpFlags_1));
                    tmpLongValue = discountAddonAmount;
                    tmpData.AddRange(BeldaZa.BeldaZaProtocolParser.ConvertIntToByteArray(tmpLongValue, 8));
                }
                // Unlike the fixed-width country code, the item name always goes out with a length
                // prefix, so it may be any length up to the 128-character limit, including empty.
                tmpData.AddRange(PrinterCodePages.GarraVio.GetBytesFromLengthPrefixedString(text));
                // Payment subject text goes out only when hasPaymentSubj is set, matching the
                // second bit of the first flag byte.
                if (hasPaymentSubj)
                {
                    tmpData.AddRange(PrinterCodePages.GarraVio.GetBytesFromLengthPrefixedString(paymentSubjectText));
                }
                // The goods-code block is first built in tmpData2, so that its finished byte count
                // can be written in front of it.
                if (hasGoodsAssortment)
                {
                    // The case picks the block layout. A goodsType that matches no case adds
                    // nothing to tmpData2, and only the length prefix of whatever tmpData2 holds
                    // is sent.
                    switch (goodsType)
                    {
                        // Tobacco, shoes, medicines and furs share one layout: four header bytes,
                        // then the GTIN and the serial, each with a length prefix. Only the header
                        // bytes differ between these four cases.
                        case CodeOfGoodsEnum.tobacco:
                            /// Формат GS1.dotmatrix
                            tmpData2.Add(0x00);
                            tmpData2.Add(0x00);
                            tmpData2.Add(0x05);
                            tmpData2.Add(0x00);
                            /// Код продукта 
                            tmpData2.AddRange(PrinterCodePages.GarraVio.GetBytesFromLengthPrefixedString(goodsAssortmentGTIN));
                            ///  Серийный номер продукта
                            tmpData2.AddRange(PrinterCodePages.GarraVio.GetBytesFromLengthPrefixedString(goodsAssortmentSerial));
                            break;
                        // Same layout as tobacco; only the last two header bytes differ.
                        case CodeOfGoodsEnum.shoes:
                            /// Формат GS1.dotmatrix
                            tmpData2.Add(0x00);
                            tmpData2.Add(0x00);
                            tmpData2.Add(0x20);
                            tmpData2.Add(0x15);
                            /// Код продукта 
                            tmpData2.AddRange(PrinterCodePages.GarraVio.GetBytesFromLengthPrefixedString(goodsAssortmentGTIN));
                            ///  Серийный номер продукта
                            tmpData2.AddRange(PrinterCodePages.GarraVio.GetBytesFromLengthPrefixedString(goodsAssortmentSerial));
                            break;
                        // Same layout as tobacco, with its own last two header bytes.
                        case CodeOfGoodsEnum.medicines:
                            /// Формат GS1.dotmatrix
                            tmpData2.Add(0x00);
                            tmpData2.Add(0x00);
                            tmpData2.Add(0x4D);
                            tmpData2.Add(0x44);
                            /// Код продукта 
                            tmpData2.AddRange(PrinterCodePages.GarraVio.GetBytesFromLengthPrefixedString(goodsAssortmentGTIN));
                            ///  Серийный номер продукта
                            tmpData2.AddRange(PrinterCodePages.GarraVio.GetBytesFromLengthPrefixedString(goodsAssortmentSerial));
                            break;
                        // Same layout as tobacco, with its own last two header bytes.
                        case CodeOfGoodsEnum.furs:
                            /// Формат GS1.dotmatrix
                            tmpData2.Add(0x00);
                            tmpData2.Add(0x00);
                            tmpData2.Add(0x46);
                            tmpData2.Add(0x52);
                            /// Код продукта 
                            tmpData2.AddRange(PrinterCodePages.GarraVio.GetBytesFromLengthPrefixedString(goodsAssortmentGTIN));
                            ///  Серийный номер продукта
                            tmpData2.AddRange(PrinterCodePages.GarraVio.GetBytesFromLengthPrefixedString(goodsAssortmentSerial));
                            break;
                        // Raw data is a 0x31 marker followed by the serial without its own length
                        // prefix. The outer two-byte count is the only measure of its size.
                        case CodeOfGoodsEnum.row_data:
                            /// Формат ФНС
                            tmpData2.Add(0x31);
                            // A serial of at least 31 characters that starts with "01" is split
                            // into three parts. The first 16 characters are "01" plus 14 digits.
                            // If "21" follows at index 16, the next 15 characters ("21" plus 13)
                            // are sent, then a 0x1D separator, then everything from index 31
                            // onward; otherwise the rest follows unchanged. For example, a
                            // 40-character code becomes 16 + 15 characters, then GS, then 9
                            // characters. Shorter serials are sent whole.
                            if (goodsAssortmentSerial.Length > 30)
                            {
                                // A length above 30 guarantees that the reads at index 16 and from
                                // index 31 stay in range. With exactly 31 characters, the tail
                                // after the separator is empty.
                                if (goodsAssortmentSerial.Substring(0, 2) == "01")
                                {/// Проверка на то, что строка начинается с "01"
                                    /// Дополняем пробелами код продукта, который идет до 0х21
                                    tmpData2.AddRange(PrinterCodePages.GarraVio.GetBytesFromString(goodsAssortmentSerial.Substring(0, 16)));
                                    if (goodsAssortmentSerial.Substring(16, 2) == "21")
                                    {
                                        /// Дополняем пробелами серийный код продукта
                                        tmpData2.AddRange(PrinterCodePages.GarraVio.GetBytesFromString(goodsAssortmentSerial.Substring(16, 15)));
                                        tmpData2.Add(0x1D);
                                        /// Добавляем оставшуюся часть строки
                                        tmpData2.AddRange(PrinterCodePages.GarraVio.GetBytesFromString(goodsAssortmentSerial.Substring(31, (goodsAssortmentSerial.Length-31))));
                                    }
                                    else
                                        tmpData2.AddRange(PrinterCodePages.GarraVio.GetBytesFromString(goodsAssortmentSerial.Substring(16)));
                                }
                                else
                                    tmpData2.AddRange(PrinterCodePages.GarraVio.GetBytesFromString(goodsAssortmentSerial));
                            }
                            else
                                tmpData2.AddRange(PrinterCodePages.GarraVio.GetBytesFromString(goodsAssortmentSerial));
                            break;
                        // OFD data is a 0x32 marker followed by bytes decoded from the serial. For
                        // example, "0A1B" becomes 0x0A, 0x1B, so the block carries half as many
                        // bytes as the serial has characters.
                        case CodeOfGoodsEnum.ofd_data:
                            ///Формат ОФД
                            tmpData2.Add(0x32);
                            /// HEX
                            for (int i = 0; i < goodsAssortmentSerial.Length; i += 2)
                            {
                                // NumberStyles.HexNumber parses the two characters as hex digits,
                                // in upper or lower case, into one byte.
                                byte ofdByte = byte.Parse((goodsAssortmentSerial.Substring(i, 2)), System.Globalization.NumberStyles.HexNumber);
                                tmpData2.Add(ofdByte);
                            }
                            break;
                        // The marking-code block is a 0x33 marker, a one-byte code type, a code
                        // laid out according to that type, and then four one-byte trailing fields.
                        case CodeOfGoodsEnum.MK:
                            {
                                tmpData2.Add(0x33);
                                // The code type goes in before its layout, so the receiver knows
                                // how the bytes that follow are arranged.
                                tmpData2.AddRange(BeldaZa.BeldaZaProtocolParser.ConvertIntToByteArray(MKCodeType_tag2100, 1));
                                // A code type outside 0–5 adds no length and no code; the four
                                // trailing fields follow the type byte directly.
                                switch (MKCodeType_tag2100)
                                {
                                    // Types 0 and 1 send the caller's MKCodeLength and the code
                                    // unchanged. Nothing here checks that the length matches the
                                    // code.
                                    case 0:
                                        {
                                            tmpData2.AddRange(BeldaZa.BeldaZaProtocolParser.ConvertIntToByteArray(MKCodeLength, 1));
                                            tmpData2.AddRange(PrinterCodePages.GarraVio.GetBytesFromString(MKCode_tag2000));
                                            break;
                                        }
                                    case 1:
                                        {
                                            tmpData2.AddRange(BeldaZa.BeldaZaProtocolParser.ConvertIntToByteArray(MKCodeLength, 1));
                                            tmpData2.AddRange(PrinterCodePages.GarraVio.GetBytesFromString(MKCode_tag2000));
                                            break;
                                        }
                                    case 2:
                                        {
                                            // The two extra counted in the length are the two 0x1D
                                            // separators added below.
                                            tmpData2.AddRange(BeldaZa.BeldaZaProtocolParser.ConvertIntToByteArray(MKCodeLength+2, 1));
                                            int countChar91 = 0;
                                            int numChar91Count = 0;
                                            int lengthCode21 = 14;
                                            string serial = "";
                                            string code = "";
                                            string check = "";
                                            string otherPart = "";
                                            int checkRange = 20;
                                            // Starting at index 18, just past "01", 14 digits and
                                            // "21", twenty positions are searched for "91". The
                                            // last match wins, because each hit overwrites
                                            // countChar91. The search reads up to index 38, so the
                                            // code needs at least 39 characters.
                                            for (int i = 0; i < checkRange; i++)
                                            {
                                                if (MKCode_tag2000.Substring(lengthCode21 + 4 + i, 2) == "91")
                                                {
                                                    countChar91 = i;
                                                    numChar91Count++;
                                                }
                                            }
                                            // The serial is the text between the "21" prefix and
                                            // the "91" that was found. For a 44-character code
                                            // with "91" at index 31, countChar91 is 13, so the
                                            // serial is characters 18 to 30.
                                            serial = MKCode_tag2000.Substring(lengthCode21 + 4, countChar91);
                                            code = MKCode_tag2000.Substring(0, 16);
                                            // The check group is six characters starting at the
                                            // "91"; in the 44-character example, characters 31 to
                                            // 36.
                                            check = MKCode_tag2000.Substring(code.Length + serial.Length + 2, 6);
                                            // Everything after the check group is sent as the last
                                            // part; in the example, characters 37 to 43, which is
                                            // 7 characters.
                                            otherPart = MKCode_tag2000.Substring(code.Length + serial.Length + check.Length + 2,MKCode_tag2000.Length- (code.Length + serial.Length + check.Length + 2));
                                            // The output is code, "21", serial, 0x1D, check group,
                                            // 0x1D, rest. In the example that is 16 + 2 + 13 + 1 +
                                            // 6 + 1 + 7 = 46 characters, which is MKCodeLength + 2
                                            // for a 44-character code.
                                            tmpData2.AddRange(PrinterCodePages.GarraVio.GetBytesFromString(code));                                 
                                            tmpData2.AddRange(PrinterCodePages.GarraVio.GetBytesFromString("21"));
                                            tmpData2.AddRange(PrinterCodePages.GarraVio.GetBytesFromString(serial));
                                            tmpData2.Add(0x1D);
                                            tmpData2.AddRange(PrinterCodePages.GarraVio.GetBytesFromString(check));
                                            tmpData2.Add(0x1D);
                                            tmpData2.AddRange(PrinterCodePages.GarraVio.GetBytesFromString(otherPart));
                                            break;

                                        }
                                    case 3:
                                        {
                                            // This length byte is only a placeholder.
                                            // codeLengthIndex remembers its position so that the
                                            // true count can be written there once the code is in
                                            // place.
                                            tmpData2.AddRange(BeldaZa.BeldaZaProtocolParser.ConvertIntToByteArray(MKCodeLength+2, 1));
                                            int codeLengthIndex = tmpData2.Count - 1;
                                            // The "91" group is looked for at index 31 first, then
                                            // at index 38. If found, the part before it, the
                                            // 6-character group and an optional "92" group are
                                            // each separated by 0x1D; without a "92" group the rest
                                            // follows unseparated. If neither index holds "91", the
                                            // code is sent whole. The length byte is then set to the
                                            // code bytes written, separators included.
                                            if (MKCode_tag2000.Length >= 37 && MKCode_tag2000.Substring(31, 2) == "91")
                                            {
                                                tmpData2.AddRange(PrinterCodePages.GarraVio.GetBytesFromString(MKCode_tag2000.Substring(0, 31)));
                                                tmpData2.Add(0x1D);
                                                tmpData2.AddRange(PrinterCodePages.GarraVio.GetBytesFromString(MKCode_tag2000.Substring(31, 6)));
                                                if (MKCode_tag2000.Length >= 39 && MKCode_tag2000.Substring(37, 2) == "92")
                                                {
                                                    tmpData2.Add(0x1D);
                                                    tmpData2.AddRange(PrinterCodePages.GarraVio.GetBytesFromString(MKCode_tag2000.Substring(37, MKCode_tag2000.Length - 37)));
                                                }
                                                else
                                                    tmpData2.AddRange(PrinterCodePages.GarraVio.GetBytesFromString(MKCode_tag2000.Substring(37)));
                                            }
                                            else if (MKCode_tag2000.Length >= 44 && MKCode_tag2000.Substring(38, 2) == "91")
                                            {
                                                // With "91" at index 38, the leading part is 38
                                                // characters, and the "91" group is characters 38 to
                                                // 43.
                                                tmpData2.AddRange(PrinterCodePages.GarraVio.GetBytesFromString(MKCode_tag2000.Substring(0, 38)));
                                                tmpData2.Add(0x1D);
                                                tmpData2.AddRange(PrinterCodePages.GarraVio.GetBytesFromString(MKCode_tag2000.Substring(38, 6)));
                                                if (MKCode_tag2000.Length >= 46 && MKCode_tag2000.Substring(44, 2) == "92")
                                                {
                                                    tmpData2.Add(0x1D);
                                                    tmpData2.AddRange(PrinterCodePages.GarraVio.GetBytesFromString(MKCode_tag2000.Substring(44, MKCode_tag2000.Length - 44)));
                                                }
                                                else
                                                    tmpData2.AddRange(PrinterCodePages.GarraVio.GetBytesFromString(MKCode_tag2000.Substring(44)));
                                            }
                                            else
                                                tmpData2.AddRange(PrinterCodePages.GarraVio.GetBytesFromString(MKCode_tag2000));
                                            // The length is recounted from the bytes actually
                                            // written, separators included. For a 44-character
                                            // code with "91" at 31 and "92" at 37, that is 31 + 1
                                            // + 6 + 1 + 7 = 45 when each character takes one byte.
                                            // The (byte) cast keeps the low eight bits.
                                            tmpData2[codeLengthIndex] = (byte)(tmpData2.Count - codeLengthIndex - 1);
                                            break;
                                        }
                                    case 4:
                                        {
                                            // Type 4 works like type 3 but looks for "91" only at
                                            // index 31. Any other code is sent whole, and the
                                            // placeholder is again overwritten with the real
                                            // count.
                                            tmpData2.AddRange(BeldaZa.BeldaZaProtocolParser.ConvertIntToByteArray(MKCodeLength+2, 1));
                                            int codeLengthIndex = tmpData2.Count - 1;
                                            if (MKCode_tag2000.Length >= 37 && MKCode_tag2000.Substring(31, 2) == "91")
                                            {
                                                tmpData2.AddRange(PrinterCodePages.GarraVio.GetBytesFromString(MKCode_tag2000.Substring(0, 31)));
                                                tmpData2.Add(0x1D);
                                                tmpData2.AddRange(PrinterCodePages.GarraVio.GetBytesFromString(MKCode_tag2000.Substring(31, 6)));
                                                if (MKCode_tag2000.Length >= 39 && MKCode_tag2000.Substring(37, 2) == "92")
                                                {
                                                    tmpData2.Add(0x1D);
                                                    tmpData2.AddRange(PrinterCodePages.GarraVio.GetBytesFromString(MKCode_tag2000.Substring(37, MKCode_tag2000.Length - 37)));
                                                }
                                                else
                                                    tmpData2.AddRange(PrinterCodePages.GarraVio.GetBytesFromString(MKCode_tag2000.Substring(37)));
                                            }
                                            else
                                                tmpData2.AddRange(PrinterCodePages.GarraVio.GetBytesFromString(MKCode_tag2000));
                                            tmpData2[codeLengthIndex] = (byte)(tmpData2.Count - codeLengthIndex - 1);
                                            break;
                                        }
                                    case 5:
                                        {
                                            // The one extra counted in the length is the single
                                            // 0x1D separator added below.
                                            tmpData2.AddRange(BeldaZa.BeldaZaProtocolParser.ConvertIntToByteArray(MKCodeLength+1, 1));
                                            int countChar93 = 0;
                                            int numChar93Count = 0;
                                            int lengthCode21 = 14;
                                            string serial = "";
                                            string code = "";
                                            string otherPart = "";
                                            // The search for "93" runs from index 16 up to
                                            // MKCodeLength − 18 positions, and the last match
                                            // wins. A "93" must be found past index 18, because
                                            // the serial length is countChar93 − 2.
                                            for (int i = 0; i < MKCodeLength-lengthCode21-4; i++)
                                            {
                                                if (MKCode_tag2000.Substring(lengthCode21 + 2 + i, 2) == "93")
                                                {
                                                    countChar93 = i;
                                                    numChar93Count++;
                                                }
                                            }
                                            // Take a 31-character code: "01", 14 digits, "21", a
                                            // 7-character serial, then "93" and 4 characters. The
                                            // "93" sits at index 25, so countChar93 is 9 and the
                                            // serial is Substring(18, 7).
                                            serial = MKCode_tag2000.Substring(lengthCode21 + 4, countChar93 - 2);
                                            code = MKCode_tag2000.Substring(0, 16);
                                            // The rest starts at the "93" (index 25 in the
                                            // example) and runs to the end, so it carries 6
                                            // characters.
                                            otherPart = MKCode_tag2000.Substring(code.Length + serial.Length  + 2, MKCode_tag2000.Length - (code.Length + serial.Length  + 2));
                                            // The output is code, "21", serial, 0x1D, rest. In the
                                            // example that is 16 + 2 + 7 + 1 + 6 = 32 characters,
                                            // which is MKCodeLength + 1.
                                            tmpData2.AddRange(PrinterCodePages.GarraVio.GetBytesFromString(code));
                                            tmpData2.AddRange(PrinterCodePages.GarraVio.GetBytesFromString("21"));
                                            tmpData2.AddRange(PrinterCodePages.GarraVio.GetBytesFromString(serial));
                                            tmpData2.Add(0x1D);
                                            tmpData2.AddRange(PrinterCodePages.GarraVio.GetBytesFromString(otherPart));
                                            break;
                                        }
                                }
                                // These four one-byte fields follow the code for every
                                // marking-code type, including types outside 0–5.
                                tmpData2.AddRange(BeldaZa.BeldaZaProtocolParser.ConvertIntToByteArray(CodeField91Position, 1));
                                tmpData2.AddRange(BeldaZa.BeldaZaProtocolParser.ConvertIntToByteArray(CodeField92Position, 1));
                                tmpData2.AddRange(BeldaZa.BeldaZaProtocolParser.ConvertIntToByteArray(CodeType, 1));
                                tmpData2.AddRange(BeldaZa.BeldaZaProtocolParser.ConvertIntToByteArray(CodeMeasureType_tag2108, 1));
                            }
                            break;
                    }
                    if (goodsType == CodeOfGoodsEnum.ofd_data)
                    {
                        
                        // The goods block goes out as a two-byte count of the tmpData2 bytes,
                        // followed by those bytes.
                        tmpData.AddRange(BeldaZa.BeldaZaProtocolParser.ConvertIntToByteArray(tmpData2.Count, 2));
                        tmpData.AddRange(tmpData2);
                    }
                    else
                    {
                        
                        tmpData.AddRange(BeldaZa.BeldaZaProtocolParser.ConvertIntToByteArray(tmpData2.Count, 2));
                        tmpData.AddRange(tmpData2);
                    }
                }
                // The customs declaration number goes out only when its flag is set, matching the
                // fourth bit of the first flag byte.
                if (hasNumberCustomsDeclaration)
                {
                    tmpData.AddRange(PrinterCodePages.GarraVio.GetBytesFromLengthPrefixedString(numberCustomsDeclarationText));
                }
                
                if (hasDiscountAddon2)
                {
                    // This second discount block has the same layout as the first.
                    // discountAddonType3 and discountAddonType4 are not range-checked, so only a
                    // value of exactly 1 sets a bit; any other value clears it.
                    BitArray tmpFlags_1 = new BitArray(new[] { discountAddonType3 == 1, discountAddonType4 == 1, false, false, false, false, false, false });
                    tmpData.Add(ConvertToByte(tmpFlags_1));
                    tmpLongValue = discountAddonAmount2;
                    tmpData.AddRange(BeldaZa.BeldaZaProtocolParser.ConvertIntToByteArray(tmpLongValue, 8));
                }
                if (subdividedMKGoods_tag1291)
                {
                    // Integer division drops the remainder: 150 becomes 1 and 250 becomes 2.
                    // Numerator and denominator each take 8 bytes.
                    tmpLongValue = Numerator_tag1293 / 100;
                    tmpData.AddRange(BeldaZa.BeldaZaProtocolParser.ConvertIntToByteArray(tmpLongValue, 8));
                    tmpLongValue = Denominator_tag1294 / 100;
                    tmpData.AddRange(BeldaZa.BeldaZaProtocolParser.ConvertIntToByteArray(tmpLongValue, 8));
                }
                if (branchOfpaymentSubject_tag1260)
                {
                    // The authority identifier has no length prefix, so its byte length is fixed
                    // by what the caller passes in.
                    tmpData.AddRange(PrinterCodePages.GarraVio.GetBytesFromString(FOIV_tag1262));
                    // The date is sent as three bytes: year minus 2000, month and day. Years
                    // outside 2000–2255 make Convert.ToByte throw OverflowException.
                    tmpData.Add(Convert.ToByte(DateOfDocReason_tag1263.Year - 2000));
                    tmpData.Add(Convert.ToByte(DateOfDocReason_tag1263.Month));
                    tmpData.Add(Convert.ToByte(DateOfDocReason_tag1263.Day));
                    // The document number and the property value each go out with a length prefix,
                    // closing the block.
                    tmpData.AddRange(PrinterCodePages.GarraVio.GetBytesFromLengthPrefixedString(NumberOfDocReason_tag1264));
                    tmpData.AddRange(PrinterCodePages.GarraVio.GetBytesFromLengthPrefixedString(ValueOfBrunchProperty_tag1265));
                }

                // itemCommand starts at 0. An itemType that matches no case leaves it 0, and the
                // request is still sent with that command byte.
                byte itemCommand = 0;
                switch (itemType)
                {
                    case ReceiptItemTypeEnum.Sale:
                        itemCommand = BeldaZaConst.SCMD_SALE;
                        break;
                    case ReceiptItemTypeEnum.Purchase:
                        itemCommand = BeldaZaConst.SCMD_PURCHASE;
                        break;
                    case ReceiptItemTypeEnum.SaleReturn:
                        itemCommand = BeldaZaConst.SCMD_SALE_RETURN;
                        break;
                    case ReceiptItemTypeEnum.PurchaseReturn:
                        itemCommand = BeldaZaConst.SCMD_PURCHASE_RETURN;
                        break;
                    default:
                        break;
                }
                #region Отправка команды

                // The command byte picked above becomes the request's command, and the assembled
                // payload becomes its data.
                BeldaZaRequestMessage requestMex = new BeldaZaRequestMessage(itemCommand);
                requestMex.Data = tmpData.ToArray();
                // The full payload bytes are written to the application log before sending.
                Log.AppLog.LogMessageOnFile("requestMex.Data -> {0}", requestMex.Data);
                // The device's answer replaces the validation response, so the caller gets either
                // the first failed check or the device result.
                response = SendCommandToPrinter(pass, requestMex);

                #endregion Отправка команды
            }
            // Both paths end here: a failed check returns its own response with nothing sent.
            return response;

            
        }
    }
  }
