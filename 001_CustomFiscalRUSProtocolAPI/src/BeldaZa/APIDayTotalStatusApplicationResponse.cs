using System;

namespace Custom.Fiscal.RUSProtocolAPI.BeldaZa
{
    /// <summary>
    /// Day total status  response from server
    /// </summary>
    public class APIDayTotalStatusApplicationResponse : APIBaseResponse
    {
        #region Public properties

        /// <summary>
        /// OperationTotalCount
        /// </summary>
        public int OperationTotalCount { get; set; }
        
        /// <summary>
        /// SaleTicketCount
        /// </summary>
        public int SaleTicketCount { get; set; }
        
        /// <summary>
        /// SalePaymentAmounts
        /// </summary>
        public Int64 SalePaymentAmounts { get; set; }
        
        /// <summary>
        /// SalePayment1Amount
        /// </summary>
        public Int64 SalePayment1Amount { get; set; }

        /// <summary>
        /// SalePayment2Amount
        /// </summary>
        public Int64 SalePayment2Amount { get; set; }

        /// <summary>
        /// SalePayment3Amount
        /// </summary>
        public Int64 SalePayment3Amount { get; set; }

        /// <summary>
        /// SalePayment4Amount
        /// </summary>
        public Int64 SalePayment4Amount { get; set; }

        /// <summary>
        /// SalePayment5Amount
        /// </summary>
        public Int64 SalePayment5Amount { get; set; }

        /// <summary>
        /// SalePayment6Amount
        /// </summary>
        public Int64 SalePayment6Amount { get; set; }

        /// <summary>
        /// SalePayment7Amount
        /// </summary>
        public Int64 SalePayment7Amount { get; set; }

        /// <summary>
        /// SaleVat1Amount
        /// </summary>
        public Int64 SaleVat1Amount { get; set; }

        /// <summary>
        /// SaleVat2Amount
        /// </summary>
        public Int64 SaleVat2Amount { get; set; }

        /// <summary>
        /// SaleVat3Amount
        /// </summary>
        public Int64 SaleVat3Amount { get; set; }

        /// <summary>
        /// SaleVat4Amount
        /// </summary>
        public Int64 SaleVat4Amount { get; set; }

        /// <summary>
        /// SaleVat5Amount
        /// </summary>
        public Int64 SaleVat5Amount { get; set; }

        /// <summary>
        /// SaleVat6Amount
        /// </summary>
        public Int64 SaleVat6Amount { get; set; }

        /// <summary>
        /// SaleReturnTicketCount
        /// </summary>
        public int SaleReturnTicketCount { get; set; }
        
        /// <summary>
        /// SaleReturnPaymentAmounts
        /// </summary>
        public Int64 SaleReturnPaymentAmounts { get; set; }
        
        /// <summary>
        /// SaleReturnPayment1Amount
        /// </summary>
        public Int64 SaleReturnPayment1Amount { get; set; }

        /// <summary>
        /// SaleReturnPayment2Amount
        /// </summary>
        public Int64 SaleReturnPayment2Amount { get; set; }

        /// <summary>
        /// SaleReturnPayment3Amount
        /// </summary>
        public Int64 SaleReturnPayment3Amount { get; set; }

        /// <summary>
        /// SaleReturnPayment4Amount
        /// </summary>
        public Int64 SaleReturnPayment4Amount { get; set; }

        /// <summary>
        /// SaleReturnPayment5Amount
        /// </summary>
        public Int64 SaleReturnPayment5Amount { get; set; }

        /// <summary>
        /// SaleReturnPayment6Amount
        /// </summary>
        public Int64 SaleReturnPayment6Amount { get; set; }

        /// <summary>
        /// SaleReturnPayment7Amount
        /// </summary>
        public Int64 SaleReturnPayment7Amount { get; set; }

        /// <summary>
        /// SaleReturnVat1Amount
        /// </summary>
        public Int64 SaleReturnVat1Amount { get; set; }

        /// <summary>
        /// SaleReturnVat2Amount
        /// </summary>
        public Int64 SaleReturnVat2Amount { get; set; }

        /// <summary>
        /// SaleReturnVat3Amount
        /// </summary>
        public Int64 SaleReturnVat3Amount { get; set; }

        /// <summary>
        /// SaleReturnVat4Amount
        /// </summary>
        public Int64 SaleReturnVat4Amount { get; set; }

        /// <summary>
        /// SaleReturnVat5Amount
        /// </summary>
        public Int64 SaleReturnVat5Amount { get; set; }

        /// <summary>
        /// SaleReturnVat6Amount
        /// </summary>
        public Int64 SaleReturnVat6Amount { get; set; }

        /// <summary>
        /// PurchaseTicketCount
        /// </summary>
        public int PurchaseTicketCount { get; set; }
        
        /// <summary>
        /// PurchasePaymentAmounts
        /// </summary>
        public Int64 PurchasePaymentAmounts { get; set; }
        
        /// <summary>
        /// PurchasePayment1Amount
        /// </summary>
        public Int64 PurchasePayment1Amount { get; set; }

        /// <summary>
        /// PurchasePayment2Amount
        /// </summary>
        public Int64 PurchasePayment2Amount { get; set; }

        /// <summary>
        /// PurchasePayment3Amount
        /// </summary>
        public Int64 PurchasePayment3Amount { get; set; }

        /// <summary>
        /// PurchasePayment4Amount
        /// </summary>
        public Int64 PurchasePayment4Amount { get; set; }

        /// <summary>
        /// PurchasePayment5Amount
        /// </summary>
        public Int64 PurchasePayment5Amount { get; set; }

        /// <summary>
        /// PurchasePayment6Amount
        /// </summary>
        public Int64 PurchasePayment6Amount { get; set; }

        /// <summary>
        /// PurchasePayment7Amount
        /// </summary>
        public Int64 PurchasePayment7Amount { get; set; }

        /// <summary>
        /// PurchaseVat1Amount
        /// </summary>
        public Int64 PurchaseVat1Amount { get; set; }

        /// <summary>
        /// PurchaseVat2Amount
        /// </summary>
        public Int64 PurchaseVat2Amount { get; set; }

        /// <summary>
        /// PurchaseVat3Amount
        /// </summary>
        public Int64 PurchaseVat3Amount { get; set; }

        /// <summary>
        /// PurchaseVat4Amount
        /// </summary>
        public Int64 PurchaseVat4Amount { get; set; }

        /// <summary>
        /// PurchaseVat5Amount
        /// </summary>
        public Int64 PurchaseVat5Amount { get; set; }

        /// <summary>
        /// PurchaseVat6Amount
        /// </summary>
        public Int64 PurchaseVat6Amount { get; set; }

        /// <summary>
        /// PurchaseReturnTicketCount
        /// </summary>
        public int PurchaseReturnTicketCount { get; set; }
        
        /// <summary>
        /// PurchaseReturnPaymentAmounts
        /// </summary>
        public Int64 PurchaseReturnPaymentAmounts { get; set; }
        
        /// <summary>
        /// PurchaseReturnPayment1Amount
        /// </summary>
        public Int64 PurchaseReturnPayment1Amount { get; set; }

        /// <summary>
        /// PurchaseReturnPayment2Amount
        /// </summary>
        public Int64 PurchaseReturnPayment2Amount { get; set; }

        /// <summary>
        /// PurchaseReturnPayment3Amount
        /// </summary>
        public Int64 PurchaseReturnPayment3Amount { get; set; }

        /// <summary>
        /// PurchaseReturnPayment4Amount
        /// </summary>
        public Int64 PurchaseReturnPayment4Amount { get; set; }

        /// <summary>
        /// PurchaseReturnPayment5Amount
        /// </summary>
        public Int64 PurchaseReturnPayment5Amount { get; set; }

        /// <summary>
        /// PurchaseReturnPayment6Amount
        /// </summary>
        public Int64 PurchaseReturnPayment6Amount { get; set; }

        /// <summary>
        /// PurchaseReturnPayment7Amount
        /// </summary>
        public Int64 PurchaseReturnPayment7Amount { get; set; }

        /// <summary>
        /// PurchaseReturnVat1Amount
        /// </summary>
        public Int64 PurchaseReturnVat1Amount { get; set; }

        /// <summary>
        /// PurchaseReturnVat2Amount
        /// </summary>
        public Int64 PurchaseReturnVat2Amount { get; set; }

        /// <summary>
        /// PurchaseReturnVat3Amount
        /// </summary>
        public Int64 PurchaseReturnVat3Amount { get; set; }

        /// <summary>
        /// PurchaseReturnVat4Amount
        /// </summary>
        public Int64 PurchaseReturnVat4Amount { get; set; }

        /// <summary>
        /// PurchaseReturnVat5Amount
        /// </summary>
        public Int64 PurchaseReturnVat5Amount { get; set; }

        /// <summary>
        /// PurchaseReturnVat6Amount
        /// </summary>
        public Int64 PurchaseReturnVat6Amount { get; set; }

        /// <summary>
        /// CorrectionTotalCount
        /// </summary>
        public int CorrectionTotalCount { get; set; }
        
        /// <summary>
        /// SaleCorrectionCount
        /// </summary>
        public int SaleCorrectionCount { get; set; }
        
        /// <summary>
        /// SaleCorrectionAmount
        /// </summary>
        public Int64 SaleCorrectionAmount { get; set; }

        /// <summary>
        /// SaleReturnCorrectionCount
        /// </summary>
        public int SaleReturnCorrectionCount { get; set; }
        
        /// <summary>
        /// SaleReturnCorrectionAmount
        /// </summary>
        public Int64 SaleReturnCorrectionAmount { get; set; }

        /// <summary>
        /// PurchaseCorrectionCount
        /// </summary>
        public int PurchaseCorrectionCount { get; set; }
        
        /// <summary>
        /// PurchaseCorrectionAmount
        /// </summary>
        public Int64 PurchaseCorrectionAmount { get; set; }

        /// <summary>
        /// PurchaseReturnCorrectionCount
        /// </summary>
        public int PurchaseReturnCorrectionCount { get; set; }
        
        /// <summary>
        /// PurchaseReturnCorrectionAmount
        /// </summary>
        public Int64 PurchaseReturnCorrectionAmount { get; set; }
        
        #endregion Public properties

        #region CTOR

        /// <summary>
        /// CTOR with error code value
        /// </summary>
        /// <param name="errorCodeValue">Error code value</param>
        public APIDayTotalStatusApplicationResponse(int errorCodeValue)
            : base(errorCodeValue)
        {
        }

        /// <summary>
        /// Copies only ErrorCode and ErrorDescription. A null baseResponse gives code 99 and an
        /// empty description. OperatorCode stays -1 and every count and amount stays 0. This class
        /// differs from APIDayTotalStatusResponse by also having Payment6 and Payment7 amounts for
        /// sale, sale return, purchase and purchase return.
        /// </summary>
        public APIDayTotalStatusApplicationResponse(APIBaseResponse baseResponse)
            : base(GlobalConst.E_GENERIC_ERROR)
        {
            this.ErrorCode = (baseResponse == null ? GlobalConst.E_GENERIC_ERROR : baseResponse.ErrorCode);
            this.ErrorDescription = (baseResponse == null ? string.Empty : baseResponse.ErrorDescription);
        }
        #endregion CTOR
    }
}
