/*
 * Describes one payment type's settings: int flags for each behaviour, a description, MaxAmount
 * and Amount as longs, and PaymentIndexRedirection as an int index.
 */
namespace Custom.Fiscal.RUSProtocolAPI.BeldaZa
{
    public class APIPayment
    {
        public int Enabled { get; set; }
        public string Description { get; set; }
        public int NoCash { get; set; }
        public int OpenCashDrawer { get; set; }
        public int MandatorySubTotal { get; set; }
        public int MandatoryAmount { get; set; }
        public int ChangeForbidden { get; set; }
        public int DrawerOnlyPOS { get; set; }
        public int ReservedToOperator { get; set; }
        public long MaxAmount { get; set; }
        public long Amount { get; set; }
        public int PaymentIndexRedirection { get; set; }

        /// <summary>
        /// Holds raw setting bytes for APIGetPrinterParamValue.
        /// </summary>
        public class ValueContainer
        {
            /// <summary>
            /// Stays null until set; the auto-property stores the array reference it is given,
            /// without checking it.
            /// </summary>
            public byte[] Data { get; set; }
        }
    }
}
