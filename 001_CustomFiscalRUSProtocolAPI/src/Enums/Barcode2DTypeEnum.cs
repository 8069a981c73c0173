namespace Custom.Fiscal.RUSProtocolAPI.Enums
{
    /// <summary>
    /// 2D Barcode type
    /// </summary>
    public enum Barcode2DTypeEnum
    {
        /// <summary>
        /// Code QR v6
        /// </summary>
        QRCode = 6,
        /// <summary>
        /// Code GS1 Databar
        /// </summary>
        GS1DATABAR = 7,
        /// <summary>
        /// Code PDF417
        /// </summary>
        PDF417 = 8
    }
}
