using UnityEngine;

public class SushiBrokenHeart : MonoBehaviour 
{	
	private PackedSprite mSprite;

	private void Awake() 
	{
		mSprite = GetComponent<PackedSprite>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(mSprite.IsAnimating() == false)
			Destroy(gameObject);
	}
}
