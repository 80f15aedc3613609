/*
 * The main window. Covers the primary monitor with the selected table's playfield picture and the
 * wheel of table logos, and opens the backbox on the monitor the settings name. All settings are
 * read from .\PinSelect.ini in the working folder, the folder whose .\Databases\ the database is
 * loaded from.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Ini;

namespace PinSelect
{
    public partial class MainScreen : Form
    {
        IniFile ini = new IniFile(@".\PinSelect.ini");
        internal List<Game> games;
        internal int selectedIndex = 0;
        internal BackBox backBox = null;
        Bitmap playfieldPic = null;
        bool sortByYear;

        public MainScreen()
        {
            InitializeComponent();

            bool debugMode = readInt("PinSelect", "DebugMode") == 1;
            BackBox.debugMode = debugMode;
            BigBangBar.debugMode = debugMode;
            WheelIcon.debugMode = debugMode;

            Database.handleVisualPinball = readInt("Visual Pinball", "Enabled") == 1;
            Database.handleFuturePinball = readInt("Future Pinball", "Enabled") == 1;
            sortByYear = readInt("PinSelect", "SortByYear") == 1;
            Database.load(sortByYear);
            games = Database.getAllGames();

            Rectangle screen = Screen.PrimaryScreen.Bounds;
            Bounds = screen;
            bool rotateToRight = readInt("PinSelect", "RotateToRight") == 1;
            WheelIcon.setRatio(screen.Width, screen.Height);
            BigBangBar.setRatio(screen.Width, screen.Height);
            BigBangBar.vpWheelImagePath = ini.IniReadValue("Visual Pinball", "WheelImagePath");
            BigBangBar.fpWheelImagePath = ini.IniReadValue("Future Pinball", "WheelImagePath");
            BigBangBar.barTextureWidth = readInt("PinSelect", "BarTextureWidth");
            BigBangBar.barOffset = readInt("PinSelect", "BarOffset");
            WheelIcon.playfieldRotation = rotateToRight ? RotateFlipType.Rotate180FlipNone : RotateFlipType.Rotate270FlipNone;
            new BigBangBar(!rotateToRight, ini.IniReadValue("PinSelect", "BarTexture"));
            if (games.Count > 0)
                BigBangBar.loadAllIcons(0, games);

            Flyer.form = this;
            Flyer.screenWidth = screen.Width;
            Flyer.screenHeight = screen.Height;
            Flyer.mediaPath = ini.IniReadValue("PinSelect", "FlyerPath");
            Flyer.playfieldPicBox = playfieldPicBox;
            Flyer.rotateToRight = rotateToRight;

            showTable();
        }

        private int readInt(string section, string key)
        {
            int value;
            int.TryParse(ini.IniReadValue(section, key), out value);
            return value;
        }

        /// <summary>
        /// The picture that a path setting of the game's simulator names for it.
        /// </summary>
        private string mediaFile(Game game, string pathKey)
        {
            return ini.IniReadValue(game.pinballType, pathKey) + game.mediaName + ".png";
        }

        /// <summary>
        /// Shows the selected table's playfield picture and, once the backbox is open, its
        /// backglass. A picture that can't be loaded shows blank.
        /// </summary>
        private void showTable()
        {
            if (games.Count == 0) return;
            Game game = games[selectedIndex];
            Bitmap oldPic = playfieldPic;
            try
            {
                playfieldPic = new Bitmap(mediaFile(game, "TableImagePath"));
            }
            catch (Exception)
            {
                playfieldPic = null;
            }
            playfieldPicBox.Image = playfieldPic;
            if (oldPic != null)
                oldPic.Dispose();
            if (backBox != null)
            {
                backBox.showPic(mediaFile(game, "BackglassImagePath"));
                backBox.Refresh();
            }
        }

        private void MainScreen_Shown(object sender, EventArgs e)
        {
            BackBox.screenNumber = readInt("PinSelect", "BackBoxScreen");
            backBox = new BackBox(readInt("PinSelect", "BackBoxOffsetX"), readInt("PinSelect", "BackBoxOffsetY"));
            backBox.setMainForm(this);
            backBox.StartPosition = FormStartPosition.Manual;   // keep the place initScreen chose
            backBox.Show();
            showTable();
        }

        private void playfieldPicBox_Paint(object sender, PaintEventArgs e)
        {
            if (games.Count > 0)
                BigBangBar.draw(e.Graphics);
        }

        internal void MainScreen_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
                Close();
        }
    }  // end MainScreen class

}  // end namespace
