namespace PinSelect
{
    partial class MainScreen
    {
        private System.ComponentModel.IContainer components = null;
        internal System.Windows.Forms.PictureBox playfieldPicBox;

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
            this.playfieldPicBox = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.playfieldPicBox)).BeginInit();
            this.SuspendLayout();
            // 
            // playfieldPicBox
            // 
            this.playfieldPicBox.BackColor = System.Drawing.Color.Black;
            this.playfieldPicBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.playfieldPicBox.Name = "playfieldPicBox";
            this.playfieldPicBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.playfieldPicBox.TabIndex = 0;
            this.playfieldPicBox.TabStop = false;
            this.playfieldPicBox.Paint += new System.Windows.Forms.PaintEventHandler(this.playfieldPicBox_Paint);
            // 
            // MainScreen
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(284, 262);
            this.Controls.Add(this.playfieldPicBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.Name = "MainScreen";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "PinSelect";
            this.Shown += new System.EventHandler(this.MainScreen_Shown);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MainScreen_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.playfieldPicBox)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
