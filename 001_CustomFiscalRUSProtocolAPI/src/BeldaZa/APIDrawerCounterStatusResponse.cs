using System;

namespace Custom.Fiscal.RUSProtocolAPI.BeldaZa
{
    /// <summary>
    /// Drawer counter status response from server
    /// </summary>
    public class APIDrawerCounterStatusResponse : APIBaseResponse
    {
        #region Public properties
        /// <summary>
        /// Amount of cash in cash register
        /// </summary>
        public Int64 Cash { get; set; }

        /// <summary>
        /// Number of non-fiscal deposits
        /// </summary>
        public int DepositCount { get; set; }

        /// <summary>
        /// Amount of non-fiscal deposits in cash
        /// </summary>
        public Int64 DepositAmount { get; set; }

        /// <summary>
        /// Number of non-fiscal withdrawals
        /// </summary>
        public int WithdrawalCount { get; set; }

        /// <summary>
        /// Amount of non-fiscal withdrawals in cash
        /// </summary>
        public Int64 WithdrawalAmount { get; set; }

        /// <summary>
        /// Number of sale check void
        /// </summary>
        public int SaleVoidCount { get; set; }

        /// <summary>
        /// Amount of revenue invalidated sale checks
        /// </summary>
        public Int64 SaleVoidAmount { get; set; }

        /// <summary>
        /// Sale return void count
        /// </summary>
        public int SaleReturnVoidCount { get; set; }

        /// <summary>
        /// Sale return void amount
        /// </summary>
        public Int64 SaleReturnVoidAmount { get; set; }

        /// <summary>
        /// Purchase void count
        /// </summary>
        public int PurchaseVoidCount { get; set; }

        /// <summary>
        /// Purchase void amount
        /// </summary>
        public Int64 PurchaseVoidAmount { get; set; }

        /// <summary>
        /// Purchase return void count
        /// </summary>
        public int PurchaseReturnVoidCount { get; set; }

        /// <summary>
        /// Purchase return void amount
        /// </summary>
        public Int64 PurchaseReturnVoidAmount { get; set; }

        /// <summary>
        /// Sale discount count
        /// </summary>
        public int SaleDiscountCount { get; set; }

        /// <summary>
        /// Sale discount amount
        /// </summary>
        public Int64 SaleDiscountAmount { get; set; }

        /// <summary>
        /// Sale addon count
        /// </summary>
        public int SaleAddonCount { get; set; }

        /// <summary>
        /// Sale addon amount
        /// </summary>
        public Int64 SaleAddonAmount { get; set; }

        /// <summary>
        /// Sale return discount count
        /// </summary>
        public int SaleReturnDiscountCount { get; set; }

        /// <summary>
        /// Sale return discount amount
        /// </summary>
        public Int64 SaleReturnDiscountAmount { get; set; }

        /// <summary>
        /// Sale return addon count
        /// </summary>
        public int SaleReturnAddonCount { get; set; }

        /// <summary>
        /// Sale return addon amount
        /// </summary>
        public Int64 SaleReturnAddonAmount { get; set; }

        /// <summary>
        /// Purnchase discount count
        /// </summary>
        public int PurchaseDiscountCount { get; set; }

        /// <summary>
        /// Purnchase discount amount
        /// </summary>
        public Int64 PurchaseDiscountAmount { get; set; }

        /// <summary>
        /// Purchase addon count
        /// </summary>
        public int PurchaseAddonCount { get; set; }

        /// <summary>
        /// Purchase addon amount
        /// </summary>
        public Int64 PurchaseAddonAmount { get; set; }

        /// <summary>
        /// Purchase return discount count
        /// </summary>
        public int PurchaseReturnDiscountCount { get; set; }

        /// <summary>
        /// Purchase return discount amount
        /// </summary>
        public Int64 PurchaseReturnDiscountAmount { get; set; }

        /// <summary>
        /// Purchase return addon count
        /// </summary>
        public int PurchaseReturnAddonCount { get; set; }

        /// <summary>
        /// Purchase return addon amount
        /// </summary>
        public Int64 PurchaseReturnAddonAmount { get; set; }

        #endregion Public properties

        #region CTOR

        /// <summary>
        /// CTOR with error code value
        /// </summary>
        /// <param name="errorCodeValue">Error code value</param>
        public APIDrawerCounterStatusResponse(int errorCodeValue)
            : base(errorCodeValue)
        {
        }

        /// <summary>
        /// Copies only ErrorCode and ErrorDescription. A null baseResponse gives code 99 and an
        /// empty description. OperatorCode stays -1, and Cash and every count and amount stay 0.
        /// </summary>
        public APIDrawerCounterStatusResponse(APIBaseResponse baseResponse)
            : base(GlobalConst.E_GENERIC_ERROR)
        {
            this.ErrorCode = (baseResponse == null ? GlobalConst.E_GENERIC_ERROR : baseResponse.ErrorCode);
            this.ErrorDescription = (baseResponse == null ? string.Empty : baseResponse.ErrorDescription);
        }
        #endregion CTOR
    }
}
