/*
 * Reports seven general settings as plain integers, on top of the inherited error code and
 * description.
 */
using System;

namespace Custom.Fiscal.RUSProtocolAPI.BeldaZa
{
    public class APIGetGeneralConfigurationResponse : APIBaseResponse
    {
        public APIGetGeneralConfigurationResponse(int errorCodeValue) : base(errorCodeValue)
        {
        }

        /// <summary>
        /// Takes only the error fields from baseResponse, and null falls back to the generic error
        /// with an empty string.
        /// </summary>
        public APIGetGeneralConfigurationResponse(APIBaseResponse baseResponse) : base(GlobalConst.E_GENERIC_ERROR)
        {
            ErrorCode = baseResponse == null ? GlobalConst.E_GENERIC_ERROR : baseResponse.ErrorCode;
            ErrorDescription = baseResponse == null ? String.Empty : baseResponse.ErrorDescription;
        }

        /// <summary>
        /// No range is checked on any of these seven values, so they hold whatever the filling code
        /// assigns, and 0 by default.
        /// </summary>
        public Int32 MandatorySubtotal
        {
            get;
            set;
        }

        public Int32 NegativeCashDrawer
        {
            get;
            set;
        }

        public Int32 CashDrawerVoltage
        {
            get;
            set;
        }

        public Int32 FPUMode
        {
            get;
            set;
        }

        public Int32 ExtraInfo
        {
            get;
            set;
        }

        public Int32 DisplayBacklight
        {
            get;
            set;
        }

        public Int32 DisplayContrast
        {
            get;
            set;
        }
    }
}
