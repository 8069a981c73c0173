namespace Custom.Fiscal.RUSProtocolAPI.Enums
{
    /// <summary>
    /// Barcode position
    /// </summary>
    public enum BarcodePositionEnum
    {
        /// <summary>
        /// Left position
        /// </summary>
        Left = 0,
        /// <summary>
        /// Center position
        /// </summary>
        Center = 1,
        /// <summary>
        /// right position
        /// </summary>
        Right = 2
    }
}
