namespace Custom.Fiscal.RUSProtocolAPI.BeldaZa
{
    /// <summary>
    /// Protocol command bytes and result codes. Several names share a byte value, so a switch on
    /// these constants cannot list both names of a pair.
    /// </summary>
    public static class BeldaZaConst
    {
        #region Fiscal operations
        public const byte SCMD_SALE = 0x80;                   // 128 - Продажа
        public const byte SCMD_PURCHASE = 0x81;               // 129 - Покупка
        public const byte SCMD_SALE_RETURN = 0x82;            // 130 - Возврат продажи
        public const byte SCMD_PURCHASE_RETURN = 0x83;        // 131 - Возврат покупки
        public const byte SCMD_ENTRY_REVERSE = 0x84;          // 132 - Сторно
        public const byte SCMD_CHECK_CLOSING = 0x85;          // 133 - Закрытие чека. Продажа с основными полями
        public const byte SCMD_DISCOUNT = 0x86;                            // 134 - Скидка
        public const byte SCMD_EXTRA_CHARGE = 0x87;           // 135 - Надбавка
        public const byte SCMD_CHECK_CANCELLATION = 0x88;     // 136 - Отмена чека
        public const byte SCMD_CHECK_SUBTOTAL = 0x89;         // 137 - Итог чека
        public const byte SCMD_DOCUMENT_REPEAT = 0x8C;                     // 140 - Повтор документа
        public const byte SCMD_OPEN_A_CHECK = 0x8D;                        // 141 - Открыть чек
        public const byte SCMD_CHECK_CLOSING_MANUAL = 0x8E;   // 142 - Закрытие чека без продаж
        public const byte SCMD_VOID_LAST_ITEM = 0x8F;                      // 143 - Удалить последнюю операцию
        public const byte SCMD_DISCOUNT_SUBTOTAL = 0x90;      // 144 - Скидка на итог чека
        public const byte SCMD_DISCOUNT_ITEM = 0x91;          // 145 - Скидка на предмет расчета
        public const byte SCMD_MC_CONFIRMATION_FOR_MC = 0x92; // 146 - Подтверждение МЧ для МЧ
        public const byte SCMD_MK_GK_VERIFICATION = 0x93;     // 147 - Проверка приобретения маркированного товара
        public const byte SCMD_ADD_MK_GK_ITEM_TO_TICKET = 0x94;// 148 - Добавить маркированный товар в чек
        #endregion

        #region NOT FISCAL

        public const byte SCMD_OPEN_NOT_FISCAL = 0xDA;    // 218 - Открыть нефискальный чек 
        public const byte SCMD_PRINT_TEXT = 0xDB;         // 219 - Печать строки текста
        public const byte SCMD_PAPER_CUT = 0xDC;          // 220 - Обрезка бумаги
        public const byte SCMD_PRINT_ICON = 0xDD;         // 221 - Печать графической иконки
        public const byte SCMD_PRINT_BARCODE = 0xDE;      // 222 - Печать штриход кода
        public const byte SCMD_CLOSE_NOT_FISCAL = 0xDF;   // 223 - Закрыть нефискальный чек 
        #endregion

        #region Fiscal report
        /// <summary>
        /// Result codes as int, not byte. The top three use the highest values that fit in 16 bits
        /// (65533 to 65535).
        /// </summary>
        public const int SERR_00000 = 0;
        public const int SERR_65533 = 65533;
        public const int SERR_65534 = 65534;
        public const int SERR_65535 = 65535;
        public const byte SCMD_TIME_PROGRAMMING = 0x21;   // 33 - Программирование времени
        public const byte SCMD_DATE_PROGRAMMING = 0x22;   // 34 - Программирование календаря
        public const byte SCMD_DATE_PROGRAMMING_CONFIRM = 0x23; // 35 - Подтверждение программирования календаря
        public const byte SCMD_CUT_A_CHECK = 0x25;        // 37 - Отрез чека
        public const byte SCMD_EJECT_TICKET = 0x27;       // 39-  Выброс чека
        public const byte SCMD_OPEN_CASH_DRAWER = 0x28;   // 40 - Открыть денежный ящик
        public const byte SCMD_FEEDING = 0x29;            // 41 - Прокрутка чековой ленты
        public const byte SCMD_OPEN_COVER = 0x2B;         // 43 - Снять крышку
        public const byte SCMD_ICON_SD_UPLOAD = 0x2C;     // 44 - Загрузка иконки с SD-карты
        public const byte SCMD_FIRMWARE_SD_UPLOAD = 0x2D; // 45 - Загрузка прошивки с SD-карты
        /// <summary>
        /// These codes are not in numeric order; check the whole class for a value before adding a
        /// new constant.
        /// </summary>
        public const byte SCMD_THECNOLOGICAL_RESET = 0x16;// 22 - Технологический сброс
        public const byte SCMD_WRITE_ECR_SERIAL_NUMBER = 0x17; // 23 - Запись заводского/серийного номера
        public const byte SCMD_DELETE_FISCAL_MEMORIES = 0x18;  // 24 - Аппаратный сброс фискальной памяти
        public const byte SCMD_DISK_INFO = 0x48;          // 72 - Получить информацию о диске
        public const byte SCMD_FILE_DELETE = 0x49;        // 73 - Удаление файла с памяти устройства
        public const byte SCMD_FILE_SIZE = 0x4A;          // 74 - Получить размер файла
        public const byte SCMD_FILE_OPEN = 0x4B;          // 75 - Открыть (создать) файл
        public const byte SCMD_FILE_READ = 0x4C;          // 76 - Чтение из файла
        public const byte SCMD_FILE_WRITE = 0x4D;         // 77 - Запись в файл
        public const byte SCMD_FILE_SEEK = 0x4E;          // 78 - Переход в файле на указанную позицию
        public const byte SCMD_FILE_CLOSE = 0x4F;         // 79 - Закрытие файла
        public const byte SCMD_DEPOSIT = 0x50;            // 80 - Внесение денег в кассу
        public const byte SCMD_WITHDRAWAL = 0x51;         // 81 - Выемка денег из кассы
        public const byte SCMD_DAILY_REPORT_NO_CLEAR = 0x40; // 64 - Отчет о текущем состоянии расчетов без гашения/X-отчет
        public const byte SCMD_DAILY_REPORT_CLEAR = 0x41; // 65 - Отчет о текущем состоянии расчетов с гашением/Z-отчет
        public const byte SCMD_STATISTIC_REPORT_NO_CLEAR = 0x42; // 66 - Cтатистический отчет/Отчет о состоянии счетчиков без гашения
        public const byte SCMD_STATISTIC_REPORT_CLEAR = 0x43;    // 67 - Статистический отчет с обнулением / Отчет о состоянии счетчиков с гашением
        public const byte SCMD_PRINTER_INFO = 0xFF;        // 255 - Получить информацию о принтере
        public const byte SCMD_STATISTIC_ALLOWED_DATA_OPTION = 0xFE;    // 254 - Получить доступные данные для статистического отчета/отчета о состоянии счетчиков
        public const byte SCMD_STATISTIC_DISCOUNT_REPORT = 0xFC; // 252 - Отчет по скидкам
        public const byte SCMD_STATISTIC_REPORT = 0xFB;    // 251 - Cтатистический отчет/Отчет о состоянии счетчиков
        public const byte SCMD_CASH_IN_DRAWER_COUNTERS = 0xFA; // 250 - Отчет о состоянии качс в ящике
        public const byte SCMD_NOT_TRASMITTED_COUNTERS = 0xF9; // 249 - Получить количество ккм, не переданных в ОФД
        public const byte SCMD_TICKET_INFO = 0xF8;        // 248 - Получить информацию о чеке
        public const byte SCMD_TICKET_TOTAL_STATUS = 0xF7; // 247 - Получить итоги чека
        public const byte SCMD_DAY_TOTAL_STATUS = 0xF6;   // 246 -  Получить итоги текущей смены
        /// <summary>
        /// Same byte as SCMD_DAY_TOTAL_STATUS; both names send the same command.
        /// </summary>
        public const byte SCMD_DAY_TOTAL_STATUS_APP = 0xF6; // 246 - Получить итоги текущей смены
        public const byte SCMD_GRAND_TOTAL_STATUS = 0xF5; // 245 - Фиксированные итоговые значения
        /// <summary>
        /// Same byte as SCMD_GRAND_TOTAL_STATUS; both names send the same command.
        /// </summary>
        public const byte SCMD_GRAND_TOTAL_STATUS_APP = 0xF5; // 245 - Фиксированные итоговые значения
        public const byte SCMD_LAST_RECEIPT_STATUS = 0xF4;// 244 - Получить номер последнего чека
        public const byte SCMD_RECEIPT_STATUS = 0xF3;     // 243 - Получить статус следующего чека
        public const byte SCMD_SHIFT_STATUS = 0xF2;       // 242 - Получить статус смены
        public const byte SCMD_PRN_STATUS = 0xF1;         // 241 - Получить статус печати для последней операции
        public const byte SCMD_SERVER_STATUS = 0x26;      // 38 - Состояние принтера/сервера
        public const byte SCMD_WRIRE_DISPLAY = 0x2A;      // 42 - Запись текста на дисплей
        /// <summary>
        /// Uses the same 0x00 value as SCMD_RX_CONFIG_DATA.
        /// </summary>
        public const byte SCMD_SEND_SVELTA_TCK = 0x0;  // 0 - Транзакция для квиттанции с бумажного рулона 
        public const byte SCMD_GET_DATE = 0xF0;           // 240 - Запрос даты и времени
        public const byte SCMD_SEND_OFD_DATA = 0xD8;      // 216 - Отправить запрос на передачу накопленных документов в ОФД 
        public const byte SCMD_OPEN_DAY = 0xD9;           // 217 - Открыть смену
        public const byte SCMD_GET_LAST_ERROR = 0xD7;     // 215 - Передача инфрмации об ошибке
        public const byte SCMD_CHECK_CORRECTION_PAYMENT = 0xD6; // 214 - Чек коррекции
        public const byte SCMD_FM_FIND_DOCUMENT_BY_NUMBER = 0xCF; // 207 - Получить позицию нужного документа в ФН
        public const byte SCMD_FM_GET_STATUS = 0xE0;      // 224 - Получить статус ФН
        public const byte SCMD_FM_GET_SERIAL_NUMBER = 0xE1;   // 225 - Получить заводской номер ФН
        public const byte SCMD_FM_GET_EXP_DATE = 0xE2;    // 226 - Получить срок действия ФН
        public const byte SCMD_FM_GET_MEM_VERSION = 0xE3; // 227 - Получить версию ФН
        public const byte SCMD_FM_GET_OFD_STATUS = 0xE4;  // 228 - Получить статус ФН для ОФД
        public const byte SCMD_FM_GET_DOCUMENT_BY_NUMBER = 0xE5;  // 229 - Получить документ по номеру
        public const byte SCMD_FM_GET_DOCUMENT_ACK_FROM_SERVER = 0xE6; // 230 - Получить квитанцию о получении документа
        public const byte SCMD_FM_GET_DOCUMENT_NACK_NUM_FROM_SERVER = 0xE7;    // 231 - Получить последний номер квитанции, полученной от ОФД
        public const byte SCMD_FM_GET_FISC_TOTALS = 0xE8; // 232 - Получить сумму всех полученных квитанций о передаче документов в ОФД
        public const byte SCMD_FM_GET_STVL = 0xE9;        // 233
        public const byte SCMD_FM_GET_DOCUMENT = 0xEA;    // 234 - Получить фискальный документ по порядковому номеру
        public const byte SCMD_FM_GET_DOCUMENT_TVL = 0xEB; // 235 - Получить тег фискального документа нужного типа
        public const byte SCMD_FM_GET_SESSION_PARAMS = 0xEC;  // 236 - Получить параметры открытой смены
        public const byte SCMD_FM_FORMAT = 0xC3;          // 195 - Выполнить форматирование ФН
        public const byte SCMD_REGISTRATION_OPEN = 0x1D;  // 29 - Открыть регистрацию кассы
        public const byte SCMD_REGISTRATION_CLOSE = 0x1E; // 30 - Закрыть регистрацию кассы
        public const byte SCMD_SET_IFM_PARAMETERS = 0x15; // 21 - Запись основных параметров фискального регистратора
        public const byte SCMD_GET_PARAM_FAMILY = 0x04;   // 4 - Получить параметры семейства
        public const byte SCMD_SET_PARAM_FAMILY = 0x05;   // 5 - Установить параметры семейства
        public const byte SCMD_GET_PARAM_FAMILY_ROW = 0x09; // 9 - Получение строки параметров семейства
        public const byte SCMD_SET_PARAM_FAMILY_ROW = 0x0a; // 10 - Установка строки параметров семейства
        public const byte SCMD_BEEP = 0x13;               // 19 - Звуковой сигнал
        public const byte SCMD_PAYMENT_REPORT = 0x1F;     // 31 - Отчет по платежам
        public const byte SCMD_INTERRUPT_PRINTING_LOOP = 0x19; // 25 - Прерывание цикла печати
        public const byte SCMD_INIT_HARDWARE_TEST = 0x2E;     // 46 - Запуск теста оборудования
        public const byte SCMD_READ_HARDWARE_TEST = 0x2F;     // 47 - Получение результатов теста оборудования
        public const byte SCMD_FM_SESSION_COUNTER = 0xc0; // 192 - Получить данные счетчика для текущей смены из ФН
        public const byte SCMD_FM_OPERATIONS_COUNTER = 0xc1; // 193 - Получить данные счетчика для ФН, с начала активизации
        public const byte SCMD_FM_SESSION_COUNTER_BY_TYPE = 0xc2; // 194 - Получить данные счетчика на момент заданного документа из ФН
        public const byte SCMD_FM_REMAINED_VALIDITY = 0xc4; // 196 - Получить оставшийся срок действия ФН
        public const byte SCMD_FM_FREE_MEM_RESOURCE = 0xC5; // 197 - Получить свободный ресурс памяти ФН
        public const byte SCMD_FM_NOT_TRASMITTED_COUNTER = 0xc6; // 198 - Получить количество документов, не переданных в ОФД
        public const byte SCMD_FM_TOTAL_DATA_SIZE = 0xc7; // 199 - Получить сумму данных, ожидающих передачи в ОФД
        public const byte SCMD_FM_REGISTRATION_DOC_TVL = 0xc8; // 200 - Получить теги регистрационных данных КПК
        public const byte SCMD_FM_REQUEST_MC_STATUS = 0xc9; // 201 - Запросить статус проверки КМ
        public const byte SCMD_FM_REQUEST_MC_NOTIFICATION = 0xca; // 202 - Запросить уведомление о КМ
        public const byte SCMD_FM_GENERIC_COMMAND = 0xef; // 239 - Передача общей команды
        /// <summary>
        /// Shares the value 0x00 with SCMD_SEND_SVELTA_TCK, so the byte alone cannot tell the two
        /// apart.
        /// </summary>
        public const byte SCMD_RX_CONFIG_DATA = 0x00;
        #endregion

        #region Graphic Ticket
        /// <summary>
        /// The graphic ticket commands run from 0xB0 to 0xB7 with no gaps.
        /// </summary>
        public const byte SCMD_GRAPHIC_TICKET_OPEN = 0xB0; // 176 - Открыть транзакцию для графического документа
        public const byte SCMD_GRAPHIC_TICKET_CLOSE = 0xB1; // 177 - Закрыть транзакцию для графического документа
        public const byte SCMD_GRAPHIC_TICKET_INSERT_FRAME = 0xb2; // 178 - Добавить фрейм к графическому документу
        public const byte SCMD_GRAPHIC_TICKET_INSERT_BMP = 0xb3; // 179 - Добавить графическую информацию к документу в формате BMP
        public const byte SCMD_GRAPHIC_TICKET_INSERT_BARCODE_1D = 0xb4; // 180 - Добавить штриход линейного типа
        public const byte SCMD_GRAPHIC_TICKET_INSERT_BARCODE_QREXT = 0xb5; // 181 - Добавить штриход 2D, тип QR, расширенный
        public const byte SCMD_GRAPHIC_TICKET_INSERT_BARCODE_QR = 0xb6; // 182 - Добавить штриход 2D, тип QR
        public const byte SCMD_GRAPHIC_TICKET_INSERT_TEXT = 0xb7; // 183 - Вставить графическую информацию в формате текста
        #endregion
    }
}
