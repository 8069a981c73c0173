/*
 * Builds a ticket preview image from part bitmaps, which are loaded by name and paper width from
 * embedded resources and stacked by MakePreview.
 */
using System;
using System.Drawing;

namespace Custom.Fiscal.RUSProtocolTEST
{
    public partial class PrinterParamsForm
    {
        private bool alwaysPrintVat, noFiscLogo, QRCodeMixed, compressEndTicket, compactSaleLine1, compactSaleLine2,
            compressBodyAll, compressBodyExSaleLine, compressEndTicketExQR, compressHeaderEnd;

        private Bitmap fiscImg, headerImg, saleLine1Img, saleLine2Img, saleLine3Img, saleLine4Img, bodyImg, footerImg;

        public string PrinterModel;

        public PrinterParamsForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The image called name for paper width mm wide, embedded as "60mm.name" (see the project file).
        /// </summary>
        private Bitmap makeBitmap(string name, int width)
        {
            // For name "header_default" and width 80 the key is "80mm.header_default", which
            // Resources.Load turns into the stream name "80mm.header_default.png".
            return Properties.Resources.Load(width + "mm." + name);
        }

        /// <summary>
        /// Puts the eight parts one under the other, in argument order.
        /// </summary>
        private Bitmap MakePreview(Bitmap header, Bitmap saleLine1, Bitmap saleLine2, Bitmap saleLine3,
            Bitmap saleLine4, Bitmap body, Bitmap fiscLogo, Bitmap footer)
        {
            Bitmap[] parts = { header, saleLine1, saleLine2, saleLine3, saleLine4, body, fiscLogo, footer };
            int width = 0, height = 0;
            // The widest part sets the width and the heights add up, so parts 300x40 and 320x60
            // give 320x100; every part must be non-null because its Width is read here.
            foreach (Bitmap part in parts) { width = Math.Max(width, part.Width); height += part.Height; }

            Bitmap preview = new Bitmap(width, height);
            using (Graphics gr = Graphics.FromImage(preview))
            {
                int y = 0;
                // Each part is drawn at x 0 below the one before it, and a narrower part leaves
                // the rest of its band transparent.
                foreach (Bitmap part in parts) { gr.DrawImage(part, 0, y, part.Width, part.Height); y += part.Height; }
            }
            return preview;
        }
    }
}
