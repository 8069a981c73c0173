using Custom.Fiscal.RUSProtocolAPI.BeldaZa;
using Custom.Fiscal.RUSProtocolAPI.Log;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Custom.Fiscal.RUSProtocolAPI.PrinterCodePages
{
    /// <summary>
    /// Garravio which encapsulates ones-to-one conversion tables Unicode (windows-1251) <-> Ascii (ibm866, DOS866) code pages 
    /// for converting Unicode to Ascii and back.
    /// </summary>
    public static class GarraVio
    {
        /// <summary>
        /// Code page list for converting string (unicode) to byte array (ascii) and back
        /// char -> ascii  and  ascii -> char.
        /// </summary>
        private static CodePageItem[] codePageList;

        /// <summary>
        /// Initializes the garravio and conversion tables.
        /// </summary>
        public static void InitializeGarraVio()
        {
            // Must be called before any conversion; until then codePageList is null and every
            // lookup of a char above 127 throws.
            codePageList = null;
            // Mappings must stay one-to-one in both directions, because each lookup returns the
            // first match found by linear search.
            codePageList = new CodePageItem[]
            {   
                new CodePageItem(0xA0, 0xFF), 
                new CodePageItem(0xA4, 0xFD), 
                new CodePageItem(0xB0, 0xF8), 
                new CodePageItem(0xB7, 0xFA), 
                new CodePageItem(0x401, 0xF0), 
                new CodePageItem(0x404, 0xF2), 
                new CodePageItem(0x407, 0xF4), 
                new CodePageItem(0x40E, 0xF6),
                new CodePageItem(0x410, 0x80), 
                new CodePageItem(0x411, 0x81), 
                new CodePageItem(0x412, 0x82), 
                new CodePageItem(0x413, 0x83), 
                new CodePageItem(0x414, 0x84), 
                new CodePageItem(0x415, 0x85), 
                new CodePageItem(0x416, 0x86), 
                new CodePageItem(0x417, 0x87), 
                new CodePageItem(0x418, 0x88), 
                new CodePageItem(0x419, 0x89), 
                new CodePageItem(0x41A, 0x8A), 
                new CodePageItem(0x41B, 0x8B), 
                new CodePageItem(0x41C, 0x8C), 
                new CodePageItem(0x41D, 0x8D), 
                new CodePageItem(0x41E, 0x8E), 
                new CodePageItem(0x41F, 0x8F), 
                new CodePageItem(0x420, 0x90), 
                new CodePageItem(0x421, 0x91), 
                new CodePageItem(0x422, 0x92), 
                new CodePageItem(0x423, 0x93), 
                new CodePageItem(0x424, 0x94), 
                new CodePageItem(0x425, 0x95), 
                new CodePageItem(0x426, 0x96), 
                new CodePageItem(0x427, 0x97), 
                new CodePageItem(0x428, 0x98), 
                new CodePageItem(0x429, 0x99), 
                new CodePageItem(0x42A, 0x9A), 
                new CodePageItem(0x42B, 0x9B), 
                new CodePageItem(0x42C, 0x9C), 
                new CodePageItem(0x42D, 0x9D),    
                new CodePageItem(0x42E, 0x9E), 
                new CodePageItem(0x42F, 0x9F), 
                new CodePageItem(0x430, 0xA0), 
                new CodePageItem(0x431, 0xA1), 
                new CodePageItem(0x432, 0xA2), 
                new CodePageItem(0x433, 0xA3), 
                new CodePageItem(0x434, 0xA4), 
                new CodePageItem(0x435, 0xA5), 
                new CodePageItem(0x436, 0xA6), 
                new CodePageItem(0x437, 0xA7), 
                new CodePageItem(0x438, 0xA8),
                new CodePageItem(0x439, 0xA9),
                new CodePageItem(0x43A, 0xAA),
                new CodePageItem(0x43B, 0xAB), 
                new CodePageItem(0x43C, 0xAC), 
                new CodePageItem(0x43D, 0xAD), 
                new CodePageItem(0x43E, 0xAE), 
                new CodePageItem(0x43F, 0xAF),
                new CodePageItem(0x440, 0xE0), 
                new CodePageItem(0x441, 0xE1), 
                new CodePageItem(0x442, 0xE2), 
                new CodePageItem(0x443, 0xE3), 
                new CodePageItem(0x444, 0xE4), 
                new CodePageItem(0x445, 0xE5), 
                new CodePageItem(0x446, 0xE6), 
                new CodePageItem(0x447, 0xE7), 
                new CodePageItem(0x448, 0xE8), 
                new CodePageItem(0x449, 0xE9), 
                new CodePageItem(0x44A, 0xEA), 
                new CodePageItem(0x44B, 0xEB), 
                new CodePageItem(0x44C, 0xEC), 
                new CodePageItem(0x44D, 0xED), 
                new CodePageItem(0x44E, 0xEE), 
                new CodePageItem(0x44F, 0xEF),
                new CodePageItem(0x451, 0xF1),
                new CodePageItem(0x454, 0xF3), 
                new CodePageItem(0x457, 0xF5), 
                new CodePageItem(0x45E, 0xF7), 
                new CodePageItem(0x2116, 0xFC),
                new CodePageItem(0x2219, 0xF9), 
                new CodePageItem(0x221A, 0xFB), 
                new CodePageItem(0x2500, 0xC4), 
                new CodePageItem(0x2502, 0xB3), 
                new CodePageItem(0x250C, 0xDA), 
                new CodePageItem(0x2510, 0xBF), 
                new CodePageItem(0x2514, 0xC0), 
                new CodePageItem(0x2518, 0xD9), 
                new CodePageItem(0x251C, 0xC3), 
                new CodePageItem(0x2524, 0xB4), 
                new CodePageItem(0x252C, 0xC2), 
                new CodePageItem(0x2534, 0xC1), 
                new CodePageItem(0x253C, 0xC5), 
                new CodePageItem(0x2550, 0xCD), 
                new CodePageItem(0x2551, 0xBA), 
                new CodePageItem(0x2552, 0xD5), 
                new CodePageItem(0x2553, 0xD6), 
                new CodePageItem(0x2554, 0xC9), 
                new CodePageItem(0x2555, 0xB8), 
                new CodePageItem(0x2556, 0xB7), 
                new CodePageItem(0x2557, 0xBB), 
                new CodePageItem(0x2558, 0xD4), 
                new CodePageItem(0x2559, 0xD3), 
                new CodePageItem(0x255A, 0xC8), 
                new CodePageItem(0x255B, 0xBE), 
                new CodePageItem(0x255C, 0xBD), 
                new CodePageItem(0x255D, 0xBC), 
                new CodePageItem(0x255E, 0xC6), 
                new CodePageItem(0x255F, 0xC7), 
                new CodePageItem(0x2560, 0xCC), 
                new CodePageItem(0x2561, 0xB5), 
                new CodePageItem(0x2562, 0xB6), 
                new CodePageItem(0x2563, 0xB9), 
                new CodePageItem(0x2564, 0xD1), 
                new CodePageItem(0x2565, 0xD2), 
                new CodePageItem(0x2566, 0xCB), 
                new CodePageItem(0x2567, 0xCF), 
                new CodePageItem(0x2568, 0xD0), 
                new CodePageItem(0x2569, 0xCA), 
                new CodePageItem(0x256A, 0xD8), 
                new CodePageItem(0x256B, 0xD7), 
                new CodePageItem(0x256C, 0xCE), 
                new CodePageItem(0x2580, 0xDF), 
                new CodePageItem(0x2584, 0xDC), 
                new CodePageItem(0x2588, 0xDB), 
                new CodePageItem(0x258C, 0xDD), 
                new CodePageItem(0x2590, 0xDE), 
                new CodePageItem(0x2591, 0xB0), 
                new CodePageItem(0x2592, 0xB1), 
                new CodePageItem(0x2593, 0xB2), 
                new CodePageItem(0x25A0, 0xFE)
            };
        }

        /// <summary>
        /// Gets the bytes from string (encoding string to byte array).
        /// </summary>
        /// <param name="text">The text to encode to byte array.</param>
        /// <returns>Encoded byte array</returns>
        public static byte[] GetBytesFromString(string text)
        {
            List<byte> byteList = new List<byte>();
            if (!string.IsNullOrEmpty(text))
            {
                char[] charList = text.ToCharArray();
                for (int i = 0; i < charList.Length; i++)
                {
                    // A char always fits in an int, so this test always passes and the '?' branch
                    // is never used.
                    if (Convert.ToInt32(charList[i]) <= Int32.MaxValue)
                    {
                        byteList.Add(GetAsciiValue(Convert.ToInt32(charList[i])));
                    }
                    else
                    {
                        byteList.Add(GetAsciiValue(Convert.ToInt32('?')));
                    }
                }
            }

            return byteList.ToArray();
        }

        /// <summary>
        /// Gets the bytes from length prefixed string (encoding string to byte array with 2 bytes length prefix).
        /// </summary>
        /// <param name="text">The text.</param>
        /// <returns></returns>
        public static byte[] GetBytesFromLengthPrefixedString(string text)
        {
            List<byte> byteList = new List<byte>();
            // The 2-byte prefix counts characters, not bytes; this is the same because each char
            // becomes exactly one byte. text must not be null here, since Length is read before
            // the null check.
            byteList.AddRange(BeldaZaProtocolParser.ConvertIntToByteArray((short)text.Length, 2));
            if (!string.IsNullOrEmpty(text))
            {
                char[] charList = text.ToCharArray();
                for (int i = 0; i < charList.Length; i++)
                {
                    if (Convert.ToInt32(charList[i]) <= Int32.MaxValue)
                    {
                        byteList.Add(GetAsciiValue(Convert.ToInt32(charList[i])));
                    }
                    else
                    {
                        byteList.Add(GetAsciiValue(Convert.ToInt32('?')));
                    }
                }
            }

            return byteList.ToArray();
        }

        /// <summary>
        /// Gets the bytes from length prefixed string (encoding string to byte array with 2 bytes length prefix).
        /// </summary>
        /// <param name="text">The text.</param>
        /// <returns></returns>
        public static byte[] GetBytesFromLengthPrefixedStringWithStyle(int font, string text)
        {
            List<byte> byteList = new List<byte>();
            if (!string.IsNullOrEmpty(text))
            {
                char[] charList = text.ToCharArray();

                // 1,2,3,4,5 - normal
                // 10 - bold
                // 11 - italic
                // 12 - underline
                // 13 - bold italic
                if (font > 0 && font < 6)
                {
                    byteList.Add(Convert.ToByte(font));
                }
                else
                {
                    switch (font)
                    {
                        case 10: byteList.Add(0x10);
                            break;
                        case 11: byteList.Add(0x11);
                            break;
                        case 12: byteList.Add(0x12);
                            break;
                        case 13: byteList.Add(0x13);
                            break;
                    }
                }

                for (int i = 0; i < charList.Length; i++)
                {
                    if (Convert.ToInt32(charList[i]) <= Int32.MaxValue)
                    {
                        byteList.Add(GetAsciiValue(Convert.ToInt32(charList[i])));
                    }
                    else
                    {
                        byteList.Add(GetAsciiValue(Convert.ToInt32('?')));
                    }
                }
            }

            // The 2-byte prefix counts the bytes written after it.
            byteList.InsertRange(0, BeldaZaProtocolParser.ConvertIntToByteArray((short)byteList.Count, 2));
            return byteList.ToArray();
        }
        public static byte[] GetBytesFromLengthPrefixedStringWithSizeAndStyle(int size, int style, string text)
        {
            List<byte> byteList = new List<byte>();
            if (!string.IsNullOrEmpty(text))
            {
                char[] charList = text.ToCharArray();

                // Convert.ToByte throws OverflowException for a size outside 0-255.
                byteList.Add(Convert.ToByte(size));
                switch (style)
                {
                    case 10:
                        byteList.Add(0x10);
                        break;
                    case 11:
                        byteList.Add(0x11);
                        break;
                    case 12:
                        byteList.Add(0x12);
                        break;
                    case 13:
                        byteList.Add(0x13);
                        break;
                }

                for (int i = 0; i < charList.Length; i++)
                {
                    if (Convert.ToInt32(charList[i]) <= Int32.MaxValue)
                    {
                        byteList.Add(GetAsciiValue(Convert.ToInt32(charList[i])));
                    }
                    else
                    {
                        byteList.Add(GetAsciiValue(Convert.ToInt32('?')));
                    }
                }
            }

            // The 2-byte prefix counts the bytes written after it.
            byteList.InsertRange(0, BeldaZaProtocolParser.ConvertIntToByteArray((short)byteList.Count, 2));
            return byteList.ToArray();
        }

        /// <summary>
        /// Gets the byte representation (code) of the specified char.
        /// </summary>
        /// <param name="charVal">The char value to convert to code value.</param>
        /// <returns>
        /// char code in Ascii code page if char was found in the conversion table, otherwise the code of question char (?) will be returned.
        /// </returns>
        public static byte GetByteFromChar(char charVal)
        {
            byte res = 0;
            try
            {
                res = GetAsciiValue(Convert.ToInt32(charVal));
            }
            catch (Exception ex)
            {
                // Convert.ToInt32 of a char does not throw, so the '?' fallback can only follow an
                // uninitialised table.
                AppLog.LogMessageOnFile(ex);
                res = GetAsciiValue(Convert.ToInt32('?'));
            }

            return res;
        }

        /// <summary>
        /// Gets the unicode char code from the specified ASCII value to convert.
        /// </summary>
        /// <param name="asciiVal">The ASCII value to convert to char code.</param>
        /// <returns>Char code in Unicode code page if the ASCII code was found in the conversion table; otherwise the code of question char (?) will be returned.</returns>
        public static int GetUnicodeIntFromByte(int asciiVal)
        {
            int res = 0;
            try
            {
                // Convert.ToByte throws for values outside 0-255; those are logged and mapped to
                // '?'.
                res = GetUnicodeValue(Convert.ToByte(asciiVal));
            }
            catch (Exception ex)
            {
                AppLog.LogMessageOnFile(ex);
                res = GetUnicodeValue(Convert.ToByte('?'));
            }

            return res;
        }

        /// <summary>
        /// Gets the unicode string from the set of specified ASCII values to convert.
        /// </summary>
        /// <param name="sourceStream">The result array byte value to convert to unicode string.</param>
        /// <returns>Unicode string.</returns>
        public static string GetUnicodeStringFromBytes(byte[] sourceStream)
        {
            StringBuilder sb = new StringBuilder();
            if (sourceStream != null)
            {
                for (int i = 0; i < sourceStream.Length; i++)
                {
                    int unicodeVal = GetUnicodeIntFromByte(sourceStream[i]);
                    // A zero byte becomes code 0 and is dropped, so NUL bytes never appear in the
                    // returned string.
                    if (unicodeVal > 0)
                    {
                        sb.Append(Convert.ToChar(unicodeVal));
                    }
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Gets the ASCII value to.
        /// </summary>
        /// <param name="unicodeVal">The unicode value.</param>
        /// <returns>Byte code for Ascii code page (ibm866, DOS866) of the char if char was found in conversion table; otherwise question char (?) will be returned.</returns>
        private static byte GetAsciiValue(int unicodeVal)
        {
            // Codes below 128 pass through unchanged, so 7-bit ASCII is identical in both code
            // pages.
            if (unicodeVal < 128)
            {
                return Convert.ToByte(unicodeVal);
            }

            for (int i = 0; i < codePageList.Length; i++)
            {
                CodePageItem currCodePageItem = codePageList[i];
                if (currCodePageItem.UnicodeValue == unicodeVal)
                {
                    return currCodePageItem.AsciiValue;
                }
            }

            // 0x3F is '?', the substitute for any character missing from the table.
            return 0x3F;
        }

        /// <summary>
        /// Gets the unicode value.
        /// </summary>
        /// <param name="asciiVal">The ASCII value.</param>
        /// <returns>Char code for Unicode code page (windows-1251) of the char if char was found in conversion table; otherwise question char (?) will be returned.</returns>
        private static int GetUnicodeValue(byte asciiVal)
        {
            // Bytes above 127 with no entry in the table, such as 0xB0-0xDF gaps, decode to '?'.
            if (asciiVal < 128)
            {
                return Convert.ToInt32(asciiVal);
            }

            for (int i = 0; i < codePageList.Length; i++)
            {
                CodePageItem currCodePageItem = codePageList[i];
                if (currCodePageItem.AsciiValue == asciiVal)
                {
                    return currCodePageItem.UnicodeValue;
                }
            }

            return 0x3F;
        }
    }
}
