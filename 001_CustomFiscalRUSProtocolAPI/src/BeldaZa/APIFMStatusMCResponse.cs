using System;

namespace Custom.Fiscal.RUSProtocolAPI.BeldaZa
{
    /// <summary>
    /// Status of marking code checks held in the device, with one field per reported counter or
    /// flag. The integer values are kept exactly as received; their meanings are not decoded here.
    /// </summary>
    public class APIFMStatusMCResponse : APIFMResponse
    {
        public APIFMStatusMCResponse(int errorCodeValue) : base(errorCodeValue)
        {
        }

        /// <summary>
        /// Copies the error state of another response. A null source gives error code 99 and an
        /// empty description, which keeps this constructor from throwing on a failed lower call.
        /// </summary>
        public APIFMStatusMCResponse(APIBaseResponse baseResponse) : base(GlobalConst.E_GENERIC_ERROR)
        {
            ErrorCode = baseResponse == null ? GlobalConst.E_GENERIC_ERROR : baseResponse.ErrorCode;
            ErrorDescription = baseResponse == null ? String.Empty : baseResponse.ErrorDescription;
        }

        /// <summary>
        /// Возвращает состояние проверки Ключа проверки КМ (его отсутствие, необходимость проверки)
        /// </summary>
        public Int32 FMStateOfMCVerification
        {
            get;
            set;
        }

        /// <summary>
        /// Возвращает состояние реализации проверки Ключа проверки КМ (чека реализации)
        /// </summary>
        public Int32 FMStateOfMCRealization
        {
            get;
            set;
        }

        /// <summary>
        /// Возвращает флаги: есть ли непереданные нотификации проверки МЧ и нужно ли очищать МЧ
        /// </summary>
        public Int32 FMFlagsForWorkwithMC
        {
            get;
            set;
        }

        /// <summary>
        /// Возвращает количество результатов проверок МЧ, ожидающих отправки в сервер ОИСМ
        /// </summary>
        public Int32 FMQuantityResultsOfMCVerifications
        {
            get;
            set;
        }

        /// <summary>
        /// Возвращает количество проверенных МЧ 
        /// </summary>
        public Int32 FMQuantityOfMC
        {
            get;
            set;
        }

        /// <summary>
        /// Возвращает Флаг предупреждения о переполнении МЧ
        /// </summary>
        public Int32 FMWarningOfStorageForMC
        {
            get;
            set;
        }

        /// <summary>
        /// Возвращает количество находящихся в очереди нотификаций проверки МЧ
        /// </summary>
        public Int32 FMQuantityonMCNotificationsinQueue
        {
            get;
            set;
        }
    }
}
