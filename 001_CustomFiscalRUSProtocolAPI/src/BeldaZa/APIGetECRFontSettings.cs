/*
 * Decodes five packed 32-bit font words, each into a size from 0 to 7 and a half-height flag. The
 * caller fills each raw FontSizeGroupN word. The FontSizeN and FontSizeGroupNHalfHeight getters
 * read that word on every access, so they follow later changes to it. GetFontSize takes bits 16 to
 * 18 through the third byte of the word, and GetBit tests bit 22 for half height.
 */
using System;
using System.Text;

namespace Custom.Fiscal.RUSProtocolAPI.BeldaZa
{
    public class APIGetECRFontSettings : APIBaseResponse
    {
        public APIGetECRFontSettings(int errorCodeValue) : base(errorCodeValue)
        {
        }

        /// <summary>
        /// Copies only the error code and description, and null falls back to the generic error.
        /// The five raw words start at zero, so every derived size is 0 and every half-height flag
        /// is false.
        /// </summary>
        public APIGetECRFontSettings(APIBaseResponse baseResponse) : base(GlobalConst.E_GENERIC_ERROR)
        {
            ErrorCode = baseResponse == null ? GlobalConst.E_GENERIC_ERROR : baseResponse.ErrorCode;
            ErrorDescription = baseResponse == null ? String.Empty : baseResponse.ErrorDescription;
        }
        /// <summary>
        /// Raw word for group 1. Size comes from bits 16 to 18 and half height from bit 22.
        /// </summary>
        public UInt32 FontSizeGroup1
        {
            get;
            set;
        }
        /// <summary>
        /// Bit 22 lies outside the size bits, so the two values are read independently. For
        /// example, 0x00450000 gives size 5 and half height true.
        /// </summary>
        public Boolean FontSizeGroup1HalfHeight
        {
            get
            {
                return GetBit(FontSizeGroup1, 22);
            }
        }

        /// <summary>
        /// Recomputed from FontSizeGroup1 on each read.
        /// </summary>
        public Int32 FontSize1
        {
            get
            {
                return GetFontSize(FontSizeGroup1);
            }

            set
            {
            }
        }

        /// <summary>
        /// Same layout as group 1: size in bits 16 to 18, half height in bit 22.
        /// </summary>
        public UInt32 FontSizeGroup2
        {
            get;
            set;
        }
        public Boolean FontSizeGroup2HalfHeight
        {
            get
            {
                return GetBit(FontSizeGroup2, 22);
            }
        }

        /// <summary>
        /// Derived from FontSizeGroup2 on each read, in the range 0 to 7.
        /// </summary>
        public Int32 FontSize2
        {
            get
            {
                return GetFontSize(FontSizeGroup2);
            }

            set
            {
            }
        }

        /// <summary>
        /// Same layout as the other groups.
        /// </summary>
        public UInt32 FontSizeGroup3
        {
            get;
            set;
        }
        public Boolean FontSizeGroup3HalfHeight
        {
            get
            {
                return GetBit(FontSizeGroup3, 22);
            }
        }

        public Int32 FontSize3
        {
            get
            {
                return GetFontSize(FontSizeGroup3);
            }

            set
            {
            }
        }

        public UInt32 FontSizeGroup4
        {
            get;
            set;
        }
        public Boolean FontSizeGroup4HalfHeight
        {
            get
            {
                return GetBit(FontSizeGroup4, 22);
            }
        }

        public Int32 FontSize4
        {
            get
            {
                return GetFontSize(FontSizeGroup4);
            }

            set
            {
            }
        }

        /// <summary>
        /// Same layout as the other groups. A value of 0x00400000, for example, gives size 0 with
        /// half height true.
        /// </summary>
        public UInt32 FontSizeGroup5
        {
            get;
            set;
        }
        public Boolean FontSizeGroup5HalfHeight
        {
            get
            {
                return GetBit(FontSizeGroup5, 22);
            }
        }

        public Int32 FontSize5
        {
            get
            {
                return GetFontSize(FontSizeGroup5);
            }

            set
            {
            }
        }

        #region Private methods
        /// <summary>
        /// BitConverter.GetBytes follows the machine byte order, so on a little-endian host
        /// bytes[2] holds bits 16 to 23 of value. Its low three bits are weighted 1, 2 and 4,
        /// giving 0 to 7. For example, 0x00050000 sets bits 0 and 2 of bytes[2], so the result is 1
        /// + 4 = 5.
        /// </summary>
        private Int32 GetFontSize(UInt32 value)
        {
            Int32 result = 0;
            Byte[] bytes = BitConverter.GetBytes(value);
            Boolean bit1 = GetBits(bytes[2], 0);
            Boolean bit2 = GetBits(bytes[2], 1);
            Boolean bit3 = GetBits(bytes[2], 2);

            if (bit1) { result++; }
            if (bit2) { result += 2; }
            if (bit3) { result += 4; }
            return result;
        }

        /// <summary>
        /// The switch turns bitPosition into a one-bit mask, and the method reports whether that
        /// bit is set in value. Positions 0 to 30 have a mask. For any other position the mask
        /// stays 0, and since value &amp; 0 equals 0, the comparison returns true. This class
        /// passes only 22.
        /// </summary>
        private Boolean GetBit(UInt32 value, Int32 bitPosition)
        {
            UInt32 selector = 0;
            switch (bitPosition)
            {
                case 0: selector = 0x00000001; break;
                case 1: selector = 0x00000002; break;
                case 2: selector = 0x00000004; break;
                case 3: selector = 0x00000008; break;
                case 4: selector = 0x00000010; break;
                case 5: selector = 0x00000020; break;
                case 6: selector = 0x00000040; break;
                case 7: selector = 0x00000080; break;
                case 8: selector = 0x00000100; break;
                case 9: selector = 0x00000200; break;
                case 10: selector = 0x00000400; break;
                case 11: selector = 0x00000800; break;
                case 12: selector = 0x00001000; break;
                case 13: selector = 0x00002000; break;
                case 14: selector = 0x00004000; break;
                case 15: selector = 0x00008000; break;
                case 16: selector = 0x00010000; break;
                case 17: selector = 0x00020000; break;
                case 18: selector = 0x00040000; break;
                case 19: selector = 0x00080000; break;
                case 20: selector = 0x00100000; break;
                case 21: selector = 0x00200000; break;
                case 22: selector = 0x00400000; break;
                case 23: selector = 0x00800000; break;
                case 24: selector = 0x01000000; break;
                case 25: selector = 0x02000000; break;
                case 26: selector = 0x04000000; break;
                case 27: selector = 0x08000000; break;
                case 28: selector = 0x10000000; break;
                case 29: selector = 0x20000000; break;
                case 30: selector = 0x40000000; break;
            }

            if ((value & selector) == selector)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// A public static test of one bit in a byte, which GetFontSize uses for bits 0 to 2 of the
        /// third byte. For example, data 0x05 with bitNumber 2 gives 0x05 &amp; 0x04, which is
        /// nonzero, so the result is true.
        /// </summary>
        public static Boolean GetBits(Byte data, Int32 bitNumber)
        {
            return (data & (1 << bitNumber)) != 0;
        }
        #endregion
    }
}
