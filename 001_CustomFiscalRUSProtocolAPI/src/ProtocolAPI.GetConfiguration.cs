/*
 * Reads device configuration from the fiscal printer and turns raw parameter bytes into typed
 * response objects. Every public method sends one or more GetParamValue requests with the operator
 * password and a parameter-family constant. It then decodes fixed byte offsets with BitConverter,
 * single-byte casts to enums, or GarraVio.GetUnicodeStringFromBytes. Methods that need several
 * families request them all first, then report the first reply with a nonzero error code. A method
 * returns E_SUCCESS with filled fields, E_PROTOCOL_ERROR with "Response malformed" when the
 * checked reply is missing or too short, or the printer's own error code and description.
 */
using System;
using System.Linq;
using Custom.Fiscal.RUSProtocolAPI.BeldaZa;
using Custom.Fiscal.RUSProtocolAPI.Enums;
using Custom.Fiscal.RUSProtocolAPI.PrinterCodePages;
using RJCP.IO.Ports;

namespace Custom.Fiscal.RUSProtocolAPI
{
    public partial class ProtocolAPI
    {
        /// <summary>
        /// Picks one of four fixed byte layouts by the length of the OFD parameter block. The
        /// ranges 140–141, 142–390, 391–409 and 410+ do not overlap, so at most one branch matches.
        /// The layouts from 142 bytes and from 410 bytes carry a one-byte channel at offset 130,
        /// which shifts every later field by one.
        /// </summary>
        public APIGetOFDConfigurationResponse GetOFDConfiguration(string operatorPassword)
        {
            var rawResponse = GetParamValue(operatorPassword, GlobalConst.FAMILY_OFD_PARAMS);
            // Only a reply with error code zero is decoded; any other code is passed through at
            // the end.
            if (rawResponse != null && rawResponse.ErrorCode == 0)
            {
                // Shortest layout: a 128-byte server address, a 2-byte port at 128, three 2-byte
                // timers at 130, 132 and 134, and a 4-byte bit field at 136, ending at byte 139.
                // BitConverter reads in the host byte order, so on a little-endian machine the
                // bytes 0x50 0x00 at 128 give port 80.
                if (rawResponse.Value != null && rawResponse.Value.Length >= 140 && rawResponse.Value.Length < 142)
                {
                    return new APIGetOFDConfigurationResponse(GlobalConst.E_SUCCESS) {
                        FDOWebSiteUrl = GarraVio.GetUnicodeStringFromBytes(rawResponse.Value.Skip(0).Take(128).ToArray()),
                        FDOWebSitePort = BitConverter.ToUInt16(rawResponse.Value.Skip(128).Take(2).ToArray(), 0),
                        TimerFN = BitConverter.ToInt16(rawResponse.Value.Skip(130).Take(2).ToArray(), 0),
                        TimerC = BitConverter.ToInt16(rawResponse.Value.Skip(132).Take(2).ToArray(), 0),
                        TimerACK = BitConverter.ToInt16(rawResponse.Value.Skip(134).Take(2).ToArray(), 0),
                        OFDBitConfiguration = BitConverter.ToUInt32(rawResponse.Value.Skip(136).Take(4).ToArray(), 0),
                    };
                }
                // Same fields as above, but byte 130 is the channel, so the timers move to 131,
                // 133 and 135 and the bit field to 137–140. FDOChannel is not assigned in the
                // layouts without this byte.
                if (rawResponse.Value != null && rawResponse.Value.Length >= 142 && rawResponse.Value.Length < 391)
                {
                    // The channel byte is turned into its decimal text and parsed back, so byte 2
                    // becomes "2" and then 2 before the cast to FDOChannelEnum.
                    return new APIGetOFDConfigurationResponse(GlobalConst.E_SUCCESS) {
                        FDOWebSiteUrl = GarraVio.GetUnicodeStringFromBytes(rawResponse.Value.Skip(0).Take(128).ToArray()),
                        FDOWebSitePort = BitConverter.ToUInt16(rawResponse.Value.Skip(128).Take(2).ToArray(), 0),
                        FDOChannel = (FDOChannelEnum)Convert.ToInt16(rawResponse.Value[130].ToString()),
                        TimerFN = BitConverter.ToInt16(rawResponse.Value.Skip(131).Take(2).ToArray(), 0),
                        TimerC = BitConverter.ToInt16(rawResponse.Value.Skip(133).Take(2).ToArray(), 0),
                        TimerACK = BitConverter.ToInt16(rawResponse.Value.Skip(135).Take(2).ToArray(), 0),
                        OFDBitConfiguration = BitConverter.ToUInt32(rawResponse.Value.Skip(137).Take(4).ToArray(), 0),
                    };
                }
                // No channel byte here. The first 140 bytes follow the shortest layout. An OISM
                // block follows at 140 (128-byte address, port at 268, timeouts at 270 and 272),
                // then a third block at 274 (128-byte address, port at 402, timeouts at 404 and
                // 406).
                if (rawResponse.Value != null && rawResponse.Value.Length >= 391 && rawResponse.Value.Length < 410)
                {
                    return new APIGetOFDConfigurationResponse(GlobalConst.E_SUCCESS) {
                        FDOWebSiteUrl = GarraVio.GetUnicodeStringFromBytes(rawResponse.Value.Skip(0).Take(128).ToArray()),
                        FDOWebSitePort = BitConverter.ToUInt16(rawResponse.Value.Skip(128).Take(2).ToArray(), 0),
                        TimerFN = BitConverter.ToInt16(rawResponse.Value.Skip(130).Take(2).ToArray(), 0),
                        TimerC = BitConverter.ToInt16(rawResponse.Value.Skip(132).Take(2).ToArray(), 0),
                        TimerACK = BitConverter.ToInt16(rawResponse.Value.Skip(134).Take(2).ToArray(), 0),
                        OFDBitConfiguration = BitConverter.ToUInt32(rawResponse.Value.Skip(136).Take(4).ToArray(), 0),
                        OISMWebSiteUlr = GarraVio.GetUnicodeStringFromBytes(rawResponse.Value.Skip(140).Take(128).ToArray()),
                        OISMWebSitePort = BitConverter.ToUInt16(rawResponse.Value.Skip(268).Take(2).ToArray(), 0),
                        OISMWebSiteTimeout1 = BitConverter.ToInt16(rawResponse.Value.Skip(270).Take(2).ToArray(), 0),
                        OISMWebSiteTimeout2 = BitConverter.ToInt16(rawResponse.Value.Skip(272).Take(2).ToArray(), 0),
                        Web3SiteUlr = GarraVio.GetUnicodeStringFromBytes(rawResponse.Value.Skip(274).Take(128).ToArray()),
                        Web3SitePort = BitConverter.ToUInt16(rawResponse.Value.Skip(402).Take(2).ToArray(), 0),
                        Web3SiteTimeout1 = BitConverter.ToInt16(rawResponse.Value.Skip(404).Take(2).ToArray(), 0),
                        Web3SiteTimeout2 = BitConverter.ToInt16(rawResponse.Value.Skip(406).Take(2).ToArray(), 0),
                    };
                }
                // Longest layout: it combines the channel byte at 130 with both extra blocks, so
                // every offset after 130 is one higher than in the previous branch. The OISM
                // address starts at 141, the Web3 address at 275, and the last timeout sits at
                // 407–408.
                if (rawResponse.Value != null && rawResponse.Value.Length >= 410)
                {
                    return new APIGetOFDConfigurationResponse(GlobalConst.E_SUCCESS) {
                        FDOWebSiteUrl = GarraVio.GetUnicodeStringFromBytes(rawResponse.Value.Skip(0).Take(128).ToArray()),
                        FDOWebSitePort = BitConverter.ToUInt16(rawResponse.Value.Skip(128).Take(2).ToArray(), 0),
                        FDOChannel = (FDOChannelEnum)Convert.ToInt16(rawResponse.Value[130].ToString()),
                        TimerFN = BitConverter.ToInt16(rawResponse.Value.Skip(131).Take(2).ToArray(), 0),
                        TimerC = BitConverter.ToInt16(rawResponse.Value.Skip(133).Take(2).ToArray(), 0),
                        TimerACK = BitConverter.ToInt16(rawResponse.Value.Skip(135).Take(2).ToArray(), 0),
                        OFDBitConfiguration = BitConverter.ToUInt32(rawResponse.Value.Skip(137).Take(4).ToArray(), 0),
                        OISMWebSiteUlr = GarraVio.GetUnicodeStringFromBytes(rawResponse.Value.Skip(141).Take(128).ToArray()),
                        OISMWebSitePort = BitConverter.ToUInt16(rawResponse.Value.Skip(269).Take(2).ToArray(), 0),
                        OISMWebSiteTimeout1 = BitConverter.ToInt16(rawResponse.Value.Skip(271).Take(2).ToArray(), 0),
                        OISMWebSiteTimeout2 = BitConverter.ToInt16(rawResponse.Value.Skip(273).Take(2).ToArray(), 0),
                        Web3SiteUlr = GarraVio.GetUnicodeStringFromBytes(rawResponse.Value.Skip(275).Take(128).ToArray()),
                        Web3SitePort = BitConverter.ToUInt16(rawResponse.Value.Skip(403).Take(2).ToArray(), 0),
                        Web3SiteTimeout1 = BitConverter.ToInt16(rawResponse.Value.Skip(405).Take(2).ToArray(), 0),
                        Web3SiteTimeout2 = BitConverter.ToInt16(rawResponse.Value.Skip(407).Take(2).ToArray(), 0),
                    };
                }
                // Reached when the value is null or shorter than 140 bytes, for example a 120-byte
                // reply, since no branch above accepts it.
                return new APIGetOFDConfigurationResponse(GlobalConst.E_PROTOCOL_ERROR) {
                    ErrorDescription = "Response malformed"
                };
            }
            // A nonzero code from GetParamValue is returned unchanged together with its
            // description.
            return new APIGetOFDConfigurationResponse(rawResponse.ErrorCode) {
                ErrorDescription = rawResponse.ErrorDescription
            };
        }
        /// <summary>
        /// Decodes the communication parameter block, which needs at least 12 bytes; bytes beyond
        /// the twelfth are ignored.
        /// </summary>
        public APIGetCommunicationConfigurationResponse GetCommunicationConfiguration(string operatorPassword)
        {
            var rawResponse = GetParamValue(operatorPassword, GlobalConst.FAMILY_COMM_PARAMS);
            if (rawResponse != null && rawResponse.ErrorCode == 0)
            {
                // Byte 0 is the protocol, bytes 1–4 a 32-bit baudrate, byte 5 the bit count, and
                // byte 8 the handshake. Bytes 6, 7 and 9 are flags where any nonzero byte means
                // true. Byte 10 is the PC channel and byte 11 the paper-missing mode. On a
                // little-endian host, the bytes 00 C2 01 00 at 1–4 give baudrate 115200.
                if (rawResponse.Value != null && rawResponse.Value.Length >= 12)
                {
                    return new APIGetCommunicationConfigurationResponse(GlobalConst.E_SUCCESS) {
                        Protocol = (ProtocolEnum)Convert.ToInt16(rawResponse.Value[0]),
                        Baudrate = BitConverter.ToInt32(rawResponse.Value.Skip(1).Take(4).ToArray(), 0),
                        BitNumber = Convert.ToInt16(rawResponse.Value[5]),
                        TXFooter = Convert.ToInt16(rawResponse.Value[6]) > 0,
                        TXEcho = Convert.ToInt16(rawResponse.Value[7]) > 0,
                        Handshake = (HandshakeEnum)Convert.ToInt16(rawResponse.Value[8]),
                        DisplayLine = Convert.ToInt16(rawResponse.Value[9]) > 0,
                        PCChannel = (PCChannelTypeEnum)Convert.ToInt16(rawResponse.Value[10]),
                        PaperMissing = (PaperMissingEnum)Convert.ToInt16(rawResponse.Value[11]),
                    };
                }
                // Covers a null value or one shorter than 12 bytes.
                return new APIGetCommunicationConfigurationResponse(GlobalConst.E_PROTOCOL_ERROR) {
                    ErrorDescription = "Response malformed"
                };
            }
            return new APIGetCommunicationConfigurationResponse(rawResponse.ErrorCode) {
                ErrorDescription = rawResponse.ErrorDescription
            };
        }
        public APIGetTK302RS232ConfigurationResponse GetTK302RS232Configuration(string operatorPassword)
        {
            // Each RS-232 setting is its own parameter family, so five requests go out in a fixed
            // order before any result is checked; all five run even if an early one fails.
            var rawResponse = GetParamValue(operatorPassword, GlobalConst.FAMILY_RS232_BR);
            var rawResponse1 = GetParamValue(operatorPassword, GlobalConst.FAMILY_RS232_DATA_LENGTH);
            var rawResponse2 = GetParamValue(operatorPassword, GlobalConst.FAMILY_RS232_PARITY);
            var rawResponse3 = GetParamValue(operatorPassword, GlobalConst.FAMILY_RS232_HANDSHAKING);
            var rawResponse4 = GetParamValue(operatorPassword, GlobalConst.FAMILY_RS232_BUSY_CONDITION);
            // The first request the printer refuses gives the error returned.
            rawResponse = new[] { rawResponse, rawResponse1, rawResponse2, rawResponse3, rawResponse4 }.FirstOrDefault(r => r.ErrorCode != 0) ?? rawResponse;
            // After the merge above, a zero code here means all five replies had error code zero.
            if (rawResponse != null && rawResponse.ErrorCode == 0)
            {
                // The length check here looks only at the baudrate reply.
                if (rawResponse.Value != null && rawResponse.Value.Length >= 4)
                {
                    // Each field is byte 0 of its own reply, so Baudrate holds that byte as a
                    // number from 0 to 255 rather than a rate in bits per second.
                    return new APIGetTK302RS232ConfigurationResponse(GlobalConst.E_SUCCESS) {
                        Baudrate = Convert.ToInt16(rawResponse.Value[0]),
                        DataLength = Convert.ToInt16(rawResponse1.Value[0]),
                        Parity = Convert.ToInt16(rawResponse2.Value[0]),
                        Handshake = (TK302HandshakeEnum)Convert.ToInt16(rawResponse3.Value[0]),
                        BusyCondition = Convert.ToInt16(rawResponse4.Value[0]),
                    };
                }
                return new APIGetTK302RS232ConfigurationResponse(GlobalConst.E_PROTOCOL_ERROR) {
                    ErrorDescription = "Response malformed"
                };
            }
            return new APIGetTK302RS232ConfigurationResponse(rawResponse.ErrorCode) {
                ErrorDescription = rawResponse.ErrorDescription
            };
        }
        /// <summary>
        /// Requests the USB address family and the USB class family, then reports the first error
        /// among the two replies.
        /// </summary>
        public APIGetTK302USBConfigurationResponse GetTK302USBConfiguration(string operatorPassword)
        {
            var rawResponse = GetParamValue(operatorPassword, GlobalConst.FAMILY_USB_ADDRESS_NUMBER);
            var rawResponse1 = GetParamValue(operatorPassword, GlobalConst.FAMILY_USB_CLASS);
            // If neither reply has a nonzero error code, the address reply is kept for the checks
            // below.
            rawResponse = new[] { rawResponse, rawResponse1 }.FirstOrDefault(r => r.ErrorCode != 0) ?? rawResponse;
            if (rawResponse != null && rawResponse.ErrorCode == 0)
            {
                // Only the address reply's length is checked; the class comes from byte 0 of the
                // second reply.
                if (rawResponse.Value != null && rawResponse.Value.Length >= 4)
                {
                    return new APIGetTK302USBConfigurationResponse(GlobalConst.E_SUCCESS) {
                        UsbAddress = Convert.ToInt16(rawResponse.Value[0]),
                        UsbClass = (TK302UsbClassEnum)Convert.ToInt16(rawResponse1.Value[0]),
                    };
                }
                return new APIGetTK302USBConfigurationResponse(GlobalConst.E_PROTOCOL_ERROR) {
                    ErrorDescription = "Response malformed"
                };
            }
            return new APIGetTK302USBConfigurationResponse(rawResponse.ErrorCode) {
                ErrorDescription = rawResponse.ErrorDescription
            };
        }
        /// <summary>
        /// Five separate families are requested in turn: cutter, paper width, print density,
        /// characters per inch, and speed/quality.
        /// </summary>
        public APIGetTK302PaperConfigurationResponse GetTK302PaperConfiguration(string operatorPassword)
        {
            var rawResponse = GetParamValue(operatorPassword, GlobalConst.FAMILY_CUTTER);
            var rawResponse1 = GetParamValue(operatorPassword, GlobalConst.FAMILY_PAPER_WIDTH);
            var rawResponse2 = GetParamValue(operatorPassword, GlobalConst.FAMILY_PRINT_DENSITY);
            var rawResponse3 = GetParamValue(operatorPassword, GlobalConst.FAMILY_CHAR_INCH);
            var rawResponse4 = GetParamValue(operatorPassword, GlobalConst.FAMILY_SPEED_QUALITY);
            // With no failing reply, the cutter reply stays in rawResponse and is the one whose
            // length is checked next.
            rawResponse = new[] { rawResponse, rawResponse1, rawResponse2, rawResponse3, rawResponse4 }.FirstOrDefault(r => r.ErrorCode != 0) ?? rawResponse;
            if (rawResponse != null && rawResponse.ErrorCode == 0)
            {
                if (rawResponse.Value != null && rawResponse.Value.Length >= 4)
                {
                    // CutterEnabled is true for any nonzero first byte. The other four fields copy
                    // byte 0 of their own replies as numbers 0–255.
                    return new APIGetTK302PaperConfigurationResponse(GlobalConst.E_SUCCESS) {
                        CutterEnabled = Convert.ToInt16(rawResponse.Value[0]) > 0,
                        PaperWidth = Convert.ToInt16(rawResponse1.Value[0]),
                        PrintDensity = Convert.ToInt16(rawResponse2.Value[0]),
                        CharsInch = Convert.ToInt16(rawResponse3.Value[0]),
                        Speed = Convert.ToInt16(rawResponse4.Value[0]),
                    };
                }
                return new APIGetTK302PaperConfigurationResponse(GlobalConst.E_PROTOCOL_ERROR) {
                    ErrorDescription = "Response malformed"
                };
            }
            return new APIGetTK302PaperConfigurationResponse(rawResponse.ErrorCode) {
                ErrorDescription = rawResponse.ErrorDescription
            };
        }
        /// <summary>
        /// Unlike the TK302 variant, all Ethernet settings arrive in one binary block of at least
        /// 25 bytes.
        /// </summary>
        public APIGetEthernetConfigurationResponse GetEthernetConfiguration(string operatorPassword)
        {
            var rawResponse = GetParamValue(operatorPassword, GlobalConst.FAMILY_ETH_PARAMS);
            if (rawResponse != null && rawResponse.ErrorCode == 0)
            {
                // The layout is one DHCP flag byte, then four 4-byte IPv4 addresses (IP, mask,
                // gateway, DNS) at offsets 1–16. A 2-byte port follows at 17–18, then the MAC at
                // 19 to 24.
                if (rawResponse.Value != null && rawResponse.Value.Length >= 25)
                {
                    var result = new APIGetEthernetConfigurationResponse(GlobalConst.E_SUCCESS);
                    result.DHCPEnabled = rawResponse.Value[0] > 0;
                    result.IPAddress = string.Format("{0}.{1}.{2}.{3}",
                        Convert.ToInt16(rawResponse.Value[1]),
                        Convert.ToInt16(rawResponse.Value[2]),
                        Convert.ToInt16(rawResponse.Value[3]),
                        Convert.ToInt16(rawResponse.Value[4])
                    );
                    result.NetMask = string.Format("{0}.{1}.{2}.{3}",
                        Convert.ToInt16(rawResponse.Value[5]),
                        Convert.ToInt16(rawResponse.Value[6]),
                        Convert.ToInt16(rawResponse.Value[7]),
                        Convert.ToInt16(rawResponse.Value[8])
                    );
                    result.Gateway = string.Format("{0}.{1}.{2}.{3}",
                        Convert.ToInt16(rawResponse.Value[9]),
                        Convert.ToInt16(rawResponse.Value[10]),
                        Convert.ToInt16(rawResponse.Value[11]),
                        Convert.ToInt16(rawResponse.Value[12])
                    );
                    result.DNS = string.Format("{0}.{1}.{2}.{3}",
                        Convert.ToInt16(rawResponse.Value[13]),
                        Convert.ToInt16(rawResponse.Value[14]),
                        Convert.ToInt16(rawResponse.Value[15]),
                        Convert.ToInt16(rawResponse.Value[16])
                    );
                    // Port is read from bytes 17–18 in host byte order as a signed 16-bit value.
                    result.Port = BitConverter.ToInt16(rawResponse.Value.Skip(17).Take(2).ToArray(), 0);
                    // The MAC is built by appending two uppercase hex digits per byte. C# string
                    // concatenation treats null as empty, so the first append works even if the
                    // property starts as null. The bytes 00 1A 2B 3C 4D 5E give
                    // "00:1A:2B:3C:4D:5E".
                    for(int i = 0; i < 6; i++)
                    {
                        result.MACAddress += rawResponse.Value[19 + i].ToString("X2");
                        // A colon follows only the first five pairs, so no separator trails the
                        // last one.
                        if (i < 5)
                            result.MACAddress += ":";
                    }
                    return result;
                }
                // A null value or fewer than 25 bytes gives a protocol error.
                return new APIGetEthernetConfigurationResponse(GlobalConst.E_PROTOCOL_ERROR) {
                    ErrorDescription = "Response malformed"
                };
            }
            return new APIGetEthernetConfigurationResponse(rawResponse.ErrorCode) {
                ErrorDescription = rawResponse.ErrorDescription
            };
        }
        /// <summary>
        /// Reads nine separate families; here the addresses, MAC and printer name come back as text
        /// rather than raw octets.
        /// </summary>
        public APIGetTK302EthernetConfigurationResponse GetTK302EthernetConfiguration(string operatorPassword)
        {
            var rawResponse = GetParamValue(operatorPassword, GlobalConst.FAMILY_DHCP_CLIENT);
            var rawResponse1 = GetParamValue(operatorPassword, GlobalConst.FAMILY_IP_ADDRESS);
            var rawResponse2 = GetParamValue(operatorPassword, GlobalConst.FAMILY_IP_MASK);
            var rawResponse3 = GetParamValue(operatorPassword, GlobalConst.FAMILY_IP_GATEWAY);
            var rawResponse5 = GetParamValue(operatorPassword, GlobalConst.FAMILY_IP_PORT);
            var rawResponse6 = GetParamValue(operatorPassword, GlobalConst.FAMILY_MAC);
            var rawResponse7 = GetParamValue(operatorPassword, GlobalConst.FAMILY_DNS1);
            var rawResponse8 = GetParamValue(operatorPassword, GlobalConst.FAMILY_DNS2);
            var rawResponse9 = GetParamValue(operatorPassword, GlobalConst.FAMILY_PRINTER_NAME);
            // The first request the printer refuses gives the error returned.
            rawResponse = new[] { rawResponse, rawResponse1, rawResponse2, rawResponse3, rawResponse5, rawResponse6, rawResponse7, rawResponse8, rawResponse9 }.FirstOrDefault(r => r.ErrorCode != 0) ?? rawResponse;
            if (rawResponse != null && rawResponse.ErrorCode == 0)
            {
                // Only the DHCP reply's length is checked before the other replies are read.
                if (rawResponse.Value != null && rawResponse.Value.Length >= 4)
                {
                    // Every text field drops the final byte of its reply before decoding, so a
                    // 14-byte IP reply yields 13 bytes of text. Port is the first two bytes of its
                    // reply in host byte order.
                    return new APIGetTK302EthernetConfigurationResponse(GlobalConst.E_SUCCESS) {
                        DHCPEnabled = rawResponse.Value[0] > 0,
                        IPAddress = GarraVio.GetUnicodeStringFromBytes(rawResponse1.Value.Skip(0).Take(rawResponse1.Value.Length - 1).ToArray()),
                        NetMask = GarraVio.GetUnicodeStringFromBytes(rawResponse2.Value.Skip(0).Take(rawResponse2.Value.Length - 1).ToArray()),
                        Gateway = GarraVio.GetUnicodeStringFromBytes(rawResponse3.Value.Skip(0).Take(rawResponse3.Value.Length - 1).ToArray()),
                        DNS1 = GarraVio.GetUnicodeStringFromBytes(rawResponse7.Value.Skip(0).Take(rawResponse7.Value.Length - 1).ToArray()),
                        DNS2 = GarraVio.GetUnicodeStringFromBytes(rawResponse8.Value.Skip(0).Take(rawResponse8.Value.Length - 1).ToArray()),
                        Port = BitConverter.ToInt16(rawResponse5.Value.Skip(0).Take(2).ToArray(), 0),
                        MACAddress = GarraVio.GetUnicodeStringFromBytes(rawResponse6.Value.Skip(0).Take(rawResponse6.Value.Length - 1).ToArray()),
                        printerName = GarraVio.GetUnicodeStringFromBytes(rawResponse9.Value.Skip(0).Take(rawResponse9.Value.Length - 1).ToArray()),
                    };
                }
                // Reached when the DHCP reply's value is null or shorter than 4 bytes.
                return new APIGetTK302EthernetConfigurationResponse(GlobalConst.E_PROTOCOL_ERROR) {
                    ErrorDescription = "Response malformed"
                };
            }
            return new APIGetTK302EthernetConfigurationResponse(rawResponse.ErrorCode) {
                ErrorDescription = rawResponse.ErrorDescription
            };
        }
    }
}
