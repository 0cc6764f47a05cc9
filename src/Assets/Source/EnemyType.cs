// Drop types of DropItem.SetDropType (its PlayAnim index): the fruits as in BONUS_TYPE / GardenCamera.AddIntoDropableList, then honey (RockBee, Spider pass 4).
public enum EnemyType {
	APPLE_DROP = 0,
	STRAWBERRY_DROP = 1,
	ORANGE_DROP = 2,
	GRAPE_DROP = 3,
	HONEY_DROP = 4,
}
