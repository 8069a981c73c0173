/// <summary>
/// Holds the Fody and Costura version strings as internal constants.
/// </summary>
internal class CustomFiscalRUSProtocolAPI_ProcessedByFody
{
    internal const string FodyVersion = "6.8.2.0";

    internal const string Costura = "6.0.0";
}
