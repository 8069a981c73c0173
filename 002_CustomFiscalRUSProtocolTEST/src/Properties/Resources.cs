/*
 * Serves the test form's images as Bitmaps read from PNG resources embedded in this assembly: Load
 * builds each one from a manifest resource stream, and the named properties below are shortcuts
 * that pass fixed names to it.
 */
using System.Drawing;

namespace Custom.Fiscal.RUSProtocolTEST.Properties
{
    /// <summary>
    /// The images, embedded as PNG files from Resources/ (see the project file).
    /// </summary>
    internal class Resources
    {
        /// <summary>
        /// The name must match a manifest resource name exactly, without the ".png" ending; for an
        /// unknown name GetManifestResourceStream returns null and the Bitmap constructor throws.
        /// </summary>
        internal static Bitmap Load(string name)
        {
            // The stream is left open, since a Bitmap built from a stream needs that stream for as
            // long as it lives.
            return new Bitmap(typeof(Resources).Assembly.GetManifestResourceStream(name + ".png"));
        }

        /// <summary>
        /// These names carry no width prefix: FM reads "FM.png", whereas makeBitmap asks for
        /// per-width keys such as "60mm.FM.png".
        /// </summary>
        internal static Bitmap FM => Load("FM");
        internal static Bitmap NOFM => Load("NOFM");
        /// <summary>
        /// Body images come in vat and noVat sets, each with QRmixed and compressed variants, eight
        /// in all.
        /// </summary>
        internal static Bitmap body_noVat => Load("body_noVat");
        internal static Bitmap body_noVat_QRmixed => Load("body_noVat_QRmixed");
        internal static Bitmap body_noVat_QRmixed_compressed => Load("body_noVat_QRmixed_compressed");
        internal static Bitmap body_noVat_compressed => Load("body_noVat_compressed");
        internal static Bitmap body_vat => Load("body_vat");
        internal static Bitmap body_vat_QRmixed => Load("body_vat_QRmixed");
        internal static Bitmap body_vat_QRmixed_compressed => Load("body_vat_QRmixed_compressed");
        internal static Bitmap body_vat_compressed => Load("body_vat_compressed");
        internal static Bitmap footer_compress_body => Load("footer_compress_body");
        internal static Bitmap footer_compressed => Load("footer_compressed");
        internal static Bitmap footer_default => Load("footer_default");
        internal static Bitmap footer_mix_qr => Load("footer_mix_qr");
        internal static Bitmap header_compressed => Load("header_compressed");
        internal static Bitmap header_default => Load("header_default");
        internal static Bitmap header_shot => Load("header_shot");
        internal static Bitmap header_shot_compressed => Load("header_shot_compressed");
        /// <summary>
        /// Property names are the resource keys as spelled, so renaming one, including spellings
        /// like saleLine1_CompessLine2, has to match the embedded file name.
        /// </summary>
        internal static Bitmap saleLine1_CompessLine2 => Load("saleLine1_CompessLine2");
        internal static Bitmap saleLine1_CompessLine2_compressed => Load("saleLine1_CompessLine2_compressed");
        internal static Bitmap saleLine1_Space_CompessLine2 => Load("saleLine1_Space_CompessLine2");
        internal static Bitmap saleLine1_Space_CompessLine2_compressed => Load("saleLine1_Space_CompessLine2_compressed");
        internal static Bitmap saleLine1_compressed => Load("saleLine1_compressed");
        internal static Bitmap saleLine1_default => Load("saleLine1_default");
        internal static Bitmap saleLine1_short => Load("saleLine1_short");
        internal static Bitmap saleLine1_shot_compressed => Load("saleLine1_shot_compressed");
        internal static Bitmap saleLine2_CompressLine2 => Load("saleLine2_CompressLine2");
        internal static Bitmap saleLine2_CompressLine2_compressed => Load("saleLine2_CompressLine2_compressed");
        internal static Bitmap saleLine2_VAT => Load("saleLine2_VAT");
        internal static Bitmap saleLine2_VAT_compressed => Load("saleLine2_VAT_compressed");
        internal static Bitmap saleLine2_noVAT => Load("saleLine2_noVAT");
        internal static Bitmap saleLine2_noVAT_compressed => Load("saleLine2_noVAT_compressed");
        internal static Bitmap saleLine2_sum => Load("saleLine2_sum");
        internal static Bitmap saleLine2_sum_compressed => Load("saleLine2_sum_compressed");
        internal static Bitmap saleLine3_Dept => Load("saleLine3_Dept");
        internal static Bitmap saleLine3_Dept_compressed => Load("saleLine3_Dept_compressed");
        internal static Bitmap saleLine4_VAT => Load("saleLine4_VAT");
        internal static Bitmap saleLine4_VAT_compressed => Load("saleLine4_VAT_compressed");
        /// <summary>
        /// Each property read decodes the image again and returns a new Bitmap, which the caller
        /// owns and disposes.
        /// </summary>
        internal static Bitmap sale_empty => Load("sale_empty");
    }
}
