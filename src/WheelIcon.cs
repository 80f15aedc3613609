/*
 * Loads one wheel image, turns it a quarter turn to match playfieldRotation, scales it into the
 * MAX_WIDTH by MAX_HEIGHT box, and draws it centred on posX, posY at scale with a black drop
 * shadow. The size limits and rotation are static, shared by every icon and read by load, so
 * setRatio and playfieldRotation must be set before loading. dispose expects a prior load.
 */
using System;
using System.Drawing;

namespace PinSelect {
	class WheelIcon {
		private Bitmap icon;
		private System.Drawing.Imaging.ColorMatrix shadowColorMatrix = new System.Drawing.Imaging.ColorMatrix();
		private System.Drawing.Imaging.ImageAttributes imageAttributes = new System.Drawing.Imaging.ImageAttributes();
		public int iconWidth, iconHeight;
		public int posX,posY; /* position of icon */
		public float scale;
		public static int MAX_WIDTH = 500;
		public static int MAX_HEIGHT = 700;
		public static RotateFlipType playfieldRotation = RotateFlipType.Rotate180FlipNone; /* only 180 or 270 degree is valid */
		public static bool debugMode = false; /* shows more information */
		public WheelIcon() {
		}
		public static void setRatio(int playfieldWidth, int playfieldHeight) {
			// The limits scale in proportion to the playfield size.
			MAX_WIDTH = (int)(playfieldWidth * 0.26041666f);
			MAX_HEIGHT = (int)(playfieldHeight * 0.6481481f);
		}
		public void dispose() {
			icon.Dispose();
		}
		public bool load(string filename) {
			if (icon != null) icon.Dispose();
			// Negating the colour channels with no offset clamps them to zero, so the shadow
			// becomes a black silhouette that keeps the icon's alpha.
			shadowColorMatrix.Matrix00 = -1.0f; /* R */
			shadowColorMatrix.Matrix11 = -1.0f; /* G */
			shadowColorMatrix.Matrix22 = -1.0f; /* B */
			try {
				Bitmap raw = new Bitmap(filename);
				// Rotate180FlipNone turns the image a quarter counter-clockwise, and any other
				// value turns it a quarter clockwise.
				if(playfieldRotation == RotateFlipType.Rotate180FlipNone) {
					icon = flip(raw, false, true);
				} else {
					icon = flip(raw, true, false);
				}
				raw.Dispose();
                // using disposes the rotated bitmap once fixSize has copied it.
                using (Bitmap flipped = icon) icon = fixSize(flipped, MAX_WIDTH, MAX_HEIGHT);
				iconWidth = icon.Width;
				iconHeight = icon.Height;
				return true;
			} catch(Exception e) {
				// On failure a transparent bitmap of the maximum size replaces the icon, so draw
				// still has something to paint.
				icon = new Bitmap(MAX_WIDTH, MAX_HEIGHT);
				iconWidth = icon.Width;
				iconHeight = icon.Height;
				if (debugMode) System.Windows.Forms.MessageBox.Show("Error can't load \"" + filename + "\" Exception: " + e.ToString());
				return false;
			}
		}
		/// <summary>
		/// Writing each pixel with x and y swapped transposes the image into Height by Width, and
		/// mirroring one axis first turns this into a rotation. For a 2x1 image A B with horizontal
		/// set, the result is one pixel wide with B on top and A below.
		/// </summary>
		public Bitmap flip(Bitmap source, bool vertical, bool horizontal) {
			BufferedBitmap srcData = new BufferedBitmap(source);
			BufferedBitmap destData = new BufferedBitmap(source.Height, source.Width, source.PixelFormat);
			destData.Bitmap.SetResolution(source.HorizontalResolution, source.VerticalResolution); /* a new bitmap has no resolution under Mono, and fixSize copies it */
			srcData.LockBitmap();
			destData.LockBitmap();


			for (int y = 0; y < source.Height; y++) {
				for (int x = 0; x < source.Width; x++) {
					int xOnSource = x;
					int yOnSource = y;
					if (vertical) yOnSource = source.Height - 1 - y;
					if (horizontal) xOnSource = source.Width - 1 - x;
					PixelData srcPixel = srcData.GetPixel(xOnSource, yOnSource);
					destData.SetPixel(y, x, srcPixel);
				}
			}

			srcData.UnlockBitmap();
			srcData.Dispose(); /* the copy of the source */
			destData.UnlockBitmap();


			// The caller owns the returned bitmap.
			return destData.Bitmap;
		}
		private Bitmap fixSize(Bitmap imgPhoto, int Width, int Height) {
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
			if (nPercentH < nPercentW) {
				nPercent = nPercentH;
				destX = System.Convert.ToInt16((Width - (sourceWidth * nPercent)) / 2);
			} else {
				nPercent = nPercentW;
				destY = System.Convert.ToInt16((Height - (sourceHeight * nPercent)) / 2);
			}
			int destWidth = (int)(sourceWidth * nPercent);
			int destHeight = (int)(sourceHeight * nPercent);

			Bitmap bmPhoto = new Bitmap(Width, Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
			bmPhoto.SetResolution(imgPhoto.HorizontalResolution,imgPhoto.VerticalResolution);

			Graphics grPhoto = Graphics.FromImage(bmPhoto);
			grPhoto.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceOver;
			grPhoto.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
			grPhoto.DrawImage(imgPhoto, new Rectangle(destX,destY,destWidth, destHeight), new Rectangle(sourceX,sourceY, sourceWidth, sourceHeight), GraphicsUnit.Pixel);
			grPhoto.Dispose();

			return bmPhoto;
		}

		/// <summary>
		/// Centres the scaled size on posX, posY: iconWidth 200 at scale 0.5 gives w 100, and posX
		/// 300 then gives x 250. The shadow is drawn first, 15 pixels right and up under
		/// Rotate180FlipNone and left and down otherwise, and the icon is drawn over it with
		/// _colorMatrix.
		/// </summary>
		public void draw(System.Drawing.Graphics g, System.Drawing.Imaging.ColorMatrix _colorMatrix) {
			int w = (int)(iconWidth * scale);
			int h = (int)(iconHeight * scale);
			int x = posX - (w / 2);
			int y = posY - (h / 2);
			int dx = 15;
			int dy = -15;
			if(playfieldRotation != RotateFlipType.Rotate180FlipNone) {
				dx = -15;
				dy = 15;
			}
			Rectangle shadowRect = new Rectangle(x+dx,y+dy,w,h);
			Rectangle drawRect = new Rectangle(x,y,w,h);
			imageAttributes.SetColorMatrix(shadowColorMatrix, System.Drawing.Imaging.ColorMatrixFlag.Default, System.Drawing.Imaging.ColorAdjustType.Bitmap);
			g.DrawImage(icon, shadowRect, 0, 0, iconWidth, iconHeight, System.Drawing.GraphicsUnit.Pixel, imageAttributes);
			imageAttributes.SetColorMatrix(_colorMatrix, System.Drawing.Imaging.ColorMatrixFlag.Default, System.Drawing.Imaging.ColorAdjustType.Bitmap);
			g.DrawImage(icon, drawRect, 0, 0, iconWidth, iconHeight, System.Drawing.GraphicsUnit.Pixel, imageAttributes);
		}
	}
}
