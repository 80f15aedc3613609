using System;
using System.Drawing;
using System.Windows.Forms;

namespace PinSelect {
	/// <summary>
	/// Event that is arised when the user clicks a ListViewEx SubItem.
	/// </summary>
	public delegate void SubItemEventHandler(object sender, SubItemEventArgs e);

	/// <summary>
	/// Event that is arised when a ListViewEx SubItem ends editing.
	/// </summary>
	public delegate void SubItemEndEditingEventHandler(object sender, SubItemEndEditingEventArgs e);

	/// <summary>
	/// ListView in details view whose cells are edited in place by a control laid over the cell.
	/// </summary>
	public class ListViewEx : ListView {
		private Control editingControl = null;
		private ListViewItem editItem;
		private int editSubItem;
		private ListViewItem checkKept = null;
		private bool restoringCheck = false;

		/// <summary>
		/// Raise SubItemClicked on a double click instead of a single click.
		/// </summary>
		public bool DoubleClickActivation { get; set; }

		public event SubItemEventHandler SubItemClicked;
		public event SubItemEndEditingEventHandler SubItemEndEditing;

		public ListViewEx() {
			View = View.Details;
			FullRowSelect = true;
		}

		protected override void OnMouseClick(MouseEventArgs e) {
			base.OnMouseClick(e);
			if (!DoubleClickActivation) clickCell(e.Location);
		}

		protected override void OnMouseDoubleClick(MouseEventArgs e) {
			base.OnMouseDoubleClick(e);
			if (DoubleClickActivation) clickCell(e.Location);
		}

		/// <summary>
		/// Raises SubItemClicked for the row and column under the given point, if any.
		/// </summary>
		private void clickCell(Point location) {
			ListViewItem item = GetItemAt(location.X, location.Y);
			if (item == null || SubItemClicked == null) return;
			for (int column = 0; column < Columns.Count; column++) {
				if (location.X < cellBounds(item, column).Right) {
					SubItemClicked(this, new SubItemEventArgs(item, column));
					return;
				}
			}
		}

		/// <summary>
		/// The cell of a row in a column, in the list's client coordinates.
		/// </summary>
		private Rectangle cellBounds(ListViewItem item, int column) {
			Rectangle cell = item.GetBounds(ItemBoundsPortion.Entire);
			for (int i = 0; i < column; i++) {
				cell.X += Columns[i].Width;
			}
			cell.Width = Columns[column].Width;
			return cell;
		}

		/// <summary>
		/// Lays the control over a cell with the cell's text and focuses it. Enter or leaving the
		/// control ends the edit keeping the change, Escape ends it without.
		/// </summary>
		public void StartEditing(Control c, ListViewItem item, int subItem) {
			EndEditing(true);
			c.Bounds = c.Parent.RectangleToClient(RectangleToScreen(cellBounds(item, subItem)));
			c.Text = item.SubItems[subItem].Text;
			c.Visible = true;
			c.BringToFront();
			c.Focus();
			editItem = item;
			editSubItem = subItem;
			editingControl = c;
			c.KeyDown += editingControl_KeyDown;
			c.Leave += editingControl_Leave;
		}

		/// <summary>
		/// Ends an edit, raising SubItemEndEditing; unless cancelled, the text is written into the
		/// cell.
		/// </summary>
		public void EndEditing(bool acceptChanges) {
			if (editingControl == null) return;
			Control c = editingControl;
			editingControl = null;
			c.KeyDown -= editingControl_KeyDown;
			c.Leave -= editingControl_Leave;
			string text = acceptChanges ? c.Text : editItem.SubItems[editSubItem].Text;
			SubItemEndEditingEventArgs e = new SubItemEndEditingEventArgs(editItem, editSubItem, text, !acceptChanges);
			if (SubItemEndEditing != null) SubItemEndEditing(this, e);
			if (!e.Cancel) editItem.SubItems[editSubItem].Text = e.DisplayText;
			c.Visible = false;
			Focus();
		}

		/// <summary>
		/// Mono changes the check state even where an ItemCheck handler kept the current one;
		/// OnItemChecked puts it back, as Windows keeps it.
		/// </summary>
		protected override void OnItemCheck(ItemCheckEventArgs ice) {
			base.OnItemCheck(ice);
			if (!restoringCheck) checkKept = ice.NewValue == ice.CurrentValue ? Items[ice.Index] : null;
		}

		protected override void OnItemChecked(ItemCheckedEventArgs e) {
			if (e.Item == checkKept && !restoringCheck) {
				restoringCheck = true;
				e.Item.Checked = !e.Item.Checked;
				restoringCheck = false;
				checkKept = null;
				return;
			}
			base.OnItemChecked(e);
		}

		private void editingControl_KeyDown(object sender, KeyEventArgs e) {
			if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Escape) {
				e.SuppressKeyPress = true;
				EndEditing(e.KeyCode == Keys.Enter);
			}
		}

		private void editingControl_Leave(object sender, EventArgs e) {
			EndEditing(true);
		}
	}
}
