/*
 * Drives MainScreen through its key handler on a fresh copy of the cabinet folder, with settings
 * rewritten before the form is built. The tests check the selection, pictures, wheel, filter menu,
 * flyers, launching and music. The launch and music checks read logs in the working folder: each
 * winmm.log line is a command, a tab and a number, and each simulator.log line holds the bracketed
 * arguments of one run. Each test closes the backbox and the form at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using Ini;
using Xunit;

namespace PinSelect.Tests {
	public class MainScreenTests {
		[Fact]
		public void startsOnTheStandInCabinetAndClosesOnEscape() {
			MainScreen screen = start();
			// The cabinet holds 14 tables, and "2001" comes first in the starting order.
			Assert.Equal(14, screen.games.Count);
			Assert.Equal(0, screen.selectedIndex);
			Assert.Equal("2001", screen.games[0].mediaName);
			Assert.Equal(Screen.PrimaryScreen.Bounds, screen.Bounds);
			Assert.Equal(new Size(640, 400), screen.playfieldPicBox.Image.Size);
			// BigBangBar keeps five icons for the wheel.
			Assert.Equal(5, Cabinet.field<List<WheelIcon>>(typeof(BigBangBar), "icons").Count);
			Assert.True(screen.backBox.Visible);
			Assert.Equal(new Size(400, 300), Cabinet.field<Bitmap>(typeof(BackBox), "glassPic").Size);
			screen.MainScreen_KeyDown(screen, new KeyEventArgs(Keys.Escape));
			// Escape closes the form, which disposes it; the backbox stays open and is closed by
			// hand.
			Assert.True(screen.IsDisposed);
			screen.backBox.Close();
		}

		[Fact]
		public void opensWithoutWheelWhenNoTableIsLoaded() {
			// With both simulators off no table loads, yet the form and backbox still open.
			MainScreen screen = start("Visual Pinball", "Enabled", "0", "Future Pinball", "Enabled", "0");
			screen.Refresh();
			Assert.Empty(screen.games);
			Assert.Null(screen.playfieldPicBox.Image);
			Assert.True(screen.backBox.Visible);
			close(screen);
		}

		/// <summary>
		/// Opens the main screen on a fresh cabinet whose settings are first changed as given:
		/// section, key and value, in threes.
		/// </summary>
		static MainScreen start(params string[] settings) {
			Cabinet.enter();
			IniFile ini = new IniFile(@".\PinSelect.ini");
			// The settings are written before the constructor, which reads them all.
			for (int i = 0; i < settings.Length; i += 3) ini.IniWriteValue(settings[i], settings[i + 1], settings[i + 2]);
			MainScreen screen = new MainScreen();
			// Showing the form runs Shown, which opens the backbox and shows the first table.
			Cabinet.show(screen);
			return screen;
		}

		static void press(MainScreen screen, params Keys[] keys) {
			// The handler is called directly, so each key is fully handled before the next.
			foreach (Keys key in keys) screen.MainScreen_KeyDown(screen, new KeyEventArgs(key));
		}

		static void choose(MainScreen screen, string entry) {
			press(screen, Keys.Up);
			while (screen.filters[screen.filterIndex].name != entry) press(screen, Keys.Right);
			press(screen, Keys.Enter);
		}

		static string selected(MainScreen screen) {
			return screen.games[screen.selectedIndex].mediaName;
		}

		static void close(MainScreen screen) {
			screen.backBox.Close();
			press(screen, Keys.Escape);
		}

		[Fact]
		public void browsesRoundTheListWithTheWheelAndPictures() {
			MainScreen screen = start();
			// Left from index 0 wraps to 13, the last table.
			press(screen, Keys.Left);
			Assert.Equal(13, screen.selectedIndex);
			Assert.Equal("Xenon", selected(screen));
			// Four steps right go 13, 0, 1, 2, 3, and Big Shot, at index 3, has no playfield
			// picture.
			press(screen, Keys.Right, Keys.Right, Keys.Right, Keys.Right);
			Assert.Equal("Big Shot", selected(screen));
			Assert.Null(screen.playfieldPicBox.Image);
			Assert.Equal(new Size(10, 10), Cabinet.field<Bitmap>(typeof(BackBox), "glassPic").Size);
			int center = Screen.PrimaryScreen.Bounds.Height / 2;
			// The selected icon sits at the screen's vertical centre, and its neighbours are
			// placed one and two spacers above and below it.
			Assert.Equal(new[] { center + 2 * BigBangBar.spacer, center + BigBangBar.spacer, center, center - BigBangBar.spacer, center - 2 * BigBangBar.spacer },
				Cabinet.field<List<WheelIcon>>(typeof(BigBangBar), "icons").Select(icon => icon.posY));
			close(screen);
		}

		[Fact]
		public void jumpsToTheFirstTableOfALetter() {
			MainScreen screen = start();
			press(screen, Keys.G);
			Assert.Equal("Gorgar", selected(screen));
			Assert.Equal(new Size(640, 400), screen.playfieldPicBox.Image.Size);
			// No table starts with Q, so Gorgar stays selected.
			press(screen, Keys.Q);
			Assert.Equal("Gorgar", selected(screen));
			close(screen);
		}

		[Fact]
		public void filtersShowTheirTablesFromTheFirst() {
			MainScreen screen = start();
			// Each pass first steps right, so the check that a filter selects index 0 has a
			// selection to undo.
			var entries = new Dictionary<string, int> { { "Visual Pinball tables", 8 }, { "Future Pinball tables", 6 }, { "EM tables", 4 },
				{ "SS tables", 10 }, { "Favorites", 3 }, { "Bally", 7 }, { "1980's", 5 }, { "0-9", 1 }, { "All", 14 }, { "Gottlieb", 3 } };
			foreach (var entry in entries) {
				press(screen, Keys.Right);
				choose(screen, entry.Key);
				Assert.Null(screen.filters);
				Assert.Equal(entry.Value, screen.games.Count);
				Assert.Equal(0, screen.selectedIndex);
			}
			press(screen, Keys.Right);
			// The step right before this moves the selection to index 1, Big Shot, in the
			// three-table list.
			choose(screen, "YZ");
			Assert.Equal(new[] { "2001", "Big Shot", "Royal Flush" }, screen.games.Select(game => game.mediaName));
			Assert.Equal("Big Shot", selected(screen));
			// R is found within the filtered list.
			press(screen, Keys.R);
			Assert.Equal("Royal Flush", selected(screen));
			close(screen);
		}

		[Fact]
		public void theFilterMenuTurnsAndCloses() {
			MainScreen screen = start();
			// The menu opens on its first entry, and Left wraps to the last one.
			press(screen, Keys.Up, Keys.Left);
			Assert.Equal("YZ", screen.filters[screen.filterIndex].name);
			// Refresh paints the turned menu while it is open.
			screen.Refresh();
			// Escape closes only the menu, not the form.
			press(screen, Keys.Escape);
			Assert.Null(screen.filters);
			Assert.False(screen.IsDisposed);
			// The second Up closes the menu that the first one opened.
			press(screen, Keys.Up, Keys.Up);
			Assert.Null(screen.filters);
			close(screen);
		}

		[Fact]
		public void switchesTheOrderBetweenNameAndYear() {
			MainScreen screen = start();
			// The first switch turns the name order into year order.
			choose(screen, "A-Z/0-9");
			List<int> years = screen.games.Select(game => game.year).ToList();
			Assert.Equal(years.OrderBy(year => year), years);
			press(screen, Keys.G);
			Assert.Equal("Gorgar", selected(screen));
			// Switching back re-sorts the list by name and selects from the first table, so the
			// earlier jump to Gorgar is lost.
			choose(screen, "A-Z/0-9");
			Assert.Equal("2001", selected(screen));
			Assert.Equal("Addams Family", screen.games[1].mediaName);
			close(screen);
		}

		[Fact]
		public void showsAndPagesTheFlyers() {
			MainScreen screen = start();
			// The first table under A has no flyer, so the view doesn't change; Gorgar's flyer
			// opens full screen.
			press(screen, Keys.A, Keys.Down);
			Assert.False(screen.flyerView);
			press(screen, Keys.G, Keys.Down);
			Assert.True(screen.flyerView);
			Assert.Equal(Screen.PrimaryScreen.Bounds.Size, screen.playfieldPicBox.Image.Size);
			press(screen, Keys.Right);
			Assert.Equal(1, Cabinet.field<int>(typeof(Flyer), "index"));
			// The page index wraps from 0 to Gorgar's last page, 2.
			press(screen, Keys.Left, Keys.Left);
			Assert.Equal(2, Cabinet.field<int>(typeof(Flyer), "index"));
			press(screen, Keys.Down);
			Assert.False(screen.flyerView);
			Assert.Equal(new Size(640, 400), screen.playfieldPicBox.Image.Size);
			/* Xenon has a front and an inside3 page, the latter saved without a density unit */
			press(screen, Keys.X, Keys.Down, Keys.Right);
			Assert.Equal(3, Cabinet.field<int>(typeof(Flyer), "index"));
			Assert.Equal(Screen.PrimaryScreen.Bounds.Size, screen.playfieldPicBox.Image.Size);
			press(screen, Keys.Right, Keys.Left, Keys.Left);
			Assert.Equal(0, Cabinet.field<int>(typeof(Flyer), "index"));
			close(screen);
		}

		static string[] opened() {
			return Cabinet.log("winmm.log").Where(line => line.StartsWith("open")).ToArray();
		}

		/// <summary>
		/// The opening of the music folder's files in the order they are listed, round again.
		/// </summary>
		static IEnumerable<string> folderMusic() {
			string[] files = System.IO.Directory.GetFiles("Music/", "*.mp3", System.IO.SearchOption.AllDirectories);
			// Each folder track is expected twice, so that runs longer than one pass still match.
			return files.Concat(files).Select(file => "open \"" + file + "\" type mpegvideo alias MediaFile\t0");
		}

		[Fact]
		public void launchesTheTableInItsSimulatorWhileTheMusicStops() {
			MainScreen screen = start();
			IniFile ini = new IniFile(@".\PinSelect.ini");
			// Both simulators point at a script that writes its arguments to simulator.log.
			ini.IniWriteValue("Visual Pinball", "Executable", Cabinet.stubs + "/simulator.sh");
			ini.IniWriteValue("Future Pinball", "Executable", Cabinet.stubs + "/simulator.sh");
			// Enter launches 2001 in Future Pinball; G then Enter launches Gorgar in Visual
			// Pinball.
			press(screen, Keys.Enter, Keys.G, Keys.Enter);
			Assert.Equal(new[] { "[/open][Tables/2001 (Gottlieb 1971).fpt][/play][/exit]", "[/play][-Tables/Gorgar (Williams 1979).vpt]" },
				Cabinet.log("simulator.log"));
			// The folder music opens once at start and again after each of the two runs.
			Assert.Equal(folderMusic().Take(3), opened());
			Assert.Equal("close open play setaudio close close open play setaudio close close open play setaudio".Split(' '),
				Cabinet.log("winmm.log").Select(line => line.Split(' ')[0]).Where(command => command != "status"));
			close(screen);
		}

		[Fact]
		public void playsTheMusicFolderInOrderMovingOnWhenATrackEnds() {
			// Tracks end after 0.2 seconds here, and waitFor runs the message loop until the
			// player has opened four.
			Environment.SetEnvironmentVariable("WINMM_TRACK_SECONDS", "0.2");
			MainScreen screen = start();
			Cabinet.waitFor(() => opened().Length >= 4);
			Environment.SetEnvironmentVariable("WINMM_TRACK_SECONDS", null);
			Assert.Equal(folderMusic().Take(4), opened().Take(4));
			close(screen);
		}

		[Fact]
		public void playsTheMusicFolderAtRandom() {
			Environment.SetEnvironmentVariable("WINMM_TRACK_SECONDS", "0.2");
			MainScreen screen = start("Music", "Random", "1");
			Cabinet.waitFor(() => opened().Length >= 2);
			Environment.SetEnvironmentVariable("WINMM_TRACK_SECONDS", null);
			// Random play picks only from the folder's three tracks.
			Assert.All(opened(), line => Assert.Matches("^open \"Music/(Attract Mode|Gorgar|High Score).mp3\"", line));
			Assert.True(opened().Length >= 2);
			close(screen);
		}

		[Fact]
		public void tableMusicFollowsTheSelection() {
			// With music per table and looping on, the first table's track opens at start and
			// Gorgar's after the jump.
			MainScreen screen = start("Music", "TableMusic", "1", "Music", "Loop", "1");
			press(screen, Keys.G);
			Assert.Equal(new[] { "open \"Music/2001.mp3\" type mpegvideo alias MediaFile\t275", "open \"Music/Gorgar.mp3\" type mpegvideo alias MediaFile\t0" }, opened());
			// The last two commands are the looping play and the volume set after it.
			Assert.Equal(new[] { "play MediaFile REPEAT\t0", "setaudio MediaFile volume to 800\t0" }, Cabinet.log("winmm.log").Skip(Cabinet.log("winmm.log").Length - 2));
			Assert.True(screen.player.isPlaying());
			close(screen);
		}
	}
}
