/*
 * Wraps one APIPayment row as Item, beside the error code and description inherited from
 * APIBaseResponse.
 */
using System;

namespace Custom.Fiscal.RUSProtocolAPI.BeldaZa
{
        public class APIGetPaymentTableRowResponse : APIBaseResponse
        {
            public APIGetPaymentTableRowResponse(int errorCodeValue) : base(errorCodeValue)
            {
            }

            /// <summary>
            /// Only the error fields come from baseResponse. Null gives the generic error with an
            /// empty description, and Item stays null.
            /// </summary>
            public APIGetPaymentTableRowResponse(APIBaseResponse baseResponse) : base(GlobalConst.E_GENERIC_ERROR)
            {
            ErrorCode = baseResponse == null ? GlobalConst.E_GENERIC_ERROR : baseResponse.ErrorCode;
            ErrorDescription = baseResponse == null ? String.Empty : baseResponse.ErrorDescription;
        }

            public APIPayment Item
            {
                  get;
                  set;
            }
        }
}
