/*
 * Adds to the subitem event data the text shown when editing ends and a cancel flag. Handlers can
 * change both while handling the event.
 */
using System;
using System.Windows.Forms;

namespace PinSelect
{
	/// <summary>
	/// EventArgs for finishin Subitem Editting
	/// </summary>
	public class SubItemEndEditingEventArgs : SubItemEventArgs
	{
		private string _text = string.Empty;
		/// <summary>
		/// The constructor always overwrites both defaults, so Cancel starts as whatever value the
		/// raiser passes, not as true.
		/// </summary>
		private bool _cancel = true;
 
		/// <summary>
		/// Initialised a new instance of the SubItemEndEditingEventArgs class using the specified item and subitem
		/// </summary>
		/// <param name="subItem">The index of the subitem that raised the event</param>
		/// <param name="item">The item associated with the event</param>
		/// <param name="display">The displayed text of the subitem</param>
		/// <param name="cancel">The cancel status of the event</param>
		public SubItemEndEditingEventArgs(ListViewItem item, int subItem, string display, bool cancel) : base(item, subItem)
		{
			_text = display;
			_cancel = cancel;
		}

		/// <summary>
		/// Gets the text content of the subitrm that raised the event
		/// </summary>
        public string DisplayText
		{ 
			get { return _text; }
			// A handler can overwrite this text, and later reads of DisplayText return the new
			// value.
			set{_text = value;}
		}

		/// <summary>
		/// Gets or Sets the cancel state of the event
		/// </summary>
        public bool Cancel
		{ 
			get { return _cancel; }
			set{_cancel = value;}
		}
	
	}  // subitemend editting class

}  // end namespace
