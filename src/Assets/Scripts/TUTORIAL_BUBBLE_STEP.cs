// Conditions passed to GardenCamera.StartTutorialMode(int): 0 opens a tutorial with its first text;
// STEP_BEE (Enemy.cs, the bee was clicked before its tutorial showed) shows TXID_INFO_BEE with a continue button.
public static class TUTORIAL_BUBBLE_STEP {
	public const int STEP_BEE = 1;
}
