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
}
