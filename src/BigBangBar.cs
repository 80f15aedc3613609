using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace PinSelect {
	/// <summary>
	/// Draws big bang bar with icons.
	/// </summary>
	internal class BigBangBar {
		static List<WheelIcon> icons = new List<WheelIcon>();

		static float NORMAL_SCALE = 0.4f;
		static float SELECTION_SCALE = 1.0f;
		static int SELECTION_OFFSET = 150;
		static int EDGE_OFFSET = 100;
		static int NORMAL_OFFSET = 10;

		static int factor = -1;

		static int iconX = 0;
		static int iconY = 0;

		static int counter;

		public static int barTextureWidth = 400;

		// bar attributes
		static ColorMatrix shadowColorMatrix = new ColorMatrix();

		public static int spacer = 400; // spacer between floating icons

		public static Bitmap barTexture = null;

		static Rectangle barRectangle;
		static Rectangle shadowRectangle;

		static int playfieldWidth;
		static int playfieldHeight;

		public static int barOffset = 0; // no offset is needed for big bang bar

		public static string vpWheelImagePath;
		public static string fpWheelImagePath;

		public static bool debugMode = false;

		/// <summary>
		/// Sets ration in which playfield is displayed on the screen.
		/// </summary>
		/// <param name="_playfieldWidth">Width of playfield</param>
		/// <param name="_playfieldHeight">Height of playfield</param>
		public static void setRatio(int _playfieldWidth, int _playfieldHeight) {
			playfieldWidth = _playfieldWidth;
			playfieldHeight = _playfieldHeight;
				
			spacer = (int)(playfieldWidth * 0.13020833F);
		}

		/// <summary>
		/// Flip image in horizontal and/or vertical direction
		/// </summary>
		/// <param name="source">Source image.</param>
		/// <param name="horizontal">flip image horizontally?</param>
		/// <param name="vertical">flip image vertically?</param>
		/// <returns>Flipped image</returns>
		private static Bitmap flip(Bitmap source, bool vertical, bool horizontal) {
			// wrap source and a new destination into buffered bitmap classes
			BufferedBitmap srcBuf = new BufferedBitmap(source);
			BufferedBitmap dstBuf = new BufferedBitmap(source.Width, source.Height, source.PixelFormat);

			srcBuf.LockBitmap();
			dstBuf.LockBitmap();

			// loop over all pixels...
			for (int y = 0; y < source.Height; y++) {
				for (int x = 0; x < source.Width; x++) {
					int px = x;
					int py = y;
					// flip vertically?
					if (vertical == true) {
						py = source.Height - 1 - y;
					}

					// flip horizontally?
					if (horizontal == true) {
						px = source.Width - 1 - x;
					}

					PixelData pixel = srcBuf.GetPixel(px, py);

					// set destination pixel
					dstBuf.SetPixel(x, y, pixel);
				}
			}

			srcBuf.UnlockBitmap();
			dstBuf.UnlockBitmap();

			return dstBuf.Bitmap;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public BigBangBar(bool _flipScreen, string textureFilename) {
			// load bar texture
			try {
				barTexture = new Bitmap(textureFilename);
			}
			catch (Exception e) {
				barTexture = new Bitmap(400, 400);
			    if (debugMode)
			    {
                    MessageBox.Show("Error can't load \"" + textureFilename + "\" Exception: " + e.ToString());
			    }
			}

			// initialize shadow color matrix
			shadowColorMatrix.Matrix00 = -1.0f;
			shadowColorMatrix.Matrix11 = -1.0f;
			shadowColorMatrix.Matrix22 = -1.0f;

			// initialize icon coordinates
			iconY = WheelIcon.MAX_WIDTH / 2 + 30;

			if (barTextureWidth == 0) {
				barTextureWidth = barTexture.Width;
			}

			// scale icons according to bar texture width
			float ratio = 400.0f / barTextureWidth;

			NORMAL_SCALE /= ratio;
			SELECTION_SCALE /= ratio;
			SELECTION_OFFSET = (int)(SELECTION_OFFSET / ratio);
			EDGE_OFFSET = (int)(EDGE_OFFSET / ratio);
			NORMAL_OFFSET = (int)(NORMAL_OFFSET / ratio);
			barOffset = (int)(barOffset / ratio);

			if (_flipScreen == false) {
				factor = 1;
				iconX = barTextureWidth / 2 + barOffset;
				barRectangle = new Rectangle(barOffset, 0, barTextureWidth, playfieldHeight);
				shadowRectangle = new Rectangle(barOffset-15, 0, barTextureWidth, playfieldHeight);
				barTexture = flip(barTexture, false, true);
			}
			else {
				iconX = playfieldWidth - (barTextureWidth / 2 + barOffset);
				barRectangle = new Rectangle(playfieldWidth - (barTextureWidth + barOffset), 0, barTextureWidth, playfieldHeight);
				shadowRectangle = new Rectangle(playfieldWidth - (barTextureWidth + barOffset)+15, 0, barTextureWidth, playfieldHeight);

			}
		}

		/// <summary>
		/// Loads all icons for the entire bar.
		/// </summary>
		/// <param name="_index">Index of the currently selected game.</param>
		/// <returns>True on success, false otherwise.</returns>
		public static bool loadAllIcons(int _index, List<Game> allGames) {
			// reset counter
			counter = 0;

			// calculate indices of games backward
			int index_Mm2 = _index - 2;
			if (index_Mm2 < 0) index_Mm2 += allGames.Count;
			if (index_Mm2 >= allGames.Count) index_Mm2 -= allGames.Count;
			if (index_Mm2 < 0) index_Mm2 = 0;

			int index_Mm1 = _index - 1;
			if (index_Mm1 < 0) index_Mm1 += allGames.Count;
			if (index_Mm1 >= allGames.Count) index_Mm1 -= allGames.Count;
			if (index_Mm1 < 0) index_Mm1 = 0;

			// calculate index of the selected game
			int index_0 = _index;
			if (index_0 < 0) index_0 += allGames.Count;
			if (index_0 >= allGames.Count) index_0 -= allGames.Count;
			if (index_0 < 0) index_0 = 0;

			// calculate indices of games forward
			int index_Pp1 = _index + 1;
			if (index_Pp1 < 0) index_Pp1 += allGames.Count;
			if (index_Pp1 >= allGames.Count) index_Pp1 -= allGames.Count;
			if (index_Pp1 < 0) index_Pp1 = 0;

			int index_Pp2 = _index + 2;
			if (index_Pp2 < 0) index_Pp2 += allGames.Count;
			if (index_Pp2 >= allGames.Count) index_Pp2 -= allGames.Count;

			// dispose old icons
			for (int i = 0; i < icons.Count; i++) {
				icons[i].dispose();
			}
			icons.Clear();

			if (allGames.Count == 1) {
				WheelIcon dummy_icon1 = new WheelIcon();
				dummy_icon1.load("dummy123.png");
				icons.Add(dummy_icon1);

				WheelIcon dummy_icon2 = new WheelIcon();
				dummy_icon2.load("dummy123.png");
				icons.Add(dummy_icon2);

				WheelIcon active_icon0 = new WheelIcon();
				if (allGames[index_0].isFuturePinball == true) {
					active_icon0.load(fpWheelImagePath + allGames[index_0].mediaName + ".png");
				}
				else {
					active_icon0.load(vpWheelImagePath + allGames[index_0].mediaName + ".png");
				}
				icons.Add(active_icon0);

				WheelIcon dummy_icon3 = new WheelIcon();
				dummy_icon3.load("dummy123.png");
				icons.Add(dummy_icon3);

				WheelIcon dummy_icon4 = new WheelIcon();
				dummy_icon4.load("dummy123.png");
				icons.Add(dummy_icon4);
			}
			else {
				// add new icons loaded from database
				WheelIcon normal_icon1 = new WheelIcon();
				if (allGames[index_Mm2].isFuturePinball == true) {
					normal_icon1.load(fpWheelImagePath + allGames[index_Mm2].mediaName + ".png");
				}
				else {
					normal_icon1.load(vpWheelImagePath + allGames[index_Mm2].mediaName + ".png");
				}
				icons.Add(normal_icon1);

				WheelIcon normal_icon0 = new WheelIcon();
				if (allGames[index_Mm1].isFuturePinball == true) {
					normal_icon0.load(fpWheelImagePath + allGames[index_Mm1].mediaName + ".png");
				}
				else {
					normal_icon0.load(vpWheelImagePath + allGames[index_Mm1].mediaName + ".png");
				}
				icons.Add(normal_icon0);

				WheelIcon active_icon0 = new WheelIcon();
				if (allGames[index_0].isFuturePinball == true) {
					active_icon0.load(fpWheelImagePath + allGames[index_0].mediaName + ".png");
				}
				else {
					active_icon0.load(vpWheelImagePath + allGames[index_0].mediaName + ".png");
				}
				icons.Add(active_icon0);

				WheelIcon normal_icon3 = new WheelIcon();
				if (allGames[index_Pp1].isFuturePinball == true) {
					normal_icon3.load(fpWheelImagePath + allGames[index_Pp1].mediaName + ".png");
				}
				else {
					normal_icon3.load(vpWheelImagePath + allGames[index_Pp1].mediaName + ".png");
				}
				icons.Add(normal_icon3);

				WheelIcon normal_icon4 = new WheelIcon();
				if (allGames[index_Pp2].isFuturePinball == true) {
					normal_icon4.load(fpWheelImagePath + allGames[index_Pp2].mediaName + ".png");
				}
				else {
					normal_icon4.load(vpWheelImagePath + allGames[index_Pp2].mediaName + ".png");
				}
				icons.Add(normal_icon4);
			}

			// initialise icons coordinates
			icons[2].posY = playfieldHeight / 2;
			icons[2].posX = iconX + factor * SELECTION_OFFSET;
			icons[2].scale = SELECTION_SCALE;

			icons[1].posY = icons[2].posY + spacer;
			icons[1].posX = iconX;
			icons[1].scale = NORMAL_SCALE;

			icons[0].posY = icons[2].posY + spacer * 2;
			icons[0].posX = iconX;
			icons[0].scale = NORMAL_SCALE;

			icons[3].posY = icons[2].posY - spacer;
			icons[1].posX = iconX;
			icons[3].scale = NORMAL_SCALE;

			icons[4].posY = icons[2].posY - spacer * 2;
			icons[4].posX = iconX;
			icons[4].scale = NORMAL_SCALE;

			return true;
		}

		/// <summary>
		/// Load next icon and update icons coordinates.
		/// </summary>
		/// <param name="_left">Load left icon or right icon?</param>
		/// <returns>True on success, false otherwise.</returns>
		public static bool loadNextIcon(int _index, bool _left, List<Game> allGames) {
			if (allGames.Count == 1) {
				return true;
			}

			List<WheelIcon> new_icons = new List<WheelIcon>();

			// reset counter
			counter = 0;

			if (_left == false) {
				// calculate index of next icon
				int index = _index + 2;
				if (index < 0) index += allGames.Count;
				if (index >= allGames.Count) index -= allGames.Count;

				// make copy of old icons
				for (int i = 1; i < icons.Count; i++) {
					new_icons.Add(icons[i]);
				}

				// create new icon
				WheelIcon newIcon = new WheelIcon();
				if (allGames[index].isFuturePinball == true) {
					newIcon.load(fpWheelImagePath + allGames[index].mediaName + ".png");
				}
				else {
					newIcon.load(vpWheelImagePath + allGames[index].mediaName + ".png");
				}
				newIcon.posY = playfieldHeight / 2 - spacer * 2;
				newIcon.posX = 0;
				newIcon.scale = NORMAL_SCALE;
				new_icons.Add(newIcon);

				// replace vector with updated icons
				icons[0].dispose();
				icons.Clear();
				icons = new_icons;
			}
			else {
				// calculate index of next icon
				int index = _index - 2;
				if (index < 0) index += allGames.Count;
				if (index >= allGames.Count) index -= allGames.Count;

				// create new icon
				WheelIcon newIcon = new WheelIcon();
				if (allGames[index].isFuturePinball == true) {
					newIcon.load(fpWheelImagePath + allGames[index].mediaName + ".png");
				}
				else {
					newIcon.load(vpWheelImagePath + allGames[index].mediaName + ".png");
				}
				new_icons.Add(newIcon);

				// make copy of old icons
				for (int i = 0; i < icons.Count-1; i++) {
					new_icons.Add(icons[i]);
				}

				// initialize position for new icon
				new_icons[0].posY = playfieldHeight / 2 + spacer * 2;
				new_icons[0].posX = 0;
				new_icons[0].scale = NORMAL_SCALE;

				// replace vector with updated icons
				icons[icons.Count-1].dispose();
				icons.Clear();
				icons = new_icons;
			}

			return true;
		}

		/// <summary>
		/// Draws bar and floating icons.
		/// </summary>
		/// <param name="g">Graphics object where the bar and
		/// the icons should be drawn.</param>
		public static void draw(Graphics g) {

			// draw shadow
			imageAttributes.SetColorMatrix(shadowColorMatrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
			g.DrawImage(barTexture, shadowRectangle, 0, 0, barTexture.Width, barTexture.Height, GraphicsUnit.Pixel, imageAttributes);

			// draw bar
			colorMatrix.Matrix33 = 1.0f;
			imageAttributes.SetColorMatrix(colorMatrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
			g.DrawImage(barTexture, barRectangle, 0, 0, barTexture.Width, barTexture.Height, GraphicsUnit.Pixel, imageAttributes);
			colorMatrix.Matrix33 = 0.8f;

			icons[0].scale = NORMAL_SCALE;
			icons[0].posX = iconX - factor * EDGE_OFFSET;
			icons[0].draw(g, colorMatrix);

			if (icons.Count >= 2) {
				icons[1].scale = NORMAL_SCALE;
				icons[1].posX = iconX - factor * NORMAL_OFFSET;
				icons[1].draw(g, colorMatrix);
			}

			if (icons.Count >= 4) {
				icons[3].scale = NORMAL_SCALE;
				icons[3].posX = iconX - factor * NORMAL_OFFSET;
				icons[3].draw(g, colorMatrix);
			}

			if (icons.Count == 5) {
				icons[4].scale = NORMAL_SCALE;
				icons[4].posX = iconX - factor * EDGE_OFFSET;
				icons[4].draw(g, colorMatrix);
			}

			colorMatrix.Matrix11 = 1.0f;
			colorMatrix.Matrix22 = 1.0f;
			colorMatrix.Matrix33 = 1.0f;

			if (icons.Count >= 3) {
				icons[2].scale = SELECTION_SCALE;
				icons[2].posX = iconX + factor * SELECTION_OFFSET;
				icons[2].draw(g, colorMatrix);
			}
		}

		/// <summary>
		/// Moves all icons in the entire bar in a given direction.
		/// </summary>
		/// <param name="_left">Direction of movement.</param>
		/// <returns>True if end of movement; false otherwise.</returns>
		public static bool updatePositions(bool _left) {
			int dist = spacer;

			for (int i = 0; i < icons.Count; i++) {
				if (_left == true) {
					icons[i].posY -= dist;
				}
				else {
					icons[i].posY += dist;
				}
			}

			counter += dist;

			if (counter >= spacer) {
				return true;
			}
			else {
				return false;
			}
		}

		// inits image animation
		private static readonly ImageAttributes imageAttributes = new ImageAttributes();
		private static readonly ColorMatrix colorMatrix = new ColorMatrix();
	}
}
