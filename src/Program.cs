/*
 * Runs the main screen, first showing the database editor as a modal dialog when the first
 * argument is /EDIT in any letter case.
 */
using System;
using System.Windows.Forms;
using Ini;

namespace PinSelect {
	static class Program {
		[STAThread]
		static void Main(string[] args) {
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			if(args.Length > 0 && args[0].ToUpper() == "/EDIT") {
				var dbs = new DatabaseEditor();
				dbs.ShowDialog();
			}
			Application.Run(new MainScreen());
		}
	}
}
