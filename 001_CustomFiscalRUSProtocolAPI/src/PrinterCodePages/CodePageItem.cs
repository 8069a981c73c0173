using System.Text;

namespace Custom.Fiscal.RUSProtocolAPI.PrinterCodePages
{
    /// <summary>
    /// Element of the one-to-one conversion table Unicode (windows-1251) <-> Ascii (ibm866) code pages.
    /// </summary>
    public class CodePageItem
    {
        private int unicodeValue;
        private byte asciiValue;

        /// <summary>
        /// Gets or sets the unicode value to use.
        /// </summary>
        /// <value>
        /// The unicode value.
        /// </value>
        public int UnicodeValue
        {
            get { return unicodeValue; }
            set { unicodeValue = value; }
        }

        /// <summary>
        /// Gets or sets the ASCII value to use.
        /// </summary>
        /// <value>
        /// The ASCII value.
        /// </value>
        public byte AsciiValue
        {
            get { return asciiValue; }
            set { asciiValue = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CodePageItem"/> class.
        /// </summary>
        /// <param name="unicodeVal">The unicode value.</param>
        /// <param name="asciiVal">The ASCII value.</param>
        public CodePageItem(int unicodeVal, byte asciiVal)
        {
            unicodeValue = unicodeVal;
            asciiValue = asciiVal;
        }
    }
}
