/*
 * Passes an integer to the attached PackedSprite's PlayAnim, using the sprite cached in Awake.
 */
using UnityEngine;

public class SushiHeart : MonoBehaviour
{
	private void Awake()
	{
		this.mSprite = base.GetComponent<PackedSprite>();
	}

	public void SetHeartAnim(int val)
	{
		this.mSprite.PlayAnim(val);
	}

	private PackedSprite mSprite;
}
