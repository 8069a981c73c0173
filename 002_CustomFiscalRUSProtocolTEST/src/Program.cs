using System;
using System.Windows.Forms;

namespace Custom.Fiscal.RUSProtocolTEST
{
    static class Program
    {
        /// <summary>
        /// Arguments: printer model (empty when not given), then the paper width label text.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            PrinterParamsForm form = new PrinterParamsForm();
            form.PrinterModel = args.Length > 0 ? args[0] : "";
            if (args.Length > 1) { form.labelPaperWidth.Text = args[1]; }
            Application.Run(form);
        }
    }
}
