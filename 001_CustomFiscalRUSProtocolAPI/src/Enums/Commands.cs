using RJCP.IO.Ports;
using System.IO;

namespace Custom.Fiscal.RUSProtocolAPI.Enums
{
    /// <summary>
    /// This enum has the same members and numbers as TimeZoneUTCEnum, so an int cast maps one onto
    /// the other. Each value equals the UTC offset in hours, for example UTC7 = 7 means UTC+7.
    /// Offsets below +2 or above +12 have no member.
    /// </summary>
    public enum ServerTimeZoneEnum
    {
        UTC2 = 2,   // UTC+2
        UTC3 = 3,   // UTC+3
        UTC4 = 4,   // UTC+4
        UTC5 = 5,   // UTC+5
        UTC6 = 6,   // UTC+6
        UTC7 = 7,   // UTC+7
        UTC8 = 8,   // UTC+8
        UTC9 = 9,   // UTC+9
        UTC10 = 10, // UTC+10
        UTC11 = 11, // UTC+11
        UTC12 = 12, // UTC+12
    }
    /// <summary>
    /// NoOperation is 0, the default value of a field of this type.
    /// </summary>
    public enum ServerOperationEnum
    {
        NoOperation = 0,    // No operation
        DeleteRamLog = 1,   // Cancella il log ram session
        DeleteActions = 2,  // Cancella action su MC
    }
    /// <summary>
    /// The members are numbered 0 to 6 without gaps. ShortReport and FullReport are 1 and 2 here,
    /// but 0 and 1 in LastFiscalDocumentEnum.
    /// </summary>
    public enum RepeatDocumentEnum
    {
        LastFiscalDocument = 0, // Ultimo documento fiscale
        ShortReport = 1,        // Short report
        FullReport = 2,         // Lung report
        TransmissionReport = 3, // Transmission report
        Registration = 4,       // Current registration
        FMStatus = 5,           // FM status
        OFDStatus = 6,          // OFD status
    }
    // Statisitc report
    public enum StatisticReportEnum
    {
        DepartmentDay = 0,      // Day report
        DepartmentPeriod = 1,   // Period report
        VAT = 2,                // VAT report
        GeneralInfo = 3,        // Report generale di base
        GeneralInfoExtended = 4,// Report generale esteso
        GenerateIMG = 9,        // Genera l'immagine BMP ma non stampare
    }
    // Utente comandi di confirmazione resi MC
    public enum MCConfirmationEnum
    {
        confirmSale = 1,
        excludeItem = 2,
        ticketCancel = 3,
    }
    /// <summary>
    /// The values are grouped in tens by kind of unit: 0 for pieces, 1x for mass, 2x for length, 3x
    /// for area, 4x for volume, 5x for energy, 7x for time and 8x for data size. The value 81 is
    /// not defined. 255 stands for any other unit. Each value must stay as it is, because it is the
    /// code carried, not an index.
    /// </summary>
    public enum MCMeasure_2108Enum
    {
        pieces = 0,     // Pieces
        gram = 10,      // Grams
        kilogram = 11,  // Kilogram
        ton = 12,       // Ton
        centimeter = 20, // Centimeter
        decimeter = 21,  // Decimeter
        meter = 22,     // Meter
        sqrCentimeter = 30, // Square centimeter
        sqrDecimeter = 31,  // Square decimeter
        sqrMeter = 32,  // Square meter 
        milliliter = 40,// Millilitro
        liter = 41,     // Liter
        cubicMeter = 42,// Cubic meter
        hilowattHour = 50,  // Hilowatt-hour     
        gigacalorie = 51,   // Gigacalorie
        day = 70,       // Day
        hour = 71,      // Hour
        minute = 72,    // Minute
        second = 73,    // Secondo
        kilobyte = 80,  // Kilobyte
        gigabyte = 82,  // Гигабайт
        terabyte = 83,  // Терабайт
        other = 255 /* Иное */,  // other
    }

    /// <summary>
    /// These values run from 1 to 4, while ReceiptTypeEnum uses 0 to 3 for the same four
    /// operations. Converting between them needs an offset of 1, for example
    /// ReceiptTypeEnum.Purchase (2) becomes Purchase (3) here.
    /// </summary>
    public enum SveltaTag1054Enum
    {
        Sale = 1,           // Sale
        SaleReturn = 2,     // Sale return
        Purchase = 3,       // Purchase
        PurchaseReturn = 4, // Purchase return
    }
    // Riconoscimento del subject id
    public enum SveltaTag1212Enum
    {
        None = 0,           // None
        GoodsForSelling = 1, // Товар
        ExcisableGoods = 2, // Подакцизный товар 
        WorksPerformed = 3, // Работа
        RenderedServices = 4, // Услуга
        BetsAtGambling = 5, // Ставка азартной игры
        PrizesAtGambling = 6, // Выигрыша в азартной игре 
        PaymentsForLottery = 7, // Лотерейный билет
        PrizesAtLottery = 8, // Выигрыш в лотерею 
        RightForIntellectualAactivities = 9, // Предоставление прав на использование результатов интеллектуальной деятельности
        AdvanceOrDeposit = 10, // Аванc или предоплата
        Agent = 11, // Агентское вознаграждение 
        CompositeSubjectOfCalculation = 12, // Составной предмет расчета
        OtherSubjectOfCalculation = 13, // Иной предмет расчета
        PropertyRights = 14, // Имущественные права
        NonsalesIncome = 15, // Внереализационный доход 
        InsuranceContributions = 16, // Страховые взносы 
        TradeFee = 17, // Торговый сбор 
        ResortFee = 18, // Курортный сбор
        Pledge = 19, // Залог 
        Expense = 20, // Расход 
        ContributionsToOpsIP = 21, // Взносы на обязательное пенсионное страхование ИП 
        ContributionsToOps = 22, // Взносы на обязательное пенсионное страхование
        ContributionsToOmsIP = 23, // Взносы на обязательное медицинское страхование ИП
        ContributionsToOms = 24, // Взносы на обязательное медицинское страхование 
        ContributionsToOss = 25, // Взносы на обязательное социальное страхование
        CasinoPayment = 26,      // Платеж казино
    }
    // Mode of print
    public enum ModeOfPrintEnum
    {
        // PrintNumberwithLineLimited   - Stampa con la riga di limite numero di copie

        // PrintNumberIfPossible        - Stampa con il numero delle copie se consentito

        //NeverPrintNumber              - Mai stampato con numero di copie

        //AlwaysPrintNumber             - Stampa sempre il numero delle copie

        PrintNumberwithLineLimited = 0,
        PrintNumberIfPossible = 1,
        NeverPrintNumber = 2,
        AlwaysPrintNumber = 3,
    }
    
    // Tipo di biglietto
    public enum TicketModeEnum
    {

        // Normal   - biglietto normale
        // Collect  - Recupero dalla distribuzione trasportatore (Fast ticket delivery = Off) 
        // FeedAway - Evace dalla slot di stampa (Channel assignment = Printer, Fast ticket delivery = Off)
        // LoopAway - Evace dalla impeller loop (Channel assignment = Loop, Fast ticket delivery = Off)
        Normal = 0,   // Normal 
        Collect = 1,
        FeedAway = 2,
        LoopAway = 3,
    };
    /// <summary>
    /// Values 0 and 3 are not defined, so the numbers are not a contiguous range.
    /// </summary>
    public enum TestTypeEnum
    {
        Display = 1,      // test schedo
        Printer_1 = 2,    // Stampante test method #1
        PrinterRoll = 4,  // Test stampa rotolo  
        Printer_2 = 5,    // Stampante test method #2
        PrinterSpeed = 6, // Test velocità stampa 
    };
    // Tag 1199 per la tabella documenti OFD
    public enum SveltaTag1199Enum
    {

        VAT_20 = 1,             // НДС по ставке 20%
        VAT_10 = 2,             // НДС по ставке 10%
        VAT_20_120 = 3,         // НДС чека по ставке 20/120
        VAT_10_110 = 4,         // НДС чека по ставке 10/110
        VAT_0 = 5,              // НДС по ставке 0%
        VAT_EXEMPT = 6,         // без НДС
        VAT_5 = 7,              // НДС по ставке 5%
        VAT_7 = 8,              // НДС по ставке 7%
        VAT_5_105 = 9,          // НДС чека по ставке 5/105
        VAT_7_107 = 10,         // НДС чека по ставке 7/107
        VAT_22 = 11,            // НДС чека по ставке 22%
        VAT_22_122 = 12,        // НДС чека по расч.ставке 22/122
    }
    // Tag 1214 per la tabella documenti OFD
    public enum SveltaTag1214Enum
    {

        None = 0,                       // None
        CompleteBeforehand = 1,         // Полная предварительная оплата до момента передачи предмета расчёта
        PartialBeforehand = 2,          // Частичная предварительная оплата до момента передачи предмета расчета
        Advance = 3,                    // Аванс
        CompletePayment = 4,            // Полная оплата, в том числе с учетом аванса (предварительной оплаты) в момент передачи предмета расчета 
        PartialPayment = 5,             // Частичная оплата предмета расчета в момент его передачи с последующей оплатой в кредит 
        TransmissionPaymentSubject = 6, // Передача предмета расчета без его оплаты 
        PaymentOfCredit = 7,            // Оплата предмета расчета после его передачи с оплатой в кредит(подтверждение факта оплаты)
    }
    /// <summary>
    /// Sale is 0, so a default value reads as Sale.
    /// </summary>
    public enum SveltaTag1000Enum
    {
        Sale = 0,       // Vendita
        Correction = 1, // Correzione
    }
    // Tipo di ticket
    public enum SveltaTicketTypeEnum
    {

        Full = 0,   // Ticket tipo testo completo
        Open = 1,   // Apri ticket da RU
        Sell = 2,   // Ticket body
        Close = 3,  // Chiudi ticket da RU
        File = 99,  // Ticket da file
    }
    // Tipo di dato OFD (numero del tag)
    public enum OFDDataTypeEnum
    {
        DeleteALL = 0,
        MoneyTransferOperatorAddress = 1005,
        PurchaserPhonOrEmailAddress = 1008,
        MoneyTransferOperatorTIN = 1016,
        MoneyTransferOperatorName = 1026,
        PayingAgentOperation = 1044,
        FlagOfAgent = 1057,
        PayingAgentPhone = 1073,
        PaymentsReceivingOperatorPhone = 1074,
        MoneyTransferOperatorPhone = 1075,
        SupplierPhone = 1171,
        FlagOfAgentPaymentSubject = 1222,
        SupplierName = 1225,
        SupplierTIN = 1226,
    }
}
