using System;

namespace Custom.Fiscal.RUSProtocolAPI.BeldaZa
{
    /// <summary>
    /// Department information
    /// </summary>
    public class APIDepartment
    {
        #region Public properties

        /// <summary>
        /// Description
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Price
        /// </summary>
        public Int64 Price { get; set; }

        /// <summary>
        /// Price 1
        /// </summary>
        public Int64 Price1 { get; set; }

        /// <summary>
        /// Vat code
        /// </summary>
        public int VatCode { get; set; }

        /// <summary>
        /// Single item receipt
        /// </summary>
        public int SingleItemReceipt { get; set; }

        /// <summary>
        /// WriteOffs operator type
        /// </summary>
        public int WriteOffsOperatorType { get; set; }

        /// <summary>
        /// Void operator type
        /// </summary>
        public int VoidOperatorType { get; set; }

        /// <summary>
        /// DiscMarkup operator type
        /// </summary>
        public int DiscMarkupOperatorType { get; set; }

        /// <summary>
        /// Department operator type
        /// </summary>
        public int DepartmentOperatorType { get; set; }
       
        /// <summary>
        /// MinAmount
        /// </summary>
        public Int64 MinAmount { get; set; }
      
        /// <summary>
        /// MaxAmount
        /// </summary>
        public Int64 MaxAmount { get; set; }
       
        /// <summary>
        /// DiscMarkupMode
        /// </summary>
        public int DiscMarkupMode { get; set; }
       
        /// <summary>
        /// Macro
        /// </summary>
        public int Macro { get; set; }
       
        /// <summary>
        /// Department group
        /// </summary>
        public int DepartmentGroup { get; set; }
 
        #endregion Public properties
    }
}
