/*
 * Scrolls credits up the screen by recycling a fixed pool of 24 SpriteText rows.
 * BringinCreditsScreen fills the rows from text IDs numbered from 1, fades the screen and shows
 * the panel. Update then moves each active row upward by the clock delta; when a row passes the
 * top, it gets the next string and wraps back below. A string equal to "End" marks the final ID,
 * and rows holding it stop. When the row with the last real credit scrolls off,
 * DismissCreditsScreen closes the screen.
 */
using UnityEngine;

public class CreditsScreen : MonoBehaviour {
	const int credit_text_count = 24;

	public static CreditsScreen instance;
	private UIPanelManager credits_manager;
	/// <summary>
	/// Rows start stacked downward from y=-6, 0.5 apart, and wrap at y=6, which is a 12-unit span.
	/// </summary>
	private Vector3 off_screen_bottom = new Vector3(0f, -6f, 0f);
	private Vector3 off_screen_top = new Vector3(0f, 6f, 0f);
	private Vector3 line_step = new Vector3(0f, 0.5f, 0f);
	private Vector3 move_speed = new Vector3(0f, 2f, 0f);
	private bool credits_active = false;
	private SpriteText[] credits_text = new SpriteText[credit_text_count];
	/// <summary>
	/// The credit number each row shows. Rows whose number is at or above end_credit_string stay
	/// still.
	/// </summary>
	private int[] credit_id = new int[credit_text_count];
	private int credit_string = 1;
	/// <summary>
	/// Acts as an upper bound until "End" is found, then holds that string's ID. It is kept between
	/// runs.
	/// </summary>
	private int end_credit_string = ushort.MaxValue;

	// Use this for initialization
	void Awake () {
		instance = this;
		credits_manager = gameObject.GetComponent<UIPanelManager>();
		for(int i = 0; i < credit_text_count; i++){
			credits_text[i] = credits_manager.transform.FindChild("Text" + i.ToString()).gameObject.GetComponent<SpriteText>();
			// Row i starts at y = -6 - 0.5i, so row 23 sits at -17.5.
			credits_text[i].transform.localPosition = off_screen_bottom - line_step*i;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(credits_active){
			GameClock inst = GameClock.instance;
			TextRef globalT = TextRef.instance;
			float delta = inst.getClockDelta();
			for(int i = 0; i < credit_text_count; i++){
				Vector3 myLocPos = credits_text[i].transform.localPosition;
				if(credit_id[i] < end_credit_string){
					myLocPos += move_speed*delta;
					if(myLocPos.y > off_screen_top.y){
						// The last real credit leaving the top closes the screen, but the loop
						// still finishes this frame.
						if(credit_id[i] == end_credit_string-1){
							DismissCreditsScreen();
						}
						// Builds a zero-padded three-digit ID: credit 7 gives TXID_CREDITS_007 and
						// 42 gives TXID_CREDITS_042.
						string nextTextID = "TXID_CREDITS_" + (credit_string / 100).ToString() + (((credit_string % 100)/10).ToString()) + (credit_string % 10).ToString();
						string newString = globalT.GetTextRef(nextTextID);
						if(newString != "End"){
							credits_text[i].transform.localPosition = off_screen_bottom - line_step*i;
							credits_text[i].Text = newString;
							credit_id[i] = credit_string;
							credit_string++;
							// This shift, written back at the end of the loop body, sets the row's
							// final position. It lowers the row by the 12-unit span from where it
							// crossed, keeping its spacing with the rows below.
							myLocPos.y -= (off_screen_top.y - off_screen_bottom.y);							
						}else{
							// credit_string stays on the End ID, so any row that later crosses the
							// top fetches End again and is left unwritten that frame.
							end_credit_string = credit_string;
							continue;
						}
					}
					credits_text[i].transform.localPosition = myLocPos;
				}
					
			}
			
		}
	}

	public void BringinCreditsScreen(){

		TextRef globalT = TextRef.instance;
		ScreenFade fader = ScreenFade.instance;
		fader.SetScreenDepth(new Vector3(0f, 0f, -9f));
		fader.FadeOut(1f, 1f);
		credit_string = 1;
		for(int i = 0; i < credit_text_count; i++){
			// On a later run, end_credit_string still holds the earlier End ID, so rows past it
			// are parked without a lookup.
			if(credit_string < end_credit_string){
				string nextTextID = "TXID_CREDITS_" + (credit_string / 100).ToString() + (((credit_string % 100)/10).ToString()) + (credit_string % 10).ToString();
				string newString = globalT.GetTextRef(nextTextID);
				if(newString != "End"){
					credits_text[i].transform.localPosition = off_screen_bottom - line_step*i;
					credits_text[i].Text = newString;
					credit_id[i] = credit_string;
					credit_string++;
				}else{
					// The End slot and every row after it get the End ID, which keeps them from
					// ever moving in Update.
					credit_id[i] = credit_string;
					end_credit_string = credit_string;
				}
			}else{
				credit_id[i] = credit_string;
			}
		}
		credits_manager.BringIn("Credits Panel", UIPanelManager.MENU_DIRECTION.Forwards);
		// Scrolling starts only after every row has been filled.
		credits_active = true;
	}

	public void DismissCreditsScreen(){
		
		ScreenFade fader = ScreenFade.instance;
		fader.SetScreenDepth(new Vector3(0f, 0f, -9f));
		fader.FadeIn(1f, 0f);
		GuiControl.instance.LeaveTitleCredits();
		credits_manager.Dismiss(UIPanelManager.MENU_DIRECTION.Backwards);
		credits_active = false;
	}
}
