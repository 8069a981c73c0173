using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Custom.Fiscal.RUSProtocolAPI;
using Custom.Fiscal.RUSProtocolAPI.BeldaZa;
using Custom.Fiscal.RUSProtocolAPI.Enums;
using Custom.Fiscal.RUSProtocolAPI.Multilang;
using Custom.Fiscal.RUSProtocolAPI.PrinterCodePages;
using Xunit;

namespace Tests
{
    [Collection("StandIn")]
    public class FiscalMemoryTests
    {
        readonly StandIn standIn;
        readonly Stubs.PrinterStandIn p;
        readonly ProtocolAPI api;

        public FiscalMemoryTests(StandIn standIn)
        {
            this.standIn = standIn;
            p = standIn.Printer;
            api = standIn.Connect();
        }

        byte[] Args(byte cmd) => standIn.Args(cmd);

        static string Minute(DateTime t) => t.ToString("yyMMddHHmm");

        // A printer that answers the first request with these bytes alone, then keeps silent for 3 s.
        static ProtocolAPI Answering(byte[] reply)
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            new Thread(() =>
            {
                using (TcpClient client = listener.AcceptTcpClient())
                {
                    client.GetStream().Read(new byte[600], 0, 600);
                    client.GetStream().Write(reply, 0, reply.Length);
                    Thread.Sleep(3000);
                }
                listener.Stop();
            }) { IsBackground = true }.Start();
            var api = new ProtocolAPI();
            Assert.True(api.Open(ComunicationTypeEnum.Ethernet, ((IPEndPoint)listener.LocalEndpoint).Port, "127.0.0.1"));
            return api;
        }

        [Fact]
        public void StatusOfTheFiscalMemoryComesParsed()
        {
            int document = api.Deposit("0000", 500).ThroughDocumentNumber;
            var status = (APIFMStatusResponse)api.FMStatus("0000");
            Assert.Equal(0, status.ErrorCode);
            Assert.Equal(p.FmSerial, status.FMNumber);
            Assert.Equal(document, status.FMLastDocumentNumber);
            Assert.Equal(1, status.FMShiftStatus);
            Assert.Equal(Minute(p.Documents[document].Time), Minute(status.FMDateTime));
            Assert.Equal(p.FmSerial, ((APIFMSerialNumberResponse)api.FMSerialNumber("0000")).FMSerialNumber);
            var expiry = (APIFMExpireResponse)api.FMExpiryDate("0000");
            Assert.Equal((p.FmExpiry, 29, 1), (expiry.FMExpirationDate, expiry.FMAvailableRegs, expiry.FMPerformedRegs));
            var version = (APIFMVersionResponse)api.FMVersion("0000");
            Assert.Equal((p.FmVersion, 1), (version.FMVersion, version.FMType));
            var ofd = (APIFMOFDStatusResponse)api.FMOfdStatus("0000");
            Assert.Equal((p.Documents.Count, p.Documents.Keys.Min()), ((int)ofd.FMQuantityForTramsmition, ofd.FMFirstFDNumberToTransmition));
            Assert.Equal(p.Documents.Count, ((APIFMGetNACKCountResponse)api.FMGetCountNotACKFromServer("0000")).FMNotACKEDDocs);
            var shift = (APIFMRecentSessionParamsResponse)api.FMGetRecentSessionParams("0000");
            Assert.Equal((1, p.Session, document), (shift.FMSessionState, shift.FMSessionNumber, shift.FMFDNumber));
            var format = (APIFMGetFormatResponse)api.FMGetFormat("0000");
            Assert.Equal((4, 4), (format.FMCurrentFFD, format.FMPossibleFFD));
            var memory = (APIFMGetFreeMemoryResponse)api.FMGetFreeMemory("0000");
            Assert.Equal((p.FmCapacity - document, p.Fm30DaysKb), (memory.FM5YearsResource_NUM, memory.FM30DaysResource_Kb));
            Assert.Equal(0, ((APIFMStatusMCResponse)api.FMGetStatusMC("0000")).FMQuantityOfMC);
            Assert.Equal(Minute(p.FmRegistered), Minute(((APIFMNotificationsMCResponse)api.FMGetNotificationMC("0000")).FMDateTimeOfRecentNotification));
            // a last document number past 16 bits; a refused OFD status keeps its type
            p.DocumentNumber = 40000;
            try { Assert.Equal(40000, ((APIFMStatusResponse)api.FMStatus("0000")).FMLastDocumentNumber); }
            finally { p.DocumentNumber = document; }
            Assert.Equal(258, Assert.IsType<APIFMOFDStatusResponse>(api.FMOfdStatus("9999")).ErrorCode);
        }

        [Fact]
        public void DocumentByNumberIsTheOneRecordedOrZeros()
        {
            int document = api.Deposit("0000", 1234).ThroughDocumentNumber;
            var t = p.Documents[document].Time;
            byte[] expected = new byte[] { 0x50, 0, (byte)(t.Year - 2000), (byte)t.Month, (byte)t.Day, (byte)t.Hour, (byte)t.Minute }
                .Concat(BitConverter.GetBytes(document)).Concat(BitConverter.GetBytes((short)p.Session)).Concat(BitConverter.GetBytes(1234L)).ToArray();
            Assert.Equal(expected, api.FMGetDocumentByNumber("0000", document).FMData);
            Assert.Equal(expected, api.FMGetFiscalDocumentByNumber("0000", document).FMData);
            Assert.Equal(expected, api.FMGetFiscalDocumentACKFromServer("0000", document).FMData);
            Assert.Equal(expected, api.FMGetFiscalDocument("0000", document).FMData);
            Assert.Equal(BitConverter.GetBytes(document), Args(0xEA));
            Assert.Equal(new byte[] { 0x10, 0x04, 4, 0 }.Concat(BitConverter.GetBytes(document)), api.FMGetFiscalDocumentTVL("0000").FMData.Take(8));
            Assert.Equal(new byte[21], api.FMGetDocumentByNumber("0000", document + 1000).FMData);
        }

        [Fact]
        public void CountersAndRegistrationComeFromWhatTheFiscalMemoryHolds()
        {
            api.Deposit("0000", 100);
            var all = p.Documents.Values;
            byte[] fm = api.FMGetSessionCounter("0000", FMCounterTypeEnum.FnCounter).FMData;
            Assert.Equal((354, all.Count, all.Sum(d => d.Amount)), (fm.Length, BitConverter.ToInt32(fm, 2), BitConverter.ToInt64(fm, 6)));
            int sales = all.Count(d => d.Command == 0x80);
            Assert.Equal(sales, BitConverter.ToInt16(api.FMGetOperationCounter("0000", FMCounterTypeEnum.FnCounter).FMData, 2));
            Assert.Equal(sales, BitConverter.ToInt32(api.FMGetSessionCounter("0000", FMCounterTypeEnum.FnCounter, FMOperationTypeEnum.SalesCheck).FMData, 0));
            byte[] notSent = api.FMNotTrasminttedCounter("0000").FMData;
            Assert.Equal((all.Count, sales), (BitConverter.ToInt32(notSent, 0), (int)BitConverter.ToInt16(notSent, 4)));
            Assert.Equal(all.Count * 21, BitConverter.ToInt32(api.FMGetTotalDataSize("0000").FMData, 4));
            Assert.Equal((p.FmExpiry - new DateTime(2026, 6, 1)).Days, BitConverter.ToUInt16(api.FMRemainedValidity("0000", new DateTime(2026, 6, 1, 10, 30, 0)).FMData, 0));
            byte[] serialTlv = new byte[] { 0x11, 0x04, 16, 0 }.Concat(Cp(p.FmSerial)).ToArray();
            Assert.Equal(serialTlv, api.FMGetRegistrationDocumentTVL("0000").FMData.Take(20));
            Assert.Equal(serialTlv, api.FMGetFiscalizationSTVL("0000", 1, 1041).FMData);
            Assert.Equal(new byte[] { 1, 0x11, 0x04 }, Args(0xE9));
            Assert.Equal((byte)(p.FmRegistered.Year - 2000), api.FMGetFiscalizationTotals("0000", 1).FMData[0]);
            Assert.Equal(new byte[] { 0x30, 0x31 }, api.FMGenericCommand("0000", 2, 1, false, true, 500, new List<byte> { 0x30, 0x31 }).FMData);
            Assert.Equal(new byte[] { 2, 1, 0, 1, 0xF4, 0x01, 0x30, 0x31 }, Args(0xEF));
        }

        static byte[] Cp(string s) => GarraVio.GetBytesFromString(s);

        [Fact]
        public void InformationPrintoutsComeBackAsText()
        {
            int document = api.Deposit("0000", 700).ThroughDocumentNumber;
            Func<APIAdvancedResponse, string> text = r => { Assert.Equal(0, r.ErrorCode); return GarraVio.GetUnicodeStringFromBytes(r.Value); };
            Assert.Contains($"ФН {p.FmSerial}\nСмена {p.Session} открыта", text(api.GetFMInfo("0000", 0, FMInfoEnum.FMStatus)));
            Assert.Equal(new byte[] { 0x0F, 0x03, 0, 0, 0, 0, 0, 0, 0, 0 }, Args(0x04));
            Assert.StartsWith("Регистрация 1", text(api.GetFMInfo("0000", 1, FMInfoEnum.Registration)));
            Assert.Contains(p.FmVersion, text(api.GetECRInfo("0000", 0)));
            Assert.Contains(p.FmVersion, text(api.GetECRInfoNoImg("0000", 1)));
            Assert.Equal($"ФД {document} {p.Documents[document].Time:dd.MM.yy HH:mm} команда 50 смена {p.Session} сумма 700",
                text(api.GetFDbyNumber("0000", 0, document, document, LastFiscalDocumentEnum.FullReport)));
            Assert.Equal($"ФД {document}: нет квитанции ОФД", text(api.GetOFDConfirmation("0000", 0, document, document)));
            Assert.Equal(new byte[] { 0x13, 0x03 }, Args(0x04).Take(2));
            // a refused password comes back as the check's error, not null
            foreach (APIAdvancedResponse refused in new[] { api.GetFMInfo("ab$", 0, FMInfoEnum.FMStatus), api.GetECRInfo("ab$", 0), api.GetECRInfoNoImg("ab$", 0),
                api.GetFDbyNumber("ab$", 0, document, document, LastFiscalDocumentEnum.FullReport), api.GetOFDConfirmation("ab$", 0, document, document) })
                Assert.Equal(3, refused.ErrorCode);
        }

        [Fact]
        public void InformationPrintoutCutAfterTheAckEndsInTheReadTimeout()
        {
            int timeout = GlobalConst.ReadingBeldaZaTimeout;
            GlobalConst.ReadingBeldaZaTimeout = 1000;
            try
            {
                APIAdvancedResponse cut = Answering(new byte[] { 0x06 }).GetFMInfo("0000", 0, FMInfoEnum.FMStatus);
                Assert.Equal((GlobalConst.E_PROTOCOL_ERROR, Re6Cache.Current.GetTextElement("TimeoutHFooterRS232")), (cut.ErrorCode, cut.ErrorDescription));
            }
            finally { GlobalConst.ReadingBeldaZaTimeout = timeout; }
        }

        [Fact]
        public void ServerStatusTellsTheServersAskedGaveNoAnswer()
        {
            APIServerStatusResponse status = api.GetServerStatusResponse("1234", true, false, true);
            Assert.Equal((0, 2), (status.ErrorCode, status.OperatorCode));
            Assert.Equal(((ushort)0xFFFF, (ushort)0, (ushort)0xFFFF), (status.OFDPingStatus, status.OISMPingStatus, status.ASOKPPingStatus));
            Assert.Equal(new byte[] { 0x05 }, standIn.Last(0x26).Skip(8).Take(1));
        }

        [Fact]
        public void NonFiscalPrintingSendsIconBarcodesAndClosing()
        {
            Assert.Equal(1, api.PrintIcon("0000", 3, 100, 16, 8).OperatorCode);
            Assert.Equal(new byte[] { 3, 100, 0, 16, 0, 8, 0 }, Args(0xDD));
            Assert.Equal(0, api.PrintBarcode1D("0000", 80, 2, BarcodePositionEnum.Center, Barcode1DTypeEnum.Code128, true, false, true, false, "ABC123").ErrorCode);
            Assert.Equal(new byte[] { 0, 80, 0, 2, 0, 1, 0, 5, 0x11 }.Concat(Cp("ABC123")), Args(0xDE));
            Assert.Equal(0, api.PrintBarcode2D("0000", 4, Barcode2DTypeEnum.QRCode, 0, "t=1").ErrorCode);
            Assert.Equal(new byte[] { 1, 6, 0, 4, 0, 0, 0 }.Concat(Cp("t=1")), Args(0xDE));
            Assert.Equal(0, api.PrintBarcodeCompact("0000", 2, "12345").ErrorCode);
            Assert.Equal(new byte[] { 2, 2, 0 }.Concat(Cp("12345")), Args(0xDE));
            Assert.Equal(0, api.CloseNotFiscallDocument("0000", false, true).ErrorCode);
            Assert.Equal(new byte[] { 0x02, 0 }, Args(0xDF));
        }

        [Fact]
        public void GraphicTicketSendsItsPartsWhereAsked()
        {
            Assert.Equal(1, api.InsertLineToGraphicTicket("0000", true, false, 0, 40, 120, Barcode2DTypeEnum.QRCode, 3, 0, "QR").OperatorCode);
            Assert.Equal(new byte[] { 1, 0, 0, 40, 0, 120, 0, 6, 0, 3, 0, 0, 0, 2, 0 }.Concat(Cp("QR")), Args(0xB5));
            Assert.Equal(0, api.GraphicTicketBarcodeQR("0000", true, true, 1, 8, 16, 4, "t").ErrorCode);
            Assert.Equal(new byte[] { 3, 0, 1, 8, 0, 16, 0, 4, 0, 1, 0 }.Concat(Cp("t")), Args(0xB6));
            Assert.Equal(0, api.GraphicTicketText("0000", true, false, 0, 10, 20, 1, 2, 24, 10, "Итог").ErrorCode);
            Assert.Equal(new byte[] { 1, 0, 0, 10, 0, 20, 0, 1, 2, 6, 0, 24, 0x10 }.Concat(Cp("Итог")), Args(0xB7));
            // A plain style writes no style byte, and the length counts only what is written.
            Assert.Equal(0, api.GraphicTicketText("0000", false, true, 0, 10, 20, 1, 2, 24, 0, "Итог").ErrorCode);
            Assert.Equal(new byte[] { 2, 0, 0, 10, 0, 20, 0, 1, 2, 5, 0, 24 }.Concat(Cp("Итог")), Args(0xB7));
            Assert.Equal(new byte[] { 2, 0 }.Concat(Cp("ab")), GarraVio.GetBytesFromLengthPrefixedStringWithStyle(0, "ab"));
        }

        [Fact]
        public void ManualCommandGoesAsGivenAndComesBackTypedByItsEcho()
        {
            var serial = api.PrintByManualCommand("1234", 0xE1, new List<byte> { 0x55 }) as APIFMSerialNumberResponse;
            Assert.Equal((2, p.FmSerial), (serial.OperatorCode, serial.FMSerialNumber));
            Assert.Equal(new byte[] { 0x01, 0x06, 0x00, 0xE1, 0x31, 0x32, 0x33, 0x34, 0x55 }, standIn.Last(0xE1).Take(9));
            // a printer-info request the printer refuses carries the printer's error
            Assert.Equal(258, Assert.IsType<APIPrinterInfoResponse>(api.PrintByManualCommand("9999", 0xFF, new List<byte>())).ErrorCode);
        }

        [Fact]
        public void ManualTotalsCommandReadsEachCounterOfTheLongReplyFromItsSlot()
        {
            // ACK, SOH, LEN 524, echo F5, status 0, then the 521-byte payload and CHK
            byte[] frame = new byte[] { 0x06, 0x01, 0x0C, 0x02, 0xF5, 0, 0 }.Concat(new byte[522]).ToArray();
            frame[7 + 237] = 7;  // purchase receipts, after the fourteen sale-return sums
            int sum = frame.Skip(2).Sum(b => b);
            frame[frame.Length - 1] = (byte)((sum >> 8) ^ sum);
            var totals = Answering(frame).PrintByManualCommand("0000", 0xF5, new List<byte>()) as APIGrandTotalStatusApplicationResponse;
            Assert.Equal(7, totals.PurchaseTicketCount);
        }

        [Fact]
        public void OutOfRangeValuesAreRefusedBeforeSending()
        {
            byte[] last;
            lock (p.Received) last = p.Received.LastOrDefault();
            Assert.Equal(3, api.PrintIcon("0000", 0, 100, 0, 0).ErrorCode);
            Assert.Equal(3, api.PrintIcon("0000", 26, 100, 0, 0).ErrorCode);
            Assert.Equal(3, api.PrintIcon("0000", 1, -1, 0, 0).ErrorCode);
            Assert.Equal(3, api.PrintIcon("0000", 1, 100, 12, 0).ErrorCode);
            Assert.Equal(3, api.PrintIcon("0000", 1, 100, 0, -8).ErrorCode);
            Assert.Equal(3, api.FMGetDocumentByNumber("0000", -1).ErrorCode);
            Assert.Equal(3, api.FMGetSessionCounter("0000", (FMCounterTypeEnum)(-1)).ErrorCode);
            Assert.Equal(3, api.FMGetFiscalizationSTVL("0000", 1, 999).ErrorCode);
            Assert.Equal(3, api.FMGetFiscalizationSTVL("0000", -1, 1041).ErrorCode);
            Assert.Equal(3, api.FMStatus("00-0").ErrorCode);
            Assert.Equal(3, api.GraphicTicketText("", true, true, 0, 0, 0, 1, 1, 24, 10, "x").ErrorCode);
            lock (p.Received) Assert.Same(last, p.Received.LastOrDefault());
        }
    }
}
