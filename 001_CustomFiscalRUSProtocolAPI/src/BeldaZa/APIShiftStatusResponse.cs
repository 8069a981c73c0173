/*
 * Reports the shift state as raw Status and Number ints together with an ExpireDate.
 */
using System;

namespace Custom.Fiscal.RUSProtocolAPI.BeldaZa
{
    public class APIShiftStatusResponse : APIBaseResponse
    {
        public APIShiftStatusResponse(int errorCodeValue) : base(errorCodeValue)
        {

        }

        public APIShiftStatusResponse(APIBaseResponse baseResponse) : base(GlobalConst.E_GENERIC_ERROR)
        {
            this.ErrorCode = baseResponse == null ? GlobalConst.E_GENERIC_ERROR : baseResponse.ErrorCode;
            this.ErrorDescription = baseResponse == null ? string.Empty : baseResponse.ErrorDescription;
        }

        public int Status { get; set; }
        public int Number { get; set; }
        /// <summary>
        /// Defaults to DateTime.MinValue when not assigned, as happens with an instance built by
        /// either constructor alone.
        /// </summary>
        public DateTime ExpireDate { get; set; }
    }
}
