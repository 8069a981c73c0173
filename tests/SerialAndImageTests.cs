using System;
using System.Drawing;
using System.Drawing.Imaging;
using Custom.Fiscal.RUSProtocolAPI;
using Custom.Fiscal.RUSProtocolAPI.BeldaZa;
using Custom.Fiscal.RUSProtocolAPI.Enums;
using RJCP.IO.Ports;
using TalbeVex.SelvoMex.Tools;
using Xunit;

public class SerialAndImageTests
{
    // L2: no serial device here, so the job runs up to the port: a missing port is refused and a
    // command then answers the connection error in its own type.
    [Fact]
    public void Rs232_MissingPortIsRefused()
    {
        var api = new ProtocolAPI();
        Assert.False(api.Open(ComunicationTypeEnum.RS232, 38400, 8, Handshake.None, Parity.None, "NOPORT9", StopBits.One, false, false));
        APIXReportResponse response = api.XReport("1234", false);
        Assert.Equal(GlobalConst.E_CONNECTION_ERROR, response.ErrorCode);
    }

    static Bitmap Make(int w, int h, params Color[] pixels)
    {
        var b = new Bitmap(w, h, PixelFormat.Format24bppRgb);
        for (int i = 0; i < pixels.Length; i++) b.SetPixel(i % w, i / w, pixels[i]);
        return b;
    }

    static void Px(Bitmap b, int x, int y, int r, int g, int bl) => Assert.Equal(Color.FromArgb(r, g, bl).ToArgb(), b.GetPixel(x, y).ToArgb());

    // L21, the managed operations, on 2x1 bitmaps: colour values per pixel.
    [Fact]
    public void Image_ColourOperations()
    {
        Bitmap b = Make(2, 1, Color.FromArgb(200, 100, 50), Color.FromArgb(64, 100, 64));
        GenericGraphicTools.SetColorFilter(ref b, GenericGraphicTools.ColorFilterTypes.Red);
        Px(b, 0, 0, 200, 0, 0);
        b = Make(2, 1, Color.FromArgb(200, 100, 50), Color.FromArgb(64, 100, 64));
        GenericGraphicTools.SetGamma(ref b, 2, 1, 0.5);
        Px(b, 1, 0, 128, 100, 16);
        b = Make(2, 1, Color.FromArgb(200, 100, 50), Color.FromArgb(64, 100, 64));
        GenericGraphicTools.SetBrightness(ref b, -80); // below zero ends at 0
        Px(b, 0, 0, 120, 20, 0);
        GenericGraphicTools.SetBrightness(ref b, 300); // clamped to 255
        Px(b, 0, 0, 255, 255, 255);
        b = Make(2, 1, Color.FromArgb(200, 100, 50), Color.FromArgb(64, 100, 64));
        GenericGraphicTools.SetContrast(ref b, 50);
        Px(b, 0, 0, 255, 65, 0);
        GenericGraphicTools.SetInvert(ref b);
        Px(b, 0, 0, 0, 190, 255);
    }

    // L21: operations that change the size or move pixels; the 1/8-bpp copy refuses another depth
    // before it reaches Windows GDI.
    [Fact]
    public void Image_GeometryOperations()
    {
        Bitmap b = Make(2, 2, Color.FromArgb(200, 100, 50), Color.Black, Color.White, Color.FromArgb(10, 20, 30));
        GenericGraphicTools.Resize(ref b, 4, 2);
        Assert.Equal(new Size(4, 2), b.Size);
        Px(b, 1, 0, 100, 50, 25); // halfway between the first two pixels
        GenericGraphicTools.Resize(ref b, 0, 5);
        Assert.Equal(new Size(4, 2), b.Size);

        b = Make(3, 2, Color.Red, Color.Green, Color.Blue, Color.Black, Color.White, Color.Yellow);
        GenericGraphicTools.Crop(ref b, 1, 1, 3, 1, PixelFormat.Format24bppRgb);
        Assert.Equal(new Size(3, 1), b.Size);
        Px(b, 0, 0, 255, 255, 255);
        Px(b, 1, 0, 255, 255, 0);
        Px(b, 2, 0, 255, 255, 255); // beyond the source: white

        b = Make(3, 2, Color.Red, Color.Green, Color.Blue, Color.Black, Color.White, Color.Yellow);
        GenericGraphicTools.RotateFlip(ref b, RotateFlipType.Rotate90FlipNone);
        Assert.Equal(new Size(2, 3), b.Size);
        Px(b, 1, 0, 255, 0, 0);
        Px(b, 0, 2, 255, 255, 0);

        Assert.Throws<ArgumentException>(() => GenericGraphicTools.CopyToBpp(b, 4));
    }
}
