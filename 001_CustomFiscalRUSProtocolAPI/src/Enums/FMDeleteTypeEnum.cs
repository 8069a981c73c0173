/*
 * Four fiscal memory format modes, coded with consecutive values from 147895 to 147898.
 */
namespace Custom.Fiscal.RUSProtocolAPI.Enums
{
    /// <summary>
    /// Fiscal Mempory Format type
    /// </summary>
    public enum FMDeleteTypeEnum
    {
        DeleteFM = 147895,
        DeleteFMAndInternalFM = 147896,
        CopyFMDataIntoInternalFM = 147897,
        SetInternalFMNotFiscalAndSecondFMRegistration = 147898
    }
}
