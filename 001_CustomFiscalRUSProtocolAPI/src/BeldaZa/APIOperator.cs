/*
 * Describes one operator record: a numeric code and password, a description, the cashier TIN and
 * one int field for each permission or mode, from Temporary through Macro. The class has no
 * constructor logic or validation, so it holds exactly what the caller or parser assigns.
 */
using System;

namespace Custom.Fiscal.RUSProtocolAPI.BeldaZa
{
    public class APIOperator
    {
        public int Code { get; set; }
        /// <summary>
        /// Held as an int, so leading zeros of a typed code are not kept.
        /// </summary>
        public int Password { get; set; }
        public string Description { get; set; }
        public string TinCashier { get; set; }
        public int Temporary { get; set; }
        public int Program { get; set; }
        public int ProgrammingMode { get; set; }
        public int ZerosettingMode { get; set; }
        public int ReadingMode { get; set; }
        public int RegisteringMode { get; set; }
        public int Refunds { get; set; }
        public int WriteOffs { get; set; }
        public int Payment { get; set; }
        public int DiscMarkup { get; set; }
        public int Department { get; set; }
        public int SubtotalDiscMarkup { get; set; }
        public int Void { get; set; }
        public int OperatorZeroset { get; set; }
        public int OperatorReport { get; set; }
        public int FiscalZerosetting { get; set; }
        public int Macro { get; set; }
    }
}
