namespace Custom.Fiscal.RUSProtocolAPI
{
    /// <summary>
    /// Represents the method that will handle the <see cref="FiscalPrinter.PortStatusEvent"/>events.
    /// </summary>
    public delegate void PortStatusEventHandler(object sender, PortStatusEventArgs e);
}
