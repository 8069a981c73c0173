namespace Custom.Fiscal.RUSProtocolAPI.Enums
{
    /// <summary>
    /// The handshake modes are numbered 0 to 2. TK302HandshakeEnum orders the same two modes
    /// differently, so the two enums must not be cast into each other.
    /// </summary>
    public enum HandshakeEnum
    {
        // Protocollo di controllo flusso dei dati utilizzato dal metodo OpenPort1.
        NONE = 0,
        // Protocollo di controllo del flusso dei dati utilizzato dal metodo OpenPort1: Utilizza RTS e CTS per controllare il flusso. 
        // Questo metodo utilizza la linea di richiesta di invio (RTS) e la linea di attesa di invio (CTS) per gestire i dati in ingresso e in uscita.
        RTS_CTS = 1,
        // Protocollo di controllo del flusso dei dati utilizzato dal metodo OpenPort1: Questo metodo utilizza i caratteri XON ( DC1 H11 D17) e XOFF ( DC3 H13 D19) per controllare il flusso.
        XON_XOFF = 2,
    }
    /// <summary>
    /// No member has value 1, so casting 1 gives an unnamed value. Auto is 0, which is also the
    /// default of an uninitialised field of this type.
    /// </summary>
    public enum PCChannelTypeEnum
    {
        Auto = 0,       // Auto
        RS232 = 2,      // Seriale (RS-232)
        WiFi = 3,       // WiFi
        Bluetooth = 4,  // Bluetooth
        Ethernet = 5,   // Ethernet
        USB = 6,        // USB
    }
    /// <summary>
    /// Disabled is 0, so a field of this type that is never set reads as Disabled.
    /// </summary>
    public enum ServerChannelEnum
    {
        Disabled = 0,   // Canale server disabilitato
        OFDChannel = 1, // Canale di connessione con OFD attivo
        FileOnly = 2,   // Solo salvataggio dati su file
    }
    /// <summary>
    /// Only 0 and 5 are named. Values in between are not defined here, and a cast integer in that
    /// range is not caught by the compiler.
    /// </summary>
    public enum LogLevelEnum
    {
        None = 0,   // Non eseguire il log
        Medium = 5, // Log medio
    }
    /// <summary>
    /// Values 1 to 3 and 6 are not defined. NONE is 0, so a default value means that no protocol
    /// has been chosen.
    /// </summary>
    public enum ProtocolEnum
    {
        // Selezione del protocollo
        NONE = 0,       // Protocollo non selezionato
        CUSTOM = 4,     // Protocollo unificato per MC versione 5.4.X ricezione comandi di gestione del registratore direttamente da Porta seriale, TCP, USB
        CUSTOM_DLL = 5, // Protocollo unificato per MC versione 5.4.X ricezione comandi di gestione del registratore attraverso RCE_*.dll
        BELDAZA = 7,  // Protocollo unificato per MC versione 5.4.X ricezione comandi di gestione del registratore direttamente da Porta seriale, TCP, USB, in linea con prescrizioni per MRF
    };
    /// <summary>
    /// Each member has an explicit number, 5 and 33, rather than a running index. Changing either
    /// number changes what a cast to int produces.
    /// </summary>
    public enum UsbProfileEnum
    {
        CDCMTP = 5,     // Периферийное устройство PC-RCE5 (CDC+MTP)
        CDCCDC2 = 33,   // Периферийное устройство PC-RCE5 (CDC+CDC)
    }
}
