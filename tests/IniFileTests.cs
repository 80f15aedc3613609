/*
 * Checks that IniFile reads sections and keys whatever their case, and reads an empty string for a
 * missing key, section or file; and that writing creates the file, adds sections and keys in order
 * and replaces a value in place.
 */
using System.IO;
using Ini;
using Xunit;

namespace PinSelect.Tests {
	public class IniFileTests {
		[Fact]
		public void readsSettingsOrTheDefault() {
			Cabinet.enter();
			IniFile ini = new IniFile(@".\PinSelect.ini");
			Assert.Equal("Media/Bar.png", ini.IniReadValue("PinSelect", "BarTexture"));
			Assert.Equal("1", ini.IniReadValue("future pinball", "ENABLED"));
			Assert.Equal("", ini.IniReadValue("PinSelect", "NoSuchKey"));
			Assert.Equal("", ini.IniReadValue("No Such Section", "BarTexture"));
			Assert.Equal("", new IniFile(@".\Missing.ini").IniReadValue("PinSelect", "BarTexture"));
		}

		[Fact]
		public void writesCreatingTheFileSectionAndKeyOrReplacingTheValue() {
			string folder = Cabinet.enter();
			IniFile ini = new IniFile(@".\Databases\New.ini");
			ini.IniWriteValue("Music", "Volume", "40");
			ini.IniWriteValue("PinSelect", "DebugMode", "1");
			ini.IniWriteValue("Music", "Folder", "Music/");
			ini.IniWriteValue("Music", "Volume", "75");
			Assert.Equal("75", ini.IniReadValue("Music", "Volume"));
			// Volume is written twice but keeps its first place, and Folder is added under the
			// same section.
			Assert.Equal("[Music]\nVolume=75\nFolder=Music/\n[PinSelect]\nDebugMode=1\n",
				File.ReadAllText(Path.Combine(folder, "Databases", "New.ini")));
		}
	}
}
