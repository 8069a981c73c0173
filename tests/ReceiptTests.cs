/*
 * Exercises the receipt commands of ProtocolAPI: items of each type, entry reversal, item
 * discount, marking-code checks, closing with payment, local refusals, and how MKParser splits
 * codes. The tests read the bytes of the last request for a command through Last and Args and take
 * little-endian fields at fixed offsets, so they fix the exact layout sent. Tests that open a
 * receipt end by paying cash, so that the shared StandIn printer is not left with an open receipt
 * for the next test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Custom.Fiscal.RUSProtocolAPI;
using Custom.Fiscal.RUSProtocolAPI.BeldaZa;
using Custom.Fiscal.RUSProtocolAPI.Enums;
using Custom.Fiscal.RUSProtocolAPI.Utils;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Being in the StandIn collection makes xUnit run these tests one after another against one
    /// printer state.
    /// </summary>
    [Collection("StandIn")]
    public class ReceiptTests
    {
        /// <summary>
        /// The GS1 group separator; Code puts it before group 91 and before group 92.
        /// </summary>
        const string GS = "\u001d";
        /// <summary>
        /// Base64 text used as the value of group 92; the tests only ever compare it as text.
        /// </summary>
        const string Key = "AAECAwQFBgcICQoLDA0ODxAREhMUFRYXGBkaGxwdHh8=";
        /// <summary>
        /// 85 characters: 31 for the prefix, GTIN and serial, then GS, "91EE06", GS and "92" with
        /// the key; ParseMK reports group 91 at offset 32 and group 92 at offset 39.
        /// </summary>
        static readonly string Code = "010460043993125621JgXJ5.T112000" + GS + "91EE06" + GS + "92" + Key;
        /// <summary>
        /// Every character is ASCII, so casting each char to a byte gives the bytes the API is
        /// expected to put on the wire.
        /// </summary>
        static readonly byte[] CodeBytes = Code.Select(c => (byte)c).ToArray();
        static readonly DateTime Day = new DateTime(2024, 1, 1);
        const PaymentWayEnum Full = PaymentWayEnum.CompletePayment;
        const PaymentSubjectEnum Goods = PaymentSubjectEnum.GoodsForSelling;
        readonly StandIn standIn;
        readonly ProtocolAPI api;

        public ReceiptTests(StandIn standIn)
        {
            this.standIn = standIn;
            // xUnit builds this class anew for each test, so every test gets its own ProtocolAPI
            // connected to the shared StandIn.
            api = standIn.Connect();
        }

        // A little-endian field of the last request with this command, at an offset of DATA after the password.
        long At(byte cmd, int offset, int n) => BitConverter.ToInt64(standIn.Args(cmd).Skip(offset).Take(n).Concat(new byte[8]).Take(8).ToArray(), 0);

        /// <summary>
        /// Compares hyphenated hex strings, e.g. {0x33, 2} becomes "33-02"; two hex digits are
        /// adjacent only inside one byte, so every match is byte-aligned.
        /// </summary>
        bool Sent(byte cmd, byte[] bytes) => BitConverter.ToString(standIn.Last(cmd)).Contains(BitConverter.ToString(bytes));

        /// <summary>
        /// A sale item under command 0x80 with country 643 and no marking code; quantity and amount
        /// go out unchanged, e.g. Sell(2000, 15050) puts 2000 and 15050 in the request.
        /// </summary>
        APIBaseResponse Sell(long quantity, long amount, int dept = 1, string text = "Хлеб") =>
            api.PrintRecItem("0000", ReceiptItemTypeEnum.Sale, false, false, false, false, false, Full, Goods, "643", quantity, amount, 0, dept, 0, 0, 0, text, "", CodeOfGoodsEnum.MK, "", "", "", false, 0, 0, 0, false, false, false, 0, 0, "", 0, 0, 0, 0, 0, 0, "", Day, "", "");

        /// <summary>
        /// Pays only cash; the tests pass 10000000 wherever the amount simply has to cover any
        /// total.
        /// </summary>
        APICheckClosingResponse PayCash(long cash) => api.CheckClosing("0000", cash, 0, 0, 0, 0, false, "", false, "", false, "", false);

        [Fact]
        public void L7_ItemsGoOutUnderTheirCommandWithAmountsAndMarkingCode()
        {
            Assert.Equal(0, Sell(2000, 15050).ErrorCode);
            // Purchase with the marking flag set, code type 2 and the full Code, sent under 0x81.
            Assert.Equal(0, api.PrintRecItem("0000", ReceiptItemTypeEnum.Purchase, false, false, true, false, false, Full, Goods, "643", 1000, 30000, 0, 2, 0, 0, 0, "Обувь", "", CodeOfGoodsEnum.MK, "", "", "", false, 0, 0, 0, false, false, false, 2, Code.Length, Code, 0, 0, 0, false, 0, 0, 0, "", Day, "", "", false).ErrorCode);
            // This sale-return overload takes an extra bool after the quantity; true sets the
            // extended-quantity bit checked below, and the call at the top of the next test passes
            // false and gets a plain 1000.
            Assert.Equal(0, api.PrintRecItem("0000", ReceiptItemTypeEnum.SaleReturn, false, false, true, false, false, Full, Goods, "643", 1500, true, 1000, 0, 3, 0, 0, 0, "Вода", "", CodeOfGoodsEnum.MK, "", "", "", false, 0, 0, 0, false, false, false, 0, Code.Length, Code, 0, 0, 0, false, 0, 0, 0, "", Day, "", "", false).ErrorCode);
            // The purchase-return overload ends with one more bool than the purchase call.
            APIBaseResponse last = api.PrintRecItem("0000", ReceiptItemTypeEnum.PurchaseReturn, false, false, false, false, false, Full, Goods, "643", 3000, 500, 0, 4, 0, 0, 0, "Соль", "", CodeOfGoodsEnum.MK, "", "", "", false, 0, 0, 0, false, false, false, 0, 0, "", 0, 0, 0, false, 0, 0, 0, "", Day, "", "", false, false);
            Assert.Equal(0, last.ErrorCode);
            // The operator code is taken from the reply to the last item.
            Assert.Equal(1, last.OperatorCode);
            // command per item type; quantity (5 bytes, bit 39 = extended) and amount after the country code; department
            var expected = new[] { new long[] { 0x80, 2000, 15050, 1 }, new long[] { 0x81, 1000, 30000, 2 }, new long[] { 0x82, 1500 + 0x8000000000, 1000, 3 }, new long[] { 0x83, 3000, 500, 4 } };
            // Byte 3 of the whole request is the command; in the data after the password, quantity
            // is at offset 7, amount at 12 and department at 28.
            foreach (long[] item in expected)
                Assert.Equal(item, new[] { standIn.Last((byte)item[0])[3], At((byte)item[0], 7, 5), At((byte)item[0], 12, 8), At((byte)item[0], 28, 1) });
            // the marking code: flag bit 2 and the 0x33 block (type, length, code) for the purchase and the return only
            Assert.Equal(new long[] { 0, 4, 4, 0 }, new byte[] { 0x80, 0x81, 0x82, 0x83 }.Select(c => At(c, 0, 1)));
            // After the 0x33 tag come the code type as passed (2 for the purchase, 0 for the
            // return), then the length 85, then the code with its separators.
            Assert.True(Sent(0x81, new byte[] { 0x33, 2, (byte)Code.Length }.Concat(CodeBytes).ToArray()));
            Assert.True(Sent(0x82, new byte[] { 0x33, 0, (byte)Code.Length }.Concat(CodeBytes).ToArray()));
            // The sale and the purchase return were sent without a code, so their requests must
            // not contain it anywhere.
            Assert.False(Sent(0x80, CodeBytes) || Sent(0x83, CodeBytes));
            // raw data that is not split at 01 and 21 goes out whole after 0x31; an empty country code still takes three bytes
            foreach (string raw in new[] { "010460043993125", "010460043993125621ABC", "0104600439931256172501011012345678" })
            {
                Assert.Equal(0, api.PrintRecItem("0000", ReceiptItemTypeEnum.Sale, false, false, true, false, false, Full, Goods, "", 1000, 100, 0, 1, 0, 0, 0, "Сыр", "", CodeOfGoodsEnum.row_data, "", raw, "", false, 0, 0, 0, false, false, false, 0, 0, "", 0, 0, 0, false, 0, 0, 0, "", Day, "", "", false, false).ErrorCode);
                // The two bytes before 0x31 hold raw.Length + 1 and then 0, e.g. 16 and 0 for the
                // 15-character first string.
                Assert.True(Sent(0x80, new byte[] { (byte)(raw.Length + 1), 0, 0x31 }.Concat(raw.Select(c => (byte)c)).ToArray()));
                // If an empty country code were sent shorter than three bytes, the quantity would
                // no longer be at offset 7.
                Assert.Equal(1000, At(0x80, 7, 5));
            }
            // a code scanned without separators is split at the positions of its fields 91 and 92
            string scan = Code.Replace(GS, "");
            // Code type 1 with positions 32 and 38 tells the API where groups 91 and 92 begin in
            // the scan, which has no separators.
            Assert.Equal(0, api.PrintRecItem("0000", ReceiptItemTypeEnum.Sale, false, false, true, false, false, Full, Goods, "643", 1000, 100, 0, 1, 0, 0, 0, "Сыр", "", CodeOfGoodsEnum.MK, "", "", "", false, 0, 0, 0, false, false, false, 1, scan.Length, scan, 32, 38, 0, false, 0, 0, 0, "", Day, "", "", false, false).ErrorCode);
            // The separators are put back, so the bytes equal CodeBytes although scan had none;
            // for type 1 no length byte stands between the type and the code.
            Assert.True(Sent(0x80, new byte[] { 0x33, 1 }.Concat(CodeBytes).ToArray()));
            Assert.Equal(0, PayCash(10000000).ErrorCode);
        }

        [Fact]
        public void L7_ItemFieldsStayInPlaceAndCodesGoOutWhole()
        {
            // scan is 83 characters long, two fewer than Code.
            string scan = Code.Replace(GS, "");  // as scanned: group 91 at position 32, group 92 at 38
            byte[] Bytes(string s) => s.Select(c => (byte)c).ToArray();
            // the overloads in ProtocolAPI.PrintRecItem (sale), .PrintRecItemNoOism (purchase) and .PrintRecItemExtQuantity (sale return)
            var items = new (byte cmd, Func<string, CodeOfGoodsEnum, string, int, string, APIBaseResponse> send)[]
            {
                (0x80, (country, goods, serial, type, code) => api.PrintRecItem("0000", ReceiptItemTypeEnum.Sale, false, false, true, false, false, Full, Goods, country, 1000, 100, 0, 1, 0, 0, 0, "Хлеб", "", goods, "", serial, "", false, 0, 0, 0, false, false, false, type, code.Length, code, 0, 0, 0, 0, 0, 0, "", Day, "", "")),
                (0x81, (country, goods, serial, type, code) => api.PrintRecItem("0000", ReceiptItemTypeEnum.Purchase, false, false, true, false, false, Full, Goods, country, 1000, 100, 0, 1, 0, 0, 0, "Обувь", "", goods, "", serial, "", false, 0, 0, 0, false, false, false, type, code.Length, code, type == 1 ? 32 : 0, type == 1 ? 38 : 0, 0, false, 0, 0, 0, "", Day, "", "", false)),
                (0x82, (country, goods, serial, type, code) => api.PrintRecItem("0000", ReceiptItemTypeEnum.SaleReturn, false, false, true, false, false, Full, Goods, country, 1000, false, 100, 0, 1, 0, 0, 0, "Вода", "", goods, "", serial, "", false, 0, 0, 0, false, false, false, type, code.Length, code, type == 1 ? 32 : 0, type == 1 ? 38 : 0, 0, false, 0, 0, 0, "", Day, "", "", false)),
            };
            // Each entry pairs a command byte with a sender taking country, goods kind, raw
            // serial, code type and code; positions are passed only for type 1.
            foreach (var item in items)
            {
                // an empty country code keeps quantity and amount at their places
                Assert.Equal(0, item.send("", CodeOfGoodsEnum.MK, "", 0, "").ErrorCode);
                // Quantity 1000 at offset 7 and amount 100 at offset 12 hold for all three
                // overloads.
                Assert.Equal(new long[] { 1000, 100 }, new[] { At(item.cmd, 7, 5), At(item.cmd, 12, 8) });
                // raw data shorter than 31 characters, or without "21" after the GTIN, goes out whole
                foreach (string raw in new[] { "010460043993125621ABC", "0104600439931256172501011" + "0ABC123456789" })
                {
                    Assert.Equal(0, item.send("643", CodeOfGoodsEnum.row_data, raw, 0, "").ErrorCode);
                    // Only the 0x31 tag and the text are matched, so this line does not check the
                    // length in front of them.
                    Assert.True(Sent(item.cmd, new byte[] { 0x31 }.Concat(Bytes(raw)).ToArray()));
                }
            }
            // type 1 with both positions: the parts end where the next group starts
            foreach (byte cmd in new byte[] { 0x81, 0x82 })
            {
                // items is indexed by cmd - 0x80, which relies on the array order 0x80, 0x81,
                // 0x82.
                Assert.Equal(0, items[cmd - 0x80].send("643", CodeOfGoodsEnum.MK, "", 1, scan).ErrorCode);
                // For these two overloads the code goes out with its separators restored, followed
                // by the two positions 32 and 38.
                Assert.True(Sent(cmd, new byte[] { 0x33, 1 }.Concat(CodeBytes).Concat(new byte[] { 32, 38 }).ToArray()));
                // a type 5 code that does not parse is refused before anything is sent
                byte[] last = standIn.Last(cmd);
                // "ABC" cannot be parsed as a type 5 code, so the call returns error 3 and the
                // following check finds the previous request unchanged.
                Assert.Equal(3, items[cmd - 0x80].send("643", CodeOfGoodsEnum.MK, "", 5, "ABC").ErrorCode);
                Assert.Same(last, standIn.Last(cmd));
            }
            // types 3 and 4 in ProtocolAPI.PrintRecItem: the length byte counts what is written, and a code without
            // group 92, or without 91 where it is looked for, goes out whole
            Assert.Equal(0, items[0].send("643", CodeOfGoodsEnum.MK, "", 3, scan).ErrorCode);
            // Type 3 with the full scan: the separators are restored, so the length byte is 85
            // (the length of Code), not 83, and a zero byte follows the code.
            Assert.True(Sent(0x80, new byte[] { 0x33, 3, (byte)Code.Length }.Concat(CodeBytes).Concat(new byte[] { 0 }).ToArray()));
            // Cut to 37 characters, scan ends with "91EE06" and has no group 92.
            Assert.Equal(0, items[0].send("643", CodeOfGoodsEnum.MK, "", 4, scan.Substring(0, 37)).ErrorCode);
            // What is written is the first 38 characters of Code, i.e. the same text with a GS
            // inserted before 91, so the length byte is 38.
            Assert.True(Sent(0x80, new byte[] { 0x33, 4, 38 }.Concat(Bytes(Code.Substring(0, 38))).Concat(new byte[] { 0 }).ToArray()));
            // Dropping "91EE06" leaves 31 + 46 = 77 characters with no group 91, and type 3 looks
            // for it.
            Assert.Equal(0, items[0].send("643", CodeOfGoodsEnum.MK, "", 3, scan.Substring(0, 31) + scan.Substring(37)).ErrorCode);
            // The text goes out unchanged with the length 77.
            Assert.True(Sent(0x80, new byte[] { 0x33, 3, 77 }.Concat(Bytes(scan.Substring(0, 31) + scan.Substring(37))).Concat(new byte[] { 0 }).ToArray()));
            Assert.Equal(0, PayCash(10000000).ErrorCode);
        }

        [Fact]
        public void L8_EntryReverseTakesTheEntryOffTheSubtotal()
        {
            // Printer.Total is read before the sale, so the expected subtotal is measured from
            // whatever earlier tests left on the shared printer.
            long total = standIn.Printer.Total;
            Sell(2000, 10000);
            APIEntryReverseResponse storno = api.EntryReverse("0000", 1000, 10000, 1, "Хлеб");
            Assert.Equal(0, storno.ErrorCode);
            Assert.Equal(total + 10000, storno.SubtotalAmount);
            // Session and document numbers in the reversal reply must match the printer's current
            // counters.
            Assert.Equal(standIn.Printer.Session, storno.SessionNumber);
            Assert.Equal(standIn.Printer.DocumentNumber, storno.DocumentNumber);
            // Layout of the 0x84 data after the password: five bytes of quantity, eight of amount,
            // one of department, here 1000, 10000 and 1.
            Assert.Equal(new long[] { 1000, 10000, 1 }, new[] { At(0x84, 0, 5), At(0x84, 5, 8), At(0x84, 13, 1) });
            PayCash(10000000);
        }

        [Fact]
        public void L19_ItemDiscountByManualCommandTellsTheReceiptsSessionAndDocument()
        {
            Sell(1000, 10000);
            // Command 0x91 is sent with no data through the manual path; the cast works only
            // because the API parses this reply into an item-modifier response.
            var discount = (APIItemModifierResponse)api.PrintByManualCommand("0000", 0x91, new List<byte>());
            // DocumentNumber is expected to equal the printer's Receipt counter, not its
            // DocumentNumber.
            Assert.Equal((0, standIn.Printer.Total, standIn.Printer.Session, standIn.Printer.Receipt), (discount.ErrorCode, discount.SubtotalAmount, discount.SessionNumber, discount.DocumentNumber));
            PayCash(10000000);
        }

        [Fact]
        public void L9_MarkingCodeChecksSendTheCodeAndReadTheAnswer()
        {
            // Code type 2 with the full Code, checked for a sale return.
            APICheckMKResponse mk = api.CheckMK("0000", CodeOfGoodsEnum.MK, false, 1, 2, Code.Length, Code, 0, 0, 0, false, 0, 0, 0, ReceiptTypeEnum.SaleReturn);
            // The reply gives code type 1305 and sets tag 2101 to the first 31 characters of Code,
            // which come before group 91.
            Assert.Equal(new object[] { 0, 1305, 2, "010460043993125621JgXJ5.T112000" }, new object[] { mk.ErrorCode, mk.TypeOfCode_13XX, mk.KMCodeType_2100, mk.KMId_2101 });
            // Two 0xFF bytes follow the code block in the 0x93 request.
            Assert.True(Sent(0x93, new byte[] { 0x33, 2, (byte)Code.Length }.Concat(CodeBytes).Concat(new byte[] { 0xFF, 0xFF }).ToArray()));
            // The second-to-last byte of the request is 0x82 for ReceiptTypeEnum.SaleReturn, the
            // same value as the sale-return item command.
            Assert.Equal(0x82, standIn.Last(0x93).Reverse().Skip(1).First());
            // The longer overload with a 29-character code and type 0; the reply gives 1306 and
            // the whole text as tag 2101.
            mk = api.CheckMK("0000", true, CodeOfGoodsEnum.MK, false, 1, 0, 29, "04600439931256JgXJ5.T1120EE06", 0, 0, 0, false, false, "", false, 0, 0, 0, 0, false, 0, "", 0, false, 0, "", 0);
            Assert.Equal(new object[] { 0, 1306, 0, "04600439931256JgXJ5.T1120EE06" }, new object[] { mk.ErrorCode, mk.TypeOfCode_13XX, mk.KMCodeType_2100, mk.KMId_2101 });
            // With the marking flag set this request carries flag byte 4, as marked items do.
            Assert.Equal(4, At(0x93, 0, 1));
            // The document number is saved first to show that CheckKM registers no document.
            int document = standIn.Printer.DocumentNumber;
            // CheckKM sends its code inside a 0x80 item layout instead of a 0x93 request.
            Assert.Equal(0, api.CheckKM("0000", "Обувь", "", false, 0, Code.Length, Code, 0, 0, 0, false, 0, 0, 0).ErrorCode);
            // a sale item layout with the check flag 0x10, one piece at 10.00, the code in its block; nothing registered
            Assert.Equal(new long[] { 4, 0x10, 1000, 1000 }, new[] { At(0x80, 0, 1), At(0x80, 1, 1), At(0x80, 7, 5), At(0x80, 12, 8) });
            Assert.True(Sent(0x80, CodeBytes));
            Assert.Equal(document, standIn.Printer.DocumentNumber);
            // a code scanned without separators is split at the positions of its fields 91 and 92
            string scan = Code.Replace(GS, "");
            api.CheckMK("0000", CodeOfGoodsEnum.MK, false, 1, 1, scan.Length, scan, 32, 38, 0, false, 0, 0, 0, ReceiptTypeEnum.Sale);
            Assert.True(Sent(0x93, new byte[] { 0x33, 1 }.Concat(CodeBytes).ToArray()));
            api.CheckMK("0000", true, CodeOfGoodsEnum.MK, false, 1, 1, scan.Length, scan, 32, 38, 0, false, false, "", false, 0, 0, 0, 0, false, 0, "", 0, false, 0, "", 0);
            Assert.True(Sent(0x93, new byte[] { 0x33, 1 }.Concat(CodeBytes).ToArray()));
            // CheckKM splits a scanned code at the given positions the same way as both CheckMK
            // overloads.
            api.CheckKM("0000", "", "", false, 1, scan.Length, scan, 32, 38, 0, false, 0, 0, 0);
            Assert.True(Sent(0x80, new byte[] { 0x33, 1 }.Concat(CodeBytes).ToArray()));
            // a goods type other than MK or GK sends an empty code block, not the one built before
            api.CheckMK("0000", false, CodeOfGoodsEnum.tobacco, false, 1, 0, 0, "", 0, 0, 0, false, false, "", false, 0, 0, 0, 0, false, 0, "", 0, false, 0, "", 0);
            // In the 0x93 data, the two bytes at offset 7 must read as zero for the tobacco
            // request.
            Assert.Equal(0, At(0x93, 7, 2));
        }

        [Fact]
        public void L10_ClosingPaysTheTotalAndGivesChangeCashierAndQr()
        {
            // Five CheckClosing overloads, each paying the 10000 sale differently: 15000 in cash,
            // 10000 by another means, 5000 in cash plus 7000, 20000 in cash, and 10000 in the last
            // amount slot.
            Func<APICheckClosingResponse>[] closings =
            {
                () => PayCash(15000),
                () => api.CheckClosing("0000", 0, false, 10000, 0, 0, 0, RoundingEnum.NoRounding, false, "", false, "", false, "", false, "", ""),
                () => api.CheckClosing("0000", 5000, false, 7000, 0, 0, 0, RoundingEnum.NoRounding, false, "", false, "", false, "", false, "", "", false, "", false, ""),
                () => api.CheckClosing("0000", 20000, false, 0, 0, 0, 0, RoundingEnum.NoRounding, false, "", false, "", false, "", false, "", "", false, "", false, "", false, false, ""),
                () => api.CheckClosing("0000", 0, false, 0, 0, 0, 10000, RoundingEnum.NoRounding, false, 0, false, "", false, "", false, "", false, "", "", false, "", false, "", false, false, ""),
            };
            // Each entry is what that closing pays minus the 10000 sale: 15000 - 10000 = 5000,
            // 12000 - 10000 = 2000, and so on.
            long[] change = { 5000, 0, 2000, 10000, 0 };
            for (int i = 0; i < closings.Length; i++)
            {
                // The receipt total after this sale, read before it; with nothing left over by
                // earlier tests, total is 10000.
                long total = standIn.Printer.Total + 10000;
                Sell(1000, 10000);
                int document = standIn.Printer.DocumentNumber;
                APICheckClosingResponse closing = closings[i]();
                Assert.Equal(0, closing.ErrorCode);
                // Change is what was paid minus the whole receipt total: with nothing left over,
                // 15000 - 10000 = 5000.
                Assert.Equal(change[i] + 10000 - total, closing.ChangeAmount);
                Assert.Equal(document, closing.DocumentNumber);
                Assert.Equal(standIn.Printer.Session, closing.SessionNumber);
                Assert.Equal(standIn.Printer.Cashier, closing.CashierName);
                // The QR text writes the total in units and hundredths, e.g. 10000 becomes
                // s=100.00, followed by the document number and n=1.
                Assert.Equal($"s={total / 100}.{total % 100:00}&i={document}&n=1", closing.QRcode);
                // The five eight-byte payment amounts from offset 2 of the 0x85 data must add up
                // to what was paid, e.g. 5000 + 7000 for the third closing.
                Assert.Equal(change[i] + 10000, Enumerable.Range(0, 5).Sum(p => At(0x85, 2 + 8 * p, 8)));
            }
        }

        [Fact]
        public void LocalChecksRefuseBeforeAnythingIsSent()
        {
            // Expects error 3 and checks that the last request for cmd is the very same array as
            // before, which proves the call sent nothing.
            void Refused(byte cmd, Func<APIBaseResponse> call)
            {
                byte[] last = standIn.Last(cmd);
                Assert.Equal(3, call().ErrorCode);
                Assert.Same(last, standIn.Last(cmd));
            }
            // Department 17 is refused, while departments 1 to 4 pass in the item tests.
            Refused(0x80, () => Sell(1000, 100, dept: 17));
            // An item text of 129 characters is refused.
            Refused(0x80, () => Sell(1000, 100, text: new string('x', 129)));
            // Type 2 with a three-character code that cannot be parsed.
            Refused(0x81, () => api.PrintRecItem("0000", ReceiptItemTypeEnum.Purchase, false, false, true, false, false, Full, Goods, "643", 1000, 100, 0, 1, 0, 0, 0, "", "", CodeOfGoodsEnum.MK, "", "", "", false, 0, 0, 0, false, false, false, 2, 3, "ABC", 0, 0, 0, false, 0, 0, 0, "", Day, "", "", false));
            Refused(0x93, () => api.CheckMK("0000", CodeOfGoodsEnum.MK, false, 1, 2, 3, "ABC", 0, 0, 0, false, 0, 0, 0, ReceiptTypeEnum.Sale));
            Refused(0x80, () => api.CheckKM("0000", new string('x', 129), "", false, 0, 3, "ABC", 0, 0, 0, false, 0, 0, 0));
            Refused(0x84, () => api.EntryReverse("0000", 1000, 100, 17, ""));
            // The 13-character value given with the option turned on is refused before any 0x85
            // request.
            Refused(0x85, () => api.CheckClosing("0000", 100, 0, 0, 0, 0, false, "", false, "", true, "1234567890123", false));
            // "1234567" breaks the password rule in both CheckMK overloads.
            Refused(0x93, () => api.CheckMK("1234567", CodeOfGoodsEnum.MK, false, 1, 0, 3, "ABC", 0, 0, 0, false, 0, 0, 0, ReceiptTypeEnum.Sale));
            Refused(0x93, () => api.CheckMK("1234567", true, CodeOfGoodsEnum.MK, false, 1, 0, 3, "ABC", 0, 0, 0, false, false, "", false, 0, 0, 0, 0, false, 0, "", 0, false, 0, "", 0));
            // a code of type 2 or 5 that does not parse
            foreach (int type in new[] { 2, 5 })
            {
                // The purchase return, CheckKM and both CheckMK overloads all refuse the
                // unparsable "ABC" for these two types.
                Refused(0x83, () => api.PrintRecItem("0000", ReceiptItemTypeEnum.PurchaseReturn, false, false, true, false, false, Full, Goods, "643", 1000, 100, 0, 1, 0, 0, 0, "", "", CodeOfGoodsEnum.MK, "", "", "", false, 0, 0, 0, false, false, false, type, 3, "ABC", 0, 0, 0, false, 0, 0, 0, "", Day, "", "", false, false));
                Refused(0x80, () => api.CheckKM("0000", "", "", false, type, 3, "ABC", 0, 0, 0, false, 0, 0, 0));
                Refused(0x93, () => api.CheckMK("0000", CodeOfGoodsEnum.MK, false, 1, type, 3, "ABC", 0, 0, 0, false, 0, 0, 0, ReceiptTypeEnum.Sale));
                Refused(0x93, () => api.CheckMK("0000", true, CodeOfGoodsEnum.MK, false, 1, type, 3, "ABC", 0, 0, 0, false, false, "", false, 0, 0, 0, 0, false, 0, "", 0, false, 0, "", 0));
            }
        }

        [Fact]
        public void L20_ParseMKSplitsGS1ShortAndEanCodes()
        {
            foreach (string code in new[] { Code, Code.Replace(GS, "\\u001d"), Code.Replace(GS, "]") })
            {
                // ParseMK returns true and leaves its fields in the static MKParser.MK, which the
                // next assertion reads.
                Assert.True(MKParser.ParseMK(code, true, 29));
                Assert.Equal(new object[] { "04600439931256", "JgXJ5.T112000", "EE06", Key, 1305, "010460043993125621JgXJ5.T112000", 32, 39 },
                    new object[] { MKParser.MK.gtin, MKParser.MK.serial, MKParser.MK.ai91, MKParser.MK.ai92, MKParser.MK.MKCodeType, MKParser.MK.MKtag2101, MKParser.MK.offset91, MKParser.MK.offset92 });
            }
            // Without GS1 prefixes, a 29-character code made of a 14-character GTIN, an
            // 11-character serial and a 4-character key gives type 1306.
            Assert.True(MKParser.ParseMK("04600439931256JgXJ5.T1120EE06", false, 29));
            Assert.Equal(new object[] { 1306, "JgXJ5.T1120", "EE06" }, new object[] { MKParser.MK.MKCodeType, MKParser.MK.serial, MKParser.MK.key });
            // A 13-digit code gives type 1302; the same code with a letter at the end fails to
            // parse.
            Assert.True(MKParser.ParseMK("4006381333931", false, 29));
            Assert.Equal(1302, MKParser.MK.MKCodeType);
            Assert.False(MKParser.ParseMK("400638133393A", false, 29));
            // a short code whose first 14 characters are no valid GTIN keeps its key at the end
            Assert.True(MKParser.ParseMK("04600439931257JgXJ5.T1120EE06", false, 29));
            Assert.Equal(new object[] { "", "EE06" }, new object[] { MKParser.MK.gtin, MKParser.MK.key });
            // After a failed parse MK holds type 1300, an empty gtin and MKCodeIs "Unknown";
            // because MK is static, each call overwrites what the one before left.
            Assert.False(MKParser.ParseMK("ABC", true, 29));
            Assert.Equal(new object[] { 1300, "", "Unknown" }, new object[] { MKParser.MK.MKCodeType, MKParser.MK.gtin, MKParser.MK.MKCodeIs });
        }
    }
}
