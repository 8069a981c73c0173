namespace Custom.Fiscal.RUSProtocolAPI.Enums
{
    /// <summary>
    /// Type of receipt for the fiscal correction
    /// </summary>
    public enum CorrectionReceiptTypeEnum
    {
        /// <summary>
        /// Sale
        /// </summary>
        Sale,
        /// <summary>
        /// Sale Return
        /// </summary>
        SaleReturn,
        /// <summary>
        /// Purchase
        /// </summary>
        Purchase,
        /// <summary>
        /// Purchase Return
        /// </summary>
        PurchaseReturn
    }
}
