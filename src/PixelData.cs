using System.Runtime.InteropServices;

namespace PinSelect {
	/// <summary>
	/// Color of a single pixel in blue, green, red, alpha order.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack=1)]
	public struct PixelData {
		public byte blue;
		public byte green;
		public byte red;
		public byte alpha;
	}
}
