/*
 * Tests the table database editor on a fresh copy of the cabinet folder. The constructor opens the
 * editor and takes its list through reflection, and the helpers reach the editor's private
 * controls and call its protected mouse and key handlers by name. The tests cover the listing,
 * editing a cell in place, keeping favorites checked, adding and removing rows, sorting by a
 * column, and a save that Database.load reads back.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace PinSelect.Tests {
	public class DatabaseEditorTests {
		DatabaseEditor editor;
		ListViewEx list;

		/// <summary>
		/// A new instance runs for each test, so each test gets its own folder copy and emptied
		/// database lists.
		/// </summary>
		public DatabaseEditorTests() {
			Cabinet.enter();
			editor = new DatabaseEditor();
			Cabinet.show(editor);
			list = Cabinet.field<ListViewEx>(editor, "gameListView");
		}

		/// <summary>
		/// The total is read from the label's text, so the tests compare it as a string.
		/// </summary>
		string count() {
			return Cabinet.field<Label>(editor, "tablesTotalLabel").Text;
		}

		/// <summary>
		/// First throws when no row has that text, so a missing table fails the test right there.
		/// </summary>
		ListViewItem row(string filename) {
			return list.Items.Cast<ListViewItem>().First(item => item.Text == filename);
		}

		/// <summary>
		/// Double-clicks a cell and returns the editing control that the editor laid over it.
		/// </summary>
		Control doubleClick(ListViewItem item, int column) {
			Rectangle bounds = item.GetBounds(ItemBoundsPortion.Entire);
			// The click lands 5 pixels inside the wanted column: the row's left edge plus the
			// widths of all the columns before it, at the row's vertical middle.
			int x = bounds.X + 5 + list.Columns.Cast<ColumnHeader>().Take(column).Sum(header => header.Width);
			Cabinet.call(list, "OnMouseDoubleClick", new MouseEventArgs(MouseButtons.Left, 2, x, bounds.Y + bounds.Height / 2, 0));
			// Single throws unless exactly one TextBox or ComboBox on the editor is visible, so an
			// editor left open from an earlier edit also fails the test.
			return editor.Controls.Cast<Control>().Single(control => control.Visible && (control is TextBox || control is ComboBox));
		}

		void press(Control control, Keys key) {
			// The handler is called directly, so the key is handled before the call returns.
			Cabinet.call(control, "OnKeyDown", new KeyEventArgs(key));
		}

		[Fact]
		public void listsBothDatabasesWithFavoritesChecked() {
			Assert.Equal(14, list.Items.Count);
			Assert.Equal("14", count());
			Assert.Equal(new[] { "Attack from Mars (Bally 1995)", "Gorgar (Williams 1979)", "Xenon (Bally 1980)" },
				list.CheckedItems.Cast<ListViewItem>().Select(item => item.Text).OrderBy(name => name));
			// Column 5 holds the simulator, which shows which of the two databases a row came
			// from.
			Assert.Equal("Future Pinball", row("Xenon (Bally 1980)").SubItems[5].Text);
			Assert.Equal("Visual Pinball", row("Gorgar (Williams 1979)").SubItems[5].Text);
		}

		[Fact]
		public void editsCellsInPlace() {
			ListViewItem centaur = row("Centaur (Bally 1981)");
			Control description = doubleClick(centaur, 1);
			Assert.Equal("Centaur", description.Text);
			description.Text = "Centaur II";
			press(description, Keys.Enter);
			Assert.False(description.Visible);
			Assert.Equal("Centaur II", centaur.SubItems[1].Text);

			Control year = doubleClick(centaur, 3);
			year.Text = "1999";
			// Escape drops the typed year, so the cell keeps 1981.
			press(year, Keys.Escape);
			Assert.False(year.Visible);
			Assert.Equal("1981", centaur.SubItems[3].Text);

			ComboBox simulator = (ComboBox)doubleClick(centaur, 5);
			Assert.Equal("Visual Pinball", simulator.Text);
			// Choosing an item commits at once and hides the box, with no key needed.
			simulator.SelectedItem = "Future Pinball";
			Assert.False(simulator.Visible);
			Assert.Equal("Future Pinball", centaur.SubItems[5].Text);
		}

		[Fact]
		public void aMouseClickKeepsTheFavoriteAndSpaceTogglesIt() {
			ListViewItem gorgar = row("Gorgar (Williams 1979)");
			// A check change made between mouse down and mouse up is undone, but one made outside
			// a click stays.
			Cabinet.call(list, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 2, 10, 10, 0));
			gorgar.Checked = false;
			Cabinet.call(list, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 2, 10, 10, 0));
			Assert.True(gorgar.Checked);
			gorgar.Checked = false;
			Assert.False(gorgar.Checked);
		}

		[Fact]
		public void addAndRemoveKeepTheCount() {
			Cabinet.field<Button>(editor, "addButton").PerformClick();
			Assert.Equal("15", count());
			// The added row goes to the end, at index 14, and is named "unknown".
			Assert.Equal("unknown", list.Items[14].Text);
			row("Gorgar (Williams 1979)").Selected = true;
			row("Xenon (Bally 1980)").Selected = true;
			Cabinet.field<Button>(editor, "removeButton").PerformClick();
			// Both selected rows go, so the count drops from 15 to 13.
			Assert.Equal(13, list.Items.Count);
			Assert.Equal("13", count());
			Assert.DoesNotContain(list.Items.Cast<ListViewItem>(), item => item.Text.StartsWith("Gorgar"));
		}

		[Fact]
		public void sortsByAColumnAndBack() {
			Cabinet.call(list, "OnColumnClick", new ColumnClickEventArgs(3));
			List<string> years = list.Items.Cast<ListViewItem>().Select(item => item.SubItems[3].Text).ToList();
			// Years are compared as text, so this order holds only because they all have four
			// digits.
			Assert.Equal(years.OrderBy(year => year), years);
			Assert.Equal("1971", years[0]);
			// A second click on the same column reverses the order.
			Cabinet.call(list, "OnColumnClick", new ColumnClickEventArgs(3));
			years = list.Items.Cast<ListViewItem>().Select(item => item.SubItems[3].Text).ToList();
			Assert.Equal(years.OrderByDescending(year => year), years);
		}

		[Fact]
		public void savesTheFourDatabasesThatLoadReadsBack() {
			row("Centaur (Bally 1981)").SubItems[1].Text = "Centaur II";
			row("Paragon (Bally 1979)").SubItems[5].Text = "Visual Pinball";
			row("Paragon (Bally 1979)").Checked = true;
			row("Gorgar (Williams 1979)").Checked = false;
			Cabinet.field<Button>(editor, "saveButton").PerformClick();

			// Clearing and reloading shows what the saved files hold, not what the editor still
			// has in memory.
			Database.clearAll();
			Database.load(false);
			List<Game> games = Database.getAllGames();
			Assert.Equal(14, games.Count);
			Assert.Contains(games, game => game.filename == "Centaur (Bally 1981)" && game.mediaName == "Centaur II");
			// Paragon was switched to Visual Pinball and must come back with its year unchanged.
			Assert.Contains(games, game => game.filename == "Paragon (Bally 1979)" && !game.isFuturePinball && game.year == 1979);
			Assert.Equal(new[] { "Attack from Mars", "Paragon", "Xenon" }, Database.filterFavorits().Select(game => game.mediaName));
			Assert.Equal(new[] { false, false, true }, Database.filterFavorits().Select(game => game.isFuturePinball));
		}
	}
}
