using System;

namespace Custom.Fiscal.RUSProtocolAPI.BeldaZa
{
    /// <summary>
    /// Remaining fiscal memory resources: registrations, space for the last 30 days, and fast
    /// memory.
    /// </summary>
    public class APIFMGetFreeMemoryResponse : APIFMResponse
    {
        public APIFMGetFreeMemoryResponse(int errorCodeValue) : base(errorCodeValue)
        {
        }

        /// <summary>
        /// A null baseResponse leaves ErrorCode 99 and an empty ErrorDescription.
        /// </summary>
        public APIFMGetFreeMemoryResponse(APIBaseResponse baseResponse) : base(GlobalConst.E_GENERIC_ERROR)
        {
            ErrorCode = baseResponse == null ? GlobalConst.E_GENERIC_ERROR : baseResponse.ErrorCode;
            ErrorDescription = baseResponse == null ? String.Empty : baseResponse.ErrorDescription;
        }

        /// <summary>
        /// Возвращает количество свободных регистраций ФН
        /// </summary>
        public Int32 FM5YearsResource_NUM
        {
            get;
            set;
        }

        /// <summary>        
        /// Возвращает количество свободного места на ФН для ФД за последние 30 календарных дней, Кбайт
        /// </summary>
        public Int32 FM30DaysResource_Kb
        {
            get;
            set;
        }

        /// <summary>
        /// Возвращает количество свободного места в быстрой памяти на момент запроса
        /// </summary>
        public Int32 MCResource
        {
            get;
            set;
        }
    }
}
