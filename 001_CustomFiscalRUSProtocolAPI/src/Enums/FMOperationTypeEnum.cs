/*
 * Four receipt operation types coded 1 to 4: sale, sale return, purchase, purchase return.
 */
namespace Custom.Fiscal.RUSProtocolAPI.Enums
{
    /// <summary>
    /// Document operatiion type
    /// </summary>
    public enum FMOperationTypeEnum
    {
        SalesCheck = 0x01,
        ReturnSalesCheck = 0x02,
        PurchasesCheck = 0x03,
        ReturnPurchasesCheck = 0x04
    }
}
