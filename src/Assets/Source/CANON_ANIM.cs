// PlayAnim indices of the CanonAim sprite (CanonAim.cs): idle, held down, no rockets left.
public enum CANON_ANIM {
	/// <summary>
	/// These are PlayAnim indices 0, 1 and 2, so keep this order.
	/// </summary>
	RELEASED_ENABLED,
	PRESSED_ENABLED,
	PRESSED_DISABLED,
}
