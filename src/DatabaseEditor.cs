using System;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;

namespace PinSelect {
	/// <summary>
	/// GUI that allow easy editing of pinball database.
	/// </summary>
	public partial class DatabaseEditor : Form {
		/// <summary>
		/// Default constructor.
		/// </summary>
		public DatabaseEditor() {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			sorter = new ColumnSorter();

			//
			// Initialize ListView
			//
			this.SuspendLayout();
			this.gameListView.Anchor = AnchorStyles.Bottom 
				| AnchorStyles.Left;
			this.gameListView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom 
				| AnchorStyles.Left 
				| AnchorStyles.Right;
			this.gameListView.Location = new Point(12, 12);
			this.gameListView.Size = new Size(730, 418);
			this.gameListView.TabIndex = 2;
			this.gameListView.UseCompatibleStateImageBehavior = false;
			this.gameListView.Columns.Add("Filename", 200, 
				HorizontalAlignment.Left);
			this.gameListView.Columns.Add("Description", 200, 
				HorizontalAlignment.Left);
			this.gameListView.Columns.Add("Manufacturer", 120, 
				HorizontalAlignment.Left);
			this.gameListView.Columns.Add("Year", 50, 
				HorizontalAlignment.Left);
			this.gameListView.Columns.Add("Type", 50, 
				HorizontalAlignment.Left);
			this.gameListView.Columns.Add("Simulator", 80, 
				HorizontalAlignment.Left);

			//
			// Initialize controls used to edit elements in ListView
			//
			this.simCombo.Items.Add("Future Pinball");
			this.simCombo.Items.Add("Visual Pinball");

			this.filenameTextBox.Visible = false;
			this.Controls.Add(this.filenameTextBox);

			this.descriptionTextBox.Visible = false;
			this.Controls.Add(this.descriptionTextBox);

			this.manufacturerTextBox.Visible = false;
			this.Controls.Add(this.manufacturerTextBox);

			this.yearTextBox.Visible = false;
			this.Controls.Add(this.yearTextBox);

			this.typeTextBox.Visible = false;
			this.Controls.Add(this.typeTextBox);

			this.simCombo.Visible = false;
			this.Controls.Add(this.simCombo);

			this.Controls.Add(this.gameListView);
			this.ResumeLayout(false);

			//
			// Additional settings for ListView
			//
			this.gameListView.DoubleClickActivation = true;
			this.gameListView.MultiSelect = true;
			this.gameListView.GridLines = true;
			this.gameListView.CheckBoxes = true;
			this.gameListView.SubItemClicked += 
				new SubItemEventHandler(gameListView_SubItemClicked);
			this.gameListView.MouseDown +=
				new MouseEventHandler(gameListView_MouseDown);
			this.gameListView.MouseUp +=
				new MouseEventHandler(gameListView_MouseUp);
			this.gameListView.ItemCheck += 
				new ItemCheckEventHandler(gameListView_ItemCheck);
			this.gameListView.SubItemEndEditing += 
				new SubItemEndEditingEventHandler(gameListView_SubItemEndEditing);
			this.gameListView.ColumnClick +=
				new ColumnClickEventHandler(this.gameListView_ColumnClick);
			this.gameListView.Sorting = SortOrder.Ascending;
			this.gameListView.ListViewItemSorter = sorter;
			this.simCombo.SelectedIndexChanged += 
				new EventHandler(control_SelectedValueChanged);

			//
			// Assign an editing control to each column
			//
			editors = new Control[] {
				this.filenameTextBox,
				this.descriptionTextBox,
				this.manufacturerTextBox,
				this.yearTextBox,
				this.typeTextBox,
				this.simCombo
			};

			//
			// Get games from database
			//
			Database.load(false);
			List<Game> games = Database.getAllGames();
			List<Game> favorites = Database.filterFavorits();

			//
			// Add games to ListView
			//
			this.gameListView.BeginUpdate();
			foreach (Game g in games) {
				ListViewItem item = new ListViewItem(g.filename);
				item.SubItems.Add(g.mediaName);
				item.SubItems.Add(g.manufacturer);
				item.SubItems.Add(g.year.ToString());
				item.SubItems.Add(g.type);
				item.SubItems.Add(g.pinballType);

				//
				// Check if game is also in favorite database
				//
				foreach (Game f in favorites) {
					if (f.filename == g.filename) {
						item.Checked = true;
						break;
					}
				}

				this.gameListView.Items.Add(item);
			}
			this.gameListView.EndUpdate();

			//
			// Update label that shows number of games
			//
			this.tablesTotalLabel.Text = this.gameListView.Items.Count.ToString();
		}

		/// <summary>
		/// Delegate that handles events that occur when the user
		/// clicks on a ListView item.
		/// </summary>
		/// <param name="sender">Object that sent the event.</param>
		/// <param name="e">Event arguments.</param>
		void gameListView_SubItemClicked(Object sender, SubItemEventArgs e) {
			//
			// Start editing with the appropriate control
			//
			this.gameListView.StartEditing(editors[e.SubItem], e.Item, e.SubItem);
		}

		/// <summary>
		/// Delegate that handles events that occur when the user
		/// presses the mouse button over a ListView item.
		/// </summary>
		/// <param name="sender">Object that sent the event.</param>
		/// <param name="e">Event arguments.</param>
		private void gameListView_MouseDown(Object sender, MouseEventArgs e) {
			//
			// Inhibit auto check on double click
			//
			inhibitAutoCheck = true;
		}

		/// <summary>
		/// Delegate that handles events that occur when the user
		/// releases the mouse button over a ListView item.
		/// </summary>
		/// <param name="sender">Object that sent the event.</param>
		/// <param name="e">Event arguments.</param>
		private void gameListView_MouseUp(Object sender, MouseEventArgs e) {
			//
			// Enable auto check on double click
			//
			inhibitAutoCheck = false;
		}

		/// <summary>
		/// Delegate that handles events that occur when the check
		/// state of a ListView item is about to change.
		/// </summary>
		/// <param name="sender">Object that sent the event.</param>
		/// <param name="e">Event arguments.</param>
		private void gameListView_ItemCheck(object sender, ItemCheckEventArgs e) {
			if (inhibitAutoCheck == true) {
				e.NewValue = e.CurrentValue;
			}
		}

		/// <summary>
		/// Delegate that handles events that occur when a 
		/// selected value of ListView element was changed.
		/// </summary>
		/// <param name="sender">Object that sent the event.</param>
		/// <param name="e">Event arguments.</param>
		private void control_SelectedValueChanged(object sender, EventArgs e) {
			this.gameListView.EndEditing(true);
		}

		/// <summary>
		/// Delegate that handles events that occur when editing
		/// of ListView element is ready.
		/// </summary>
		/// <param name="sender">Object that sent the event.</param>
		/// <param name="e">Event arguments.</param>
		private void gameListView_SubItemEndEditing(object sender, SubItemEndEditingEventArgs e) {
			if (e.SubItem == 6) {
				if (e.Item.Checked == true) {
					e.Item.Checked = true;
				}
				else {
					e.Item.Checked = false;
				}
			}
		}

		/// <summary>
		/// Delegate that handles events that occur when the user
		/// clicks the &quot;Add&quot; button. 
		/// </summary>
		/// <param name="sender">Object that sent the event.</param>
		/// <param name="e">Event arguments.</param>
		private void addButton_Click(object sender, EventArgs e) {
			ListViewItem item = new ListViewItem("unknown");
			item.SubItems.Add("unknown");
			item.SubItems.Add("unknown");
			item.SubItems.Add("1900");
			item.SubItems.Add("SS");
			item.SubItems.Add("Visual Pinball");
			item.SubItems.Add("");

			this.gameListView.Items.Add(item);

			//
			// Update label that shows number of games
			//
			this.tablesTotalLabel.Text = this.gameListView.Items.Count.ToString();
		}

		/// <summary>
		/// Delegate that handles events that occur when the user
		/// clicks the &quot;Remove&quot; button. 
		/// </summary>
		/// <param name="sender">Object that sent the event.</param>
		/// <param name="e">Event arguments.</param>
		private void removeButton_Click(object sender, EventArgs e) {
			this.gameListView.BeginUpdate();
			foreach (ListViewItem item in this.gameListView.SelectedItems) {
				this.gameListView.Items.Remove(item);
			}
			this.gameListView.EndUpdate();

			//
			// Update label that shows number of games
			//
			this.tablesTotalLabel.Text = this.gameListView.Items.Count.ToString();
		}

		/// <summary>
		/// Saves content of ListView to a database file.
		/// </summary>
		/// <param name="visualPinball">Save to Visual Pinball database?</param>
		/// <param name="favorites">Save to favorites database?</param>
		private void saveXml(bool visualPinball, bool favorites) {
			//
			// Create document and a root element
			//
			XmlDocument doc = new XmlDocument();
			doc.LoadXml("<?xml version=\"1.0\" standalone=\"yes\"?><menu></menu>");
			XmlElement root = doc.DocumentElement;

			//
			// Iterate over all games in the ListView
			//
			foreach (ListViewItem item in this.gameListView.Items) {
				//
				// Depending on parameters save game to the right database
				//
				if ((visualPinball == true && item.SubItems[5].Text == "Future Pinball") || 
					(visualPinball == false && item.SubItems[5].Text == "Visual Pinball")) {
					continue;
				}

				//
				// Check if favorites should be saved from the Visual Pinball
				// or Future Pinball database.
				//
				if (favorites == true && item.Checked == false) {
					continue;
				}

				//
				// Save to the database
				//
				XmlElement new_game = doc.CreateElement("game");
				new_game.SetAttribute("name", item.Text);

				XmlElement des_elem = doc.CreateElement("description");
				XmlText des_text = doc.CreateTextNode(item.SubItems[1].Text);
				des_elem.AppendChild(des_text);
				new_game.AppendChild(des_elem);

				XmlElement man_elem = doc.CreateElement("manufacturer");
				XmlText man_text = doc.CreateTextNode(item.SubItems[2].Text);
				man_elem.AppendChild(man_text);
				new_game.AppendChild(man_elem);

				XmlElement year_elem = doc.CreateElement("year");
				XmlText year_text = doc.CreateTextNode(item.SubItems[3].Text);
				year_elem.AppendChild(year_text);
				new_game.AppendChild(year_elem);

				XmlElement type_elem = doc.CreateElement("type");
				XmlText type_text = doc.CreateTextNode(item.SubItems[4].Text);
				type_elem.AppendChild(type_text);
				new_game.AppendChild(type_elem);

				//
				// Add to list in database or root element
				//
				if (root != null) {
					root.AppendChild(new_game);
				}
			}

			//
			// Save database to the hard drive
			//
			if (visualPinball == true) {
				if (favorites == false) {
					doc.Save(@".\Databases\Visual Pinball\Visual Pinball.xml");
				}
				else {
					doc.Save(@".\Databases\Visual Pinball\Favorites.xml");
				}
			}
			else {
				if (favorites == false) {
					doc.Save(@".\Databases\Future Pinball\Future Pinball.xml");
				}
				else {
					doc.Save(@".\Databases\Future Pinball\Favorites.xml");
				}
			}
		}

		/// <summary>
		/// Delegate that handles events that occur when the user
		/// clicks the &quot;Save&quot; button. 
		/// </summary>
		/// <param name="sender">Object that sent the event.</param>
		/// <param name="e">Event arguments.</param>
		private void saveButton_Click(object sender, EventArgs e) {
			this.saveXml(true, false);
			this.saveXml(true, true);
			this.saveXml(false, false);
			this.saveXml(false, true);
		}

		private ListViewEx gameListView = new ListViewEx();
		private readonly Control[] editors;
		private ComboBox simCombo = new ComboBox();
		private TextBox filenameTextBox = new TextBox();
		private TextBox descriptionTextBox = new TextBox();
		private TextBox manufacturerTextBox = new TextBox();
		private TextBox yearTextBox = new TextBox();
		private TextBox typeTextBox = new TextBox();
		private ColumnSorter sorter;
		private bool inhibitAutoCheck = false;

		/// <summary>
		/// Delegate that handles events that occur when the
		/// form is closing.
		/// </summary>
		/// <param name="sender">Object that sent the event.</param>
		/// <param name="e">Event arguments.</param>
		private void DatabaseEditor_FormClosing(object sender, FormClosingEventArgs e) {
			Database.clearAll();
		}

		/// <summary>
		/// Delegate that handles events that occur when the user
		/// clicks a column of the ListView
		/// </summary>
		/// <param name="sender">Object that sent the event.</param>
		/// <param name="e">Event arguments.</param>
		private void gameListView_ColumnClick(object sender, ColumnClickEventArgs e) {
			//
			// Inverse sort order if column did not change
			//
			if (e.Column == sorter.SortColumn) {
				if (sorter.Order == SortOrder.Ascending) {
					sorter.Order = SortOrder.Descending;
				}
				else {
					sorter.Order = SortOrder.Ascending;
				}
			}
			else {
				sorter.SortColumn = e.Column;
				sorter.Order = SortOrder.Ascending;
			}

			this.gameListView.Sort();
		}
	}
}
