/*
 * Static Bitmap helpers that filter colors, apply gamma, brightness and contrast, resize, crop,
 * rotate, convert to gray or to dithered black and white, and reduce bit depth through GDI. The
 * pixel filters take the Bitmap by ref and rewrite it in place with GetPixel and SetPixel. Resize,
 * Crop and ToFormat24bppRgb replace the caller's reference with a new Bitmap, and Crop and
 * ToFormat24bppRgb dispose the one they replace. CopyToBpp blits an image into a 1- or 8-bit DIB
 * section with its own palette, and GetBitmapBMPFile and GetBitmapBMPFileSize serialize that
 * result as BMP. The private statics are only read, so no call depends on another having run
 * first.
 */
using System;
using System.Linq;

namespace TalbeVex.SelvoMex.Tools
{
    using System;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Runtime.InteropServices;

    [System.Reflection.Obfuscation(Feature = "preserve-identity")]
    /// <summary>
    /// A set of utility routines for manipulating Bitmap objects.
    /// </summary>
    public static class GenericGraphicTools
    {
        /// <summary>
        /// Raster operation handed to BitBlt in CopyToBpp so source pixels are copied unchanged
        /// into the destination's format.
        /// </summary>
        private static int SRCCOPY = 13369376; // (0x00CC0020)
        /// <summary>
        /// BI_RGB marks the DIB as uncompressed, and DIB_RGB_COLORS says its color table holds
        /// literal RGB values. Only CopyToBpp reads either one.
        /// </summary>
        private static UInt32 BI_RGB = 0;
        private static UInt32 DIB_RGB_COLORS = 0;
        /// <summary>
        /// Chooses the channel SetColorFilter keeps; the other two are zeroed.
        /// </summary>
        public enum ColorFilterTypes { Red, Green, Blue };

        #region Filter Color - RED - GREEN - BLUE


        /// <summary>
        /// A 40-byte BITMAPINFOHEADER layout followed directly by the color table. Pack = 1 keeps
        /// the fields contiguous as GDI expects, and biSize counts only the header part.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct BITMAPINFO
        {
            public UInt32 biSize;
            public Int32 biWidth;
            public Int32 biHeight;
            public Int16 biPlanes;
            public Int16 biBitCount;
            public UInt32 biCompression;
            public UInt32 biSizeImage;
            public Int32 biXPelsPerMeter;
            public Int32 biYPelsPerMeter;
            public UInt32 biClrUsed;
            public UInt32 biClrImportant;
            /// <summary>
            /// A fixed 256-slot table serves both the 2-entry and the 256-entry palette, with
            /// biClrUsed telling GDI how many entries are valid.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            public UInt32[] cols;
        }

        /// <summary>
        /// GDI and user32 entry points used only by CopyToBpp to obtain device contexts, create a
        /// DIB section and blit between them.
        /// </summary>
        [DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);
        [DllImport("user32.dll")]
        private static extern IntPtr GetDC(IntPtr hwnd);
        [DllImport("gdi32.dll")]
        private static extern IntPtr CreateCompatibleDC(IntPtr hdc);
        [DllImport("user32.dll")]
        private static extern int ReleaseDC(IntPtr hwnd, IntPtr hdc);
        [DllImport("gdi32.dll")]
        private static extern int DeleteDC(IntPtr hdc);
        [DllImport("gdi32.dll")]
        private static extern IntPtr SelectObject(IntPtr hdc, IntPtr hgdiobj);
        [DllImport("gdi32.dll")]
        private static extern int BitBlt(IntPtr hdcDst, int xDst, int yDst, int w, int h, IntPtr hdcSrc, int xSrc, int ySrc, int rop);

        [DllImport("gdi32.dll")]
        private static extern IntPtr CreateDIBSection(IntPtr hdc, ref BITMAPINFO bmi, uint Usage, out IntPtr bits, IntPtr hSection, uint dwOffset);

        /// <summary>
        /// Packs b into the low byte, r into the next and g into the third. The palettes built in
        /// CopyToBpp always pass equal r, g and b, so 128 becomes 0x808080 whatever the order.
        /// </summary>
        private static uint
            MAKERGB(int r, int g, int b)
        {
            return ((uint)(((byte)(b) | ((ushort)((byte)(r)) << 8)) | (((uint)(byte)(g)) << 16)));
        }

        /// <summary>
        /// Filter by set to zero a color
        /// </summary>
        public static void SetColorFilter(ref Bitmap currentBitmap, ColorFilterTypes colorFilterType)
        {
            // Visits every pixel through GetPixel and SetPixel, so the bitmap must be in a
            // non-indexed pixel format (SetPixel throws on indexed ones), and the cost grows with
            // width times height.
            Color clr;
            int x, y;

            for (x = 0; x < currentBitmap.Width; x++)
            {
                for (y = 0; y < currentBitmap.Height; y++)
                {
                    clr = currentBitmap.GetPixel(x, y);

                    int R = 0, G = 0, B = 0;
                    // Subtracting 255 from a 0..255 channel leaves it at or below zero, so after
                    // the clamps only the chosen channel survives: Red on (200, 100, 50) gives
                    // (200, 0, 0). A value outside the three enum members leaves R, G and B at 0,
                    // giving black.
                    if (colorFilterType == ColorFilterTypes.Red)
                    {
                        R = clr.R; G = (clr.G - 255); B = (clr.B - 255);
                    }
                    else if (colorFilterType == ColorFilterTypes.Green)
                    {
                        R = (clr.R - 255); G = clr.G; B = (clr.B - 255);
                    }
                    else if (colorFilterType == ColorFilterTypes.Blue)
                    {
                        R = (clr.R - 255); G = (clr.G - 255); B = clr.B;
                    }
                    R = Math.Max(R, 0);
                    R = Math.Min(255, R);
                    G = Math.Max(G, 0);
                    G = Math.Min(255, G);
                    B = Math.Max(B, 0);
                    B = Math.Min(255, B);
                    // Color.FromArgb with three arguments sets alpha to 255, so any transparency
                    // in the source is dropped.
                    currentBitmap.SetPixel(x, y, Color.FromArgb((byte)R, (byte)G, (byte)B));
                }
            }
        }

        #endregion

        #region Gamma

        /// <summary>
        /// Crea un array di mapping per colore
        /// </summary>
        private static byte[] CreateGammaArray(double color)
        {
            // Each input level i maps to 255 * (i / 255)^(1 / gamma), rounded by adding 0.5 before
            // truncation. With gamma 2.0, input 64 maps to 128. Gamma 1.0 gives the identity, and
            // for any positive gamma levels 0 and 255 map to themselves.
            byte[] gammaArray = new byte[256];
            for (int i = 0; i < 256; ++i)
            {
                gammaArray[i] = (byte)Math.Min(255, (int)((255.0 * Math.Pow(i / 255.0, 1.0 / color)) + 0.5));
            }
            return gammaArray;
        }

        /// <summary>
        /// Corregge l'immagine secondo il Gamma impostato
        /// </summary>
        public static void SetGamma(ref Bitmap currentBitmap, double red, double green, double blue)
        {
            Color clr;
            // The three tables are built once, so each pixel then needs only lookups, and channel
            // values 0..255 always index inside the 256-entry arrays.
            byte[] redGamma = CreateGammaArray(red);
            byte[] greenGamma = CreateGammaArray(green);
            byte[] blueGamma = CreateGammaArray(blue);
            int x, y;
            for (x = 0; x < currentBitmap.Width; x++)
            {
                for (y = 0; y < currentBitmap.Height; y++)
                {
                    clr = currentBitmap.GetPixel(x, y);
                    currentBitmap.SetPixel(x, y, Color.FromArgb(redGamma[clr.R], greenGamma[clr.G], blueGamma[clr.B]));
                }
            }
        }

        #endregion

        #region Brightness

        /// <summary>
        /// Corregge l'immagine secondo la luminosità
        /// </summary>
        /// <param name="brightness">-255 >>>>> 255</param>
        public static void SetBrightness(ref Bitmap currentBitmap, int brightness)
        {
            // Clamping keeps the offset within one full channel range; beyond that every channel
            // would already be at 0 or 255.
            if (brightness < -255) brightness = -255;
            if (brightness > 255) brightness = 255;

            Color clr;
            int x, y;

            for (x = 0; x < currentBitmap.Width; x++)
            {
                for (y = 0; y < currentBitmap.Height; y++)
                {
                    clr = currentBitmap.GetPixel(x, y);
                    // Example: a channel of 200 with brightness 100 reaches 300 and ends at 255,
                    // and a channel of 50 with brightness -100 ends at 0.
                    int cR = clr.R + brightness;
                    int cG = clr.G + brightness;
                    int cB = clr.B + brightness;

                    // Each channel is clamped to 0..255.
                    if (cR < 0)
                        cR = 0;
                    if (cR > 255)
                        cR = 255;

                    if (cG < 0)
                        cG = 0;
                    if (cG > 255)
                        cG = 255;

                    if (cB < 0)
                        cB = 0;
                    if (cB > 255)
                        cB = 255;

                    currentBitmap.SetPixel(x, y, Color.FromArgb((byte)cR, (byte)cG, (byte)cB));
                }
            }
        }

        #endregion

        #region Contrast

        /// <summary>
        /// Corregge l'immagine secondo il contrasto impostato
        /// </summary>
        /// <param name="contrast">-100 >>>>> 100</param>
        public static void SetContrast(ref Bitmap currentBitmap, double contrast)
        {
            if (contrast < -100) contrast = -100;
            if (contrast > 100) contrast = 100;

            // Maps the -100..100 setting to the factor (1 + c / 100) squared: -100 gives 0, 0
            // gives 1, 50 gives 2.25 and 100 gives 4.
            contrast = (100.0 + contrast) / 100.0;
            contrast *= contrast;

            Color clr;
            int x, y;

            for (x = 0; x < currentBitmap.Width; x++)
            {
                for (y = 0; y < currentBitmap.Height; y++)
                {
                    clr = currentBitmap.GetPixel(x, y);

                    // Each channel is scaled around mid-gray 0.5. With factor 2.25, 200 becomes
                    // 290.7 and clamps to 255, while 100 becomes 65.5 and truncates to 65 in the
                    // byte cast. A factor of 0 turns every channel into 127.
                    double pixel = clr.R / 255.0;
                    pixel -= 0.5;
                    pixel *= contrast;
                    pixel += 0.5;
                    pixel *= 255;
                    if (pixel < 0)
                        pixel = 0;
                    if (pixel > 255)
                        pixel = 255;

                    double pixelG = clr.G / 255.0;
                    pixelG -= 0.5;
                    pixelG *= contrast;
                    pixelG += 0.5;
                    pixelG *= 255;
                    if (pixelG < 0)
                        pixelG = 0;
                    if (pixelG > 255)
                        pixelG = 255;

                    double pixelB = clr.B / 255.0;
                    pixelB -= 0.5;
                    pixelB *= contrast;
                    pixelB += 0.5;
                    pixelB *= 255;
                    if (pixelB < 0)
                        pixelB = 0;
                    if (pixelB > 255)
                        pixelB = 255;

                    currentBitmap.SetPixel(x, y, Color.FromArgb((byte)pixel, (byte)pixelG, (byte)pixelB));
                }
            }
        }

        #endregion

        public static void Resize(ref Bitmap currentBitmap, int newWidth, int newHeight)
        {
            // A zero target width or height leaves the bitmap untouched.
            if ((newWidth == 0) || (newHeight == 0))
                return;

            // The result is always 24bpp RGB whatever the source format, so alpha and palettes are
            // not carried over.
            PixelFormat fmt = currentBitmap.PixelFormat;
            if (fmt != PixelFormat.Format24bppRgb)
                fmt = PixelFormat.Format24bppRgb;

            Bitmap newImg = new Bitmap(newWidth, newHeight, fmt);

            int width = currentBitmap.Width;
            int height = currentBitmap.Height;

            // Source pixels per target pixel along each axis: shrinking 4 to 2 gives 2.0, and
            // enlarging 2 to 4 gives 0.5.
            double x_ratio = (double)width / (double)newWidth;
            double y_ratio = (double)height / (double)newHeight;
            double px, py, xDistance, yDistance;
            int floorX, floorY;
            int xR;
            int yB;

            Color c1 = Color.Black;
            Color c2 = Color.Black;
            Color c3 = Color.Black;
            Color c4 = Color.Black;

            byte red, green, blue;
            byte b1, b2;


            for (int i = 0; i < newImg.Width; ++i)
            {
                for (int j = 0; j < newImg.Height; ++j)
                {
                    // Bilinear sampling: floorX and floorY pick the top-left source pixel, xR and
                    // yB its right and lower neighbours, and px and py the fractional offsets used
                    // as weights. When enlarging 2 to 4, target column 1 maps to 0.5 and averages
                    // source columns 0 and 1 equally.
                    floorX = (int)Math.Floor(i * x_ratio);
                    floorY = (int)Math.Floor(j * y_ratio);
                    xR = floorX + 1;
                    // On the last source column, and below on the last row, the neighbour index
                    // would be out of range, so the edge pixel supplies both samples.
                    if (xR >= width)
                        xR = floorX;
                    yB = floorY + 1;
                    if (yB >= height)
                        yB = floorY;
                    px = i * x_ratio - floorX;
                    py = j * y_ratio - floorY;

                    xDistance = (1 - px);
                    yDistance = (1 - py);

                    c1 = currentBitmap.GetPixel(floorX, floorY);
                    c2 = currentBitmap.GetPixel(xR, floorY);
                    c3 = currentBitmap.GetPixel(floorX, yB);
                    c4 = currentBitmap.GetPixel(xR, yB);

                    // Each channel is blended horizontally on the upper and lower rows, then
                    // vertically between them. Every byte cast truncates the fraction.
                    b1 = (byte)(xDistance * c1.B + px * c2.B);
                    b2 = (byte)(xDistance * c3.B + px * c4.B);
                    blue = (byte)(yDistance * b1 + py * b2);

                    b1 = (byte)(xDistance * c1.G + px * c2.G);
                    b2 = (byte)(xDistance * c3.G + px * c4.G);
                    green = (byte)(yDistance * b1 + py * b2);

                    b1 = (byte)(xDistance * c1.R + px * c2.R);
                    b2 = (byte)(xDistance * c3.R + px * c4.R);
                    red = (byte)(yDistance * b1 + py * b2);

                    newImg.SetPixel(i, j, Color.FromArgb(255, red, green, blue));
                }
            }

            // The caller's reference is replaced by a clone of the new image, and the working copy
            // is disposed.
            currentBitmap = (Bitmap)newImg.Clone();
            newImg.Dispose();
        }

        /// <summary>
        /// Crea un positivo da una immagine negativa
        /// </summary>
        public static void SetInvert(ref Bitmap currentBitmap)
        {
            Color clr;
            int x, y;
            for (x = 0; x < currentBitmap.Width; x++)
            {
                for (y = 0; y < currentBitmap.Height; y++)
                {
                    clr = currentBitmap.GetPixel(x, y);
                    // Each channel becomes 255 minus itself, so (10, 200, 255) becomes (245, 55,
                    // 0), and alpha is reset to 255.
                    currentBitmap.SetPixel(x, y, Color.FromArgb(255 - clr.R, 255 - clr.G, 255 - clr.B));
                }
            }
        }

        /// <summary>
        /// Taglia l'immagine
        /// </summary>
        public static void Crop(ref Bitmap currentBitmap, int xPosition, int yPosition, int width, int height, PixelFormat pf)
        {
            // The result keeps the requested size even when the area runs past the source, because
            // it is created before width and height are clipped below.
            Bitmap tmp = new Bitmap(width, height, pf);

            // Clipping keeps DrawImage inside the source: with a 100-pixel-wide source, x 80 and
            // width 50 copy only 20 columns, and the other 30 stay white from the fill.
            if (xPosition + width > currentBitmap.Width)
                width = currentBitmap.Width - xPosition;

            if (yPosition + height > currentBitmap.Height)
                height = currentBitmap.Height - yPosition;

            using (Graphics g = Graphics.FromImage(tmp))
            {
                // The white fill comes first, so any part not covered by the copied region ends up
                // white.
                Brush b = new SolidBrush(Color.FromArgb(255, 255, 255));
                g.FillRectangle(b, 0, 0, tmp.Width, tmp.Height);
                g.DrawImage(currentBitmap, new Rectangle(0, 0, width, height), xPosition, yPosition, width, height, GraphicsUnit.Pixel);
                b.Dispose();
            }
            // The input bitmap is disposed before the reference is swapped, so the caller must not
            // keep other references to it.
            currentBitmap.Dispose();
            currentBitmap = (Bitmap)tmp.Clone();
            tmp.Dispose();
        }

        /// <summary>
        /// Rototraslazione immagine
        /// </summary>
        public static void RotateFlip(ref Bitmap currentBitmap, RotateFlipType rotateFlipType)
        {
            // Rotates or flips the caller's bitmap in place without changing the reference. A 90
            // or 270 degree rotation swaps width and height.
            currentBitmap.RotateFlip(rotateFlipType);
        }

        /// <summary>
        /// Redraws the image unscaled into a new 24bpp RGB bitmap of the same size, disposes the
        /// original and hands back a clone. The resulting non-indexed format is one the
        /// SetPixel-based filters accept.
        /// </summary>
        public static void ToFormat24bppRgb(ref Bitmap currentBitmap)
        {
            Bitmap tmp2 = new Bitmap(currentBitmap.Width, currentBitmap.Height,
              PixelFormat.Format24bppRgb);

            using (Graphics g = Graphics.FromImage(tmp2))
            {
                Rectangle rec = new Rectangle(0, 0, currentBitmap.Width, currentBitmap.Height);
                g.DrawImageUnscaledAndClipped(currentBitmap, rec);
            }
            currentBitmap.Dispose();
            currentBitmap = (Bitmap)tmp2.Clone();
            tmp2.Dispose();
        }

        /// <summary>
        /// Convert a Bitmap to 8-bit grayscale bitmap.
        /// </summary>
        /// <param name="currentBitmap">Bitmap to convert.</param>
        public static void ToGrayscale(ref Bitmap currentBitmap)
        {
            Color clr;
            int x, y;
            // Each pixel is set to R = G = B = luma with weights 0.299, 0.587 and 0.114, so pure
            // red (255, 0, 0) becomes 76. The bitmap keeps its pixel format; CopyToBpp is what
            // reduces the bit depth.
            for (y = 0; y < currentBitmap.Height; ++y)
            {
                for (x = 0; x < currentBitmap.Width; ++x)
                {
                    clr = currentBitmap.GetPixel(x, y);
                    byte pixel = (byte)((0.299 * clr.R) + (0.587 * clr.G) + (0.114 * clr.B));
                    currentBitmap.SetPixel(x, y, Color.FromArgb(pixel, pixel, pixel));
                }
            }
        }

        /// <summary>
        /// Returns a new Bitmap made by blitting b into a 1- or 8-bit DIB section with a
        /// black/white or 256-level gray palette. b itself is left unchanged and the caller owns
        /// the result. Any bpp other than 1 or 8 throws ArgumentException before any GDI handle is
        /// created.
        /// </summary>
        public static Bitmap CopyToBpp(Bitmap b, int bpp)
        {
            if (bpp != 1 && bpp != 8)
                throw new System.ArgumentException("1 or 8", "bpp");

            int w = b.Width;
            int h = b.Height;
            // Row width in bytes at 1 bit per pixel, rounded up to whole bytes: w = 10 gives (17 &
            // ~7) / 8 = 2.
            int hbytes = (int)(((w + 7) & 0xFFFFFFF8) / 8);
            // GetHbitmap creates a separate GDI bitmap handle that must be freed with
            // DeleteObject, which happens near the end.
            IntPtr hbitmap = b.GetHbitmap();

            BITMAPINFO bmi = new BITMAPINFO();

            bmi.biSize = 40;  // the structure size
            bmi.biWidth = w;
            bmi.biHeight = h;
            bmi.biPlanes = 1; // must be 1
            bmi.biBitCount = (short)bpp; // bits per pixel
            bmi.biCompression = BI_RGB; // uncompressed
            bmi.biSizeImage = (uint)(hbytes * h);
            bmi.biXPelsPerMeter = 1000000; // not really important
            bmi.biYPelsPerMeter = 1000000; // not really important
            // The palette has 2 entries for 1 bpp and 256 for 8 bpp; biClrImportant repeats the
            // count so that every entry counts as important.
            bmi.biClrUsed = ((uint)1 << bpp);
            bmi.biClrImportant = bmi.biClrUsed;

            bmi.cols = new uint[256];
            // For 1 bpp, index 0 is black and index 1 is white. For 8 bpp, index i is the gray
            // level (i, i, i).
            if (bpp == 1)
            {
                bmi.cols[0] = MAKERGB(0, 0, 0);
                bmi.cols[1] = MAKERGB(255, 255, 255);
            }
            else
            {
                for (int i = 0; i < bmi.biClrUsed; ++i)
                    bmi.cols[i] = MAKERGB(i, i, i);
            }

            IntPtr bits;
            // The DIB section takes its bit depth and palette from bmi. bits receives a pointer to
            // its pixel memory, which this method never reads.
            IntPtr hdib = CreateDIBSection(IntPtr.Zero,
                                          ref bmi,
                                          DIB_RGB_COLORS,
                                          out bits,
                                          IntPtr.Zero, 0);

            IntPtr sdc = GetDC(IntPtr.Zero); // GDI context for entire screen
            IntPtr hdcsrc = CreateCompatibleDC(sdc); // memory DC
            // Source and destination bitmaps are selected into two memory DCs compatible with the
            // screen, so BitBlt can copy between them, with GDI converting colors into the
            // destination's palette.
            SelectObject(hdcsrc, hbitmap);

            IntPtr hdcdst = CreateCompatibleDC(sdc);
            SelectObject(hdcdst, hdib);

            BitBlt(hdcdst, 0, 0, w, h, hdcsrc, 0, 0, SRCCOPY);
            // FromHbitmap copies the DIB into a GDI+ Bitmap, which is why hdib can be deleted
            // right afterwards.
            Bitmap b2 = System.Drawing.Image.FromHbitmap(hdib);   // should be indexed bpp
            // The DCs are deleted before the bitmaps, since a GDI object still selected into a DC
            // should not be deleted.
            DeleteDC(hdcsrc);
            DeleteDC(hdcdst);
            ReleaseDC(IntPtr.Zero, sdc);
            DeleteObject(hbitmap); 

            DeleteObject(hdib); 
            return b2;
        }

        /// <summary>
        /// Convert a Bitmap to a black and white bitmap by first applying Floyd-Steimberg dithering to it and then
        /// mapping the pixel values to full black or white pixels.
        /// </summary>
        /// <param name="currentBitmap">Bitmap to convert.</param>
        public static void ToBlackWhiteWithFloydSteimberg(ref Bitmap currentBitmap)
        {
            double pixel, rest;
            int threshold = 127;         // threshold set to 127, it should't matter unless we apply additional contrast changes
            Color white = Color.FromArgb(255, 255, 255);
            Color black = Color.FromArgb(0, 0, 0);
            Color current = white;
            // Error buffers, one int per column: rowCurrent holds error carried into the row being
            // processed, and rowBelow collects error for the next row.
            int[] rowCurrent = new int[currentBitmap.Width];
            int[] rowBelow = new int[currentBitmap.Width];
            for (int i = 0; i < currentBitmap.Width; i++)
            {
                rowCurrent[i] = 0;
                rowBelow[i] = 0;
            }

            // At the start of each row the collected rowBelow values move into rowCurrent, and
            // rowBelow is cleared for the row after.
            for (int y = 0; y < currentBitmap.Height; y++)
            {
                for (int i = 0; i < currentBitmap.Width; i++)
                {
                    rowCurrent[i] = rowBelow[i];
                    rowBelow[i] = 0;
                }
                for (int x = 0; x < currentBitmap.Width; x++)
                {
                    current = currentBitmap.GetPixel(x, y);
                    byte pix = (byte)((0.299 * current.R) + (0.587 * current.G) + (0.114 * current.B));
                    // The pixel's luma plus its carried error is clamped to 0..255.
                    if (pix + rowCurrent[x] >= 255)
                        pixel = 255;
                    else if (pix + rowCurrent[x] < 0)
                        pixel = 0;
                    else
                        pixel = pix + rowCurrent[x];
                    // Above 127 the pixel turns white and carries the negative shortfall pixel -
                    // 255; otherwise it turns black and carries its whole value. Luma 100 with no
                    // carried error becomes black with rest 100, and luma 200 becomes white with
                    // rest -55.
                    if (pixel > threshold)
                    {
                        current = white;
                        if (pixel < 255)
                            rest = pixel - 255;
                        else
                            rest = 0;
                    }
                    else
                    {
                        current = black;
                        rest = pixel;
                    }

                    currentBitmap.SetPixel(x, y, current);

                    //Hér er verið að fylgja Floyd-Steimberg vigtuninni
                    if (x < currentBitmap.Width - 1) rowCurrent[x + 1] = rowCurrent[x + 1] + (int)(rest * 0.4375);
                    // Weights are 7/16 to the right, 5/16 below, 1/16 below-right and 3/16
                    // below-left, each truncated toward zero. A rest of 100 adds 43, 31, 6 and 18,
                    // and a rest of -55 adds -24, -17, -3 and -10.
                    if (y < currentBitmap.Height - 1) rowBelow[x] = rowBelow[x] + (int)(rest * 0.3125);
                    if (x < currentBitmap.Width - 1 && y < currentBitmap.Height - 1) rowBelow[x + 1] = rowBelow[x + 1] + (int)(rest * 0.0625);
                    // On the last row this still writes rowBelow, but no later row reads it.
                    if (x > 0) rowBelow[x - 1] = rowBelow[x - 1] + (int)(rest * 0.1875);
                }
            }
        }

        /// <summary>
        /// Converts an array of bytes to bitmap.
        /// </summary>
        /// <param name="bBuffer">Array of bytes.</param>
        /// <returns>Bitmap.</returns>
        public static Bitmap ByteArrayToBitmap(byte[] bBuffer)
        {
            // Decodes any format GDI+ can read. The stream is not disposed because GDI+ needs it
            // open for the image's lifetime, and data that is not an image makes FromStream throw
            // ArgumentException.
            return (Bitmap)Image.FromStream(new System.IO.MemoryStream(bBuffer));
        }

        /// <summary>
        /// Returns the size of the bmp file that would be saved if it the specified bitmap was converted to the specified bpp.
        /// </summary>
        /// <param name="bmp">Source bmp.</param>
        /// <param name="bpp">Bit per pixel</param>
        public static long GetBitmapBMPFileSize(Bitmap bmp, int bpp)
        {
            // Runs the full conversion only to measure it. The length includes the BMP file header
            // and palette, not just the pixel data, and any bpp other than 1 or 8 throws from
            // CopyToBpp.
            Bitmap bmp2 = CopyToBpp(bmp, bpp);
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            bmp2.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);
            bmp2.Dispose();
            return ms.Length;
        }

        /// <summary>
        /// Saves the image as BMP in its current pixel format, without the bit-depth reduction that
        /// GetBitmapBMPFile applies.
        /// </summary>
        public static Byte[] ImageToByte2(System.Drawing.Image img)
        {
            using (var stream = new System.IO.MemoryStream())
            {
                img.Save(stream, System.Drawing.Imaging.ImageFormat.Bmp);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Same conversion as GetBitmapBMPFileSize, but returns the BMP bytes. The intermediate
        /// bitmap is disposed and the source bmp is left as it was.
        /// </summary>
        public static byte[] GetBitmapBMPFile(Bitmap bmp, int bpp)
        {
            Bitmap bmp2 = CopyToBpp(bmp, bpp);
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            bmp2.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);
            bmp2.Dispose();
            return ms.ToArray();
        }

    }

}
