/*
 * Plays MP3 files through Windows MCI string commands under the single alias "MediaFile", so one
 * track is open at a time. StartPlay lists fileFolder recursively, starts a random or the next
 * track, and starts a two-second timer that moves on whenever the status no longer reads
 * "playing". The static settings are shared by every instance. If the folder cannot be listed,
 * activatePlayer turns off and the play methods do nothing.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Threading;

namespace PinSelect {
	class Mp3Player {
		[DllImport("winmm.dll", EntryPoint = "mciSendString")]
		private static extern long mciSendString(string strCommand,
			StringBuilder strReturn, int iReturnLength, IntPtr hwndCallback);

		private string _command;
		private bool isOpen;
		private string[] fileList;
		public static bool loopMode = false;
		public static bool activatePlayer = true;
		public static bool tableMusic = false;
		public static bool randomPlay = true;
		public static string fileFolder = "";
		public int currentMp3Index;
		/// <summary>
		/// Seeded from the first eight hex digits of a new Guid. Values such as "FFFFFFFF" parse as
		/// negative, and Random then uses the absolute value.
		/// </summary>
		private System.Random theRandom = new Random(int.Parse(Guid.NewGuid().ToString().Substring(0, 8), System.Globalization.NumberStyles.HexNumber));
		private System.Windows.Forms.Timer playCheckTimer = new System.Windows.Forms.Timer();

		public void Close() {
			_command = "close MediaFile";
			mciSendString(_command, null, 0, IntPtr.Zero);
			isOpen = false;
		}
		/// <summary>
		/// Quoting the path allows spaces. A playing track is stopped first and the thread sleeps
		/// half a second, which blocks the UI thread when this is reached from the timer.
		/// </summary>
		public void Open(string sFileName) {
			if(isPlaying()) {
				Stop();
				System.Threading.Thread.Sleep(500);
			}
			_command = "open \"" + sFileName + "\" type mpegvideo alias MediaFile";
			mciSendString(_command, null, 0, IntPtr.Zero);
			isOpen = true;

		}
		public void Stop() {
			_command = "stop MediaFile";
			mciSendString(_command, null, 0, IntPtr.Zero);
			Close();
		}
		/// <summary>
		/// With REPEAT the status stays "playing", so the timer never moves past a looped track.
		/// </summary>
		public void Play(bool loop) {
			if(isOpen) { //just to make sure we have a file loaded
				_command = "play MediaFile";
				if(loop) _command = _command + " REPEAT";
				mciSendString(_command, null, 0, IntPtr.Zero);
			}
		}
		public void setVolume(int _volume) {
			// Converts a percentage to the 0 to 1000 scale: 55 becomes 550.
			int v = (1000 * _volume) / 100; /* MP3 volume ranges from 0-1000 */
			_command = "setaudio MediaFile volume to " + v.ToString();
			mciSendString(_command, null, 0, IntPtr.Zero);
		}
		public void getFileList() {
			try {
				fileList = System.IO.Directory.GetFiles(fileFolder, "*.mp3", System.IO.SearchOption.AllDirectories);
			} catch(Exception) {
				activatePlayer = false;
			}
		}
		public void playNext() {
			if(!activatePlayer) return;
			if(randomPlay) {
				PlayRandomFromFolder();
				return;
			}
			// The index advances after opening and wraps, so three files play in the order 0, 1,
			// 2, 0.
			if(fileList.Length > 0) {
				Close();
				Open(fileList[currentMp3Index]);
				Play(loopMode);
				currentMp3Index++;
				/* loop player list */
				if(currentMp3Index == fileList.Length) currentMp3Index = 0;
			}
		}
		public void PlayRandomFromFolder() {
			if(!activatePlayer) return;
			if(fileList.Length > 0) {
				// The upper bound is exclusive, and the same file can be picked twice in a row.
				var random = theRandom.Next(0, fileList.Length);
				Close();
				Open(fileList[random]);
				Play(loopMode);
			}
		}
		public bool isPlaying() {
			StringBuilder strBuff = new StringBuilder();
			_command = "status MediaFile mode";
			mciSendString(_command, strBuff, 128, IntPtr.Zero);
			// Any other mode, such as "stopped" or an empty reply when nothing is open, counts as
			// not playing.
			if((strBuff.Length == 7) && (strBuff.ToString().Substring(0, 7) == "playing")) {
				return true;
			} else {
				return false;
			}
		}
		public void StartPlay() {
			if(!activatePlayer) return;
			/* get all mp3 files in folder */
			getFileList();
			if(randomPlay) {
				PlayRandomFromFolder();
			} else {
				playNext();
			}
			if(activatePlayer) {
				playCheckTimer.Interval = 2000;
				playCheckTimer.Tick += new EventHandler(playCheckTimer_Tick);
				playCheckTimer.Start();
			}
		}
		public void StopPlay() {
			playCheckTimer.Stop();
			Close();
		}
		private void playCheckTimer_Tick(object sender, EventArgs e) {
			if(!isPlaying()) {
				playNext();
			}
		}
	}
}
