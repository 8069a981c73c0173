using RJCP.IO.Ports;


namespace Custom.Fiscal.RUSProtocolAPI.Enums
{
    // Handshake (protocollo di controllo flusso dati) per TK302
    public enum TK302HandshakeEnum
    {

        // XON_XOFF - Mediante i comandi DC1 H11/DC3 H13
        // HARDWARE - Mediante la linea RTS/CTS
        XON_XOFF = 0,
        HARDWARE = 1,
    }
    // Protocollo USB per TK302
    public enum TK302UsbClassEnum
    {

        /// <summary>
        /// Стандарт устройства USB: "Printer"
        /// </summary>
        Printer = 0,

        /// <summary>
        /// Стандарт устройства USB: "1 COM port"
        /// </summary>
        SingleCOM = 1,

        /// <summary>
        /// Стандарт устройства USB: "2 COM port"
        /// </summary>
        DoubleCOM = 2,

        /// <summary>
        /// Стандарт устройства USB: "MassStorage"
        /// </summary>
        MassStorage = 3,
    }
    // Printer density
    public enum TK302PrintDensityEnum
    {

        // minus25
        // minus12
        // zero
        // plus12
        // plus25

        minus25 = 0,
        minus12 = 1,
        zero = 2,
        plus12 = 3,
        plus25 = 4,
    }
    // Velocistica di stampa
    public enum TK302SpeedQualityEnum
    {

        // HighQuality
        // Normal
        // HighSpeed

        HighQuality = 0,
        Normal = 1,
        HighSpeed = 2,
    }
    // Formato di stampa
    public enum TK302PaperWidthEnum
    {

        // width82  - 82mm
        // width80  - 80mm
        // width78  - 78mm
        // width76  - 76mm
        // width74  - 74mm
        // width72  - 72mm
        // width70  - 70mm
        // width68  - 68mm
        // width66  - 66mm
        // width64  - 64mm
        // width62  - 62mm
        // width60  - 60mm
        // width58  - 58mm
        // width56  - 56mm
        // width54  - 54mm
        // width52  - 52mm
        // width50  - 50mm
        // width48  - 48mm
        // width46  - 46mm
        // width44  - 44mm
        // width42  - 42mm
        // width40  - 40mm
        // width38  - 38mm
        // width36  - 36mm
        // width34  - 34mm
        // width32  - 32mm
        // width30  - 30mm
        // width28  - 28mm
        // width26  - 26mm
        // width24  - 24mm
        // width22  - 22mm
        // width20  - 20mm
        width82 = 0,   // 82 mm   
        width80 = 1,   // 80 mm  
        width78 = 2,   // 78 mm  
        width76 = 3,   // 76 mm  
        width74 = 4,   // 74 mm  
        width72 = 5,   // 72 mm  
        width70 = 6,   // 70 mm  
        width68 = 7,   // 68 mm  
        width66 = 8,   // 66 mm
        width64 = 9,   // 64 mm
        width62 = 10,  // 62 mm
        width60 = 11,  // 60 mm
        width58 = 12,  // 58 mm
        width56 = 13,  // 56 mm
        width54 = 14,  // 54 mm
        width52 = 15,  // 52 mm
        width50 = 16,  // 50 mm
        width48 = 17,  // 48 mm
        width46 = 18,  // 46 mm
        width44 = 19,  // 44 mm
        width42 = 20,  // 42 mm
        width40 = 21,  // 40 mm
        width38 = 22,  // 38 mm
        width36 = 23,  // 36 mm
        width34 = 24,  // 34 mm
        width32 = 25,  // 32 mm
        width30 = 26,  // 30 mm
        width28 = 27,  // 28 mm
        width26 = 28,  // 26 mm
        width24 = 29,  // 24 mm
        width22 = 30,  // 22 mm
        width20 = 31,  // 20 mm
    }
}
