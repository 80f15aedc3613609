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
		public static string enter() {
			string source = AppDomain.CurrentDomain.BaseDirectory;
			while (!Directory.Exists(Path.Combine(source, "stubs", "cabinet"))) source = Path.GetDirectoryName(source);
			source = Path.Combine(source, "stubs", "cabinet");
			string folder = Path.Combine(Path.GetTempPath(), "pinselect-" + Guid.NewGuid().ToString("N"));
			foreach (string dir in Directory.GetDirectories(source, "*", SearchOption.AllDirectories))
				Directory.CreateDirectory(dir.Replace(source, folder));
			foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
				File.Copy(file, file.Replace(source, folder));
			Directory.CreateDirectory(folder);
			Environment.CurrentDirectory = folder;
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

		public static void show(Form form) {
			form.Show();
			for (int i = 0; i < 10; i++) Application.DoEvents();
		}
	}
}
