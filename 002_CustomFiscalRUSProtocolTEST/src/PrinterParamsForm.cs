/*
 * Shows a receipt preview built from printer option check boxes each time the preview check button
 * is clicked. The handler copies ten check box states into boolean form fields and maps them to
 * one image for each of eight receipt parts: fiscal logo, header, four sale lines, body and
 * footer. It passes the eight to MakePreview and shows the result in
 * pictureBoxTicketPreviewHeader. Within a branch, later if blocks overwrite images set by earlier
 * ones, so block order decides which flag wins. The flags and image fields are form state that
 * survives the click.
 */
using System;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Security.Cryptography;
using Custom.Fiscal.RUSProtocolTEST.Multilang;
using Custom.Fiscal.RUSProtocolTEST.Properties;
using Custom.Fiscal.RUSProtocolAPI;
using System.Drawing.Text;

namespace Custom.Fiscal.RUSProtocolTEST
{
    public partial class PrinterParamsForm : BaseForm
    {
        /// <summary>
        /// Rebuilds the receipt preview from the current check box states on every click. There are
        /// three paths. A model containing "302" with a paper width label containing "60" takes its
        /// images by name through makeBitmap. Any other "302" paper width, and every other model,
        /// take images straight from the project resources. Every path assigns all eight image
        /// slots before MakePreview, so no image chosen on an earlier click is reused; the earlier
        /// click's images are released first.
        /// </summary>
        private void buttonPreviewCheck_Click(object sender, EventArgs e)
        {
            // The array is built from the current field values, so it holds the images left by the
            // previous click; the null-conditional call skips any slot that is still null. After
            // this loop the fields still point at disposed bitmaps. That works only because every
            // path below reassigns all eight slots before MakePreview reads them, so any new
            // branch must also assign every slot.
            foreach (Bitmap part in new[] { fiscImg, headerImg, saleLine1Img, saleLine2Img, saleLine3Img, saleLine4Img, bodyImg, footerImg }) { part?.Dispose(); }

            // Regex.IsMatch with a plain pattern is a substring test, so any model text with 302
            // anywhere in it, for example 3020, takes this branch. IsMatch throws
            // ArgumentNullException for a null input, so PrinterModel has to hold a string before
            // this button is clicked.
            if (Regex.IsMatch(PrinterModel, "302"))
            {
                // The paper width is tested on the label's displayed text, again as a substring,
                // so text such as 160 also takes the named-image path. A 302 model whose label
                // lacks 60 goes to the resource branch below, which uses the same selection logic
                // as every other model.
                if (Regex.IsMatch(this.labelPaperWidth.Text, "60"))
                {
                    // Each if/else pair has the same effect as assigning the check box's Checked
                    // value to the field. All ten fields are set before any image is chosen,
                    // because every later test reads the fields, not the check boxes.
                    // alwaysPrintVat splits each sale line layout into a VAT arm and a no VAT arm.
                    if (checkBoxBit25.Checked) { alwaysPrintVat = true; }
                    else { alwaysPrintVat = false; }

                    // noFiscLogo is read only by the fiscal logo choice further down; no other
                    // slot depends on it.
                    if (checkBoxBit2.Checked) { noFiscLogo = true; }
                    else { noFiscLogo = false; }

                    // QRCodeMixed is read in two places below. Together with compressEndTicket it
                    // picks the header, and it is a required term in four of the five footer and
                    // body cases.
                    if (checkBoxBit3.Checked) { QRCodeMixed = true; }
                    else { QRCodeMixed = false; }

                    // compressEndTicket replaces the header image. It changes the footer only when
                    // QRCodeMixed is also set; with QRCodeMixed clear, footer and body keep their
                    // defaults.
                    if (checkBoxBit21.Checked) { compressEndTicket = true; }
                    else { compressEndTicket = false; }

                    // compactSaleLine1 is tested before compactSaleLine2 in an if/else if chain.
                    // When both boxes are checked, the compactSaleLine1 layout is used and
                    // compactSaleLine2 has no effect.
                    if (checkBoxBit4.Checked) { compactSaleLine1 = true; }
                    else { compactSaleLine1 = false; }

                    if (checkBoxBit19.Checked) { compactSaleLine2 = true; }
                    else { compactSaleLine2 = false; }


                    // compressBodyAll is tested after compressBodyExSaleLine in every layout. When
                    // both are checked, its compressed sale line images overwrite the ones
                    // compressBodyExSaleLine chose.
                    if (checkBoxBit17.Checked) { compressBodyAll = true; }
                    else { compressBodyAll = false; }

                    // compressBodyExSaleLine only replaces sale line images. The body image
                    // changes solely through the QRCodeMixed, compressEndTicket and
                    // compressEndTicketExQR cases.
                    if (checkBoxBit18.Checked) { compressBodyExSaleLine = true; }
                    else { compressBodyExSaleLine = false; }

                    // compressEndTicketExQR is what selects the compressed body variants in the
                    // footer and body cases.
                    if (checkBoxBit20.Checked) { compressEndTicketExQR = true; }
                    else { compressEndTicketExQR = false; }

                    if (checkBoxBit16.Checked) { compressHeaderEnd = true; }
                    else { compressHeaderEnd = false; }

                   

                    // Every makeBitmap call in this branch passes an image name and the same
                    // constant 60. fiscImg is the seventh argument to MakePreview, after the body
                    // image, even though it is chosen first.
                    if (noFiscLogo) { fiscImg = makeBitmap("noFiscalLogo", 60); }
                    else { fiscImg = makeBitmap("FiscalLogo", 60); }


                    // The base header only survives when compressEndTicket is clear, since the two
                    // tests that follow can replace it.
                    if (compressHeaderEnd) { headerImg = makeBitmap("headerCompressed", 60); }
                    else { headerImg = makeBitmap("headerStandard", 60); }


                    // compressEndTicket overrides the header chosen from compressHeaderEnd.
                    // Example: compressHeaderEnd and compressEndTicket checked with QRCodeMixed
                    // clear gives headerShort, not headerCompressed.
                    if (compressEndTicket) { headerImg = makeBitmap("headerShort", 60); }


                    // The condition is true exactly when compressEndTicket and QRCodeMixed are
                    // both set, and then headerShortCompressed replaces headerShort. Example: both
                    // checked gives headerShortCompressed whatever compressHeaderEnd holds.
                    if (compressEndTicket && QRCodeMixed && compressEndTicket) { headerImg = makeBitmap("headerShortCompressed", 60); }

                    if (compactSaleLine1)
                    {
                        // The VAT and no VAT arms of every layout follow the same steps in order.
                        // First come defaults for the six remaining slots, then compressHeaderEnd,
                        // compressBodyExSaleLine and compressBodyAll, and last the footer and body
                        // cases. Each step can overwrite what the previous ones chose.
                        if (alwaysPrintVat)
                        {
                            // These six images are what the preview shows with no compression flag
                            // set. footerStandard and bodyVAT stay unless one of the five footer
                            // and body cases below matches.
                            saleLine1Img = makeBitmap("saleLine1Default", 60);
                            saleLine2Img = makeBitmap("saleLine2Vat", 60);
                            saleLine3Img = makeBitmap("blank", 60);
                            saleLine4Img = makeBitmap("blank", 60);
                            footerImg = makeBitmap("footerStandard", 60);
                            bodyImg = makeBitmap("bodyVAT", 60);

                            if (compressHeaderEnd) { saleLine1Img = makeBitmap("saleLine1Short", 60); }

                            if (compressBodyExSaleLine)
                            {
                                saleLine1Img = makeBitmap("saleLine1Default", 60);
                                saleLine2Img = makeBitmap("saleLine2VatCompressed", 60);
                                if (compressHeaderEnd) { saleLine1Img = makeBitmap("saleLine1Short", 60); }

                            }


                            // This block runs after the one above and rewrites both lines, so with
                            // compressBodyAll checked the result no longer depends on
                            // compressBodyExSaleLine. Example: compressBodyAll with
                            // compressHeaderEnd gives saleLine1ShortCompressed over
                            // saleLine2VatCompressed.
                            if (compressBodyAll)
                            {
                                saleLine1Img = makeBitmap("saleLine1Compressed", 60);
                                saleLine2Img = makeBitmap("saleLine2VatCompressed", 60);
                                if (compressHeaderEnd) { saleLine1Img = makeBitmap("saleLine1ShortCompressed", 60); }
                            }


                            // Five mutually exclusive cases set footer and body together. The
                            // combinations not listed keep footerStandard and bodyVAT: all three
                            // flags clear, or QRCodeMixed clear with compressEndTicket set,
                            // whatever compressEndTicketExQR holds. Example: QRCodeMixed clear
                            // with compressEndTicket and compressEndTicketExQR set matches no
                            // case.
                            if (QRCodeMixed && !compressEndTicket && !compressEndTicketExQR)
                            {
                                bodyImg = makeBitmap("bodyVATQRMixed", 60);
                                footerImg = makeBitmap("footerQRMixed", 60);
                            }
                            else if (QRCodeMixed && compressEndTicket && !compressEndTicketExQR)
                            {
                                footerImg = makeBitmap("footerCompressed", 60);
                                bodyImg = makeBitmap("bodyVATQRMixed", 60);
                            }
                            else if (QRCodeMixed && compressEndTicket && compressEndTicketExQR)
                            {
                                footerImg = makeBitmap("footerCompressed", 60);
                                bodyImg = makeBitmap("bodyVATQRMixedCompressed", 60);
                            }
                            else if (QRCodeMixed && !compressEndTicket && compressEndTicketExQR)
                            {
                                footerImg = makeBitmap("footerQRMixed", 60);
                                bodyImg = makeBitmap("bodyVATQRMixedCompressed", 60);
                            }
                            else if (!QRCodeMixed && compressEndTicketExQR && !compressEndTicket)
                            {
                                footerImg = makeBitmap("footerCompressBody", 60);
                                bodyImg = makeBitmap("bodyVATCompressed", 60);
                            }


                        }
                        else
                        {
                            saleLine1Img = makeBitmap("saleLine1Default", 60);
                            saleLine2Img = makeBitmap("saleLine2NoVAT", 60);
                            saleLine3Img = makeBitmap("blank", 60);
                            saleLine4Img = makeBitmap("blank", 60);
                            footerImg = makeBitmap("footerStandard", 60);
                            bodyImg = makeBitmap("bodyNoVAT", 60);

                            if (compressHeaderEnd) { saleLine1Img = makeBitmap("saleLine1Short", 60); }

                            if (compressBodyExSaleLine)
                            {
                                saleLine1Img = makeBitmap("saleLine1Default", 60);
                                saleLine2Img = makeBitmap("saleLine2NoVATCompressed", 60);
                                if (compressHeaderEnd) { saleLine1Img = makeBitmap("saleLine1Short", 60); }
                            }


                            if (compressBodyAll)
                            {
                                saleLine1Img = makeBitmap("saleLine1Compressed", 60);
                                saleLine2Img = makeBitmap("saleLine2NoVATCompressed", 60);
                                if (compressHeaderEnd) { saleLine1Img = makeBitmap("saleLine1ShortCompressed", 60); }
                            }


                            // These are the same five cases as the VAT arm, with NoVAT body names.
                            // An unmatched combination leaves footerStandard and bodyNoVAT.
                            if (QRCodeMixed && !compressEndTicket && !compressEndTicketExQR)
                            {
                              
                                bodyImg = makeBitmap("bodyNoVATQRMixed", 60);
                                footerImg = makeBitmap("footerQRMixed", 60);
                            }
                            else if (QRCodeMixed && compressEndTicket && !compressEndTicketExQR)
                            {
                                footerImg = makeBitmap("footerCompressed", 60);
                                bodyImg = makeBitmap("bodyNoVATQRMixed", 60);
                            }
                            else if (QRCodeMixed && compressEndTicket && compressEndTicketExQR)
                            {
                                footerImg = makeBitmap("footerCompressed", 60);
                                bodyImg = makeBitmap("bodyNoVATQRMixedCompressed", 60);
                            }
                            else if (QRCodeMixed && !compressEndTicket && compressEndTicketExQR)
                            {
                                // As in the VAT arm of this layout, mixed QR with
                                // compressEndTicketExQR alone keeps a QR-mixed body, compressed,
                                // rather than bodyNoVATCompressed.
                                footerImg = makeBitmap("footerQRMixed", 60);
                                bodyImg = makeBitmap("bodyNoVATQRMixedCompressed", 60);
                            }
                            else if (!QRCodeMixed && compressEndTicketExQR && !compressEndTicket)
                            {
                                // This case is reached only with QRCodeMixed clear and
                                // compressEndTicket clear. Example: compressEndTicketExQR alone
                                // gives footerCompressBody over bodyNoVATCompressed.
                                footerImg = makeBitmap("footerCompressBody", 60);
                                bodyImg = makeBitmap("bodyNoVATCompressed", 60);
                            }


                        }



                    }
                    else if (compactSaleLine2)
                    {
                        if (alwaysPrintVat)
                        {
                            saleLine1Img = makeBitmap("saleLine1SpaceCompressLine2", 60);
                            saleLine2Img = makeBitmap("saleLine2CompressLine2", 60);
                            saleLine3Img = makeBitmap("blank", 60);
                            saleLine4Img = makeBitmap("blank", 60);
                            footerImg = makeBitmap("footerStandard", 60);
                            bodyImg = makeBitmap("bodyVAT", 60);

                            if (compressHeaderEnd) { saleLine1Img = makeBitmap("saleLine1CompressLine2", 60); }

                            if (compressBodyExSaleLine)
                            {
                                saleLine1Img = makeBitmap("saleLine1SpaceCompressLine2", 60);
                                saleLine2Img = makeBitmap("saleLine2CompressLine2Compressed", 60);
                                if (compressHeaderEnd) { saleLine1Img = makeBitmap("saleLine1CompressLine2", 60); }

                            }


                            if (compressBodyAll)
                            {
                                saleLine1Img = makeBitmap("saleLine1SpaceCompressLine2Compressed", 60);
                                saleLine2Img = makeBitmap("saleLine2CompressLine2Compressed", 60);
                                if (compressHeaderEnd) { saleLine1Img = makeBitmap("saleLine1CompressLine2Compressed", 60); }
                            }


                            // These footer and body cases match compactSaleLine1 except for the
                            // fourth one. Unmatched combinations keep footerStandard and bodyVAT.
                            if (QRCodeMixed && !compressEndTicket && !compressEndTicketExQR)
                            {
                              
                                footerImg = makeBitmap("footerQRMixed", 60);
                                bodyImg = makeBitmap("bodyVATQRMixed", 60);
                            }
                            else if (QRCodeMixed && compressEndTicket && !compressEndTicketExQR)
                            {
                                footerImg = makeBitmap("footerCompressed", 60);
                                bodyImg = makeBitmap("bodyVATQRMixed", 60);
                            }
                            else if (QRCodeMixed && compressEndTicket && compressEndTicketExQR)
                            {
                                footerImg = makeBitmap("footerCompressed", 60);
                                bodyImg = makeBitmap("bodyVATQRMixedCompressed", 60);
                            }
                            else if (QRCodeMixed && !compressEndTicket && compressEndTicketExQR)
                            {
                                // Mixed QR with compressEndTicketExQR alone keeps footerQRMixed
                                // but uses the plain compressed body. Example: QRCodeMixed and
                                // compressEndTicketExQR checked with compressEndTicket clear gives
                                // footerQRMixed over bodyVATCompressed.
                                footerImg = makeBitmap("footerQRMixed", 60);
                                bodyImg = makeBitmap("bodyVATCompressed", 60);
                            }
                            else if (!QRCodeMixed && compressEndTicketExQR && !compressEndTicket)
                            {
                                // This last case needs QRCodeMixed and compressEndTicket both
                                // clear; it shares bodyVATCompressed with the case above and
                                // differs only in the footer.
                                footerImg = makeBitmap("footerCompressBody", 60);
                                bodyImg = makeBitmap("bodyVATCompressed", 60);
                            }
                        }
                        else
                        {
                            saleLine1Img = makeBitmap("saleLine1SpaceCompressLine2", 60);
                            saleLine2Img = makeBitmap("blank", 60);
                            saleLine3Img = makeBitmap("blank", 60);
                            saleLine4Img = makeBitmap("blank", 60);
                            footerImg = makeBitmap("footerStandard", 60);
                            bodyImg = makeBitmap("bodyNoVAT", 60);

                            if (compressHeaderEnd) { saleLine1Img = makeBitmap("saleLine1CompressLine2", 60); }

                            if (compressBodyExSaleLine)
                            {
                                saleLine1Img = makeBitmap("saleLine1SpaceCompressLine2", 60);
                                saleLine2Img = makeBitmap("blank", 60);
                                if (compressHeaderEnd) { saleLine1Img = makeBitmap("saleLine1CompressLine2", 60); }
                            }


                            if (compressBodyAll)
                            {
                                saleLine1Img = makeBitmap("saleLine1SpaceCompressLine2Compressed", 60);
                                saleLine2Img = makeBitmap("blank", 60);
                                if (compressHeaderEnd) { saleLine1Img = makeBitmap("saleLine1CompressLine2Compressed", 60); }
                            }


                            // The same five cases as the VAT arm, with NoVAT bodies. An unmatched
                            // combination keeps footerStandard and bodyNoVAT.
                            if (QRCodeMixed && !compressEndTicket && !compressEndTicketExQR)
                            {
                                footerImg = makeBitmap("footerQRMixed", 60);
                                bodyImg = makeBitmap("bodyNoVATQRMixed", 60);
                            }
                            else if (QRCodeMixed && compressEndTicket && !compressEndTicketExQR)
                            {
                                footerImg = makeBitmap("footerCompressed", 60);
                                bodyImg = makeBitmap("bodyNoVATQRMixed", 60);
                            }
                            else if (QRCodeMixed && compressEndTicket && compressEndTicketExQR)
                            {
                                footerImg = makeBitmap("footerCompressed", 60);
                                bodyImg = makeBitmap("bodyNoVATQRMixedCompressed", 60);
                            }
                            else if (QRCodeMixed && !compressEndTicket && compressEndTicketExQR)
                            {
                                // As in the VAT arm of this layout, this case uses the plain
                                // compressed body, bodyNoVATCompressed, not a QR-mixed one.
                                footerImg = makeBitmap("footerQRMixed", 60);
                                bodyImg = makeBitmap("bodyNoVATCompressed", 60);
                            }
                            else if (!QRCodeMixed && compressEndTicketExQR && !compressEndTicket)
                            {
                                footerImg = makeBitmap("footerCompressBody", 60);
                                bodyImg = makeBitmap("bodyNoVATCompressed", 60);
                            }
                        }
                    }
                    else
                    {

                        if (alwaysPrintVat)
                        {
                            saleLine1Img = makeBitmap("saleLine1", 60);
                            saleLine2Img = makeBitmap("saleLine2Sum", 60);
                            saleLine3Img = makeBitmap("saleLine3Department", 60);
                            saleLine4Img = makeBitmap("saleLine4Vat", 60);
                            bodyImg = makeBitmap("bodyVAT", 60);
                            footerImg = makeBitmap("footerStandard", 60);

                            if (compressHeaderEnd) { saleLine1Img = makeBitmap("saleLine1Short", 60); }

                            if (compressBodyExSaleLine)
                            {
                                saleLine1Img = makeBitmap("saleLine1Default", 60);
                                saleLine2Img = makeBitmap("saleLine2SumCompressed", 60);
                                saleLine3Img = makeBitmap("saleLine3DepartmentCompressed", 60);
                                saleLine4Img = makeBitmap("saleLine4VATCompressed", 60);
                                if (compressHeaderEnd) { saleLine1Img = makeBitmap("saleLine1Short", 60); }
                            }


                            if (compressBodyAll)
                            {
                                saleLine1Img = makeBitmap("saleLine1Compressed", 60);
                                saleLine2Img = makeBitmap("saleLine2SumCompressed", 60);
                                saleLine3Img = makeBitmap("saleLine3DepartmentCompressed", 60);
                                saleLine4Img = makeBitmap("saleLine4VATCompressed", 60);
                                if (compressHeaderEnd) { saleLine1Img = makeBitmap("saleLine1ShortCompressed", 60); }
                            }


                            // Unmatched combinations of the three end-of-ticket flags keep
                            // footerStandard and bodyVAT here.
                            if (QRCodeMixed && !compressEndTicket && !compressEndTicketExQR)
                            {
                                footerImg = makeBitmap("footerQRMixed", 60);
                                bodyImg = makeBitmap("bodyVATQRMixed", 60);
                            }
                            else if (QRCodeMixed && compressEndTicket && !compressEndTicketExQR)
                            {
                                footerImg = makeBitmap("footerCompressed", 60);
                                bodyImg = makeBitmap("bodyVATQRMixed", 60);
                            }
                            else if (QRCodeMixed && compressEndTicket && compressEndTicketExQR)
                            {
                                footerImg = makeBitmap("footerCompressed", 60);
                                bodyImg = makeBitmap("bodyVATQRMixedCompressed", 60);
                            }
                            else if (QRCodeMixed && !compressEndTicket && compressEndTicketExQR)
                            {
                                // As in the compactSaleLine2 layout, mixed QR with
                                // compressEndTicketExQR alone pairs footerQRMixed with
                                // bodyVATCompressed.
                                footerImg = makeBitmap("footerQRMixed", 60);
                                bodyImg = makeBitmap("bodyVATCompressed", 60);
                            }
                            else if (!QRCodeMixed && compressEndTicketExQR && !compressEndTicket)
                            {
                                footerImg = makeBitmap("footerCompressBody", 60);
                                bodyImg = makeBitmap("bodyVATCompressed", 60);
                            }

                        }
                        else
                        {
                            saleLine1Img = makeBitmap("saleLine1Default", 60);
                            saleLine2Img = makeBitmap("saleLine2Sum", 60);
                            saleLine3Img = makeBitmap("saleLine3Department", 60);
                            saleLine4Img = makeBitmap("blank", 60);
                            bodyImg = makeBitmap("bodyNoVAT", 60);
                            footerImg = makeBitmap("footerStandard", 60);

                            if (compressHeaderEnd) { saleLine1Img = makeBitmap("saleLine1Short", 60); }

                            if (compressBodyExSaleLine)
                            {
                                saleLine1Img = makeBitmap("saleLine1Default", 60);
                                saleLine2Img = makeBitmap("saleLine2NoVATCompressed", 60);
                                saleLine3Img = makeBitmap("saleLine3DepartmentCompressed", 60);
                                saleLine4Img = makeBitmap("blank", 60);
                                if (compressHeaderEnd) { saleLine1Img = makeBitmap("saleLine1Short", 60); }
                            }


                            if (compressBodyAll)
                            {
                                saleLine1Img = makeBitmap("saleLine1Compressed", 60);
                                if (compressHeaderEnd) { saleLine1Img = makeBitmap("saleLine1ShortCompressed", 60); }
                                saleLine2Img = makeBitmap("saleLine2NoVATCompressed", 60);
                                saleLine3Img = makeBitmap("saleLine3DepartmentCompressed", 60);
                                saleLine4Img = makeBitmap("blank", 60);
                            }


                            // The same five cases apply; an unmatched combination keeps
                            // footerStandard and bodyNoVAT.
                            if (QRCodeMixed && !compressEndTicket && !compressEndTicketExQR)
                            {
                                footerImg = makeBitmap("footerQRMixed", 60);
                                bodyImg = makeBitmap("bodyNoVATQRMixed", 60);
                            }
                            else if (QRCodeMixed && compressEndTicket && !compressEndTicketExQR)
                            {
                                footerImg = makeBitmap("footerCompressed", 60);
                                bodyImg = makeBitmap("bodyNoVATQRMixed", 60);
                            }
                            else if (QRCodeMixed && compressEndTicket && compressEndTicketExQR)
                            {
                                footerImg = makeBitmap("footerCompressed", 60);
                                bodyImg = makeBitmap("bodyNoVATQRMixedCompressed", 60);
                            }
                            else if (QRCodeMixed && !compressEndTicket && compressEndTicketExQR)
                            {
                                // This case gives footerQRMixed over bodyNoVATCompressed, the same
                                // pattern as compactSaleLine2 without VAT.
                                footerImg = makeBitmap("footerQRMixed", 60);
                                bodyImg = makeBitmap("bodyNoVATCompressed", 60);
                            }
                            else if (!QRCodeMixed && compressEndTicketExQR && !compressEndTicket)
                            {
                                footerImg = makeBitmap("footerCompressBody", 60);
                                bodyImg = makeBitmap("bodyNoVATCompressed", 60);
                            }
                        }
                    }



                    Bitmap PaperBitmap = MakePreview(headerImg, saleLine1Img,
                        saleLine2Img, saleLine3Img, saleLine4Img, bodyImg, fiscImg, footerImg);


                    // The old preview is disposed before the new one is set, and a picture box
                    // with no image is skipped. From here PaperBitmap is the displayed image until
                    // the next click disposes it at this point.
                    pictureBoxTicketPreviewHeader.Image?.Dispose();
                    pictureBoxTicketPreviewHeader.Image = PaperBitmap;


                }
                else
                {

                    // This is the resource path for a 302 model whose width label does not contain
                    // 60. Each branch reads the ten flags itself before choosing images, so they
                    // are copied again here.
                    if (checkBoxBit25.Checked) { alwaysPrintVat = true; }
                    else { alwaysPrintVat = false; }

                    if (checkBoxBit2.Checked) { noFiscLogo = true; }
                    else { noFiscLogo = false; }

                    if (checkBoxBit3.Checked) { QRCodeMixed = true; }
                    else { QRCodeMixed = false; }

                    if (checkBoxBit21.Checked) { compressEndTicket = true; }
                    else { compressEndTicket = false; }

                    if (checkBoxBit4.Checked) { compactSaleLine1 = true; }
                    else { compactSaleLine1 = false; }

                    if (checkBoxBit19.Checked) { compactSaleLine2 = true; }
                    else { compactSaleLine2 = false; }


                    if (checkBoxBit17.Checked) { compressBodyAll = true; }
                    else { compressBodyAll = false; }

                    if (checkBoxBit18.Checked) { compressBodyExSaleLine = true; }
                    else { compressBodyExSaleLine = false; }

                    if (checkBoxBit20.Checked) { compressEndTicketExQR = true; }
                    else { compressEndTicketExQR = false; }

                    if (checkBoxBit16.Checked) { compressHeaderEnd = true; }
                    else { compressHeaderEnd = false; }

  
                    // Each slot gets a new Bitmap built from a resource image, so the field holds
                    // its own bitmap, and disposing it on the next click leaves the resource image
                    // alone. The fiscal logo comes from NOFM or FM.
                    if (noFiscLogo) { fiscImg = new Bitmap(Properties.Resources.NOFM); }
                    else { fiscImg = new Bitmap(Properties.Resources.FM); }


                    // header_compressed or header_default only survives when compressEndTicket is
                    // clear.
                    if (compressHeaderEnd) { headerImg = new Bitmap(Properties.Resources.header_compressed); }
                    else { headerImg = new Bitmap(Properties.Resources.header_default); }


                    // compressEndTicket replaces the header with header_shot whatever
                    // compressHeaderEnd chose.
                    if (compressEndTicket) { headerImg = new Bitmap(Properties.Resources.header_shot); }


                    // As in the named-image branch, the header becomes header_shot_compressed when
                    // compressEndTicket and QRCodeMixed are both set.
                    if (compressEndTicket && QRCodeMixed && compressEndTicket) { headerImg = new Bitmap(Properties.Resources.header_shot_compressed); }

                    // The layouts here follow the named-image branch step for step, with resource
                    // properties in place of names; sale_empty plays the part of the blank image.
                    if (compactSaleLine1)
                    {
                        if (alwaysPrintVat)
                        {
                            // These are the defaults for compactSaleLine1 with VAT. footer_default
                            // and body_vat stay unless a footer and body case below matches.
                            saleLine1Img = new Bitmap(Properties.Resources.saleLine1_default);
                            saleLine2Img = new Bitmap(Properties.Resources.saleLine2_VAT);
                            saleLine3Img = new Bitmap(Properties.Resources.sale_empty);
                            saleLine4Img = new Bitmap(Properties.Resources.sale_empty);
                            footerImg = new Bitmap(Properties.Resources.footer_default);
                            bodyImg = new Bitmap(Properties.Resources.body_vat);

                            if (compressHeaderEnd) { saleLine1Img = new Bitmap(Properties.Resources.saleLine1_short); }

                            if (compressBodyExSaleLine)
                            {
                                saleLine1Img = new Bitmap(Properties.Resources.saleLine1_default);
                                saleLine2Img = new Bitmap(Properties.Resources.saleLine2_VAT_compressed);
                                if (compressHeaderEnd) { saleLine1Img = new Bitmap(Properties.Resources.saleLine1_short); }

                            }


                            if (compressBodyAll)
                            {
                                saleLine1Img = new Bitmap(Properties.Resources.saleLine1_compressed);
                                saleLine2Img = new Bitmap(Properties.Resources.saleLine2_VAT_compressed);
                                if (compressHeaderEnd) { saleLine1Img = new Bitmap(Properties.Resources.saleLine1_shot_compressed); }
                            }


                            // An unmatched combination, such as compressEndTicket with QRCodeMixed
                            // clear, keeps footer_default and body_vat.
                            if (QRCodeMixed && !compressEndTicket && !compressEndTicketExQR)
                            {
                                footerImg = new Bitmap(Properties.Resources.footer_mix_qr);
                                bodyImg = new Bitmap(Properties.Resources.body_vat_QRmixed);
                            }
                            else if (QRCodeMixed && compressEndTicket && !compressEndTicketExQR)
                            {
                                footerImg = new Bitmap(Properties.Resources.footer_compressed);
                                bodyImg = new Bitmap(Properties.Resources.body_vat_QRmixed);
                            }
                            else if (QRCodeMixed && compressEndTicket && compressEndTicketExQR)
                            {
                                footerImg = new Bitmap(Properties.Resources.footer_compressed);
                                bodyImg = new Bitmap(Properties.Resources.body_vat_QRmixed_compressed);
                            }
                            else if (QRCodeMixed && !compressEndTicket && compressEndTicketExQR)
                            {
                                // In this layout, mixed QR with compressEndTicketExQR alone uses
                                // body_vat_QRmixed_compressed under footer_mix_qr.
                                footerImg = new Bitmap(Properties.Resources.footer_mix_qr);
                                bodyImg = new Bitmap(Properties.Resources.body_vat_QRmixed_compressed);
                            }
                            else if (!QRCodeMixed && compressEndTicketExQR && !compressEndTicket)
                            {
                                // Without mixed QR, footer_compress_body and body_vat_compressed
                                // apply only while compressEndTicket is clear.
                                footerImg = new Bitmap(Properties.Resources.footer_compress_body);
                                bodyImg = new Bitmap(Properties.Resources.body_vat_compressed);
                            }

                        }
                        else
                        {
                            saleLine1Img = new Bitmap(Properties.Resources.saleLine1_default);
                            saleLine2Img = new Bitmap(Properties.Resources.saleLine2_noVAT);
                            saleLine3Img = new Bitmap(Properties.Resources.sale_empty);
                            saleLine4Img = new Bitmap(Properties.Resources.sale_empty);
                            footerImg = new Bitmap(Properties.Resources.footer_default);
                            bodyImg = new Bitmap(Properties.Resources.body_noVat);

                            if (compressHeaderEnd) { saleLine1Img = new Bitmap(Properties.Resources.saleLine1_short); }

                            if (compressBodyExSaleLine)
                            {
                                saleLine1Img = new Bitmap(Properties.Resources.saleLine1_default);
                                saleLine2Img = new Bitmap(Properties.Resources.saleLine2_noVAT_compressed);
                                if (compressHeaderEnd) { saleLine1Img = new Bitmap(Properties.Resources.saleLine1_short); }
                            }


                            if (compressBodyAll)
                            {
                                saleLine1Img = new Bitmap(Properties.Resources.saleLine1_compressed);
                                saleLine2Img = new Bitmap(Properties.Resources.saleLine2_noVAT_compressed);
                                if (compressHeaderEnd) { saleLine1Img = new Bitmap(Properties.Resources.saleLine1_shot_compressed); }
                            }


                            // The same five cases apply with noVat bodies; an unmatched
                            // combination keeps footer_default and body_noVat.
                            if (QRCodeMixed && !compressEndTicket && !compressEndTicketExQR)
                            {
                                footerImg = new Bitmap(Properties.Resources.footer_mix_qr);
                                bodyImg = new Bitmap(Properties.Resources.body_noVat_QRmixed);
                            }
                            else if (QRCodeMixed && compressEndTicket && !compressEndTicketExQR)
                            {
                                footerImg = new Bitmap(Properties.Resources.footer_compressed);
                                bodyImg = new Bitmap(Properties.Resources.body_noVat_QRmixed);
                            }
                            else if (QRCodeMixed && compressEndTicket && compressEndTicketExQR)
                            {
                                footerImg = new Bitmap(Properties.Resources.footer_compressed);
                                bodyImg = new Bitmap(Properties.Resources.body_noVat_QRmixed_compressed);
                            }
                            else if (QRCodeMixed && !compressEndTicket && compressEndTicketExQR)
                            {
                                footerImg = new Bitmap(Properties.Resources.footer_mix_qr);
                                bodyImg = new Bitmap(Properties.Resources.body_noVat_QRmixed_compressed);
                            }
                            else if (!QRCodeMixed && compressEndTicketExQR && !compressEndTicket)
                            {
                                footerImg = new Bitmap(Properties.Resources.footer_compress_body);
                                bodyImg = new Bitmap(Properties.Resources.body_noVat_compressed);
                            }


                        }



                    }
                    else if (compactSaleLine2)
                    {
                        if (alwaysPrintVat)
                        {
                            saleLine1Img = new Bitmap(Properties.Resources.saleLine1_Space_CompessLine2);
                            saleLine2Img = new Bitmap(Properties.Resources.saleLine2_CompressLine2);
                            saleLine3Img = new Bitmap(Properties.Resources.sale_empty);
                            saleLine4Img = new Bitmap(Properties.Resources.sale_empty);
                            footerImg = new Bitmap(Properties.Resources.footer_default);
                            bodyImg = new Bitmap(Properties.Resources.body_vat);

                            // compressHeaderEnd selects saleLine1_CompessLine2, the variant
                            // without Space.
                            if (compressHeaderEnd) { saleLine1Img = new Bitmap(Properties.Resources.saleLine1_CompessLine2); }

                            if (compressBodyExSaleLine)
                            {
                                saleLine1Img = new Bitmap(Properties.Resources.saleLine1_Space_CompessLine2);
                                saleLine2Img = new Bitmap(Properties.Resources.saleLine2_CompressLine2_compressed);
                                if (compressHeaderEnd) { saleLine1Img = new Bitmap(Properties.Resources.saleLine1_CompessLine2); }

                            }


                            if (compressBodyAll)
                            {
                                saleLine1Img = new Bitmap(Properties.Resources.saleLine1_Space_CompessLine2_compressed);
                                saleLine2Img = new Bitmap(Properties.Resources.saleLine2_CompressLine2_compressed);
                                if (compressHeaderEnd) { saleLine1Img = new Bitmap(Properties.Resources.saleLine1_CompessLine2_compressed); }
                            }


                            if (QRCodeMixed && !compressEndTicket && !compressEndTicketExQR)
                            {
                                footerImg = new Bitmap(Properties.Resources.footer_mix_qr);
                                bodyImg = new Bitmap(Properties.Resources.body_vat_QRmixed);
                            }
                            else if (QRCodeMixed && compressEndTicket && !compressEndTicketExQR)
                            {
                                footerImg = new Bitmap(Properties.Resources.footer_compressed);
                                bodyImg = new Bitmap(Properties.Resources.body_vat_QRmixed);
                            }
                            else if (QRCodeMixed && compressEndTicket && compressEndTicketExQR)
                            {
                                footerImg = new Bitmap(Properties.Resources.footer_compressed);
                                bodyImg = new Bitmap(Properties.Resources.body_vat_QRmixed_compressed);
                            }
                            else if (QRCodeMixed && !compressEndTicket && compressEndTicketExQR)
                            {
                                // Here mixed QR with compressEndTicketExQR alone uses
                                // body_vat_compressed, not a QR-mixed body.
                                footerImg = new Bitmap(Properties.Resources.footer_mix_qr);
                                bodyImg = new Bitmap(Properties.Resources.body_vat_compressed);
                            }
                            else if (!QRCodeMixed && compressEndTicketExQR && !compressEndTicket)
                            {
                                footerImg = new Bitmap(Properties.Resources.footer_compress_body);
                                bodyImg = new Bitmap(Properties.Resources.body_vat_compressed);
                            }
                        }
                        else
                        {
                            saleLine1Img = new Bitmap(Properties.Resources.saleLine1_Space_CompessLine2);
                            saleLine2Img = new Bitmap(Properties.Resources.sale_empty);
                            saleLine3Img = new Bitmap(Properties.Resources.sale_empty);
                            saleLine4Img = new Bitmap(Properties.Resources.sale_empty);
                            footerImg = new Bitmap(Properties.Resources.footer_default);
                            bodyImg = new Bitmap(Properties.Resources.body_noVat);

                            if (compressHeaderEnd) { saleLine1Img = new Bitmap(Properties.Resources.saleLine1_CompessLine2); }

                            if (compressBodyExSaleLine)
                            {
                                saleLine1Img = new Bitmap(Properties.Resources.saleLine1_Space_CompessLine2);
                                saleLine2Img = new Bitmap(Properties.Resources.sale_empty);
                                if (compressHeaderEnd) { saleLine1Img = new Bitmap(Properties.Resources.saleLine1_CompessLine2); }
                            }


                            if (compressBodyAll)
                            {
                                saleLine1Img = new Bitmap(Properties.Resources.saleLine1_Space_CompessLine2_compressed);
                                saleLine2Img = new Bitmap(Properties.Resources.sale_empty);
                                if (compressHeaderEnd) { saleLine1Img = new Bitmap(Properties.Resources.saleLine1_CompessLine2_compressed); }
                            }


                            if (QRCodeMixed && !compressEndTicket && !compressEndTicketExQR)
                            {
                                footerImg = new Bitmap(Properties.Resources.footer_mix_qr);
                                bodyImg = new Bitmap(Properties.Resources.body_noVat_QRmixed);
                            }
                            else if (QRCodeMixed && compressEndTicket && !compressEndTicketExQR)
                            {
                                footerImg = new Bitmap(Properties.Resources.footer_compressed);
                                bodyImg = new Bitmap(Properties.Resources.body_noVat_QRmixed);
                            }
                            else if (QRCodeMixed && compressEndTicket && compressEndTicketExQR)
                            {
                                footerImg = new Bitmap(Properties.Resources.footer_compressed);
                                bodyImg = new Bitmap(Properties.Resources.body_noVat_QRmixed_compressed);
                            }
                            else if (QRCodeMixed && !compressEndTicket && compressEndTicketExQR)
                            {
                                // This case follows the same pattern as the VAT arm: footer_mix_qr
                                // over body_noVat_compressed.
                                footerImg = new Bitmap(Properties.Resources.footer_mix_qr);
                                bodyImg = new Bitmap(Properties.Resources.body_noVat_compressed);
                            }
                            else if (!QRCodeMixed && compressEndTicketExQR && !compressEndTicket)
                            {
                                footerImg = new Bitmap(Properties.Resources.footer_compress_body);
                                bodyImg = new Bitmap(Properties.Resources.body_noVat_compressed);
                            }
                        }
                    }
                    else
                    {

                        if (alwaysPrintVat)
                        {
                            saleLine1Img = new Bitmap(Properties.Resources.saleLine1_default);
                            saleLine2Img = new Bitmap(Properties.Resources.saleLine2_sum);
                            saleLine3Img = new Bitmap(Properties.Resources.saleLine3_Dept);
                            saleLine4Img = new Bitmap(Properties.Resources.saleLine4_VAT);
                            bodyImg = new Bitmap(Properties.Resources.body_vat);
                            footerImg = new Bitmap(Properties.Resources.footer_default);

                            if (compressHeaderEnd) { saleLine1Img = new Bitmap(Properties.Resources.saleLine1_short); }

                            if (compressBodyExSaleLine)
                            {
                                saleLine1Img = new Bitmap(Properties.Resources.saleLine1_default);
                                saleLine2Img = new Bitmap(Properties.Resources.saleLine2_sum_compressed);
                                saleLine3Img = new Bitmap(Properties.Resources.saleLine3_Dept_compressed);
                                saleLine4Img = new Bitmap(Properties.Resources.saleLine4_VAT_compressed);
                                if (compressHeaderEnd) { saleLine1Img = new Bitmap(Properties.Resources.saleLine1_short); }
                            }


                            if (compressBodyAll)
                            {
                                saleLine1Img = new Bitmap(Properties.Resources.saleLine1_compressed);
                                saleLine2Img = new Bitmap(Properties.Resources.saleLine2_sum_compressed);
                                saleLine3Img = new Bitmap(Properties.Resources.saleLine3_Dept_compressed);
                                saleLine4Img = new Bitmap(Properties.Resources.saleLine4_VAT_compressed);
                                if (compressHeaderEnd) { saleLine1Img = new Bitmap(Properties.Resources.saleLine1_shot_compressed); }
                            }


                            // An unmatched combination keeps footer_default and body_vat.
                            if (QRCodeMixed && !compressEndTicket && !compressEndTicketExQR)
                            {
                                footerImg = new Bitmap(Properties.Resources.footer_mix_qr);
                                bodyImg = new Bitmap(Properties.Resources.body_vat_QRmixed);
                            }
                            else if (QRCodeMixed && compressEndTicket && !compressEndTicketExQR)
                            {
                                footerImg = new Bitmap(Properties.Resources.footer_compressed);
                                bodyImg = new Bitmap(Properties.Resources.body_vat_QRmixed);
                            }
                            else if (QRCodeMixed && compressEndTicket && compressEndTicketExQR)
                            {
                                footerImg = new Bitmap(Properties.Resources.footer_compressed);
                                bodyImg = new Bitmap(Properties.Resources.body_vat_QRmixed_compressed);
                            }
                            else if (QRCodeMixed && !compressEndTicket && compressEndTicketExQR)
                            {
                                // Mixed QR with compressEndTicketExQR alone gives footer_mix_qr
                                // over body_vat_compressed.
                                footerImg = new Bitmap(Properties.Resources.footer_mix_qr);
                                bodyImg = new Bitmap(Properties.Resources.body_vat_compressed);
                            }
                            else if (!QRCodeMixed && compressEndTicketExQR && !compressEndTicket)
                            {
                                footerImg = new Bitmap(Properties.Resources.footer_compress_body);
                                bodyImg = new Bitmap(Properties.Resources.body_vat_compressed);
                            }

                        }
                        else
                        {
                            saleLine1Img = new Bitmap(Properties.Resources.saleLine1_default);
                            saleLine2Img = new Bitmap(Properties.Resources.saleLine2_sum);
                            saleLine3Img = new Bitmap(Properties.Resources.saleLine3_Dept);
                            saleLine4Img = new Bitmap(Properties.Resources.sale_empty);
                            footerImg = new Bitmap(Properties.Resources.footer_default);
                            bodyImg = new Bitmap(Properties.Resources.body_noVat);

                            if (compressHeaderEnd) { saleLine1Img = new Bitmap(Properties.Resources.saleLine1_short); }

                            if (compressBodyExSaleLine)
                            {
                                saleLine1Img = new Bitmap(Properties.Resources.saleLine1_default);
                                saleLine2Img = new Bitmap(Properties.Resources.saleLine2_noVAT_compressed);
                                saleLine3Img = new Bitmap(Properties.Resources.saleLine3_Dept_compressed);
                                saleLine4Img = new Bitmap(Properties.Resources.sale_empty);
                                if (compressHeaderEnd) { saleLine1Img = new Bitmap(Properties.Resources.saleLine1_short); }
                            }


                            if (compressBodyAll)
                            {
                                saleLine1Img = new Bitmap(Properties.Resources.saleLine1_compressed);
                                if (compressHeaderEnd) { saleLine1Img = new Bitmap(Properties.Resources.saleLine1_shot_compressed); }
                                saleLine2Img = new Bitmap(Properties.Resources.saleLine2_noVAT_compressed);
                                saleLine3Img = new Bitmap(Properties.Resources.saleLine3_Dept_compressed);
                                saleLine4Img = new Bitmap(Properties.Resources.sale_empty);
                            }


                            // An unmatched combination keeps footer_default and body_noVat.
                            if (QRCodeMixed && !compressEndTicket && !compressEndTicketExQR)
                            {
                                footerImg = new Bitmap(Properties.Resources.footer_mix_qr);
                                bodyImg = new Bitmap(Properties.Resources.body_noVat_QRmixed);
                            }
                            else if (QRCodeMixed && compressEndTicket && !compressEndTicketExQR)
                            {
                                footerImg = new Bitmap(Properties.Resources.footer_compressed);
                                bodyImg = new Bitmap(Properties.Resources.body_noVat_QRmixed);
                            }
                            else if (QRCodeMixed && compressEndTicket && compressEndTicketExQR)
                            {
                                footerImg = new Bitmap(Properties.Resources.footer_compressed);
                                bodyImg = new Bitmap(Properties.Resources.body_noVat_QRmixed_compressed);
                            }
                            else if (QRCodeMixed && !compressEndTicket && compressEndTicketExQR)
                            {
                                footerImg = new Bitmap(Properties.Resources.footer_mix_qr);
                                bodyImg = new Bitmap(Properties.Resources.body_noVat_compressed);
                            }
                            else if (!QRCodeMixed && compressEndTicketExQR && !compressEndTicket)
                            {
                                footerImg = new Bitmap(Properties.Resources.footer_compress_body);
                                bodyImg = new Bitmap(Properties.Resources.body_noVat_compressed);
                            }
                        }
                    }



                    // The arguments go by position, with fiscImg between bodyImg and footerImg,
                    // exactly as in the named-image branch.
                    Bitmap PaperBitmap = MakePreview(headerImg, saleLine1Img,
                        saleLine2Img, saleLine3Img, saleLine4Img, bodyImg, fiscImg, footerImg);


                    // The previous preview is released before the new bitmap is displayed.
                    pictureBoxTicketPreviewHeader.Image?.Dispose();
                    pictureBoxTicketPreviewHeader.Image = PaperBitmap;


                }
            }
            else
            {
                // Any model whose text lacks 302 lands here with no paper width test. The
                // selection logic and resource names match the 302 resource branch line for line,
                // so the two only stay in step if they are edited together.
                if (checkBoxBit25.Checked) { alwaysPrintVat = true; }
                else { alwaysPrintVat = false; }

                if (checkBoxBit2.Checked) { noFiscLogo = true; }
                else { noFiscLogo = false; }

                if (checkBoxBit3.Checked) { QRCodeMixed = true; }
                else { QRCodeMixed = false; }

                if (checkBoxBit21.Checked) { compressEndTicket = true; }
                else { compressEndTicket = false; }

                if (checkBoxBit4.Checked) { compactSaleLine1 = true; }
                else { compactSaleLine1 = false; }

                if (checkBoxBit19.Checked) { compactSaleLine2 = true; }
                else { compactSaleLine2 = false; }


                if (checkBoxBit17.Checked) { compressBodyAll = true; }
                else { compressBodyAll = false; }

                if (checkBoxBit18.Checked) { compressBodyExSaleLine = true; }
                else { compressBodyExSaleLine = false; }

                if (checkBoxBit20.Checked) { compressEndTicketExQR = true; }
                else { compressEndTicketExQR = false; }

                if (checkBoxBit16.Checked) { compressHeaderEnd = true; }
                else { compressHeaderEnd = false; }

           

                // The fiscal logo resource is chosen from noFiscLogo alone.
                if (noFiscLogo) { fiscImg = new Bitmap(Properties.Resources.NOFM); }
                else { fiscImg = new Bitmap(Properties.Resources.FM); }


                // This header survives only when compressEndTicket is clear.
                if (compressHeaderEnd) { headerImg = new Bitmap(Properties.Resources.header_compressed); }
                else { headerImg = new Bitmap(Properties.Resources.header_default); }


                // compressEndTicket overrides compressHeaderEnd for the header.
                if (compressEndTicket) { headerImg = new Bitmap(Properties.Resources.header_shot); }


                // Example: compressEndTicket and QRCodeMixed checked gives header_shot_compressed.
                if (compressEndTicket && QRCodeMixed && compressEndTicket) { headerImg = new Bitmap(Properties.Resources.header_shot_compressed); }

                // compactSaleLine1 wins over compactSaleLine2 when both are checked.
                if (compactSaleLine1)
                {
                    if (alwaysPrintVat)
                    {
                        saleLine1Img = new Bitmap(Properties.Resources.saleLine1_default);
                        saleLine2Img = new Bitmap(Properties.Resources.saleLine2_VAT);
                        saleLine3Img = new Bitmap(Properties.Resources.sale_empty);
                        saleLine4Img = new Bitmap(Properties.Resources.sale_empty);
                        footerImg = new Bitmap(Properties.Resources.footer_default);
                        // This is the default VAT body, kept unless a footer and body case
                        // matches.
                        bodyImg = new Bitmap(Properties.Resources.body_vat);

                        if (compressHeaderEnd) { saleLine1Img = new Bitmap(Properties.Resources.saleLine1_short); }

                        if (compressBodyExSaleLine)
                        {
                            saleLine1Img = new Bitmap(Properties.Resources.saleLine1_default);
                            saleLine2Img = new Bitmap(Properties.Resources.saleLine2_VAT_compressed);
                            if (compressHeaderEnd) { saleLine1Img = new Bitmap(Properties.Resources.saleLine1_short); }

                        }


                        // compressBodyAll, tested last, decides both lines whenever it is set.
                        if (compressBodyAll)
                        {
                            saleLine1Img = new Bitmap(Properties.Resources.saleLine1_compressed);
                            saleLine2Img = new Bitmap(Properties.Resources.saleLine2_VAT_compressed);
                            if (compressHeaderEnd) { saleLine1Img = new Bitmap(Properties.Resources.saleLine1_shot_compressed); }
                        }


                        // Example: QRCodeMixed checked with the other two clear gives
                        // footer_mix_qr over body_vat_QRmixed.
                        if (QRCodeMixed && !compressEndTicket && !compressEndTicketExQR)
                        {
                            footerImg = new Bitmap(Properties.Resources.footer_mix_qr);
                            bodyImg = new Bitmap(Properties.Resources.body_vat_QRmixed);
                        }
                        else if (QRCodeMixed && compressEndTicket && !compressEndTicketExQR)
                        {
                            footerImg = new Bitmap(Properties.Resources.footer_compressed);
                            bodyImg = new Bitmap(Properties.Resources.body_vat_QRmixed);
                        }
                        else if (QRCodeMixed && compressEndTicket && compressEndTicketExQR)
                        {
                            footerImg = new Bitmap(Properties.Resources.footer_compressed);
                            bodyImg = new Bitmap(Properties.Resources.body_vat_QRmixed_compressed);
                        }
                        else if (QRCodeMixed && !compressEndTicket && compressEndTicketExQR)
                        {
                            // In compactSaleLine1, this case keeps a QR-mixed body, compressed.
                            footerImg = new Bitmap(Properties.Resources.footer_mix_qr);
                            bodyImg = new Bitmap(Properties.Resources.body_vat_QRmixed_compressed);
                        }
                        else if (!QRCodeMixed && compressEndTicketExQR && !compressEndTicket)
                        {
                            footerImg = new Bitmap(Properties.Resources.footer_compress_body);
                            bodyImg = new Bitmap(Properties.Resources.body_vat_compressed);
                        }

                    }
                    else
                    {
                        saleLine1Img = new Bitmap(Properties.Resources.saleLine1_default);
                        saleLine2Img = new Bitmap(Properties.Resources.saleLine2_noVAT);
                        saleLine3Img = new Bitmap(Properties.Resources.sale_empty);
                        saleLine4Img = new Bitmap(Properties.Resources.sale_empty);
                        footerImg = new Bitmap(Properties.Resources.footer_default);
                        bodyImg = new Bitmap(Properties.Resources.body_noVat);

                        if (compressHeaderEnd) { saleLine1Img = new Bitmap(Properties.Resources.saleLine1_short); }

                        if (compressBodyExSaleLine)
                        {
                            saleLine1Img = new Bitmap(Properties.Resources.saleLine1_default);
                            saleLine2Img = new Bitmap(Properties.Resources.saleLine2_noVAT_compressed);
                            if (compressHeaderEnd) { saleLine1Img = new Bitmap(Properties.Resources.saleLine1_short); }
                        }


                        // Example: compressBodyAll alone gives saleLine1_compressed over
                        // saleLine2_noVAT_compressed.
                        if (compressBodyAll)
                        {
                            saleLine1Img = new Bitmap(Properties.Resources.saleLine1_compressed);
                            saleLine2Img = new Bitmap(Properties.Resources.saleLine2_noVAT_compressed);
                            if (compressHeaderEnd) { saleLine1Img = new Bitmap(Properties.Resources.saleLine1_shot_compressed); }
                        }


                        // An unmatched combination keeps footer_default and body_noVat.
                        if (QRCodeMixed && !compressEndTicket && !compressEndTicketExQR)
                        {
                            footerImg = new Bitmap(Properties.Resources.footer_mix_qr);
                            bodyImg = new Bitmap(Properties.Resources.body_noVat_QRmixed);
                        }
                        else if (QRCodeMixed && compressEndTicket && !compressEndTicketExQR)
                        {
                            footerImg = new Bitmap(Properties.Resources.footer_compressed);
                            bodyImg = new Bitmap(Properties.Resources.body_noVat_QRmixed);
                        }
                        else if (QRCodeMixed && compressEndTicket && compressEndTicketExQR)
                        {
                            footerImg = new Bitmap(Properties.Resources.footer_compressed);
                            bodyImg = new Bitmap(Properties.Resources.body_noVat_QRmixed_compressed);
                        }
                        else if (QRCodeMixed && !compressEndTicket && compressEndTicketExQR)
                        {
                            // Example: QRCodeMixed with compressEndTicketExQR, compressEndTicket
                            // clear, gives footer_mix_qr over body_noVat_QRmixed_compressed.
                            footerImg = new Bitmap(Properties.Resources.footer_mix_qr);
                            bodyImg = new Bitmap(Properties.Resources.body_noVat_QRmixed_compressed);
                        }
                        else if (!QRCodeMixed && compressEndTicketExQR && !compressEndTicket)
                        {
                            footerImg = new Bitmap(Properties.Resources.footer_compress_body);
                            bodyImg = new Bitmap(Properties.Resources.body_noVat_compressed);
                        }


                    }



                }
                else if (compactSaleLine2)
                {
                    if (alwaysPrintVat)
                    {
                        saleLine1Img = new Bitmap(Properties.Resources.saleLine1_Space_CompessLine2);
                        saleLine2Img = new Bitmap(Properties.Resources.saleLine2_CompressLine2);
                        saleLine3Img = new Bitmap(Properties.Resources.sale_empty);
                        saleLine4Img = new Bitmap(Properties.Resources.sale_empty);
                        footerImg = new Bitmap(Properties.Resources.footer_default);
                        bodyImg = new Bitmap(Properties.Resources.body_vat);

                        if (compressHeaderEnd) { saleLine1Img = new Bitmap(Properties.Resources.saleLine1_CompessLine2); }

                        if (compressBodyExSaleLine)
                        {
                            saleLine1Img = new Bitmap(Properties.Resources.saleLine1_Space_CompessLine2);
                            saleLine2Img = new Bitmap(Properties.Resources.saleLine2_CompressLine2_compressed);
                            if (compressHeaderEnd) { saleLine1Img = new Bitmap(Properties.Resources.saleLine1_CompessLine2); }

                        }


                        // Example: compressBodyAll alone gives
                        // saleLine1_Space_CompessLine2_compressed over
                        // saleLine2_CompressLine2_compressed.
                        if (compressBodyAll)
                        {
                            saleLine1Img = new Bitmap(Properties.Resources.saleLine1_Space_CompessLine2_compressed);
                            saleLine2Img = new Bitmap(Properties.Resources.saleLine2_CompressLine2_compressed);
                            if (compressHeaderEnd) { saleLine1Img = new Bitmap(Properties.Resources.saleLine1_CompessLine2_compressed); }
                        }


                        // An unmatched combination keeps footer_default and body_vat.
                        if (QRCodeMixed && !compressEndTicket && !compressEndTicketExQR)
                        {
                            footerImg = new Bitmap(Properties.Resources.footer_mix_qr);
                            bodyImg = new Bitmap(Properties.Resources.body_vat_QRmixed);
                        }
                        else if (QRCodeMixed && compressEndTicket && !compressEndTicketExQR)
                        {
                            footerImg = new Bitmap(Properties.Resources.footer_compressed);
                            bodyImg = new Bitmap(Properties.Resources.body_vat_QRmixed);
                        }
                        else if (QRCodeMixed && compressEndTicket && compressEndTicketExQR)
                        {
                            footerImg = new Bitmap(Properties.Resources.footer_compressed);
                            bodyImg = new Bitmap(Properties.Resources.body_vat_QRmixed_compressed);
                        }
                        else if (QRCodeMixed && !compressEndTicket && compressEndTicketExQR)
                        {
                            // Mixed QR with compressEndTicketExQR alone uses body_vat_compressed
                            // in this layout.
                            footerImg = new Bitmap(Properties.Resources.footer_mix_qr);
                            bodyImg = new Bitmap(Properties.Resources.body_vat_compressed);
                        }
                        else if (!QRCodeMixed && compressEndTicketExQR && !compressEndTicket)
                        {
                            footerImg = new Bitmap(Properties.Resources.footer_compress_body);
                            bodyImg = new Bitmap(Properties.Resources.body_vat_compressed);
                        }
                    }
                    else
                    {
                        saleLine1Img = new Bitmap(Properties.Resources.saleLine1_Space_CompessLine2);
                        saleLine2Img = new Bitmap(Properties.Resources.sale_empty);
                        saleLine3Img = new Bitmap(Properties.Resources.sale_empty);
                        saleLine4Img = new Bitmap(Properties.Resources.sale_empty);
                        footerImg = new Bitmap(Properties.Resources.footer_default);
                        bodyImg = new Bitmap(Properties.Resources.body_noVat);

                        if (compressHeaderEnd) { saleLine1Img = new Bitmap(Properties.Resources.saleLine1_CompessLine2); }

                        // This block leaves both lines as they were before it.
                        if (compressBodyExSaleLine)
                        {
                            saleLine1Img = new Bitmap(Properties.Resources.saleLine1_Space_CompessLine2);
                            saleLine2Img = new Bitmap(Properties.Resources.sale_empty);
                            if (compressHeaderEnd) { saleLine1Img = new Bitmap(Properties.Resources.saleLine1_CompessLine2); }
                        }


                        if (compressBodyAll)
                        {
                            saleLine1Img = new Bitmap(Properties.Resources.saleLine1_Space_CompessLine2_compressed);
                            saleLine2Img = new Bitmap(Properties.Resources.sale_empty);
                            if (compressHeaderEnd) { saleLine1Img = new Bitmap(Properties.Resources.saleLine1_CompessLine2_compressed); }
                        }


                        // An unmatched combination keeps footer_default and body_noVat.
                        if (QRCodeMixed && !compressEndTicket && !compressEndTicketExQR)
                        {
                            footerImg = new Bitmap(Properties.Resources.footer_mix_qr);
                            bodyImg = new Bitmap(Properties.Resources.body_noVat_QRmixed);
                        }
                        else if (QRCodeMixed && compressEndTicket && !compressEndTicketExQR)
                        {
                            footerImg = new Bitmap(Properties.Resources.footer_compressed);
                            bodyImg = new Bitmap(Properties.Resources.body_noVat_QRmixed);
                        }
                        else if (QRCodeMixed && compressEndTicket && compressEndTicketExQR)
                        {
                            footerImg = new Bitmap(Properties.Resources.footer_compressed);
                            bodyImg = new Bitmap(Properties.Resources.body_noVat_QRmixed_compressed);
                        }
                        else if (QRCodeMixed && !compressEndTicket && compressEndTicketExQR)
                        {
                            // This case gives footer_mix_qr over body_noVat_compressed.
                            footerImg = new Bitmap(Properties.Resources.footer_mix_qr);
                            bodyImg = new Bitmap(Properties.Resources.body_noVat_compressed);
                        }
                        else if (!QRCodeMixed && compressEndTicketExQR && !compressEndTicket)
                        {
                            footerImg = new Bitmap(Properties.Resources.footer_compress_body);
                            bodyImg = new Bitmap(Properties.Resources.body_noVat_compressed);
                        }
                    }
                }
                else
                {

                    // This is the four-line layout with VAT, the one used when neither compact box
                    // is checked.
                    if (alwaysPrintVat)
                    {
                        saleLine1Img = new Bitmap(Properties.Resources.saleLine1_default);
                        saleLine2Img = new Bitmap(Properties.Resources.saleLine2_sum);
                        saleLine3Img = new Bitmap(Properties.Resources.saleLine3_Dept);
                        saleLine4Img = new Bitmap(Properties.Resources.saleLine4_VAT);
                        bodyImg = new Bitmap(Properties.Resources.body_vat);
                        footerImg = new Bitmap(Properties.Resources.footer_default);

                        if (compressHeaderEnd) { saleLine1Img = new Bitmap(Properties.Resources.saleLine1_short); }

                        // The sum, department and VAT lines take their compressed images.
                        if (compressBodyExSaleLine)
                        {
                            saleLine1Img = new Bitmap(Properties.Resources.saleLine1_default);
                            saleLine2Img = new Bitmap(Properties.Resources.saleLine2_sum_compressed);
                            saleLine3Img = new Bitmap(Properties.Resources.saleLine3_Dept_compressed);
                            saleLine4Img = new Bitmap(Properties.Resources.saleLine4_VAT_compressed);
                            if (compressHeaderEnd) { saleLine1Img = new Bitmap(Properties.Resources.saleLine1_short); }
                        }


                        if (compressBodyAll)
                        {
                            saleLine1Img = new Bitmap(Properties.Resources.saleLine1_compressed);
                            saleLine2Img = new Bitmap(Properties.Resources.saleLine2_sum_compressed);
                            saleLine3Img = new Bitmap(Properties.Resources.saleLine3_Dept_compressed);
                            saleLine4Img = new Bitmap(Properties.Resources.saleLine4_VAT_compressed);
                            if (compressHeaderEnd) { saleLine1Img = new Bitmap(Properties.Resources.saleLine1_shot_compressed); }
                        }


                        // An unmatched combination keeps footer_default and body_vat.
                        if (QRCodeMixed && !compressEndTicket && !compressEndTicketExQR)
                        {
                            footerImg = new Bitmap(Properties.Resources.footer_mix_qr);
                            bodyImg = new Bitmap(Properties.Resources.body_vat_QRmixed);
                        }
                        else if (QRCodeMixed && compressEndTicket && !compressEndTicketExQR)
                        {
                            footerImg = new Bitmap(Properties.Resources.footer_compressed);
                            bodyImg = new Bitmap(Properties.Resources.body_vat_QRmixed);
                        }
                        else if (QRCodeMixed && compressEndTicket && compressEndTicketExQR)
                        {
                            footerImg = new Bitmap(Properties.Resources.footer_compressed);
                            bodyImg = new Bitmap(Properties.Resources.body_vat_QRmixed_compressed);
                        }
                        else if (QRCodeMixed && !compressEndTicket && compressEndTicketExQR)
                        {
                            // Mixed QR with compressEndTicketExQR alone gives footer_mix_qr over
                            // body_vat_compressed.
                            footerImg = new Bitmap(Properties.Resources.footer_mix_qr);
                            bodyImg = new Bitmap(Properties.Resources.body_vat_compressed);
                        }
                        else if (!QRCodeMixed && compressEndTicketExQR && !compressEndTicket)
                        {
                            footerImg = new Bitmap(Properties.Resources.footer_compress_body);
                            bodyImg = new Bitmap(Properties.Resources.body_vat_compressed);
                        }

                    }
                    else
                    {
                        saleLine1Img = new Bitmap(Properties.Resources.saleLine1_default);
                        saleLine2Img = new Bitmap(Properties.Resources.saleLine2_sum);
                        saleLine3Img = new Bitmap(Properties.Resources.saleLine3_Dept);
                        saleLine4Img = new Bitmap(Properties.Resources.sale_empty);
                        footerImg = new Bitmap(Properties.Resources.footer_default);
                        bodyImg = new Bitmap(Properties.Resources.body_noVat);

                        if (compressHeaderEnd) { saleLine1Img = new Bitmap(Properties.Resources.saleLine1_short); }

                        if (compressBodyExSaleLine)
                        {
                            saleLine1Img = new Bitmap(Properties.Resources.saleLine1_default);
                            saleLine2Img = new Bitmap(Properties.Resources.saleLine2_noVAT_compressed);
                            saleLine3Img = new Bitmap(Properties.Resources.saleLine3_Dept_compressed);
                            saleLine4Img = new Bitmap(Properties.Resources.sale_empty);
                            if (compressHeaderEnd) { saleLine1Img = new Bitmap(Properties.Resources.saleLine1_short); }
                        }


                        // compressHeaderEnd is tested mid-block; the outcome equals testing it
                        // last.
                        if (compressBodyAll)
                        {
                            saleLine1Img = new Bitmap(Properties.Resources.saleLine1_compressed);
                            if (compressHeaderEnd) { saleLine1Img = new Bitmap(Properties.Resources.saleLine1_shot_compressed); }
                            saleLine2Img = new Bitmap(Properties.Resources.saleLine2_noVAT_compressed);
                            saleLine3Img = new Bitmap(Properties.Resources.saleLine3_Dept_compressed);
                            saleLine4Img = new Bitmap(Properties.Resources.sale_empty);
                        }


                        // An unmatched combination keeps footer_default and body_noVat.
                        if (QRCodeMixed && !compressEndTicket && !compressEndTicketExQR)
                        {
                            footerImg = new Bitmap(Properties.Resources.footer_mix_qr);
                            bodyImg = new Bitmap(Properties.Resources.body_noVat_QRmixed);
                        }
                        else if (QRCodeMixed && compressEndTicket && !compressEndTicketExQR)
                        {
                            footerImg = new Bitmap(Properties.Resources.footer_compressed);
                            bodyImg = new Bitmap(Properties.Resources.body_noVat_QRmixed);
                        }
                        else if (QRCodeMixed && compressEndTicket && compressEndTicketExQR)
                        {
                            footerImg = new Bitmap(Properties.Resources.footer_compressed);
                            bodyImg = new Bitmap(Properties.Resources.body_noVat_QRmixed_compressed);
                        }
                        else if (QRCodeMixed && !compressEndTicket && compressEndTicketExQR)
                        {
                            // This case gives footer_mix_qr over body_noVat_compressed.
                            footerImg = new Bitmap(Properties.Resources.footer_mix_qr);
                            bodyImg = new Bitmap(Properties.Resources.body_noVat_compressed);
                        }
                        else if (!QRCodeMixed && compressEndTicketExQR && !compressEndTicket)
                        {
                            footerImg = new Bitmap(Properties.Resources.footer_compress_body);
                            bodyImg = new Bitmap(Properties.Resources.body_noVat_compressed);
                        }
                    }
                }



                // The eight parts go to MakePreview by position, in the same order as the other
                // two branches.
                Bitmap PaperBitmap = MakePreview(headerImg, saleLine1Img,
                    saleLine2Img, saleLine3Img, saleLine4Img, bodyImg, fiscImg, footerImg);


                // The old preview is disposed and replaced; the new bitmap is disposed at this
                // point on the next click.
                pictureBoxTicketPreviewHeader.Image?.Dispose();
                pictureBoxTicketPreviewHeader.Image = PaperBitmap;

            }
        }
    }
}
