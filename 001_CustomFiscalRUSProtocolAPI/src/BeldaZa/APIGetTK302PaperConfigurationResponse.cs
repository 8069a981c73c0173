namespace Custom.Fiscal.RUSProtocolAPI.BeldaZa
{
	/// <summary>
	/// Paper and print-head settings of the TK302. Width is in pixels, speed is in mm/s and density
	/// is a temperature.
	/// </summary>
	public class APIGetTK302PaperConfigurationResponse : APIBaseResponse
	{
		public APIGetTK302PaperConfigurationResponse(int errorCodeValue) : base(errorCodeValue)
		{

		}
		/// <summary>
		/// A null baseResponse yields error code 99 and an empty description.
		/// </summary>
		public APIGetTK302PaperConfigurationResponse(APIBaseResponse baseResponse) : base(GlobalConst.E_GENERIC_ERROR)
		{
			ErrorCode = baseResponse == null ? GlobalConst.E_GENERIC_ERROR : baseResponse.ErrorCode;
			ErrorDescription = baseResponse == null ? string.Empty : baseResponse.ErrorDescription;
		}

		/// <summary>
		/// Включен автообрезчик (1|0).
		/// </summary>
		public bool CutterEnabled { get; set; }
		/// <summary> 
		/// Ширина печати (в пикселах).
		/// </summary>
		public int PaperWidth { get; set; }
		/// <summary>
		/// Число символов в дюйме.
		/// </summary>
		public int CharsInch { get; set; }
		/// <summary>
		/// Плотность печати (температура, ºC).
		/// </summary>
		public int PrintDensity { get; set; }
		/// <summary>
		/// Скорость печати (мм/сек).
		/// </summary>
		public int Speed { get; set; }
	}
}
