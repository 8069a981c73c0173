using RJCP.IO.Ports;

namespace Custom.Fiscal.RUSProtocolAPI.Enums
{
    /// <summary>
    /// Here ShortReport is 0 and FullReport is 1. In RepeatDocumentEnum they are 1 and 2.
    /// </summary>
    public enum LastFiscalDocumentEnum
    {
        ShortReport = 0,   // Short report document
        FullReport = 1,    // Full report document
    }
    public enum TransmissionReportEnum
    {
        TransmissionReport = 0,      // Report individual document transmission
    }
    // Tipo di ricevuta
    public enum ReceiptTypeEnum
    {
        // Sale                 - Vendita;
        // SaleReturn           - Reso vendita;
        // Purchase             - Acquisto;
        // PurchaseReturn       - Reso acquisto:
        Sale = 0,             // Sale
        SaleReturn = 1,       // Sale return
        Purchase = 2,         // Purchase
        PurchaseReturn = 3,   // Purchase return
    }

    public enum ReceiptItemTypeEnum
    {
        Sale = 0,             // Sale
        SaleReturn = 1,       // Sale return
        Purchase = 2,         // Purchase
        PurchaseReturn = 3,   // Purchase return

    }

    /// <summary>
    /// Values 1 to 7 match SveltaTag1214Enum by number. None is 0 and marks an unset way of
    /// payment.
    /// </summary>
    public enum PaymentWayEnum
    {
        None = 0,  // Non definito
        CompleteBeforehand = 1,  // Предварительная оплата полная
        PartialBeforehand = 2,  // Предварительная оплата частичная
        Advance = 3,  // Предварительная оплата 100%
        CompletePayment = 4,  // Полная оплата
        PartialPayment = 5,  // Частичная оплата
        TransmissionPaymentSubject = 6,  // Передача в кредит
        PaymentOfCredit = 7,  // Оплата кредита
    }
    // Tipo di tasse
    public enum TaxCodeEnum
    {
        AutomaticMode = 0,   // Default (automatico se viene utilizzato solo un tipo di tassa)
        Traditional = 1,  /* Общая СН *   = Sistema generale di tassazione */
        LightIncome = 2, /* Упрощ СН (доходы) * - Semplifica la tassazione (costo di utile) */
        LightIncomeNoExpenses = 4,  /* Упрощ СН (доходы минус расходы) */
        SingleTax = 8,  /* Единый вмененный налог */
        AgriculturalTax = 16,   /* Единый сельскохозяйственый налог */
        PatentTaxSystem = 32,  /* Патентная СН */
    }
    /// <summary>
    /// NoRounding is 0, so a default value means no rounding is applied.
    /// </summary>
    public enum RoundingEnum
    {
        NoRounding = 0, /* Без округления */
        CashlessRounding = 1,
        AdvanceRounding = 2,
        CreditRounding = 3,
        OtherRounding = 4,
    }
    // Riconoscimento del payment type
    public enum PaymentSubjectEnum
    {
        None = 0,   // Undefined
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

        PropertyRights = 14, // ИМУЩЕСТВЕННЫЕ ПРАВА*14
        NonsalesIncome = 15, // ВНЕРЕАЛИЗАЦИОННЫЙ ДОХОД*15
        InsuranceContributions = 16, // СТРАХОВЫЕ ВЗНОСЫ*16
        TradeFee = 17, // ТОРГОВЫЙ СБОР* 17
        ResortFee = 18, // КУРОРТНЫЙ СБОР*18
        Pledge = 19, // ЗАЛОГ* 19
        Expense = 20, // РАСХОД* 20
        ContributionsToOpsIP = 21, // ВЗНОСЫ НА ОПС ИП * 21
        ContributionsToOps = 22, // ВЗНОСЫ НА ОПС * 22
        ContributionsToOmsIP = 23, // ВЗНОСЫ НА ОМС ИП * 23
        ContributionsToOms = 24, // ВЗНОСЫ НА ОМС * 24
        ContributionsToOss = 25, // ВЗНОСЫ НА ОСС * 25
        CasinoPayment = 26, // ПЛАТЕЖ КАЗИНО *26
        IssuanceOfFunds = 27, // ВЫДАЧА ДЕНЕЖНЫХ СРЕДСТВ*27
        ATNM = 30, // АТНМ * 30
        ATM = 31, // АТМ * 31
        TNM = 32, // ТНМ * 32
        TM = 33, // Т.М.*33
    };
    // Registration
    public enum RegistrationTypeEnum
    {
        First = 0,      // Перерегистрация не возможна. Идет 1-я регистрация ФН
        ChangeAll = 1,  // Меняются значения всех параметров регистрации
        ChangeParam = 2,// Меняются значения отдельных параметров регистрации
    }
    /// <summary>
    /// The numbering starts at 1, so the default value 0 names no reason.
    /// </summary>
    public enum RegistrationReasonEnum
    {
        FMSubstitution = 1,     // Замена ФН
        OFDSubstitution = 2,    // Смена ОФД
        UserDetailsChange = 3,  // Изменение реквизитов пользователя
        ECRSettingsChange = 4,  // Изменение настроек ККТ
    }
    /// <summary>
    /// Value 0 is not used. NotChanged is 255 (0xFF), the highest value a byte can hold, and marks
    /// a product code that is not changed. The other codes run from 1 to 6.
    /// </summary>
    public enum GoodsPlanedStatusEnum
    {
        PcsRealized = 1,        // Штучный товар, реализованный с весом
        MeasuredInRealization = 2,  // Весовой товар, реализуемый с количеством
        PcsReturn = 3,          // Штука возврата товара
        MeasuredReturn = 4,     // Весовой товар возврата
        PcsInRealization = 5,   // Штучный товар, реализуемый с количеством
        MeasuredRealized = 6,   // Товар, реализованный с весом
        NotChanged = 0xFF,      // Send 255 (0xFF) if "product code" is unchanged
    };
}
