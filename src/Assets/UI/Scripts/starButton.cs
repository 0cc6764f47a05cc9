/*
 * Shows a star sprite in the look that SetButtonLook picks, and stores the last type and state.
 */
using UnityEngine;

public class  starButton  : MonoBehaviour {
	private PackedSprite	myPackedScript;
	
	private int				mouseState;
	private int				mouseType;
	
	void Start( ) {
		myPackedScript			=	gameObject.GetComponent<PackedSprite>();
		 myPackedScript.PlayAnim(0);
		
		mouseType				=	0;
		mouseState				=	0;
	}

	//	1 positive star, 0 - negative star
	public void SetButtonLook ( int t, int s ) {
		mouseType		=	t;
		
		if ( 0 == mouseType ) {
			mouseState	=	0;
			 myPackedScript.PlayAnim(0);
		} else if ( 1 == mouseType ) {
			mouseState	=	s;
			if ( 0 == s ) {
				myPackedScript.PlayAnim(1);
			} else if ( 1 == s ) {
				myPackedScript.PlayAnim(2);
			}
		}
	}
}
