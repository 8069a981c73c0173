/*
 * Drives the receipt preview of PrinterParamsForm through reflection on its private controls and
 * fields. Each test builds the form on its own STA thread, sets the model and paper width, clicks
 * the preview button, and then checks the stacked header image, the Copy menu entry or the PNG
 * written by SaveImage. An exception on the form's thread is caught and rethrown on the test
 * thread, so xUnit reports it.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Custom.Fiscal.RUSProtocolTEST;
using Xunit;

public class ProgramTests
{
    /// <summary>
    /// Lets one lookup reach private fields and the static SaveImage alike.
    /// </summary>
    const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

    /// <summary>
    /// A misspelt field name makes GetField return null, and this line then throws
    /// NullReferenceException instead of failing an assertion.
    /// </summary>
    static T Field<T>(object form, string name) => (T)typeof(PrinterParamsForm).GetField(name, Any).GetValue(form);

    // The form as Program.Main sets it up, shown, after a click on its preview button; on an STA thread.
    static void WithPreview(string model, string paperWidth, Action<PrinterParamsForm, PictureBox> check)
    {
        Exception error = null;
        var thread = new Thread(() =>
        {
            try
            {
                using (var form = new PrinterParamsForm())
                {
                    form.PrinterModel = model;
                    Field<Label>(form, "labelPaperWidth").Text = paperWidth;
                    form.Show();
                    Application.DoEvents();
                    Field<Button>(form, "buttonPreviewCheck").PerformClick();
                    Application.DoEvents();
                    check(form, Field<PictureBox>(form, "pictureBoxTicketPreviewHeader"));
                }
            }
            catch (Exception e) { error = e; }
        });
        // WinForms controls and the clipboard need a single-threaded apartment; Join keeps the
        // test waiting until the check has run.
        thread.SetApartmentState(ApartmentState.STA);
        thread.Start();
        thread.Join();
        // Wrapping keeps the original exception, with its own stack, as the inner exception.
        if (error != null) throw new Exception("on the form's thread", error);
    }

    [Theory]
    [InlineData("302", "60 mm")] // images by name (makeBitmap)
    [InlineData("302", "80 mm")] // resource images
    [InlineData("", "60 mm")]    // other model: resource images
    public void Preview_StacksTheEightParts(string model, string paperWidth)
    {
        WithPreview(model, paperWidth, (form, box) =>
        {
            string[] parts = { "headerImg", "saleLine1Img", "saleLine2Img", "saleLine3Img", "saleLine4Img", "bodyImg", "fiscImg", "footerImg" };
            // The preview must be exactly as tall as the eight part bitmaps laid one under
            // another, so any gap or missing part changes the sum.
            Assert.Equal(parts.Sum(p => Field<Bitmap>(form, p).Height), box.Image.Height);
        });
    }

    [Fact]
    public void Copy_PutsThePreviewOnTheClipboard()
    {
        WithPreview("302", "60 mm", (form, box) =>
        {
            Clipboard.Clear();
            // The entry is found by its text "Copy", so renaming it in the menu breaks this
            // lookup.
            box.ContextMenuStrip.Items.Cast<ToolStripItem>().First(i => i.Text == "Copy").PerformClick();
            Assert.True(Clipboard.ContainsImage()); // Mono's X11 clipboard hands back no image (GetImage is null)
        });
    }

    [Fact]
    public void Save_WritesPng()
    {
        // GetTempFileName creates an empty file, so a SaveImage that wrote nothing leaves no
        // signature to match.
        string path = Path.GetTempFileName();
        WithPreview("302", "60 mm", (form, box) =>
            typeof(PrinterParamsForm).GetMethod("SaveImage", Any).Invoke(null, new object[] { box.Image, path }));
        byte[] head = File.ReadAllBytes(path).Take(8).ToArray();
        File.Delete(path);
        // The expected bytes are the standard eight-byte PNG file signature.
        Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10 }, head);
    }
}
