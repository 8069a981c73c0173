using System.Linq;
using Custom.Fiscal.RUSProtocolAPI.Enums;
using Custom.Fiscal.RUSProtocolAPI.PrinterCodePages;

namespace Custom.Fiscal.RUSProtocolAPI.BeldaZa
{
	/// <summary>
	/// Registration data decoded from a fixed-offset byte record. Strings occupy fixed-width
	/// fields, and flags are single bytes where any non-zero value means true.
	/// </summary>
	public class APIGetRegistrationDataResponse : APIBaseResponse
	{
		public APIGetRegistrationDataResponse(int errorCodeValue) : base(errorCodeValue)
		{

		}
		/// <summary>
		/// A null baseResponse yields error code 99 and an empty description.
		/// </summary>
		public APIGetRegistrationDataResponse(APIBaseResponse baseResponse) : base(GlobalConst.E_GENERIC_ERROR)
		{
			ErrorCode = baseResponse == null ? GlobalConst.E_GENERIC_ERROR : baseResponse.ErrorCode;
			ErrorDescription = baseResponse == null ? string.Empty : baseResponse.ErrorDescription;
		}

		/// <summary>
		/// Конструктор класса APIGetRegistrationDataResponse.
		/// </summary>
		/// <param name="errorCodeValue">Код ошибки.</param>
		/// <param name="data">Массив данных.</param>
		public APIGetRegistrationDataResponse(int errorCodeValue, byte[] data) : base(errorCodeValue)
		{
			// With null data only the error code is set, and every field keeps its default value.
			if (data == null)
			{
				return;
			}

			// Bytes 0 and 1 are not read. Decoding starts at offset 2.
			FFDVersion = (FFDVersionEnum)System.Convert.ToInt16(data[2]);
			RegistrationType = (RegistrationTypeEnum)(System.Convert.ToInt16(data[3]));
			RegistrationReason = (RegistrationReasonEnum)(System.Convert.ToInt16(data[4]));
			// Each field starts where the previous one ends: 5 + 256 = 261, 261 + 256 = 517, and
			// so on up to offset 1455. Changing one width shifts every later offset.
			PaymentAddress = GarraVio.GetUnicodeStringFromBytes(data.Skip(5).Take(256).ToArray());
			PlaceOfPayment = GarraVio.GetUnicodeStringFromBytes(data.Skip(261).Take(256).ToArray());
			User = GarraVio.GetUnicodeStringFromBytes(data.Skip(517).Take(256).ToArray());
			UserInn = GarraVio.GetUnicodeStringFromBytes(data.Skip(773).Take(12).ToArray());
			EcrRegNumber = GarraVio.GetUnicodeStringFromBytes(data.Skip(785).Take(16).ToArray());
			Cashier = GarraVio.GetUnicodeStringFromBytes(data.Skip(801).Take(64).ToArray());
			// Offsets 865 and 866 are single-byte flags placed between string fields.
			Encoding = data[865] > 0;
			OfflineMode = data[866] > 0;
			TaxAuthWebsite = GarraVio.GetUnicodeStringFromBytes(data.Skip(867).Take(256).ToArray());
			Fdo = GarraVio.GetUnicodeStringFromBytes(data.Skip(1123).Take(256).ToArray());
			OfdInn = GarraVio.GetUnicodeStringFromBytes(data.Skip(1379).Take(12).ToArray());
			CheckSenderEmail = GarraVio.GetUnicodeStringFromBytes(data.Skip(1391).Take(64).ToArray());
			// Bytes 1476 to 1495 are consecutive one-byte flags, one per property, in declaration
			// order.
			AutomaticMode = data[1455] > 0;
			AutomaticNumber = GarraVio.GetUnicodeStringFromBytes(data.Skip(1456).Take(20).ToArray());
			ServHumanSph = data[1476] > 0;
			StrictAccForm = data[1477] > 0;
			Wm05 = data[1478] > 0;
			UseInAutoDev = data[1479] > 0;
			ExisableGoodsSelling = data[1480] > 0;
			Gambling = data[1481] > 0;
			Lottery = data[1482] > 0;
			BankAgent = data[1483] > 0;
			BankSubAgent = data[1484] > 0;
			PayingAgent = data[1485] > 0;
			PayingSubAgent = data[1486] > 0;
			Attorney = data[1487] > 0;
			CommissionAgent = data[1488] > 0;
			Agent = data[1489] > 0;
			Traditional = data[1490] > 0;
			LightIncome = data[1491] > 0;
			LightIncomeNoExp = data[1492] > 0;
			SingleTax = data[1493] > 0;
			AgriculturalTax = data[1494] > 0;
			PatentTaxSys = data[1495] > 0;
			// Longer records add the marking, pawn shop and insurance flags and the registration
			// report fields, so a shorter record still decodes up to offset 1495.
			if (data.Length > 1498)
			{
				EnableMK = data[1496] > 0;
				PawnShop = data[1497] > 0;
				Insurance = data[1498] > 0;

				PropOfRegReport = GarraVio.GetUnicodeStringFromBytes(data.Skip(1499).Take(32).ToArray());

				// The report data is decoded only when both bytes at 1533 and 1534 are non-zero.
				if(data.Length > 1534 && data[1533] != 0x00 && data[1534] != 0x00)
				{
					// The 30 bytes are turned into hex text with dashes, for example "0A-1B". The
					// dashes are removed next, giving "0A1B".
					string encodedDataOfRegMessage = System.BitConverter.ToString(data.Skip(1533).Take(30).ToArray());
					// A two-byte length prefix at 1531, read in machine byte order. Because each
					// byte becomes two hex characters, length 3 keeps 6 characters.
					ushort length = System.BitConverter.ToUInt16(data.Skip(1531).Take(2).ToArray(), 0);
					DataOfRegReport = System.Text.RegularExpressions.Regex.Replace(encodedDataOfRegMessage, "-", "");
					DataOfRegReport = DataOfRegReport.Substring(0, length * 2);
				}
			}
			// Trailing flags added in newer records. Each is read only if the record reaches its
			// byte, so a 1566-byte record sets Vending alone.
			if (data.Length > 1563)
			{
				if (data.Length >= 1566)
				{
					Vending = data[1565] > 0;
				}
				if (data.Length >= 1567)
				{
					HoReCa = data[1566] > 0;
				}
				if (data.Length >= 1568)
				{
					Wholesale = data[1567] > 0;
				}
			}
		}

		/// <summary>
		/// Версия ФФД для передачи ОФД. 
		/// </summary>
		public FFDVersionEnum FFDVersion { get; set; }
		/// <summary>
		/// Признак типа регистрации.
		/// </summary>
		public RegistrationTypeEnum RegistrationType { get; set; }
		/// <summary>
		/// Признак причины перерегистрации.
		/// </summary>
		public RegistrationReasonEnum RegistrationReason { get; set; }
		/// <summary>
		/// Адрес для расчётов.
		/// </summary>
		public string PaymentAddress { get; set; }
		/// <summary>
		/// Место для расчётов.
		/// </summary>
		public string PlaceOfPayment { get; set; }
		/// <summary>
		/// Пользователь. 
		/// </summary>
		public string User { get; set; }
		/// <summary>
		/// ИНН пользователя.
		/// </summary>
		public string UserInn { get; set; }
		/// <summary>
		/// Регистрационный номер ККТ.
		/// </summary>
		public string EcrRegNumber { get; set; }
		/// <summary>
		/// ФИО кассира.
		/// </summary>
		public string Cashier { get; set; }
		/// <summary>
		/// Признак шифрование сообщения.
		/// </summary>
		public bool Encoding { get; set; }
		/// <summary>
		/// Признак работы в АТ БСО.
		/// </summary>
		public bool OfflineMode { get; set; }
		/// <summary>
		/// Адрес сайта ФНС.
		/// </summary>
		public string TaxAuthWebsite { get; set; }
		/// <summary>
		/// ФДО.
		/// </summary>
		public string Fdo { get; set; }
		/// <summary>
		/// ИНН оператора ОФД.
		/// </summary>
		public string OfdInn { get; set; }
		/// <summary>
		/// Адрес электронной почты отправителя чека.
		/// </summary>
		public string CheckSenderEmail { get; set; }
		/// <summary>
		/// Признак автомата. 
		/// </summary>
		public bool AutomaticMode { get; set; }
		/// <summary>
		/// Номер автомата.
		/// </summary>
		public string AutomaticNumber { get; set; }
		/// <summary>
		/// Признак применения услуг для физических лиц.
		/// </summary>
		public bool ServHumanSph { get; set; }
		/// <summary>
		/// Признак применения в составе услуг подакцизного товара.
		/// </summary>
		public bool StrictAccForm { get; set; }
		/// <summary>
		/// Признак проведения расчётов через ОСУ ККТ. 
		/// </summary>
		public bool Wm05 { get; set; }
		/// <summary>
		/// Признак применения исключительно в автоматах.
		/// </summary>
		public bool UseInAutoDev { get; set; }
		/// <summary>
		/// Признак исключительно при суммарном расчёте.
		/// </summary>
		public bool ExisableGoodsSelling { get; set; }
		/// <summary>
		/// Признак азартных игр.
		/// </summary>
		public bool Gambling { get; set; }
		/// <summary>
		/// Признак проведения лотереи. 
		/// </summary>
		public bool Lottery { get; set; }
		/// <summary>
		/// Признак платёжный агент (БАФ).
		/// </summary>
		public bool BankAgent { get; set; }
		/// <summary>
		/// Признак БПС. 
		/// </summary>
		public bool BankSubAgent { get; set; }
		/// <summary>
		/// Признак ПАФ.
		/// </summary>
		public bool PayingAgent { get; set; }
		/// <summary>
		/// Признак ПСП. 
		/// </summary>
		public bool PayingSubAgent { get; set; }
		/// <summary>
		/// Признак поверенный.
		/// </summary>
		public bool Attorney { get; set; }
		/// <summary>
		/// Признак комиссионер. 
		/// </summary>
		public bool CommissionAgent { get; set; }
		/// <summary>
		/// Признак агент.
		/// </summary>
		public bool Agent { get; set; }
		/// <summary> 
		/// Признак применения ОСНО. 
		/// </summary>
		public bool Traditional { get; set; }
		/// <summary>
		/// Признак применения УСН доходы.
		/// </summary>
		public bool LightIncome { get; set; }
		/// <summary>
		/// Признак применения УСН доход-расход. 
		/// </summary>
		public bool LightIncomeNoExp { get; set; }
		/// <summary> 
		/// Признак применения ЕНВД.
		/// </summary>
		public bool SingleTax { get; set; }
		/// <summary>
		/// Признак применения ЕСН.
		/// </summary>
		public bool AgriculturalTax { get; set; }
		/// <summary>
		/// Признак применения ПСН.
		/// </summary>
		public bool PatentTaxSys { get; set; }
		/// <summary> 
		/// Автоматический режим с обязательным использованием оборудования (для маркируемой продукции). 
		/// </summary>
		public bool EnableMK { get; set; }
		/// <summary>
		/// Расчеты в ломбарде.
		/// </summary>
		public bool PawnShop { get; set; }
		/// <summary>
		/// Расчеты в страховании.
		/// </summary>
		public bool Insurance { get; set; }
		/// <summary>
		/// Номер соглашения по форме отчета о регистрации.
		/// </summary>
		public string PropOfRegReport { get; set; }
		/// <summary>
		/// Дата и номер входящего регистрирующего сообщения.
		/// </summary>
		public string DataOfRegReport { get; set; }
		/// <summary>
		/// Реализация в автомате
		/// </summary>
		public bool Vending { get; set; }
		/// <summary>
		/// Применяется в ОООП
		/// </summary>
		public bool HoReCa { get; set; }
		/// <summary>
		/// Признак оптовой торговли
		/// </summary>
		public bool Wholesale { get; set; }
	}
}
