/*
 * Extends APIFMResponse with the serial number held as a string.
 */
using System;

namespace Custom.Fiscal.RUSProtocolAPI.BeldaZa
{
    public class APIFMSerialNumberResponse : APIFMResponse
    {
        public APIFMSerialNumberResponse(int errorCodeValue) : base(errorCodeValue)
        {
        }

        /// <summary>
        /// Copies only the error fields from baseResponse. Null gives the generic error code and an
        /// empty description.
        /// </summary>
        public APIFMSerialNumberResponse(APIBaseResponse baseResponse) : base(GlobalConst.E_GENERIC_ERROR)
        {
            ErrorCode = baseResponse == null ? GlobalConst.E_GENERIC_ERROR : baseResponse.ErrorCode;
            ErrorDescription = baseResponse == null ? String.Empty : baseResponse.ErrorDescription;
        }

        /// <summary>
        /// Возвращает серийный номер ФН (16 байт в ASCII)
        /// </summary>
        public String FMSerialNumber
        {
            // Null until assigned, because neither constructor sets it.
            get;
            set;
        }
    }
}
