/*
 * Slides a quest instruction panel in from the left with a damped bounce, then sends it back off
 * the left edge and hides it along with its text and button. SlideToCenter resets all the motion
 * state, and Update then steps the panel every frame. SlideToOffscreen switches that same state
 * into outbound mode. IfDoneSliding and ifOffScreen let callers poll the result.
 */
using UnityEngine;

public class QuestPanel : MonoBehaviour {
	private bool isSliding;
	public GameObject Desc;
	public GameObject BtnDone;
	/// <summary>
	/// Bounce targets used in order after the first stop at -3.8. The panel reverses at each one,
	/// so it swings -3.8, -5.5, -3.9, -4.8, -4 and halts once all four are used.
	/// </summary>
	float[] moveToList = new float[4]{-5.5f, -3.9f, -4.8f, -4f};
	private SpriteText contentscript;
	
	float speed;
	float moveTo;
	int moveToIndex;
	bool slidein;
	float startX;
	int toRight = 1;

	bool moveInFirstLap = true;
	
	// Use this for initialization
	void Awake () {
		isSliding = false;
		if (Desc) {
			contentscript = Desc.GetComponent<SpriteText>();
		}
		
	}
	
	// Update is called once per frame
	void Update () {
		if (isSliding) {
			if (slidein) {

				float deltaMove = speed * Time.deltaTime * toRight;
	    		float newPositionX = transform.position.x + deltaMove;

				// A step that would reach or pass moveTo is not applied; the next target is taken
				// instead. So at each turn the panel stops short by less than one frame's move.
				if ((newPositionX > moveTo && toRight == -1) || (newPositionX < moveTo && toRight == 1)) {
		    		transform.position = new Vector3(newPositionX , transform.position.y, transform.position.z);
				}
				else {
					if (moveToIndex == moveToList.GetLength(0)) {
						isSliding = false;
						return;
					}

					moveTo = moveToList[moveToIndex++];

					// Direction follows where the new target lies. For example, at -3.8 heading
					// right, the next target -5.5 is behind, so toRight becomes -1.
					if ((toRight == 1) && (newPositionX > moveTo)) {
						toRight = -1;
					}
					else if ((toRight == -1) && (newPositionX < moveTo)) {
						toRight = 1;
					}

					// The first turn drops the speed from 18 to 12 for the remaining swings.
					if (moveInFirstLap) {
						moveInFirstLap = false;
						speed = 12f;
					}
				}
			}
			else {
				float deltaMove = speed * Time.deltaTime * toRight;
				float newPositionX = transform.position.x + deltaMove;
				transform.position = new Vector3(newPositionX , transform.position.y, transform.position.z);
				if (newPositionX < moveTo) {	// shooting to the startX; If delay too long will be seen
					isSliding = false;
					renderer.enabled = false;
					Desc.renderer.enabled = false;
					contentscript.renderer.enabled = false;
					BtnDone.renderer.enabled = false;
				}
			}
		}
	}
	
	public void SlideToCenter(string instruction, bool showDismissBtn = false)
	{
		isSliding = true;
		slidein = true;
		renderer.enabled = true;

		// startX is also the exit target and the threshold that ifOffScreen compares against.
		startX = -9.2f;
		transform.position = new Vector3(startX , -2f, -8f);

		moveTo = -3.8f;
		toRight = 1;
		speed = 18f;

		moveInFirstLap = true;

		moveToIndex = 0;

		if (Desc) {
			Desc.renderer.enabled = true;
			contentscript = Desc.GetComponent<SpriteText>();
			contentscript.renderer.enabled = true;
	        contentscript.Text = instruction;
		}

		if (showDismissBtn) {
			BtnDone.renderer.enabled = true;
		}else {
			BtnDone.renderer.enabled = false;
		}
	}
	
	public void SlideToOffscreen()
	{
		// Skips a second exit while one is already running, or when the panel is hidden or left of
		// startX.
		if (ifOffScreen()) {
			return;
		}
		
		toRight = -1;
		isSliding = true;
		renderer.enabled = true;
		slidein = false;
		speed = 32f;
		
		moveTo = startX;
	}
	
	public bool IfDoneSliding()
	{
		return !isSliding;
	}
	
	public bool ifOffScreen() {
		// An outbound slide counts as off screen even before it finishes.
		if (isSliding && !slidein) {
			return true;
		}
		
		if (transform.position.x <= startX) {
			return true;
		}
		
		if (!renderer.enabled) {
			return true;
		}
		
		return false;
	}
}
