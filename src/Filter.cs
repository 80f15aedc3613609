namespace PinSelect {
	class Filter {
		public string name;
		public int type; /* 0: manufacturer, 1: decades, 2: VPT tables, 3: FPT tables, 4: EM tables, 5: SS tables, 6: all, 7: A-Z/0-9, 8: Favorite, 9: A-Z filter */
		public System.Drawing.PointF position;
	}
}
