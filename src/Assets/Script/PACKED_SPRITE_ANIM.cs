// PlayAnim indices of a two-state PackedSprite button (SushiGameMenu outro exit button).
public enum PACKED_SPRITE_ANIM {
	NORMAL,
	DISABLED,
}
