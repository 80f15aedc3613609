namespace PinSelect
{
    partial class BackBox
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.PictureBox backboxPicBox;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BackBox));
            this.backboxPicBox = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.backboxPicBox)).BeginInit();
            this.SuspendLayout();
            // 
            // backboxPicBox
            // 
            this.backboxPicBox.Location = new System.Drawing.Point(12, 12);
            this.backboxPicBox.Name = "backboxPicBox";
            this.backboxPicBox.Size = new System.Drawing.Size(100, 50);
            this.backboxPicBox.TabIndex = 0;
            this.backboxPicBox.TabStop = false;
            // 
            // BackBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 262);
            this.Controls.Add(this.backboxPicBox);
            this.DoubleBuffered = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "BackBox";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "PinSelect's BackBox";
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.BackBox_Paint);
            this.Activated += new System.EventHandler(this.BackBox_Activated);
            ((System.ComponentModel.ISupportInitialize)(this.backboxPicBox)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
