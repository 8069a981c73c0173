using System;

namespace Custom.Fiscal.RUSProtocolAPI.BeldaZa
{
    /// <summary>
    /// State of the notification queue for marking code checks. The values are kept as the device
    /// reports them.
    /// </summary>
    public class APIFMNotificationsMCResponse : APIFMResponse
    {
        public APIFMNotificationsMCResponse(int errorCodeValue) : base(errorCodeValue)
        {
        }

        /// <summary>
        /// Copies the error state from baseResponse. A null source yields error code 99 and an
        /// empty description, so callers never need a null check on ErrorDescription.
        /// </summary>
        public APIFMNotificationsMCResponse(APIBaseResponse baseResponse) : base(GlobalConst.E_GENERIC_ERROR)
        {
            ErrorCode = baseResponse == null ? GlobalConst.E_GENERIC_ERROR : baseResponse.ErrorCode;
            ErrorDescription = baseResponse == null ? String.Empty : baseResponse.ErrorDescription;
        }
        
        /// <summary>
        /// Возвращает состояние передачи нотификаций, формируемых при работе с МЧ
        /// </summary>
        public Int32 FMStateOfMCNotificationsTransmission
        {
            get;
            set;
        }

        /// <summary>
        /// Возвращает количество нотификаций, находящихся в очереди на передачу
        /// </summary>
        public Int32 FMQuantityOfNotificationsinQueue
        {
            get;
            set;
        }

        /// <summary>
        /// Возвращает ФН последней сформированной нотификации
        /// </summary>
        public Int32 FMFNumberOfRecentNotification
        {
            get;
            set;
        }

        /// <summary>
        /// Возвращает ДатаВремя последней сформированной нотификации
        /// </summary>
        public DateTime FMDateTimeOfRecentNotification
        {
            get;
            set;
        }

        /// <summary>
        /// Возвращает Процент заполнения области нотификаций
        /// </summary>
        public Int32 FMPercentageOfNotoficationAreaFilling
        {
            get;
            set;
        }
    }
}
