/*
 * Gives direct pointer access to a bitmap's pixels. LockBitmap pins the pixel memory, GetPixel,
 * SetPixel and PixelAt work on it, and UnlockBitmap releases it, so every pixel call must fall
 * between a lock and an unlock.
 */
using System;
using System.Drawing.Imaging;
using System.Drawing;

namespace PinSelect
{
	public class BufferedBitmap
	{
		Bitmap bitmap;

		int stride;
		BitmapData bitmapData = null;
        unsafe byte* pBase = null;
        PixelFormat pixelFormat = PixelFormat.Format32bppArgb;

        public BufferedBitmap(Bitmap bitmap)
        {
            // Copies the given bitmap, so pixel writes leave the caller's image unchanged.
            this.bitmap = new Bitmap(bitmap);
        }

		public BufferedBitmap(int width, int height)
		{
			bitmap = new Bitmap(width, height, pixelFormat);
		}


        public BufferedBitmap(int width, int height, PixelFormat format)
        {
            bitmap = new Bitmap(width, height, format);
        }

		public void Dispose()
		{
			bitmap.Dispose();
		}

		public Bitmap Bitmap 
		{
			get{return bitmap;}
		}

        private Point PixelSize
        {
            get
            {
                GraphicsUnit unit = GraphicsUnit.Pixel;
                RectangleF bounds = bitmap.GetBounds(ref unit);

                return new Point((int)bounds.Width, (int)bounds.Height);
            }
        }

        /// <summary>
        /// Locks the whole image in 32bpp ARGB layout, whatever format the bitmap was created with,
        /// and stores the row stride.
        /// </summary>
        public unsafe void LockBitmap()
        {
            GraphicsUnit unit = GraphicsUnit.Pixel;
            RectangleF boundsF = bitmap.GetBounds(ref unit);
            Rectangle bounds = new Rectangle((int)boundsF.X,
                            (int)boundsF.Y,
                            (int)boundsF.Width,
                            (int)boundsF.Height);

            bitmapData = bitmap.LockBits(bounds, ImageLockMode.ReadWrite, pixelFormat);

            stride = bitmapData.Stride;
            pBase = (byte*)bitmapData.Scan0.ToPointer();
        }

        public unsafe PixelData GetPixel(int x, int y)
        {
            return *PixelAt(x, y);
        }

        public unsafe void SetPixel(int x, int y, PixelData colour)
        {
            PixelData* pixel = PixelAt(x, y);
            *pixel = colour;
        }

        public unsafe void UnlockBitmap()
        {
            bitmap.UnlockBits(bitmapData);
            bitmapData = null;
            pBase = null;
        }

        /// <summary>
        /// The byte offset is the row times the stride plus four bytes per column. With a stride of
        /// 1600, pixel (3, 2) is 2*1600 + 3*4 = 3212 bytes in. Coordinates must lie inside the
        /// image.
        /// </summary>
        public unsafe PixelData* PixelAt(int x, int y)
        {
            return (PixelData*)(pBase + y * stride + x * sizeof(Int32));
        }




    }  // end bitmap class
}  // end namespace
