/*
 * Extends APIFMResponse with a status snapshot: life state, recent-document values, shift status,
 * a flags-and-warnings integer, a date-time, a number string and the last document number.
 */
using System;

namespace Custom.Fiscal.RUSProtocolAPI.BeldaZa
{
    public class APIFMStatusResponse : APIFMResponse
    {
        public APIFMStatusResponse(int errorCodeValue) : base(errorCodeValue)
        {
        }

        /// <summary>
        /// Takes only the error code and description from baseResponse, and null gives the generic
        /// error with an empty string.
        /// </summary>
        public APIFMStatusResponse(APIBaseResponse baseResponse) : base(GlobalConst.E_GENERIC_ERROR)
        {
            ErrorCode = baseResponse == null ? GlobalConst.E_GENERIC_ERROR : baseResponse.ErrorCode;
            ErrorDescription = baseResponse == null ? String.Empty : baseResponse.ErrorDescription;
        }

        public Int32 FMStateOfLife
        {
            get;
            set;
        }

        public Int32 FMRecentDocument
        {
            get;
            set;
        }

        public Int32 FMDocumentData
        {
            get;
            set;
        }

        public Int32 FMShiftStatus
        {
            get;
            set;
        }

        public Int32 FMFlagsandWarnings
        {
            get;
            set;
        }

        /// <summary>
        /// Holds DateTime.MinValue until assigned.
        /// </summary>
        public DateTime FMDateTime
        {
            get;
            set;
        }

        /// <summary>
        /// A string rather than an integer, and null until assigned.
        /// </summary>
        public String FMNumber
        {
            get;
            set;
        }

        public Int32 FMLastDocumentNumber
        {
            get;
            set;
        }
    }
}
