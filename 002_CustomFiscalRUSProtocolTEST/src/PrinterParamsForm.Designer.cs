namespace Custom.Fiscal.RUSProtocolTEST
{
    partial class PrinterParamsForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.checkBoxBit2 = new System.Windows.Forms.CheckBox();
            this.checkBoxBit3 = new System.Windows.Forms.CheckBox();
            this.checkBoxBit4 = new System.Windows.Forms.CheckBox();
            this.checkBoxBit16 = new System.Windows.Forms.CheckBox();
            this.checkBoxBit17 = new System.Windows.Forms.CheckBox();
            this.checkBoxBit18 = new System.Windows.Forms.CheckBox();
            this.checkBoxBit19 = new System.Windows.Forms.CheckBox();
            this.checkBoxBit20 = new System.Windows.Forms.CheckBox();
            this.checkBoxBit21 = new System.Windows.Forms.CheckBox();
            this.checkBoxBit25 = new System.Windows.Forms.CheckBox();
            this.labelPaperWidth = new System.Windows.Forms.Label();
            this.buttonPreviewCheck = new System.Windows.Forms.Button();
            this.pictureBoxTicketPreviewHeader = new System.Windows.Forms.PictureBox();
            this.contextMenuStripPreviewCheck = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTicketPreviewHeader)).BeginInit();
            this.contextMenuStripPreviewCheck.SuspendLayout();
            this.SuspendLayout();
            // 
            // checkBoxBit2
            // 
            this.checkBoxBit2.Location = new System.Drawing.Point(12, 12);
            this.checkBoxBit2.Name = "checkBoxBit2";
            this.checkBoxBit2.Size = new System.Drawing.Size(260, 24);
            this.checkBoxBit2.Text = "Bit 2: No fiscal logo";
            // 
            // checkBoxBit3
            // 
            this.checkBoxBit3.Location = new System.Drawing.Point(12, 40);
            this.checkBoxBit3.Name = "checkBoxBit3";
            this.checkBoxBit3.Size = new System.Drawing.Size(260, 24);
            this.checkBoxBit3.Text = "Bit 3: QR code mixed";
            // 
            // checkBoxBit4
            // 
            this.checkBoxBit4.Location = new System.Drawing.Point(12, 68);
            this.checkBoxBit4.Name = "checkBoxBit4";
            this.checkBoxBit4.Size = new System.Drawing.Size(260, 24);
            this.checkBoxBit4.Text = "Bit 4: Compact sale line 1";
            // 
            // checkBoxBit16
            // 
            this.checkBoxBit16.Location = new System.Drawing.Point(12, 96);
            this.checkBoxBit16.Name = "checkBoxBit16";
            this.checkBoxBit16.Size = new System.Drawing.Size(260, 24);
            this.checkBoxBit16.Text = "Bit 16: Compress header end";
            // 
            // checkBoxBit17
            // 
            this.checkBoxBit17.Location = new System.Drawing.Point(12, 124);
            this.checkBoxBit17.Name = "checkBoxBit17";
            this.checkBoxBit17.Size = new System.Drawing.Size(260, 24);
            this.checkBoxBit17.Text = "Bit 17: Compress body (all)";
            // 
            // checkBoxBit18
            // 
            this.checkBoxBit18.Location = new System.Drawing.Point(12, 152);
            this.checkBoxBit18.Name = "checkBoxBit18";
            this.checkBoxBit18.Size = new System.Drawing.Size(260, 24);
            this.checkBoxBit18.Text = "Bit 18: Compress body except sale line";
            // 
            // checkBoxBit19
            // 
            this.checkBoxBit19.Location = new System.Drawing.Point(12, 180);
            this.checkBoxBit19.Name = "checkBoxBit19";
            this.checkBoxBit19.Size = new System.Drawing.Size(260, 24);
            this.checkBoxBit19.Text = "Bit 19: Compact sale line 2";
            // 
            // checkBoxBit20
            // 
            this.checkBoxBit20.Location = new System.Drawing.Point(12, 208);
            this.checkBoxBit20.Name = "checkBoxBit20";
            this.checkBoxBit20.Size = new System.Drawing.Size(260, 24);
            this.checkBoxBit20.Text = "Bit 20: Compress end of ticket except QR";
            // 
            // checkBoxBit21
            // 
            this.checkBoxBit21.Location = new System.Drawing.Point(12, 236);
            this.checkBoxBit21.Name = "checkBoxBit21";
            this.checkBoxBit21.Size = new System.Drawing.Size(260, 24);
            this.checkBoxBit21.Text = "Bit 21: Compress end of ticket";
            // 
            // checkBoxBit25
            // 
            this.checkBoxBit25.Location = new System.Drawing.Point(12, 264);
            this.checkBoxBit25.Name = "checkBoxBit25";
            this.checkBoxBit25.Size = new System.Drawing.Size(260, 24);
            this.checkBoxBit25.Text = "Bit 25: Always print VAT";
            // 
            // labelPaperWidth
            // 
            this.labelPaperWidth.Location = new System.Drawing.Point(12, 300);
            this.labelPaperWidth.Name = "labelPaperWidth";
            this.labelPaperWidth.Size = new System.Drawing.Size(260, 24);
            // 
            // buttonPreviewCheck
            // 
            this.buttonPreviewCheck.Location = new System.Drawing.Point(12, 332);
            this.buttonPreviewCheck.Name = "buttonPreviewCheck";
            this.buttonPreviewCheck.Size = new System.Drawing.Size(120, 28);
            this.buttonPreviewCheck.Text = "Preview";
            this.buttonPreviewCheck.Click += new System.EventHandler(this.buttonPreviewCheck_Click);
            // 
            // pictureBoxTicketPreviewHeader
            // 
            this.pictureBoxTicketPreviewHeader.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBoxTicketPreviewHeader.ContextMenuStrip = this.contextMenuStripPreviewCheck;
            this.pictureBoxTicketPreviewHeader.Location = new System.Drawing.Point(290, 12);
            this.pictureBoxTicketPreviewHeader.Name = "pictureBoxTicketPreviewHeader";
            this.pictureBoxTicketPreviewHeader.Size = new System.Drawing.Size(260, 440);
            this.pictureBoxTicketPreviewHeader.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            // 
            // contextMenuStripPreviewCheck
            // 
            this.contextMenuStripPreviewCheck.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.copyToolStripMenuItem,
            this.saveToolStripMenuItem});
            this.contextMenuStripPreviewCheck.Name = "contextMenuStripPreviewCheck";
            // 
            // copyToolStripMenuItem
            // 
            this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
            this.copyToolStripMenuItem.Text = "Copy";
            this.copyToolStripMenuItem.Click += new System.EventHandler(this.PreviewCheckMenuCopy_Click);
            // 
            // saveToolStripMenuItem
            // 
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            this.saveToolStripMenuItem.Text = "Save";
            this.saveToolStripMenuItem.Click += new System.EventHandler(this.PreviewCheckMenuSave_Click);
            // 
            // PrinterParamsForm
            // 
            this.ClientSize = new System.Drawing.Size(564, 464);
            this.Controls.Add(this.checkBoxBit2);
            this.Controls.Add(this.checkBoxBit3);
            this.Controls.Add(this.checkBoxBit4);
            this.Controls.Add(this.checkBoxBit16);
            this.Controls.Add(this.checkBoxBit17);
            this.Controls.Add(this.checkBoxBit18);
            this.Controls.Add(this.checkBoxBit19);
            this.Controls.Add(this.checkBoxBit20);
            this.Controls.Add(this.checkBoxBit21);
            this.Controls.Add(this.checkBoxBit25);
            this.Controls.Add(this.labelPaperWidth);
            this.Controls.Add(this.buttonPreviewCheck);
            this.Controls.Add(this.pictureBoxTicketPreviewHeader);
            this.Name = "PrinterParamsForm";
            this.Text = "Printer parameters";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTicketPreviewHeader)).EndInit();
            this.contextMenuStripPreviewCheck.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.CheckBox checkBoxBit2;
        private System.Windows.Forms.CheckBox checkBoxBit3;
        private System.Windows.Forms.CheckBox checkBoxBit4;
        private System.Windows.Forms.CheckBox checkBoxBit16;
        private System.Windows.Forms.CheckBox checkBoxBit17;
        private System.Windows.Forms.CheckBox checkBoxBit18;
        private System.Windows.Forms.CheckBox checkBoxBit19;
        private System.Windows.Forms.CheckBox checkBoxBit20;
        private System.Windows.Forms.CheckBox checkBoxBit21;
        private System.Windows.Forms.CheckBox checkBoxBit25;
        internal System.Windows.Forms.Label labelPaperWidth;
        private System.Windows.Forms.Button buttonPreviewCheck;
        private System.Windows.Forms.PictureBox pictureBoxTicketPreviewHeader;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripPreviewCheck;
        private System.Windows.Forms.ToolStripMenuItem copyToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
    }
}
