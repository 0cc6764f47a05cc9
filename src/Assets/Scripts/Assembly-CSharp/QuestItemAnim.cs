/*
 * Places the sprite at a fixed start point and sets up a two-second flight, advancing it on frames
 * when ClampObject returns false.
 */
using UnityEngine;

public class QuestItemAnim : BaseMoveObject
{
	private PackedSprite myPackedSprite;
	
	void Start()
	{	
		myPackedSprite = gameObject.GetComponent<PackedSprite>();
		
		transform.position = new Vector3( 0.0f, 1.5f, -1.0f );
		setupFlying( new Vector3( -1.0f, -2.0f, -1.0f ), 2.0f );
	}
	
	void Update()
	{		
		if( ClampObject() == true )
		{
			return;
		}
		
		animateFlying();
	}
}
