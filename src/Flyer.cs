/*
 * Shows the flyer pages of one table in playfieldPicBox. load looks under mediaPath for Front,
 * Back and Inside2 to Inside7 JPEGs named after the media, records the first and last found slots
 * in index and maxIndex, and shows the first one. switchPage then cycles through the pages that
 * were found. mediaPath, the screen size and playfieldPicBox must be set before load.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PinSelect {
	internal class Flyer {
		public static MainScreen form = null;
		public static int screenWidth = 0;
		public static int screenHeight = 0;
		public static string mediaPath;
		public static Bitmap image;
		/// <summary>
		/// Slot 0 is the front, 1 the back, and 2 to 7 the inside pages. An empty string marks a
		/// missing page.
		/// </summary>
		public static string[] filenames = new string[8];
		public static PictureBox playfieldPicBox = null;
		public static bool rotateToRight = true;

		private static int index;
		private static int maxIndex; /* images above this index must not be displayed */
		/// <summary>
		/// Paths are built by concatenation, so mediaPath needs a trailing separator. Returns true
		/// only when a page was found and shown.
		/// </summary>
		public static bool load(string mediaName) {
			try {
				if (image != null) image.Dispose();
				for (int i=0;i<8;i++) filenames[i] = "";
				if (System.IO.File.Exists(mediaPath+"Front/"+mediaName+".jpg")) filenames[0] = mediaPath+"Front/"+mediaName+".jpg";
				if (System.IO.File.Exists(mediaPath+"Back/"+mediaName+".jpg")) filenames[1] = mediaPath+"Back/"+mediaName+".jpg";
				for (int i=2;i<8;i++) {
					string temp = mediaPath+@"Inside"+i+"/"+mediaName+".jpg";
					if (System.IO.File.Exists(temp)) filenames[i] = temp;
				}
				/* search first image */
				index = -1;
				for (int i=0;i<8;i++) {
					if (filenames[i] != "") {
						index = i;
						break;
					}
				}
				/* search last image */
				maxIndex = index;
				// With pages in slots 0 and 3, index becomes 0 and maxIndex 3.
				for (int i=0;i<8;i++) {
					if (filenames[i] != "") maxIndex = i;
				}
				if (index != -1) {
					showImage(index);
					return true;
				}
			} catch (Exception e) {
				if (image != null) image.Dispose();
				MessageBox.Show(e.ToString());
			}
			return false;
		}
		/* fixes the size of the image */
		private static Bitmap fixSize(Bitmap imgPhoto, int Width, int Height) {
			int sourceWidth = imgPhoto.Width;
			int sourceHeight = imgPhoto.Height;
			int sourceX = 0;
			int sourceY = 0;
			int destX = 0;
			int destY = 0;
			float nPercent = 0;
			float nPercentW = 0;
			float nPercentH = 0;
			nPercentW = ((float)Width / (float)sourceWidth);
			nPercentH = ((float)Height / (float)sourceHeight);
			// The smaller ratio is taken so the whole image fits, and the image is centred on the
			// other axis. For 1000x500 into 400x400 the ratios are 0.4 wide and 0.8 high, so 0.4
			// wins, the image is drawn at 400x200, and destY is (400 - 200) / 2 = 100.
			if (nPercentH < nPercentW) {
				nPercent = nPercentH;
				destX = System.Convert.ToInt16((Width - (sourceWidth * nPercent)) / 2);
			} else {
				nPercent = nPercentW;
				destY = System.Convert.ToInt16((Height - (sourceHeight * nPercent)) / 2);
			}
			int destWidth = (int)(sourceWidth * nPercent);
			int destHeight = (int)(sourceHeight * nPercent);

			// New ARGB pixels start transparent, so the bands beside the image stay transparent.
			Bitmap bmPhoto = new Bitmap(Width, Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
			if (imgPhoto.HorizontalResolution > 0) bmPhoto.SetResolution(imgPhoto.HorizontalResolution, imgPhoto.VerticalResolution); /* a JPEG without a density unit has none under Mono */

			Graphics grPhoto = Graphics.FromImage(bmPhoto);
			grPhoto.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceOver;
			grPhoto.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
			grPhoto.DrawImage(imgPhoto, new Rectangle(destX, destY, destWidth, destHeight), new Rectangle(sourceX, sourceY, sourceWidth, sourceHeight), GraphicsUnit.Pixel);
			grPhoto.Dispose();

			return bmPhoto;
		}
		private static void showImage(int _idx) {
			if (_idx < 0 || _idx > maxIndex) return; /* do not run outside of image range */
			if (image != null) image.Dispose();
			// Height and width are swapped because the picture is turned by 90 or 270 degrees
			// next, which brings it back to screenWidth x screenHeight. Disposing raw releases the
			// file.
			using (Bitmap raw = new Bitmap(filenames[_idx])) image = fixSize(raw, screenHeight, screenWidth);
			playfieldPicBox.Image = image;
			if (rotateToRight) playfieldPicBox.Image.RotateFlip(RotateFlipType.Rotate270FlipNone);
			else playfieldPicBox.Image.RotateFlip(RotateFlipType.Rotate90FlipNone);
		}
		/// <summary>
		/// Wraps at both ends and recurses past empty slots. With pages in 0, 1 and 4, moving right
		/// from 1 passes 2 and 3 and shows 4.
		/// </summary>
		public static void switchPage(bool toTheLeft) {
			if (toTheLeft) {
				index--;
				if (index < 0) index = maxIndex;
			} else {
				index++;
				if (index > maxIndex) index = 0;
			}
			if (filenames[index] == "") switchPage(toTheLeft); /* skip a missing page */
			else showImage(index);
		}
	}
}
