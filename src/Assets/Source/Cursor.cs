/*
 * Replaces the system pointer with a drawn texture: ShowCustomCursor hides the pointer and picks
 * the texture, HideCustomCursor shows the pointer again, and OnGUI draws only while the pointer is
 * hidden and the game is unpaused.
 */
using UnityEngine;

public class Cursor : MonoBehaviour {

	public enum CURSOR_TYPE {
		BRUSH,
		SCISSOR,
		STAR,
	}
	public CURSOR_TYPE		myType;
	public Texture2D		myBrushCursor;
	public Texture2D		myScissorCursor;
	public Texture2D		myStarCursor;
	private int 			cursorSizeX = 32;
	private int 			cursorSizeY = 32;

	public void ShowCustomCursor(CURSOR_TYPE type) {
		Screen.showCursor = false;
		myType = type;
	}

	public void HideCustomCursor() {
		Screen.showCursor = true;
	}

	void OnGUI() {
		if (GardenCamera.myGamePaused) {
			return;
		}
		if (Screen.showCursor) {
			return;
		}
		if (myType == CURSOR_TYPE.BRUSH) {
			// Mouse y counts up from the bottom while GUI rects count down from the top, hence
			// Screen.height minus y; the star is drawn at 64 by 64.
			GUI.DrawTexture(new Rect(Input.mousePosition.x, Screen.height-Input.mousePosition.y, cursorSizeX, cursorSizeY), myBrushCursor);
		}else if (myType == CURSOR_TYPE.STAR){
			GUI.DrawTexture(new Rect(Input.mousePosition.x, Screen.height-Input.mousePosition.y, cursorSizeX*2, cursorSizeY*2), myStarCursor);
		}else if (myType == CURSOR_TYPE.SCISSOR){
			GUI.DrawTexture(new Rect(Input.mousePosition.x, Screen.height-Input.mousePosition.y, cursorSizeX, cursorSizeY), myScissorCursor);
		}
	}
	
}
