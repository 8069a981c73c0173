using Custom.Fiscal.RUSProtocolAPI.BeldaZa;
using Custom.Fiscal.RUSProtocolAPI.Log;
using Force.Crc32;
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Custom.Fiscal.RUSProtocolAPI.Utils
{
    /// <summary>
    /// Parses a scanned string into the static MK fields; every call overwrites the previous
    /// result, so callers must read MK before the next parse.
    /// </summary>
    public class MKParser
    {
        public static int gtinLength = 14;     //Внутренний идентификатор, присваиваемый изделию.
        public static int serialLength = 20;   //Уникальный порядковый номер средства идентификации.
        public static int mkShortKeyLength = 4;   //Короткий ключ, 4 байта
        public static int mk88KeyLength = 88;  //Цифровая подпись,88 байта для code88
        public static int mk44KeyLength = 44;  //Цифровая подпись,44 байта для code44
        public static int priceLength = 6;  //01 04601234567890 21 abcde1234554322 8005 150000
        public static int field91Length = 4;  //(Криптохвост контрольный ключ ЭП)

        public static string gtinAI = "01";  //Внутренний идентификатор, присваиваемый изделию.
        public static int gtinAILength = 2;  //Внутренний идентификатор, присваиваемый изделию.
        public static string serialAI = "21";  //Уникальный порядковый номер средства идентификации.
        public static int serialAILength = 2;  //Уникальный порядковый номер средства идентификации.
        public static string field912AI = "91";  //(Криптохвост контрольный ключ ЭП)
        public static int field91AILength = 2;  //(Криптохвост контрольный ключ ЭП)
        public static string field92AI = "92";  //(Криптохвост контрольный ключ ЭП)
        public static int field92AILength = 2;  //(Криптохвост контрольный ключ ЭП)
        public static string field93AI = "93";  //(Криптохвост контрольный ключ ЭП)
        public static int field93AILength = 2;  //(Криптохвост контрольный ключ ЭП)
        public static string priceAI = "8005";  //(Цена единицы товара)
        public static int priceAILength = 4;  //(Цена единицы товара)

        /// <summary>
        /// Length of a short marking code: 14 GTIN digits, 11 serial characters and a 4-character
        /// key (14 + 11 + 4 = 29).
        /// </summary>
        public static int ShortCodeMaxLiength = 29;                     //Максимальная длина кода КМ (короткого)

        public string SourceMK { get; set; }
        /// <summary>
        /// Holds the result of the latest ParseMK call in static state shared by all callers and
        /// threads.
        /// </summary>
        public static class MK                         //Статический класс МК, включающий все его поля, в т.ч. составные
        {
            public static string MKCode2000 { get; set; }//Код МК полностью в строковом представлении
            public static int MKCodeType { get; set; }//Тип кода 
            public static string MKCodeIs { get; set; }//Человекопонятное описание вида кода
            public static string gtin { get; set; }//Внутренний идентификатор, присваиваемый изделию.
            public static string serial { get; set; }//Уникальный порядковый номер средства идентификации.
            public static string price { get; set; }//Цена единицы товара
            public static string key { get; set; }//Ключ
            public static string ai91 { get; set; }
            public static string ai92 { get; set; }
            public static string ai93 { get; set; }

            public static int offset91 { get; set; }
            public static int offset92 { get; set; }
            public static int offset93 { get; set; }

            public static int MKCheckingType { get; set; }
            public static string MKtag2101 { get; set; }
            public static int MKtype2100 { get; set; }
        }

        public int field93AIPosition = 0;
        public int field92AIPosition = 0;
        public int field91AIPosition = 0;
        /// <summary>
        /// Очистка полей с информацией о коде
        /// </summary>
        public static void ClearMKResult()
        {
            MKParser.MK.MKCode2000 = "Unknown";     //Код МК полностью в строковом представлении
            MKParser.MK.MKCodeType = 1300;     //Тип кода 
            MKParser.MK.MKtag2101 = "";
            MKParser.MK.MKtype2100 = 0;
            MKParser.MK.MKCodeIs = "";
            MKParser.MK.gtin = "";     //Внутренний идентификатор, присваиваемый изделию.
            MKParser.MK.serial = "";     //Уникальный порядковый номер средства идентификации.
            MKParser.MK.price = "";     //Цена единицы товара
            MKParser.MK.key = "";       //Криптохвост (Подпись)
            MKParser.MK.ai91 = "";
            MKParser.MK.ai92 = "";
            MKParser.MK.ai93 = "";

            MKParser.MK.offset91 = 0;
            MKParser.MK.offset92 = 0;
            MKParser.MK.offset93 = 0;

            MKParser.MK.MKCheckingType = 0;
        }

        /// <summary>
        /// Поиск в строке сканированной информации кода КМ (Короткий код и КТ-МИ)
        /// </summary>
        /// <param name="sourceMK">Разбираемый код</param>
        /// <param name="groupSeparator">Тип кода (если 0 то короткий код КМ, если 1 то КТ-МИ)</param>
        /// <param name="GSbyte">Разделитель кода</param>
        public static bool ParseMK(string sourceMK, bool groupSeparator, byte GSbyte)
        {
            // Resets every field first so nothing from an earlier scan survives a failed or
            // partial parse.
            ClearMKResult();
            bool res = false;
            if (groupSeparator)
            {
                var parsed = GS1Parser.Parse((sourceMK.Replace("\\u001d", $"{(char)29}") + "\r\n").Replace(']', (char)29), false);
                if (parsed.Values.Count > 0)
                {
                    int offset = 0;
                    int GS1SepCount = 0;
                    for (int i = 0; i < parsed.Values.Count; i++)
                    {
                        // Contains is used, so any AI whose text includes "01" takes this branch;
                        // the order of these branches decides which AI wins.
                        if (parsed.ElementAt(i).Key.ToString().Contains("01"))  //Тип GTIN, если код КТ-МИ то 01...
                        {
                            MK.gtin = parsed.ElementAt(i).Value;
                            // The offset counts AI plus value lengths of the fields before the
                            // crypto tail, so that offset91 can point into the raw code.
                            offset += MK.gtin.Length + (parsed.ElementAt(i).Key).LengthOfAI; //Длина AI 2
                            GS1SepCount++;
                        }
                        else if (parsed.ElementAt(i).Key.ToString().Contains("21")) //Тип Serial, если код КТ-МИ то 21...
                        {
                            MK.serial = parsed.ElementAt(i).Value;
                            offset += MK.serial.Length + (parsed.ElementAt(i).Key).LengthOfAI;//Длина AI 2
                        }
                        else if (parsed.ElementAt(i).Key.ToString().Contains("8005")) //Тип price, если код КТ-МИ то 8005...
                        {
                            MK.price = parsed.ElementAt(i).Value;
                            offset += MK.price.Length + (parsed.ElementAt(i).Key).LengthOfAI;
                            GS1SepCount++;
                        }
                        else if (parsed.ElementAt(i).Key.ToString() != null && (!parsed.ElementAt(i).Key.ToString().Contains("91") && !parsed.ElementAt(i).Key.ToString().Contains("92") && !parsed.ElementAt(i).Key.ToString().Contains("93")))
                        {
                            offset += parsed.ElementAt(i).Value.Length + (parsed.ElementAt(i).Key).LengthOfAI;
                            GS1SepCount++;
                        }
                        else if (parsed.ElementAt(i).Key.ToString().Contains("91"))
                        {
                            MK.ai91 = parsed.ElementAt(i).Value;
                            MK.key = MK.ai91;
                            // Adds one GS per separated field before AI 91, giving the position of
                            // AI 91 in the raw string.
                            MK.offset91 = offset + GS1SepCount;
                        }
                        else if (parsed.ElementAt(i).Key.ToString().Contains("92"))
                        {
                            MK.ai92 = parsed.ElementAt(i).Value;
                            MK.key = MK.ai92;
                            // Derived from offset91, not counted from the input: with offset91 =
                            // 40 this gives 47.
                            MK.offset92 = MK.offset91 + 7;      //Длина AI 91 + GS
                        }
                        else if (parsed.ElementAt(i).Key.ToString().Contains("93"))
                        {
                            MK.ai93 = parsed.ElementAt(i).Value;
                            MK.key = MK.ai93;
                        }
                        else
                        {
                            MK.MKCodeType = 1300;
                            MK.MKCodeIs = "Unknown";
                            return false;
                        }
                        // Set inside the loop, so it is only assigned when at least one AI was
                        // parsed.
                        MK.MKCode2000 = sourceMK;
                    }
                    // The signature type is chosen only by the length of the last of AI 91/92/93
                    // seen, since each overwrites MK.key.
                    if (MK.key.Length == 4)
                    {
                        MK.MKCodeType = 1305;
                        MK.MKCheckingType = 0;
                        MK.MKCodeIs = "Code 4 OISM";
                        MK.MKtype2100 = 5;
                    }
                    else if (MK.key.Length == 44)
                    {
                        // A 44-character Base64 key decodes to 32 bytes: 28 data bytes followed by
                        // a 4-byte CRC32 (44 / 4 * 3 = 33, minus one padding byte).
                        byte[] decodedKey = Convert.FromBase64String(MKParser.MK.key);  //раскодируем строку из 44 символов
                        byte[] keyData = new byte[28];                                 //создадим массив в 28 элементов (нужен для crc32)
                        for (int i = 0; i < keyData.Length; i++)
                        {
                            keyData[i] = 0x20;
                        }
                        byte[] keyCrc = new byte[4];
                        for (int i = 0; i < keyCrc.Length; i++)
                        {
                            keyCrc[i] = 0x20;
                        }
                        Buffer.BlockCopy(decodedKey, 0, keyData, 0, 28);        //делаем копию первых 28 элементов из base64
                        Buffer.BlockCopy(decodedKey, decodedKey.Length - 4, keyCrc, 0, 4);         //делаем копию последних 4 элементов из base64
                        // BitConverter gives little-endian bytes on the usual platforms, so the
                        // trailing 4 bytes must hold the CRC in that byte order to be classed as
                        // OISM; otherwise the key counts as FM.
                        if (BitConverter.GetBytes(Crc32Algorithm.Compute(keyData)).SequenceEqual(keyCrc))  //сравниваем результат crc32 и последних 4 элементов base64, если все ок то код OISM
                        {
                            MK.MKCodeType = 1305;
                            MK.MKCheckingType = 0;
                            MK.MKCodeIs = "Code 44 OISM";
                            MK.MKtype2100 = 3;
                        }
                        else
                        {
                            MK.MKCodeType = 1305;
                            MK.MKCheckingType = 1;
                            MK.MKCodeIs = "Code 44 FM";
                            MK.MKtype2100 = 4;
                        }
                    }
                    else if (MK.key.Length == 88)
                    {
                        MK.MKCodeType = 1305;
                        MK.MKCheckingType = 1;
                        MK.MKCodeIs = "Code 88 FM";
                        MK.MKtype2100 = 2;
                    }
                    else if (MK.key.Length < 4 && MK.gtin.Length == 14)
                    {
                        MK.MKCodeType = 1304;
                        MK.MKCodeIs = "Unknown";
                    }
                    // Tag 2101 is rebuilt as "01" + GTIN + "21" + serial, without price or crypto
                    // fields.
                    MK.MKtag2101 = gtinAI + MK.gtin + serialAI + MK.serial;
                    return true;
                }
                MK.MKCodeType = 1300;
                MK.MKCodeIs = "Unknown";
                return false;
            }
            else
            {
                // Without group separators the code is classified only by its length, checked in
                // this order.
                if (sourceMK.Length == 8 && IsValidEan(sourceMK, 8))   //проверяем код EAN на совпадение с адреснфй таблицей, 8 знаков
                {
                    MK.MKCodeType = 1301;
                    MK.MKCodeIs = "EAN-8";
                    MK.MKCode2000 = sourceMK;
                    MK.MKtag2101 = sourceMK;
                    res = true;
                }
                else if (sourceMK.Length == 13 && IsValidEan(sourceMK, 13) && !res)    //проверяем код EAN на совпадение с адреснфй таблицей, 13 знаков
                {
                    MK.MKCodeType = 1302;
                    MK.MKCodeIs = "EAN-13";
                    MK.MKCode2000 = sourceMK;
                    MK.MKtag2101 = sourceMK;
                    res = true;
                }
                else if (sourceMK.Length == 14 && IsValidEan(sourceMK, 14) && !res) //проверяем код EAN на совпадение с адреснфй таблицей, 14 знаков
                {
                    MK.MKCodeType = 1303;
                    MK.MKCodeIs = "ITF-14";
                    MK.MKCode2000 = sourceMK;
                    MK.MKtag2101 = sourceMK;
                    res = true;
                }
                else if (sourceMK.Length == 29 && !res) //проверяем код ШК на совпадение со шк КМ
                {
                    // If the first 14 characters fail the check digit, gtin stays empty; the
                    // serial and the key keep their fixed positions.
                    if (IsValidEan(sourceMK.Substring(0, 14), 14))
                        MK.gtin = sourceMK.Substring(0, 14);//Внутренний идентификатор, присваиваемый изделию.
                    MK.MKCode2000 = sourceMK;
                    MK.MKCodeIs = "KMK";
                    MK.MKCodeType = 1306;
                    MK.MKtype2100 = 1;
                    // Serial is the 11 characters between the GTIN and the 4-character key (29 - 4
                    // - 14 = 11).
                    MK.serial = sourceMK.Substring(14, (sourceMK.Length - 4) - 14); //Уникальный порядковый номер средства идентификации.
                    MK.key = sourceMK.Substring(MK.serial.Length + gtinLength, 4);//Ключ
                    if (MK.key.Length == 4)
                    {
                        MK.MKtag2101 = gtinAI + MK.gtin + serialAI + MK.serial;
                        res = true;
                    }
                    else
                        res = false;
                }
                else if (sourceMK.Length == 20 && !res) //проверяем код ШК на совпадение со КТ-МО
                {
                    // Pattern: 2 non-space chars, '-', 6 digits, '-', 10 non-space chars, 20
                    // characters in all.
                    Regex ct_mo = new Regex(@"^\S{2}(?:-)\d{6}(?:-)\S{10}");
                    if (Regex.IsMatch(sourceMK, ct_mo.ToString()))
                    {
                        MK.MKCode2000 = sourceMK;
                        MK.MKCodeIs = "КТ-МИ";
                        MK.MKCodeType = 1307;
                        MK.MKtag2101 = sourceMK;
                        res = true;
                    }
                }
                else if (sourceMK.Length == 68 && !res) //проверяем код ШК на совпадение с ЕГАИС 2.0
                {
                    MK.MKCode2000 = sourceMK;
                    MK.MKCodeIs = "EGAIS 2.0";
                    MK.MKCodeType = 1308;
                    MK.MKtag2101 = sourceMK;
                    res = true;
                }
                else if (sourceMK.Length == 150)//проверяем код ШК на совпадение с ЕГАИС 3.0
                {
                    MK.MKCode2000 = sourceMK;
                    MK.MKCodeIs = "EGAIS 3.0";
                    MK.MKCodeType = 1309;
                    MK.MKtag2101 = sourceMK;
                    res = true;
                }
                else
                {
                    MK.MKCode2000 = sourceMK;
                    MK.MKCodeType = 1300;
                    MK.MKCodeIs = "Unknown";
                    MK.MKtag2101 = sourceMK;
                    res = false;
                }
            }
            return res;
        }

        /// <summary>
        /// Проверка EAN кодов
        /// </summary>
        /// <param name="eanBarcode">Десериализированный код</param> 
        /// <param name="length">Необходимая длина</param> 
        private static bool IsValidEan(string eanBarcode, int length)
        {
            // A code with a character other than a digit is not a valid EAN.
            if (eanBarcode.Length != length || eanBarcode.Any(c => c < '0' || c > '9'))
            {
                return false;
            }

            int[] eanIntArray = eanBarcode.Select(c => int.Parse(c.ToString(CultureInfo.InvariantCulture))).ToArray();

            // Weights are counted from the left, so they alternate to give the check digit weight
            // 1. For EAN-13 the first digit gets weight 1; for EAN-8 and ITF-14 it gets 3.
            int weightOne = length % 2 == 0 ? 3 : 1;
            int weightTwo = (weightOne == 3) ? 1 : 3;

            // Example for EAN-13 4006381333931: the weighted sum of the first 12 digits is 89, and
            // (10 - 89 % 10) % 10 = 1, which matches the last digit.
            return eanIntArray.Last() == (10 - eanIntArray
                   .Take(length - 1)
                   .Select((c, ci) => c * (ci % 2 == 0 ? weightOne : weightTwo))
                   .Sum() % 10) % 10;
        }
    }
}
