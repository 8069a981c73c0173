namespace Custom.Fiscal.RUSProtocolAPI.Enums
{
    /// <summary>
    /// Linear bar code type
    /// </summary>
    public enum Barcode1DTypeEnum
    {
        /// <summary>
        /// Code EAN
        /// </summary>
        EAN = 1,

        /// <summary>
        /// Code UPC-A
        /// </summary>
        UPC_A = 2,

        /// <summary>
        /// Code Interleaved
        /// </summary>
        Interleaved = 3,

        /// <summary>
        /// Code Code39
        /// </summary>
        Code39 = 4,

        /// <summary>
        /// Code Code128 
        /// </summary>
        Code128 = 5,

        /// <summary>
        /// Code 128 (set B, set C)
        /// </summary>
        Code128_C = 6,

        /// <summary>
        /// Code 128 (set A, set B)
        /// </summary>
        Code128_B = 7,

        /// <summary>
        /// Code Raw128
        /// </summary>
        Raw128 = 8
    }
}
