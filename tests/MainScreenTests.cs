using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Ini;
using Xunit;

namespace PinSelect.Tests {
	public class MainScreenTests {
		[Fact]
		public void startsOnTheStandInCabinetAndClosesOnEscape() {
			Cabinet.enter();
			MainScreen screen = new MainScreen();
			Cabinet.show(screen);
			Assert.Equal(14, screen.games.Count);
			Assert.Equal(0, screen.selectedIndex);
			Assert.Equal("2001", screen.games[0].mediaName);
			Assert.Equal(Screen.PrimaryScreen.Bounds, screen.Bounds);
			Assert.Equal(new Size(640, 400), screen.playfieldPicBox.Image.Size);
			Assert.Equal(5, Cabinet.field<List<WheelIcon>>(typeof(BigBangBar), "icons").Count);
			Assert.True(screen.backBox.Visible);
			Assert.Equal(new Size(400, 300), Cabinet.field<Bitmap>(typeof(BackBox), "glassPic").Size);
			screen.MainScreen_KeyDown(screen, new KeyEventArgs(Keys.Escape));
			Assert.True(screen.IsDisposed);
			screen.backBox.Close();
		}

		[Fact]
		public void opensWithoutWheelWhenNoTableIsLoaded() {
			Cabinet.enter();
			IniFile ini = new IniFile(@".\PinSelect.ini");
			ini.IniWriteValue("Visual Pinball", "Enabled", "0");
			ini.IniWriteValue("Future Pinball", "Enabled", "0");
			using (MainScreen screen = new MainScreen()) {
				Cabinet.show(screen);
				screen.Refresh();
				Assert.Empty(screen.games);
				Assert.Null(screen.playfieldPicBox.Image);
				Assert.True(screen.backBox.Visible);
				screen.backBox.Close();
			}
		}
	}
}
