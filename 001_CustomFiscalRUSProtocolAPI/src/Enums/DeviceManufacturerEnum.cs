namespace Custom.Fiscal.RUSProtocolAPI.Enums
{
    /// <summary>
    /// Device models SetPrinterGeneralConfiguration writes settings for, each with its own layout.
    /// </summary>
    public enum DeviceManufacturerEnum
    {
        DEVICE_MANUFACTURER_CRONUS = 0,
        DEVICE_MANUFACTURER_KX = 1,
        DEVICE_MANUFACTURER_CUSTOM = 2
    }
}
