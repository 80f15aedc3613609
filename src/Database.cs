/*
 * Keeps an in-memory catalogue of pinball tables read from XML databases and hands out filtered,
 * sorted views of it. load reads the Visual Pinball and Future Pinball files chosen by the two
 * handle flags into allGames, and their favorites files into favorites, building each entry
 * through loadGame. Every filter method clears and refills the one shared filter list and returns
 * it. Most of them then call createCharacterList, whose per-letter table getGameIndexByCharacter
 * reads, so that table describes the last list passed to it. load only appends, so clearAll has to
 * run before loading again.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Xml;
using System.Windows.Forms;

namespace PinSelect {
	class Database {
		private static readonly XmlDocument xmlDoc = new XmlDocument();
		private static readonly List<Game> allGames = new List<Game>();
		private static readonly List<int> gameByCharacterList = new List<int>();
		/// <summary>
		/// Shared result buffer. Callers receive this same instance, so a list returned earlier
		/// changes when another filter runs.
		/// </summary>
		public static List<Game> filter = new List<Game>();
		public static List<Game> favorites = new List<Game>();
		/// <summary>
		/// filterByAlphaNumeric pastes each entry into a regex character class, so "0-9" acts as a
		/// digit range and "ABC" as a set of three letters.
		/// </summary>
		public static string[] filterAlphaNumeric = {"0-9", "ABC", "DEF", "GHI", "JKL", "MNO", "PQR", "STU", "VWX", "YZ"};
		public static bool handleFuturePinball = true;
		public static bool handleVisualPinball = true;
		/// <summary>
		/// Without this, a following load would append a second copy of every game. It also enables
		/// both table kinds again.
		/// </summary>
		public static void clearAll() {
			allGames.Clear();
			gameByCharacterList.Clear();
			filter.Clear();
			favorites.Clear();
			handleFuturePinball = true;
			handleVisualPinball = true;
		}
		/// <summary>
		/// List.Sort is not stable, so games sharing a year may change their relative order on
		/// every call.
		/// </summary>
		public static void useDateSorting(bool _value) {
			if(_value) {
				allGames.Sort(compareDate);
				favorites.Sort(compareDate);
				filter.Sort(compareDate);
			} else {
				allGames.Sort(compareGames);
				filter.Sort(compareGames);
				favorites.Sort(compareGames);
			}
		}
		public static void sortGames(List<Game> games, bool byDate) {
			if(byDate) {
				games.Sort(compareDate);
			} else {
				games.Sort(compareGames);
			}
		}
		/// <summary>
		/// The match is exact and case-sensitive. load clips manufacturer names to ten characters,
		/// so the argument must be the clipped form, which is what getAllManufacturer returns.
		/// </summary>
		public static List<Game> filterManufacturer(string manufacturer) {
			filter.Clear();
			foreach(var game in allGames) {
				if(game.manufacturer == manufacturer) {
					filter.Add(game);
				}
			}
			createCharacterList(filter);
			return filter;
		}
		/// <summary>
		/// decade is a starting year and the range is inclusive: 1980 keeps 1980 to 1989.
		/// getAllDecades yields text such as "1980's", which the caller has to turn back into this
		/// number.
		/// </summary>
		public static List<Game> filterDecade(int decade) {
			filter.Clear();
			foreach(var game in allGames) {
				if(game.year >= decade && game.year <= decade+9) {
					filter.Add(game);
				}
			}
			createCharacterList(filter);
			return filter;
		}
		public static List<Game> filterVPTables() {
			filter.Clear();
			foreach(var game in allGames) {
				if(!game.isFuturePinball) {
					filter.Add(game);
				}
			}
			createCharacterList(filter);
			return filter;
		}
		public static List<Game> filterEMTables() {
			filter.Clear();
			foreach(var game in allGames) {
				// Upper-casing makes "em" and "Em" match too. loadGame defaults type to "SS", so a
				// game without a TYPE entry lands in the SS filter.
				if(game.type.ToUpper() == "EM") {
					filter.Add(game);
				}
			}
			createCharacterList(filter);
			return filter;
		}
		public static List<Game> filterSSTables() {
			filter.Clear();
			foreach(var game in allGames) {
				if(game.type.ToUpper() == "SS") {
					filter.Add(game);
				}
			}
			createCharacterList(filter);
			return filter;
		}
		public static List<Game> filterFPTables() {
			filter.Clear();
			foreach(var game in allGames) {
				if(game.isFuturePinball) {
					filter.Add(game);
				}
			}
			createCharacterList(filter);
			return filter;
		}
		public static List<Game> filterFavorits() {
			createCharacterList(favorites);
			return favorites;
		}
		public static List<Game> getAllGames() {
			createCharacterList(allGames);
			return allGames;
		}
		/// <summary>
		/// This selects the same games as filterVPTables but does not rebuild the letter table,
		/// which keeps describing the list passed last.
		/// </summary>
		public static List<Game> getVPGames() {
			filter.Clear();
			foreach(var game in allGames) {
				if(!game.isFuturePinball) {
					filter.Add(game);
				}
			}
			return filter;
		}
		public static List<Game> getFPGames() {
			filter.Clear();
			foreach(var game in allGames) {
				if(game.isFuturePinball) {
					filter.Add(game);
				}
			}
			return filter;
		}
		public static List<Game> filterByAlphaNumeric(int filterIndex) {
			filter.Clear();
			// The pattern is anchored and case-sensitive. Index 1 gives "^[ABC]+", which matches
			// "Attack" but not "attack". An index outside 0 to 9 throws.
			Regex regex = new Regex("^[" + filterAlphaNumeric[filterIndex] + "]+");
			foreach(var game in allGames) {
				Match match = regex.Match(game.mediaName);
				if(match.Success) {
					filter.Add(game);
				}
			}

			createCharacterList(filter);
			return filter;
		}
		/// <summary>
		/// Returns distinct names in the order they first occur in allGames, unsorted.
		/// </summary>
		public static List<string> getAllManufacturer() {
			List<string> manufacturer = new List<string>();
			foreach(var game in allGames) {
				if(!manufacturer.Contains(game.manufacturer))
					manufacturer.Add(game.manufacturer);
			}
			return manufacturer;
		}
		private static int compareDecades(string decA, string decB) {
			return decA.CompareTo(decB);
		}
		public static List<string> getAllDecades() {
			List<string> decades = new List<string>();
			foreach(var game in allGames) {
				// Integer division drops the last digit: 1987 / 10 = 198, times 10 = 1980,
				// labelled "1980's".
				int offset = (game.year/10)*10;
				string text = offset.ToString()+"'s";
				if(!decades.Contains(text))
					decades.Add(text);
			}
			decades.Sort(compareDecades);
			return decades;
		}
		/// <summary>
		/// 'C' - 'A' = 2 selects the third entry. Lowercase letters, digits and anything outside A
		/// to Z give -1, as do letters that no game starts with.
		/// </summary>
		public static int getGameIndexByCharacter(char startChar, List<Game> gameList) {
			int idx = startChar - 'A';
			if(idx >= 0 && idx < gameByCharacterList.Count) {
				return gameByCharacterList[idx];
			} else {
				return -1;
			}
		}
		/// <summary>
		/// Fills 26 entries, one per letter, each the position of the first game in gameList whose
		/// upper-cased name starts with that letter, or -1. For ["Attack", "Bally", "Black"] the
		/// table starts 0, 1, -1. After sorting by name this marks where each letter's block
		/// begins.
		/// </summary>
		public static void createCharacterList(List<Game> gameList) {
			gameByCharacterList.Clear();
			for(int idx = 0;idx < "ABCDEFGHIJKLMNOPQRSTUVWXYZ".Length;idx++) {
				int j = 0;
				gameByCharacterList.Add(-1);
				foreach(var game in gameList) {
					if(game.mediaName.ToUpper().StartsWith("ABCDEFGHIJKLMNOPQRSTUVWXYZ"[idx].ToString())) {
						gameByCharacterList[idx] = j;
						break;
					}
					j++;
				}
			}
		}
		private static int compareGames(Game gameA, Game gameB) {
			return gameA.mediaName.CompareTo(gameB.mediaName);
		}
		private static int compareDate(Game gameA, Game gameB) {
			return gameA.year.CompareTo(gameB.year);
		}
		/// <summary>
		/// Starts from defaults that stay when a child is missing or empty. filename comes from the
		/// node's first attribute, whatever its name. Children are matched by tag name in any
		/// letter case, and a later duplicate overwrites an earlier one.
		/// </summary>
		public static Game loadGame(XmlNode media, bool isFuturePinball) {
			Game game = new Game();
			game.filename = "unknown";
			game.mediaName = "unknown";
			game.manufacturer = "Manuf.";
			game.year = 1900;
			game.type = "SS";
			if(isFuturePinball) {
				game.isFuturePinball = true;
				game.pinballType = "Future Pinball";
			} else {
				game.isFuturePinball = false;
				game.pinballType = "Visual Pinball";
			}
			if(media.Attributes.Count > 0)
				game.filename = media.Attributes[0].InnerText;

			System.Collections.IEnumerator myEnumerator = media.GetEnumerator();
			while(myEnumerator.MoveNext()) {
				XmlNode tmpNode = (XmlNode)myEnumerator.Current;
				if((tmpNode.Name.ToUpper() == "DESCRIPTION") && (tmpNode.InnerText != "")) {
					game.mediaName = tmpNode.InnerText;
				}
				if((tmpNode.Name.ToUpper() == "MANUFACTURER") && (tmpNode.InnerText != "")) {
					game.manufacturer = tmpNode.InnerText;
				}
				if((tmpNode.Name.ToUpper() == "YEAR") && (tmpNode.InnerText != "")) {
					try {
						game.year = Convert.ToInt32(tmpNode.InnerText);
					} catch(Exception) {
						// mediaName holds whatever has been read so far, so if YEAR comes before
						// DESCRIPTION the message names "unknown".
						MessageBox.Show("Year is not a number for game: "+game.mediaName, "Database issue", MessageBoxButtons.OK, MessageBoxIcon.Warning);
						game.year = 1900;
					}
				}
				if((tmpNode.Name.ToUpper() == "TYPE") && (tmpNode.InnerText != "")) {
					game.type = tmpNode.InnerText;
				}
			}
			// This check runs after the children so the warning can show the description.
			if(media.Attributes.Count == 0) {
				MessageBox.Show("XML token <game name=\"> is missing for game: "+game.mediaName, "Database issue", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			return game;
		}
		/// <summary>
		/// Main database files are not checked for existence. Any exception, such as a missing file
		/// or bad XML, ends the whole method with one message and keeps whatever was appended up to
		/// then.
		/// </summary>
		public static void load(bool _compareToDate) {
			try {
				// With no resolver, external resources such as DTDs referenced by the file are not
				// fetched.
				xmlDoc.XmlResolver = null;
				if(handleVisualPinball) {
					xmlDoc.Load(@".\Databases\Visual Pinball\Visual Pinball.xml");
					xmlDoc.GetElementsByTagName("description");
					foreach(XmlNode node in xmlDoc.DocumentElement.ChildNodes) {
						allGames.Add(loadGame(node,false));
					}
				}
				if(handleFuturePinball) {
					xmlDoc.Load(@".\Databases\Future Pinball\Future Pinball.xml");
					xmlDoc.GetElementsByTagName("description");
					foreach(XmlNode node in xmlDoc.DocumentElement.ChildNodes) {
						allGames.Add(loadGame(node,true));
					}
				}
				if(_compareToDate) allGames.Sort(compareDate); else allGames.Sort(compareGames);
				/* truncate strings */
				foreach(var game in allGames) {
					string temp = game.manufacturer;
					// Clipping to ten characters turns "Williams Electronics" into "Williams E".
					// Manufacturers sharing those ten characters then group together in the
					// filters.
					if(temp.Length > 10) game.manufacturer = temp.Substring(0, 10);
					temp = game.type;
					if(temp.Length > 10) game.type = temp.Substring(0, 10);
				}
				if(handleVisualPinball) {
					// A missing favorites file only warns, unlike the main database, and loading
					// continues.
					if(!System.IO.File.Exists(".\\Databases\\Visual Pinball\\Favorites.xml")) {
						MessageBox.Show("Couldn't find FAVORITES.XML under .\\Databases\\Visual Pinball\\");
					} else {
						xmlDoc.Load(@".\Databases\Visual Pinball\Favorites.xml");
						xmlDoc.GetElementsByTagName("description");
						foreach(XmlNode node in xmlDoc.DocumentElement.ChildNodes) {
							favorites.Add(loadGame(node,false));
						}
					}
				}
				if(handleFuturePinball) {
					if(!System.IO.File.Exists(".\\Databases\\Future Pinball\\Favorites.xml")) {
						MessageBox.Show("Couldn't find FAVORITES.XML under .\\Databases\\Future Pinball\\");
					} else {
						xmlDoc.Load(@".\Databases\Future Pinball\Favorites.xml");
						xmlDoc.GetElementsByTagName("description");
						foreach(XmlNode node in xmlDoc.DocumentElement.ChildNodes) {
							favorites.Add(loadGame(node,true));
						}
					}
				}
				/* truncate strings */
				foreach(var game in favorites) {
					string temp = game.manufacturer;
					if(temp.Length > 10) game.manufacturer = temp.Substring(0, 10);
					temp = game.type;
					if(temp.Length > 10) game.type = temp.Substring(0, 10);
				}
				if(_compareToDate) favorites.Sort(compareDate); else favorites.Sort(compareGames);
			} catch(Exception e) {
				MessageBox.Show("Error loading database: "+e);
			}
		}
	}
}
