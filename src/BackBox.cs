/*
 * Covers one monitor with a borderless black window that draws either the loaded picture or a
 * blank image, and hands focus back to the main window when activated. The monitor bounds, picture
 * and draw rectangle are static, so all instances share them and the latest initScreen or showPic
 * call wins. The Paint handler draws whichever image the showBlackPic flag selects.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace PinSelect
{
    public partial class BackBox : Form
    {
        static Bitmap glassPic = null;
        static int glassWidth = 400;
        static int glassHeight = 300;
        static int startX, startY;
        static Form mainForm = null;
        static Rectangle drawRectangle;
        static Bitmap blackPic = new Bitmap(10, 10);   // show nothing
        static bool showBlackPic = false;
        /// <summary>
        /// This is an index into Screen.AllScreens. Set it before building a window, because
        /// initScreen reads it.
        /// </summary>
        public static int screenNumber = 1;   // 0 = main screen, 1 = second screen
        public static bool debugMode = false;

        public BackBox()
        {
            InitializeComponent();
            initScreen(0, 0);
        }

        public BackBox( int _xOffset, int _yOffset )
        {
            InitializeComponent();
            initScreen( _xOffset, _yOffset );
        }

        /// <summary>
        /// Uses monitor screenNumber only when more than one monitor exists and the index is in
        /// range. Otherwise glassWidth and glassHeight keep their earlier values, which are 400 by
        /// 300 at start.
        /// </summary>
        private void initScreen( int _xOffset, int _yOffset)
        {
            backboxPicBox.InitialImage = null;
            backboxPicBox.Image = null;

            // get monitor sizes
            Screen[] screens = Screen.AllScreens;
            if (screens.Length > 1 && screenNumber < screens.Length)
            {
                startX = screens[screenNumber].Bounds.Left;    // 0 = Main Screen, 1 = Second Screen
                startY = screens[screenNumber].Bounds.Top;
                glassWidth = screens[screenNumber].Bounds.Width;
                glassHeight = screens[screenNumber].Bounds.Height;
                Location = new Point(startX, startY);
            }
            else
            {
                Location = new Point(500, 0);
                startX = System.Windows.Forms.SystemInformation.PrimaryMonitorSize.Width;
                startY = System.Windows.Forms.SystemInformation.PrimaryMonitorSize.Height;
            }

            FormBorderStyle = FormBorderStyle.None;
            BackColor = System.Drawing.Color.Black;

            ClientSize = new Size(glassWidth, glassHeight);

            backboxPicBox.SizeMode = PictureBoxSizeMode.StretchImage;
            backboxPicBox.Location = new Point(startX + _xOffset, startY + _yOffset);
            backboxPicBox.Size = new Size(glassWidth + _xOffset, glassHeight + _yOffset);

            // Paint draws into this rectangle, so an offset moves the picture but keeps its size.
            // For example, 1920 by 1080 at offset 10,0 spans x from 10 to 1930.
            drawRectangle = new Rectangle(_xOffset, _yOffset, glassWidth, glassHeight);
        }

        public BackBox(string fname)
        {
            InitializeComponent();
            initScreen(0, 0);
            showPic(fname);
        }

        public void setMainForm( Form _mainForm )
        {
            mainForm = _mainForm;
        }


        /// <summary>
        /// Loads the file into the shared picture. On failure it clears the box, substitutes an
        /// empty 10 by 10 bitmap, and shows the error only in debugMode.
        /// </summary>
        public void showPic(string fname) 
        {
            showBlackPic = false;
            Image oldPic = backboxPicBox.Image;
            try
            {
                glassPic = new Bitmap(fname);
            }
            catch (Exception e)
            {
                backboxPicBox.Image = null;
                glassPic = new Bitmap(10, 10);
                if( oldPic != null )
                    oldPic.Dispose(); // not sure how to clear bitmap any other way
                if (debugMode)
                    MessageBox.Show("Error can't load \"" + fname + "\" Exception: " + e);
                return;
            }
            // The old image is disposed only after the box holds the new one, so the box never
            // refers to a disposed bitmap.
            backboxPicBox.Image = glassPic;
            if( oldPic != null )
                oldPic.Dispose(); // not sure how to clear bitmap any other way

        }
        
        /// <summary>
        /// Only sets the flag; the blank image is drawn on the next paint.
        /// </summary>
        public void showBlank()
        {
            showBlackPic = true;
        }

        private void BackBox_Paint(object sender, PaintEventArgs e)
        {
            if (showBlackPic == false)
            {
                if (glassPic != null)
                {
                    e.Graphics.DrawImage(glassPic, drawRectangle);
                 }
            }
            else
            {
                e.Graphics.DrawImage(blackPic, drawRectangle);
            }
        }

        /// <summary>
        /// setMainForm must be called first, because activation at once passes focus to that form.
        /// </summary>
        private void BackBox_Activated(object sender, EventArgs e)
        {
            mainForm.Activate();
        }

    }  // end BackBox class

}  // end namespace
