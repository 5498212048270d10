namespace Utils {
	public static class Enums {
		// Super16x9: wider than 16:9; Aspect16x9: 16:9 or narrower.
		public enum AspectRatio {
			Aspect16x9,
			Super16x9
		}
	}
}
