/*
 * Carries the list row and the column index of a subitem that changed, for handlers of subitem
 * events.
 */
using System;
using System.Windows.Forms;

namespace PinSelect
{
	/// <summary>
	/// Custom EventArgs to indicated which listviewitem subitem has changed
	/// </summary>
	public class SubItemEventArgs : EventArgs
	{
		private ListViewItem _item;
		/// <summary>
		/// The constructor always overwrites the -1, so SubItem returns whatever index was passed
		/// in, even a negative one.
		/// </summary>
		private int _subItemIndex = -1;

		/// <summary>
		/// Initialised a new instance of the SubItemEventArgs class using the specified item and subitem
		/// </summary>
		/// <param name="subItem">The index of the subitem that raised the event</param>
		/// <param name="item">The item associated with the event</param>
		public SubItemEventArgs(ListViewItem item, int subItem)
		{
			_subItemIndex = subItem;
			_item = item;
		}

		/// <summary>
		/// Gets the index of the subitem that raised the event
		/// </summary>
        public int SubItem
		{ 
			get { return _subItemIndex; }
		}

  		/// <summary>
		/// Gets the ListViewItem associated with the event
		/// </summary>
		public ListViewItem Item
		{ 
			get { return _item; }
		}
	
	}  // sub item class
}  // end namespace
