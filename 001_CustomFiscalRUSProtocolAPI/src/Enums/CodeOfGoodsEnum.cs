namespace Custom.Fiscal.RUSProtocolAPI.Enums
{
    /// <summary>
    /// TLV Tag 1260, code type
    /// Identificator of line code in TLV data format
    /// </summary>
    public enum CodeOfGoodsEnum
    {
        /// <summary>
        /// Furs
        /// </summary>
        furs = 0x01,

        /// <summary>
        /// Medicines
        /// </summary>
        medicines = 0x02,

        /// <summary>
        /// Tobacco
        /// </summary>
        tobacco = 0x03,

        /// <summary>
        /// Shoes
        /// </summary>
        shoes = 0x04,

        /// <summary>
        /// Free data A
        /// </summary>
        row_data = 0x05,

        /// <summary>
        /// Free data B
        /// </summary>
        ofd_data = 0x06,

        /// <summary>
        /// MK
        /// </summary>
        MK = 0x07,

        /// <summary>
        /// GK
        /// </summary>
        GK =0x08
    }
}
