using UnityEngine;

namespace Utils {
	public static class AspectRatioUtils {
		public static Enums.AspectRatio ZippedAspect () {
			float aspect = (1f * Screen.width) / (1f * Screen.height);
			// The margin keeps exact 16:9 screens (e.g. 1366x768) out of the super class.
			return aspect > 16f / 9f + 0.01f ? Enums.AspectRatio.Super16x9 : Enums.AspectRatio.Aspect16x9;
		}
	}
}
