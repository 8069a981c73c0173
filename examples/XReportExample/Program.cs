using System;
using Custom.Fiscal.RUSProtocolAPI;
using Custom.Fiscal.RUSProtocolAPI.BeldaZa;
using Custom.Fiscal.RUSProtocolAPI.Enums;

// Opens the printer over Ethernet, prints an X report and closes the link.
// Usage: XReportExample.exe <ip address> <port> [operator password]
public static class Program
{
    public static int Main(string[] args)
    {
        ProtocolAPI api = new ProtocolAPI();
        api.Open(ComunicationTypeEnum.Ethernet, int.Parse(args[1]), args[0]);
        APIXReportResponse report = api.XReport(args.Length > 2 ? args[2] : "0000", false);
        Console.WriteLine("ErrorCode: {0}", report.ErrorCode);
        Console.WriteLine("ErrorDescription: {0}", report.ErrorDescription);
        Console.WriteLine("IsDayOpen: {0}", report.IsDayOpen);
        Console.WriteLine("SessionNumber: {0}", report.SessionNumber);
        api.Close();
        return report.ErrorCode;
    }
}
