/*
 * The main window. Covers the primary monitor with the selected table's playfield picture and the
 * wheel of table logos, and opens the backbox on the monitor the settings name. All settings are
 * read from .\PinSelect.ini in the working folder, the folder whose .\Databases\ the database is
 * loaded from.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Ini;

namespace PinSelect
{
    public partial class MainScreen : Form
    {
        IniFile ini = new IniFile(@".\PinSelect.ini");
        /// <summary>
        /// The wheel, selection and launch all index into this list; a filter that finds tables
        /// replaces it with a new copy.
        /// </summary>
        internal List<Game> games;
        /// <summary>
        /// Kept within 0 to games.Count-1 by step's modulo, and reset to 0 when a filter replaces
        /// the list.
        /// </summary>
        internal int selectedIndex = 0;
        /// <summary>
        /// Stays null until MainScreen_Shown, so showTable can't run before the form has been
        /// shown.
        /// </summary>
        internal BackBox backBox = null;
        /// <summary>
        /// The form owns this bitmap: showTable disposes the old one, and flyerKey puts it back in
        /// the box after a flyer.
        /// </summary>
        Bitmap playfieldPic = null;
        bool sortByYear;
        bool rotateToRight;
        internal List<Filter> filters = null;   // the filter menu's entries while it is open
        internal int filterIndex;
        /// <summary>
        /// Set from Flyer.load; while it is true, keys go to flyerKey and the wheel isn't painted.
        /// </summary>
        internal bool flyerView = false;
        internal Mp3Player player = new Mp3Player();
        /// <summary>
        /// Applied again after every start of playback.
        /// </summary>
        int volume;

        public MainScreen()
        {
            InitializeComponent();

            // readInt reads a missing or non-numeric value as 0, so only a value of exactly 1
            // turns a flag on.
            bool debugMode = readInt("PinSelect", "DebugMode") == 1;
            BackBox.debugMode = debugMode;
            BigBangBar.debugMode = debugMode;
            WheelIcon.debugMode = debugMode;

            // With both simulators off, games comes back empty, and the paint and key handlers
            // check for that case.
            Database.handleVisualPinball = readInt("Visual Pinball", "Enabled") == 1;
            Database.handleFuturePinball = readInt("Future Pinball", "Enabled") == 1;
            sortByYear = readInt("PinSelect", "SortByYear") == 1;
            Database.load(sortByYear);
            games = Database.getAllGames();

            Rectangle screen = Screen.PrimaryScreen.Bounds;
            // Together with the borderless style and manual start position set in the designer,
            // this makes the form cover the whole primary monitor.
            Bounds = screen;
            rotateToRight = readInt("PinSelect", "RotateToRight") == 1;
            WheelIcon.setRatio(screen.Width, screen.Height);
            BigBangBar.setRatio(screen.Width, screen.Height);
            BigBangBar.vpWheelImagePath = ini.IniReadValue("Visual Pinball", "WheelImagePath");
            BigBangBar.fpWheelImagePath = ini.IniReadValue("Future Pinball", "WheelImagePath");
            BigBangBar.barTextureWidth = readInt("PinSelect", "BarTextureWidth");
            BigBangBar.barOffset = readInt("PinSelect", "BarOffset");
            WheelIcon.playfieldRotation = rotateToRight ? RotateFlipType.Rotate180FlipNone : RotateFlipType.Rotate270FlipNone;
            // The form keeps no reference to the new bar; the calls below go through BigBangBar's
            // static members.
            new BigBangBar(!rotateToRight, ini.IniReadValue("PinSelect", "BarTexture"));
            // Skipped when the list is empty, where index 0 names no table.
            if (games.Count > 0)
                BigBangBar.loadAllIcons(0, games);

            Flyer.form = this;
            Flyer.screenWidth = screen.Width;
            Flyer.screenHeight = screen.Height;
            Flyer.mediaPath = ini.IniReadValue("PinSelect", "FlyerPath");
            Flyer.playfieldPicBox = playfieldPicBox;
            Flyer.rotateToRight = rotateToRight;

            Mp3Player.activatePlayer = readInt("Music", "Enabled") == 1;
            Mp3Player.fileFolder = ini.IniReadValue("Music", "Folder");
            Mp3Player.randomPlay = readInt("Music", "Random") == 1;
            Mp3Player.loopMode = readInt("Music", "Loop") == 1;
            Mp3Player.tableMusic = readInt("Music", "TableMusic") == 1;
            volume = readInt("Music", "Volume");
            // With music per table, nothing plays until showTable opens the first table's track
            // from Shown.
            if (!Mp3Player.tableMusic)
                playFolder();
        }

        private void playFolder()
        {
            player.StartPlay();
            player.setVolume(volume);
        }

        private int readInt(string section, string key)
        {
            int value;
            // TryParse leaves value at 0 when it fails, so "yes" or a missing key both read as 0.
            int.TryParse(ini.IniReadValue(section, key), out value);
            return value;
        }

        /// <summary>
        /// The picture that a path setting of the game's simulator names for it.
        /// </summary>
        private string mediaFile(Game game, string pathKey)
        {
            // The parts are joined with nothing between them, so the path setting must end with a
            // separator: "Tables/" and "Gorgar" give "Tables/Gorgar.png".
            return ini.IniReadValue(game.pinballType, pathKey) + game.mediaName + ".png";
        }

        /// <summary>
        /// Shows the selected table's playfield picture and its backglass, and plays its music
        /// where each table has its own. A picture that can't be loaded shows blank.
        /// </summary>
        private void showTable()
        {
            if (games.Count == 0) return;
            Game game = games[selectedIndex];
            // The old bitmap is disposed only once the box no longer shows it, so a paint never
            // draws a disposed image.
            Bitmap oldPic = playfieldPic;
            try
            {
                playfieldPic = new Bitmap(mediaFile(game, "TableImagePath"));
            }
            catch (Exception)
            {
                // A missing or unreadable picture leaves the box black.
                playfieldPic = null;
            }
            playfieldPicBox.Image = playfieldPic;
            playfieldPicBox.Invalidate();
            if (oldPic != null)
                oldPic.Dispose();
            backBox.showPic(mediaFile(game, "BackglassImagePath"));
            backBox.Refresh();
            if (Mp3Player.tableMusic && Mp3Player.activatePlayer)
            {
                // The previous table's track is closed before the next opens, so the log shows
                // close, open, play, setaudio.
                player.Close();
                player.Open(Mp3Player.fileFolder + game.mediaName + ".mp3");
                player.Play(Mp3Player.loopMode);
                player.setVolume(volume);
            }
        }

        /// <summary>
        /// Runs the selected table in its simulator and waits for it to exit, the music stopped
        /// and the backbox blank meanwhile.
        /// </summary>
        private void launch()
        {
            Game game = games[selectedIndex];
            // The table path has no extension; each simulator adds its own below.
            string table = ini.IniReadValue(game.pinballType, "TablePath") + game.filename;
            ProcessStartInfo start = new ProcessStartInfo(ini.IniReadValue(game.pinballType, "Executable"));
            // For example, Future Pinball gets /open "Tables/2001 (Gottlieb 1971).fpt" /play
            // /exit, and Visual Pinball gets /play -"Tables/Gorgar (Williams 1979).vpt".
            start.Arguments = game.isFuturePinball ? "/open \"" + table + ".fpt\" /play /exit" : "/play -\"" + table + ".vpt\"";
            start.UseShellExecute = false;
            player.StopPlay();
            backBox.showBlank();
            backBox.Refresh();
            try
            {
                // WaitForExit blocks the UI thread, so the form handles no keys and no painting
                // until the simulator exits.
                using (Process simulator = Process.Start(start))
                    simulator.WaitForExit();
            }
            catch (Exception e)
            {
                // A simulator that can't start only shows a warning, and the music and pictures
                // return as they do after a normal exit.
                MessageBox.Show("Can't start " + game.pinballType + ": " + e.Message, "Launch issue", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            if (!Mp3Player.tableMusic)
                playFolder();
            // This refills the backbox blanked above and, with music per table, starts the table's
            // track again.
            showTable();
        }

        private void MainScreen_Shown(object sender, EventArgs e)
        {
            BackBox.screenNumber = readInt("PinSelect", "BackBoxScreen");
            // The screen number is set before the constructor runs.
            backBox = new BackBox(readInt("PinSelect", "BackBoxOffsetX"), readInt("PinSelect", "BackBoxOffsetY"));
            backBox.setMainForm(this);
            backBox.StartPosition = FormStartPosition.Manual;   // keep the place initScreen chose
            backBox.Show();
            showTable();
        }

        private void playfieldPicBox_Paint(object sender, PaintEventArgs e)
        {
            if (games.Count > 0 && !flyerView)
                BigBangBar.draw(e.Graphics);
            // The menu is drawn after the wheel, so it lies on top.
            if (filters != null)
                drawFilterMenu(e.Graphics);
        }

        /// <summary>
        /// The order of the checks sets priority: an open menu takes every key, then the flyer view
        /// does, then Escape closes even an empty list, and the empty check keeps the browsing keys
        /// from indexing an empty list.
        /// </summary>
        internal void MainScreen_KeyDown(object sender, KeyEventArgs e)
        {
            if (filters != null)
                filterMenuKey(e.KeyCode);
            else if (flyerView)
                flyerKey(e.KeyCode);
            else if (e.KeyCode == Keys.Escape)
            {
                player.StopPlay();
                Close();
            }
            else if (games.Count == 0)
                return;
            else if (e.KeyCode == Keys.Right || e.KeyCode == Keys.Left)
                step(e.KeyCode == Keys.Left);
            else if (e.KeyCode >= Keys.A && e.KeyCode <= Keys.Z)
                jump((char)e.KeyCode);
            else if (e.KeyCode == Keys.Up)
                openFilterMenu();
            else if (e.KeyCode == Keys.Down)
                flyerView = Flyer.load(games[selectedIndex].mediaName);
            else if (e.KeyCode == Keys.Enter)
                launch();
        }

        /// <summary>
        /// Selects the next table, or the previous one, wrapping round the list.
        /// </summary>
        private void step(bool left)
        {
            // Adding Count-1 instead of subtracting 1 keeps the sum from going negative: with 14
            // tables, Left from 0 gives (0+13)%14 = 13, and Right from 13 gives 14%14 = 0.
            selectedIndex = (selectedIndex + (left ? games.Count - 1 : 1)) % games.Count;
            BigBangBar.updatePositions(left);
            BigBangBar.loadNextIcon(selectedIndex, left, games);
            showTable();
        }

        /// <summary>
        /// Selects the first table whose name starts with the letter; no such table, no change.
        /// </summary>
        private void jump(char letter)
        {
            int index = Database.getGameIndexByCharacter(letter, games);
            if (index < 0)
                return;
            selectedIndex = index;
            // A jump can move any distance, so the whole wheel is reloaded rather than one icon.
            BigBangBar.loadAllIcons(selectedIndex, games);
            showTable();
        }

        private void openFilterMenu()
        {
            // A non-null list is what opens the menu, for both key handling and painting.
            filters = new List<Filter>();
            // The type numbers pick the cases in applyFilter; 6 has no case and falls to the
            // default, all tables.
            addFilter("All", 6);
            addFilter("Visual Pinball tables", 2);
            addFilter("Future Pinball tables", 3);
            addFilter("EM tables", 4);
            addFilter("SS tables", 5);
            addFilter("Favorites", 8);
            addFilter("A-Z/0-9", 7);
            foreach (string manufacturer in Database.getAllManufacturer())
                addFilter(manufacturer, 0);
            foreach (string decade in Database.getAllDecades())
                addFilter(decade, 1);
            foreach (string group in Database.filterAlphaNumeric)
                addFilter(group, 9);
            // Each time the menu opens, it starts on "All".
            filterIndex = 0;
            playfieldPicBox.Invalidate();
        }

        /// <summary>
        /// Adds an entry to the menu, placed in columns as it reads upright on the cabinet: the
        /// upright view is the screen's height wide and its width high.
        /// </summary>
        private void addFilter(string name, int type)
        {
            // The rows run across the screen's width: at a width of 1920, lineHeight is 80 and
            // rows is 23. Entry 30 then goes in column 1, row 7, at X 80+1080/4 = 350 for a height
            // of 1080, and Y 40+7*80 = 600.
            int rows = Width / lineHeight() - 1;
            Filter filter = new Filter();
            filter.name = name;
            filter.type = type;
            filter.position = new PointF(lineHeight() + (filters.Count / rows) * Height / 4, lineHeight() / 2 + (filters.Count % rows) * lineHeight());
            filters.Add(filter);
        }

        private int lineHeight()
        {
            // A 24th of the width, and never 0.
            return Math.Max(Width / 24, 1);
        }

        private void drawFilterMenu(Graphics g)
        {
            using (Brush shade = new SolidBrush(Color.FromArgb(200, Color.Black)))
            using (Font font = new Font(FontFamily.GenericSansSerif, lineHeight() * 0.6f, GraphicsUnit.Pixel))
            {
                g.FillRectangle(shade, ClientRectangle);
                // turn the menu like the wheel's icons, so that it reads upright on the cabinet
                if (rotateToRight)
                {
                    // Rotating by -90 and then moving down by Height maps a menu point (x, y) to
                    // the screen point (y, Height-x), so the menu reads upward from the
                    // bottom-left corner.
                    g.TranslateTransform(0, Height);
                    g.RotateTransform(-90);
                }
                else
                {
                    // Here (x, y) maps to (Width-y, x), so the menu reads downward from the
                    // top-right corner.
                    g.TranslateTransform(Width, 0);
                    g.RotateTransform(90);
                }
                for (int i = 0; i < filters.Count; i++)
                {
                    if (i == filterIndex)
                        g.FillRectangle(Brushes.DarkOrange, filters[i].position.X - 5, filters[i].position.Y, Height / 4 - 10, lineHeight() * 0.8f);
                    g.DrawString(filters[i].name, font, Brushes.White, filters[i].position);
                }
                g.ResetTransform();
            }
        }

        private void filterMenuKey(Keys key)
        {
            if (key == Keys.Left)
                filterIndex = (filterIndex + filters.Count - 1) % filters.Count;
            else if (key == Keys.Right)
                filterIndex = (filterIndex + 1) % filters.Count;
            else if (key == Keys.Enter)
                applyFilter(filters[filterIndex]);
            // Enter applies the filter and then closes the menu; Up and Escape close it without
            // applying; any other key leaves it open.
            if (key == Keys.Enter || key == Keys.Up || key == Keys.Escape)
                filters = null;
            playfieldPicBox.Invalidate();
        }

        /// <summary>
        /// Shows the tables that the filter finds from the first one. The database's filters
        /// refill one shared list, so the list shown is a copy, and one that finds nothing leaves
        /// it as it was.
        /// </summary>
        private void applyFilter(Filter filter)
        {
            List<Game> found;
            switch (filter.type)
            {
                case 0: found = Database.filterManufacturer(filter.name); break;
                // The number is read up to the first apostrophe, so "1980's" gives 1980.
                case 1: found = Database.filterDecade(int.Parse(filter.name.Substring(0, filter.name.IndexOf('\'')))); break;
                case 2: found = Database.filterVPTables(); break;
                case 3: found = Database.filterFPTables(); break;
                case 4: found = Database.filterEMTables(); break;
                case 5: found = Database.filterSSTables(); break;
                case 7:
                    // This entry filters nothing: it flips the order and re-sorts the current list
                    // in place, so found is never empty while games has tables.
                    sortByYear = !sortByYear;
                    Database.useDateSorting(sortByYear);
                    Database.sortGames(games, sortByYear);
                    found = games;
                    break;
                case 8: found = Database.filterFavorits(); break;
                // The index passed is the group's position in Database.filterAlphaNumeric.
                case 9: found = Database.filterByAlphaNumeric(Array.IndexOf(Database.filterAlphaNumeric, filter.name)); break;
                default: found = Database.getAllGames(); break;
            }
            if (found.Count > 0)
            {
                games = new List<Game>(found);
                selectedIndex = 0;
                BigBangBar.loadAllIcons(0, games);
                showTable();
            }
            // Rebuilt for whatever list is now shown, the unchanged one included, so a letter jump
            // searches the list in view.
            Database.createCharacterList(games);
        }

        private void flyerKey(Keys key)
        {
            if (key == Keys.Left || key == Keys.Right)
                Flyer.switchPage(key == Keys.Left);
            else if (key == Keys.Down || key == Keys.Escape)
            {
                flyerView = false;
                // If the table has no picture, this puts back null and the box shows black.
                playfieldPicBox.Image = playfieldPic;
            }
        }
    }  // end MainScreen class

}  // end namespace
