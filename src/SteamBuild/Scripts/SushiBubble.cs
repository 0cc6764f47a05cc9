/*
 * Exposes its PackedSprite publicly, fetched in Awake, for other code to drive.
 */
using UnityEngine;

public class SushiBubble : MonoBehaviour {
	
	public	PackedSprite mSprite;
	
	private void Awake() {
		mSprite = GetComponent<PackedSprite>();
	}
}
