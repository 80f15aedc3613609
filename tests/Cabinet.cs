using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PinSelect.Tests {
	/// <summary>
	/// A fresh copy of the stand-in cabinet in stubs/cabinet, made the working folder, with the
	/// database's shared lists emptied.
	/// </summary>
	static class Cabinet {
		public static string stubs;

		public static string enter() {
			string source = AppDomain.CurrentDomain.BaseDirectory;
			while (!Directory.Exists(Path.Combine(source, "stubs", "cabinet"))) source = Path.GetDirectoryName(source);
			stubs = Path.Combine(source, "stubs");
			source = Path.Combine(stubs, "cabinet");
			string folder = Path.Combine(Path.GetTempPath(), "pinselect-" + Guid.NewGuid().ToString("N"));
			foreach (string dir in Directory.GetDirectories(source, "*", SearchOption.AllDirectories))
				Directory.CreateDirectory(dir.Replace(source, folder));
			foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
				File.Copy(file, file.Replace(source, folder));
			Environment.CurrentDirectory = folder;
			Environment.SetEnvironmentVariable("WINMM_LOG", Path.Combine(folder, "winmm.log"));
			Environment.SetEnvironmentVariable("SIMULATOR_LOG", Path.Combine(folder, "simulator.log"));
			Database.clearAll();
			return folder;
		}

		public static T field<T>(object owner, string name) {
			Type type = owner as Type ?? owner.GetType();
			return (T)type.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner is Type ? null : owner);
		}

		public static void call(object owner, string method, params object[] args) {
			owner.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(owner, args);
		}

		/// <summary>
		/// Runs the message loop until the condition holds, ten seconds at the most.
		/// </summary>
		public static void waitFor(Func<bool> condition) {
			for (int i = 0; i < 200 && !condition(); i++) {
				Application.DoEvents();
				System.Threading.Thread.Sleep(50);
			}
		}

		/// <summary>
		/// The lines that a stand-in appended to its log in the working folder.
		/// </summary>
		public static string[] log(string name) {
			return File.Exists(name) ? File.ReadAllLines(name) : new string[0];
		}

		public static void show(Form form) {
			form.Show();
			for (int i = 0; i < 10; i++) Application.DoEvents();
		}
	}
}
