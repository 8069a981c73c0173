using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Management;
using System.Windows.Forms;

using Custom.Fiscal;

namespace Custom.Fiscal.RUSProtocolTEST
{
	public partial class PrinterParamsForm : Multilang.BaseForm
	{
		private void ShowSaveDialog()
		{
			// Show Save File Dialog
			var saveFileDialog = new SaveFileDialog();
			// The filter offers png, bmp and jpg; the data is written in the chosen extension's format.
			saveFileDialog.Filter = "Images|*.png;*.bmp;*.jpg";
			
			if (saveFileDialog.ShowDialog() == DialogResult.OK)
			{
				string fileName = saveFileDialog.FileName;
				
				// Save image
				if (pictureBoxTicketPreviewHeader != null && fileName != null)
					SaveImage(pictureBoxTicketPreviewHeader.Image, fileName);
			}
		}
		
		private static void SaveImage(Image im, string destPath)
		{
			// Save image, in the format of the file's extension
			string extension = Path.GetExtension(destPath);
			im.Save(destPath, extension.Equals(".bmp", StringComparison.OrdinalIgnoreCase) ? ImageFormat.Bmp
				: extension.Equals(".jpg", StringComparison.OrdinalIgnoreCase) ? ImageFormat.Jpeg : ImageFormat.Png);
		}
		
		private void PreviewCheckMenuCopy_Click(object sender, EventArgs e)
		{
			// Copy to clipboard
			Image img = new Bitmap(pictureBoxTicketPreviewHeader.Width, pictureBoxTicketPreviewHeader.Height);
			// Copies screen pixels, so anything covering the preview is captured too.
			Graphics gr = Graphics.FromImage(img);
			// PointToScreen is called on the form, so the picture box location is read in form
			// client coordinates; this only matches if the box sits directly on the form.
			gr.CopyFromScreen(PointToScreen(pictureBoxTicketPreviewHeader.Location),
						new Point(0, 0), new Size(pictureBoxTicketPreviewHeader.Width, pictureBoxTicketPreviewHeader.Height));
			Clipboard.SetImage(img);
			gr.Dispose();
		}

		private void PreviewCheckMenuSave_Click(object sender, EventArgs e)
		{
			// Show Save File Dialog
			ShowSaveDialog();
		}
	}
}
