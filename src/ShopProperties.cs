using UnityEngine;

/// <summary>
/// Static, so the value holds across scene loads until the app restarts.
/// </summary>
public static class ShopProperties {
	public static int kickerAnimationPackNumber = 4;
}
