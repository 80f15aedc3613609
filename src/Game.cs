/*
 * Plain record for one table, filled by Database.loadGame.
 */
namespace PinSelect {
	public class Game {
		public string filename;
		public string mediaName;
		public string pinballType;
		public string manufacturer;
		public int year;
		public string type;
		public bool isFuturePinball;
	}
}
