/*
 * Adds a subtotal amount, a session number and a document number to the error code and description
 * inherited from APIBaseResponse.
 */
using System;

namespace Custom.Fiscal.RUSProtocolAPI.BeldaZa
{
    public class APIEntryReverseResponse : APIBaseResponse
    {
        public APIEntryReverseResponse(int errorCodeValue) : base(errorCodeValue)
        {
        }

        /// <summary>
        /// Copies only the error state of baseResponse. A null argument keeps the generic error
        /// code with an empty description, and the three data fields stay zero.
        /// </summary>
        public APIEntryReverseResponse(APIBaseResponse baseResponse) : base(GlobalConst.E_GENERIC_ERROR)
        {
            ErrorCode = baseResponse == null ? GlobalConst.E_GENERIC_ERROR : baseResponse.ErrorCode;
            ErrorDescription = baseResponse == null ? String.Empty : baseResponse.ErrorDescription;
        }

        public long SubtotalAmount
        {
            get;
            set;
        }

        public int SessionNumber
        {
            get;
            set;
        }

        public int DocumentNumber
        {
            get;
            set;
        }
    }
}
