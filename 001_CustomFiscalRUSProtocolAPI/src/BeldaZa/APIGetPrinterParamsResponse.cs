namespace Custom.Fiscal.RUSProtocolAPI.BeldaZa
{
	/// <summary>
	/// Reply to a printer-parameters query. The raw bitmasks are kept in TicketFormat and
	/// TicketFormat2, and the read-only flags below are derived from them.
	/// </summary>
	public class APIGetPrinterParamsResponse : APIBaseResponse
	{
		public APIGetPrinterParamsResponse(int errorCodeValue) : base(errorCodeValue)
		{

		}
		/// <summary>
		/// Copies the result of a failed or generic call. A null baseResponse yields error code 99
		/// and an empty description, so callers always get a non-null description.
		/// </summary>
		public APIGetPrinterParamsResponse(APIBaseResponse baseResponse) : base(GlobalConst.E_GENERIC_ERROR)
		{
			// The base constructor sets 99 first, so these assignments overwrite it; 99 survives only when
			// baseResponse is null.
			ErrorCode = baseResponse == null ? GlobalConst.E_GENERIC_ERROR : baseResponse.ErrorCode;
			ErrorDescription = baseResponse == null ? string.Empty : baseResponse.ErrorDescription;
		}

		/// <summary>
		///  Энергия отпечатка - не менее 12; не более 18;
		/// </summary>
		public int PrintEnergy { get; set; }
		/// <summary>
		/// Скорость печати - не менее 3; не более 7;
		/// </summary>
		public int PrintSpeed { get; set; }
		/// <summary>
		/// Межстрочный интервал - не менее 35; не более 70;
		/// </summary>
		public int BottomLineFeed { get; set; }
		/// <summary>
		/// Межстрочный интервал - не менее 35; не более 70;
		/// </summary>
		public int InterlineCompression { get; set; }
		/// <summary> 
		/// Формат печати.
		/// Битовая маска следующего содержания:
		/// Бит 0 = 0: Печать №п/п записей в кассовой ленте;
		/// = 1: Печать «*1.234 4500000.00(Ст) 5556225.00» - вместо полного формата с количеством и ценой за единицу;
		/// Бит 1 = 0: Печать строки о единичной продажи в контрольной ленте;
		/// = 1: Не печатать;
		/// Бит 2 = 0: Печатать ФЛП, позиция "503" в таблице 48, при первом открытии чека (только для активированных ККТ);
		/// = 1: Не печатать;
		/// Бит 3 = 0: Печатать QR-код в конце чека;
		/// = 1: Печатать QR-код после слагаемых, в составе операции;
		/// Бит 4 = 0: Печать полного вида чека (печать ЗН ККТ и т.д.);
		/// = 1: Формат чека короткий (ККТ регистрации, ЗН ККТ и т.д.);
		/// Бит 5 = 0: Печатать ОП поставщика, позиция "1231" в таблице 48, под позицией б/с (1070) в наименовании товарной позиции (для требующих маркировки ТРИБУТ (1162) = 30);
		/// = 1: Не печатать;
		/// Бит 6 = 0: Печатать ИНН агента по приему платежа, позиция "1044" в таблице 48, под позицией б/с (1070) в наименовании товарной позиции (для требующих маркировки ТРИБУТ (1162) = 30);
		/// = 1: Не печатать;
		/// Бит 7 = 0: Печатать маркировку товара, (реквизит «1162»), под позицией б/с (1070) в наименовании товарной позиции;
		/// = 1: Не печатать;
		/// Бит 8 = 0: Печатать суммы сбора (реквизит «1191»), под позицией б/с (1070) в наименовании товарной позиции;
		/// = 1: Не печатать;
		/// Бит 9 = 0: Печатать контактный телефон (реквизит «1075»), под позицией б/с (1070) в наименовании товарной позиции (для требующих маркировки ТРИБУТ (1162) = 30);
		/// = 1: Не печатать;
		/// Бит 10 = 0: Печатать наименование организации (реквизит «1225») в товарном чеке (или чеке с признаком расчета «Приход»);
		/// = 1: Не печатать;
		/// Бит 11 = 0: Печатать реквизит «1171», под позицией б/с (1070) в наименовании товарной позиции;
		/// = 1: Не печатать;
		/// Бит 12 = 0: Печатать ОП организации, позиция «1046» в таблице 48, в кассовом чеке полного вида;
		/// = 1: Не печатать;
		/// Бит 13 = 0: Печатать ФИО кассира, позиция «1041» в таблице 48, в кассовом чеке полного вида;
		/// = 1: Печатать;
		/// Бит 14 = 0: Печатать адрес оператора перевода, позиция «1005» в таблице 48, в кассовом чеке полного вида;
		/// = 1: Не печатать;
		/// Бит 15 = 0: Переход на новую строку между позицией «б/с (1070)» и «(1162), (1191) или (1224)»;
		/// = 1: Не переходить на новую строку (между позицией «б/с (1070)» и «(1162), (1191) или (1224)»);
		/// Бит 16 = 0: Печатать фискальные реквизиты в конце кассового чека;
		/// = 1: Не печатать фискальные реквизиты в конце кассового чека (возможно сокращенное и расширенное формирование чеков в контексте [3] по таблице реквизитов «1084», «1192», «1223» и «1226»);
		/// Бит 17 = 0: Печатает заголовки кассового чека полностью;
		/// = 1: Не печатает заголовки кассового чека полностью;
		/// Бит 18 = 0: Печатает заголовки кассового чека до реквизита «1055» в позиции «Признак расчета» включается;
		/// = 1: Не печатает заголовки до реквизита «1055» в позиции «Признак расчета», остальные заголовки чека печатаются до реквизита «1079» включается;
		/// Бит 19 = 0: Печатать строки для фискальных реквизитов;
		/// = 1: Не печатать строки для фискальных реквизитов;
		/// Бит 20 = 0: Печатает заключительные строки кассового чека полностью;
		/// = 1: Не печатает заключительные строки кассового чека полностью;
		/// Бит 21 = 0: Печатает заключительные строки кассового чека с реквизита «1077» включается;
		/// = 1: Не печатает заключительные строки кассового чека с реквизита «1077» включается, распечатывает QR-код в составе чека;
		/// Бит 22 = 0 и 
		/// Бит 23 = 0 и 
		/// Бит 24 = 1: Печатает выбор алгоритма, шрифт Р5-56-15-2;
		/// ? и 
		/// ? и 
		/// = 0: Печатает выбор алгоритма, шрифт Р5-56-15-2;
		/// Бит 25 = 0: Печатает НДС при печати общих заголовков кассового чека;
		/// = 1: Не печатает НДС при печати общих заголовков кассового чека;
		/// Бит 26 = 0: Печатает страну происхождения товара «1048» в составе реквизитов первой строки товара;
		/// = 1: Не печатает страну происхождения товара «1048»;
		/// Бит 27 = 0: Печатает единицу измерения предмета расчета «1197» под строкой формируемой слагаемого;
		/// = 1: Не печатает единицу измерения предмета расчета «1197»;
		/// Бит 28 = 0: Печатает ИК оператора услуги «1038» в конце чека;
		/// = 1: Не печатает ИК оператора услуги «1038» в конце чека;
		/// Бит 29 = 0: Печатает УИД предыдущего документа (чека) в конце полного вида чека;
		/// = 1: Не печатает УИД предыдущего документа (чека) в конце полного вида чека;
		/// Бит 30 = 0: Печатает дополнительный пользовательский реквизит в конце чека;
		/// = 1: Не печатает дополнительный пользовательский реквизит в конце чека.
		/// </summary>
		public uint TicketFormat { get; set; }

		/// <summary> 
		/// Формат печати 2.
		/// Битовая маска следующего содержания:
		/// Бит 0: Печатать ЗН ККТ в счет чека(«1291») под позицией б/с (1070) в наименовании товарной позиции;
		/// = 1: Не печатать;
		/// Бит 1 = 0: Писать сокращения омода налогообложения «ОСН», «УСН Д», «УСН ДР», «ЕНВД», «ПСН», «ЕСН», «СРО», «АУС Д», «АУС ДР»;
		/// = 1: Печатать обозначения омода налогообложения;
		/// Бит 2 = 0: Печатать тег 1013;
		/// = 1: Печатать тег 1205;
		/// Бит 3 = 0: Печатать тег 1084;
		/// = 1: Печатать тег 1012
		/// Биты с 4 по 31: Зарезервированы для будущего использования
		/// </summary>
		public uint TicketFormat2 { get; set; }

		/// <summary>
		/// Plain integer flag, unlike the boolean CutterEnabled of the paper configuration reply.
		/// </summary>
		public int CutterEnabled { get; set; }

		/// <summary>
		/// Режим печати.
		/// 0 = 0: Фискальный режим печати отключён (только нефискальная печать);
		/// =1: Включен фискальный режим печати.
		/// 1 = 0: Печатать слагаемые на чековой ленте без пропуска строки,
		/// 			при этом ставить только две позиции табуляции;
		/// =1: Печатать слагаемые на чековой ленте с пропуском
		/// 			строк, количество строк зависит о N операции ACK,
		/// 			количество табуляций равно пяти;
		/// 2 = 0: Служебные записи фискального режима печати в
		/// 			контрольной ленте не печатать;
		/// =1: Печатать служебные записи фискального режима
		/// 			печати в контрольной ленте.
		/// </summary>
		public Enums.ModeOfPrintEnum ModeOfPrint { get; set; }

		/// <summary>
		/// Настройка размещения файлов в файловой системе внутренней памяти ККТ = 0, 9990
		/// </summary>
		public Enums.DirectoryConfigurationEnum DirectoryConfiguration { get; set; }
		/// <summary>
		/// Настройка формата имен файлов в файловой системе внутренней памяти ККТ = 0, 9990
		/// </summary>
		public Enums.FilenameConfigurationEnum FilenameConfiguration { get; set; }
		/// <summary>
		/// Настройка расширения имен файлов в файловой системе внутренней памяти ККТ = 0, 9990
		/// </summary>
		public Enums.FilenameExtensionEnum FilenameExtension { get; set; }

		/// <summary>
		/// Each flag is true when its bit is set in TicketFormat. For example, TicketFormat = 0x11
		/// sets bits 0 and 4, so this flag and TicketFormatCompactSaleLine are true and the others
		/// are false.
		/// </summary>
		public bool TicketFormatSuppressSaleLineNumber_bit0 { get { return GetBit(TicketFormat, 0); } }
		public bool TicketFormatAlwaysSuppressSaleLine_bit1 { get { return GetBit(TicketFormat, 1); } }
		public bool TicketFormatSuppressFiscalLogo { get { return GetBit(TicketFormat, 2); } }
		public bool TicketFormatQRCodeMixed { get { return GetBit(TicketFormat, 3); } }
		public bool TicketFormatCompactSaleLine { get { return GetBit(TicketFormat, 4); } }
		public bool TicketFormatNoTag_1212 { get { return GetBit(TicketFormat, 5); } }
		public bool TicketFormatNoTag_1214 { get { return GetBit(TicketFormat, 6); } }
		public bool TicketFormatNoTag_1162 { get { return GetBit(TicketFormat, 7); } }
		public bool TicketFormatNoTag_1191 { get { return GetBit(TicketFormat, 8); } }
		public bool TicketFormatNoTag_1222 { get { return GetBit(TicketFormat, 9); } }
		public bool TicketFormatNoTag_1223 { get { return GetBit(TicketFormat, 10); } }
		public bool TicketFormatNoTag_1224 { get { return GetBit(TicketFormat, 11); } }
		public bool TicketFormatNoTag_1226 { get { return GetBit(TicketFormat, 12); } }
		public bool TicketFormatNoTag_1229 { get { return GetBit(TicketFormat, 13); } }
		public bool TicketFormatNoTag_1192 { get { return GetBit(TicketFormat, 14); } }
		/// <summary>
		/// Bit 15 has no property of its own. The flags from here on are read at bits 16 to 30 of
		/// the same mask.
		/// </summary>
		public bool TicketFormatSuppressHeaderEnd { get { return GetBit(TicketFormat, 16); } }
		public bool TicketFormatSuppressBodyAll { get { return GetBit(TicketFormat, 17); } }
		public bool TicketFormatSuppressBody { get { return GetBit(TicketFormat, 18); } }
		public bool TicketFormatSuppressSaleLine2 { get { return GetBit(TicketFormat, 19); } }
		public bool TicketFormatSuppressEnd { get { return GetBit(TicketFormat, 20); } }
		public bool TicketFormatSuppressEndQR { get { return GetBit(TicketFormat, 21); } }
		/// <summary>
		/// Bits 22 to 24 are exposed separately; together they pick the font, as the TicketFormat
		/// summary describes.
		/// </summary>
		public bool TicketFormatFontTypeBit22 { get { return GetBit(TicketFormat, 22); } }
		public bool TicketFormatFontTypeBit23 { get { return GetBit(TicketFormat, 23); } }
		public bool TicketFormatFontTypeBit24 { get { return GetBit(TicketFormat, 24); } }
		public bool TicketFormatPrintVATBit25 { get { return GetBit(TicketFormat, 25); } }
		public bool TicketFormatNoTag_1038 { get { return GetBit(TicketFormat, 26); } }
		public bool TicketFormatNoTag_1042 { get { return GetBit(TicketFormat, 27); } }
		public bool TicketFormatNoTag_1055 { get { return GetBit(TicketFormat, 28); } }
		public bool TicketFormatNoTag_1060 { get { return GetBit(TicketFormat, 29); } }
		public bool TicketFormatNoTag_1008 { get { return GetBit(TicketFormat, 30); } }


		/// <summary>
		/// These read the low four bits of TicketFormat2. Bits 4 to 31 are reserved and have no
		/// property.
		/// </summary>
		public bool TicketFormat2NoTag_1291 { get { return GetBit(TicketFormat2, 0); } }
		public bool TicketFormat2_NoRub { get { return GetBit(TicketFormat2, 1); } }
		public bool TicketFormat2_tag1013 { get { return GetBit(TicketFormat2, 2); } }
		public bool TicketFormat2_tag1084 { get { return GetBit(TicketFormat2, 3); } }

		/// <summary>
		/// Tests one bit of value. Positions 0 to 30 map to masks 1 &lt;&lt; position, so position
		/// 5 gives 0x20.
		/// </summary>
		private bool GetBit(uint value, int bitPosition)
		{
			uint bit = 0;

			switch (bitPosition)
			{
				case 0:
					bit = 0x01;
					break;
				case 1:
					bit = 0x02;
					break;
				case 2:
					bit = 0x04;
					break;
				case 3:
					bit = 0x08;
					break;
				case 4:
					bit = 0x10;
					break;
				case 5:
					bit = 0x20;
					break;
				case 6:
					bit = 0x40;
					break;
				case 7:
					bit = 0x80;
					break;
				case 8:
					bit = 0x100;
					break;
				case 9:
					bit = 0x200;
					break;
				case 10:
					bit = 0x400;
					break;
				case 11:
					bit = 0x800;
					break;
				case 12:
					bit = 0x1000;
					break;
				case 13:
					bit = 0x2000;
					break;
				case 14:
					bit = 0x4000;
					break;
				case 15:
					bit = 0x8000;
					break;
				case 16:
					bit = 0x10000;
					break;
				case 17:
					bit = 0x20000;
					break;
				case 18:
					bit = 0x40000;
					break;
				case 19:
					bit = 0x80000;
					break;
				case 20:
					bit = 0x100000;
					break;
				case 21:
					bit = 0x200000;
					break;
				case 22:
					bit = 0x400000;
					break;
				case 23:
					bit = 0x800000;
					break;
				case 24:
					bit = 0x1000000;
					break;
				case 25:
					bit = 0x2000000;
					break;
				case 26:
					bit = 0x4000000;
					break;
				case 27:
					bit = 0x8000000;
					break;
				case 28:
					bit = 0x10000000;
					break;
				case 29:
					bit = 0x20000000;
					break;
				case 30:
					bit = 0x40000000;
					break;
			}

			// The whole mask must match. With a single-bit mask this is the same as a non-zero
			// AND; for example 0x24 & 0x20 == 0x20 gives true.
			if ((value & bit) == bit)
			{
				return true;
			}
			return false;
		}

	}
}
