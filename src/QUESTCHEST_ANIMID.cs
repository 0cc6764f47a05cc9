// PlayAnim indices of the town map quest chest (TownMapMenu).
public enum QUESTCHEST_ANIMID {
	STAY_CLOSED,
	DISAPPEAR,
}
