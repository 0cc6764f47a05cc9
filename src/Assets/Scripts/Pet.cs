/*
 * Drives a pet sprite that sits at the player's pet seat, flies off to net matured fruit, and
 * falls asleep after a while awake. Update runs a state machine over STATUS only while the game is
 * unpaused and the pet is visible, and most states act only between the WAVE_BEETDIRECTION and END
 * stages. A fruit hunt goes GETFRUIT, then CATCH while the net animates, then RETURN (a lerp back
 * to the seat), then SHORTREST or AWAKE. On levels above 4, once AWAKE_SPAN of gBubbleTime has
 * passed since myTimerStart, the pet sleeps and the lollipop item is enabled so AddLollipop can
 * wake it.
 */
using UnityEngine;
public class Pet : MonoBehaviour
{
	/// <summary>
	/// Span of gBubbleTime, measured from myTimerRest, that the pet waits in RESTINAIR or SHORTREST
	/// before acting again.
	/// </summary>
	private float REST_SPAN = 1.0f;
	/// <summary>
	/// Measured from myTimerStart, which only ResetLifeSpan and AddLollipop reset.
	/// </summary>
	private float AWAKE_SPAN = 50.0f;
	private enum STATUS
	{
		SLEEP,
		AWAKE,
		GETFRUIT,
		CATCH,
		RETURN,
		RESTINAIR,
		SHORTREST
	};
	/// <summary>
	/// Start never sets this, so it begins as SLEEP, the enum's first member, until ResetLifeSpan
	/// or AddLollipop changes it.
	/// </summary>
	private Pet.STATUS myStatus;  
	private float myTimerStart;
	private float myTimerRest;
	private PackedSprite myScript;
	public GameObject myPlayer;
	private Player playerscript;
	public GameObject myNet;
	private PackedSprite netScript;
	private FruitSimple myTargetFruit; 
	private Vector3 targetPos;
	private Vector3 flyFrom;
	/// <summary>
	/// Example: a target 2 to the right and 4 up gives 0.5, then times 0.8 because it lies to the
	/// right, so 0.4.
	/// </summary>
	private float xyFactor; // x/y = xyfactor;
	private float flyProgress;
	/// <summary>
	/// Records whether the net was animating at pause time, so ResumePet restarts the net only in
	/// that case.
	/// </summary>
	private bool prev_netAnimating;
	
	void Start ()
	{
	    myScript = gameObject.GetComponent<PackedSprite>();
	    if(myNet){
			netScript =  myNet.GetComponent<PackedSprite>();
		}
		
		if(myPlayer){
			playerscript = myPlayer.GetComponent<Player>();
		}
	   
	}
	/// <summary>
	/// Pausing and resuming act only while the pet's renderer is enabled.
	/// </summary>
	public void PausePet(){
			if(gameObject.renderer.enabled )
			{
			   myScript.PauseAnim();
			   prev_netAnimating = netScript.IsAnimating();
			   netScript.PauseAnim();
           }
    }
    public void ResumePet(){
			if(gameObject.renderer.enabled )
			{
			   myScript.UnpauseAnim();
			   if(prev_netAnimating)
			       netScript.UnpauseAnim();
			}
    }
	void Update ()
	{
		if (GardenCamera.myGamePaused)
            return;
		if(gameObject.renderer.enabled==false)
			return;		
		GameClock clock =  GameClock.instance;
		if(myStatus == STATUS.AWAKE)
		{
			if(GardenCamera.myGameStage>=GardenCamera.STAGE.WAVE_BEETDIRECTION && GardenCamera.myGameStage < GardenCamera.STAGE.END)
			{
			   float dis_y = GardenCamera.gBubbleTime - myTimerStart;
			   // Sleeping also requires the pet to be at its seat, compared with Unity's
			   // approximate Vector3 equality, so a pet that is still flying back stays awake.
			   if(GardenCamera.levelData.bubbleLevel > 4 && dis_y > AWAKE_SPAN && transform.position == playerscript.GetPetSeatPos()){
				   myStatus = STATUS.SLEEP;
				   myScript.PlayAnim("sleep");
				   
				   GameObject go_inv = GameObject.FindWithTag("Inventory");
			       GuiInventory guiinv = go_inv.GetComponent<GuiInventory>();
				   guiinv.ToggleInventory(ANIM_GIFT.LOLLIPOP, true );
				   
				   if(GardenCamera.tutorialPlayed==false && GardenCamera.myCurLevelDef.bubbleTutorial==TUTORIAL_TYPE.TUTORIAL_LOLLIPOP){
						GameObject cam_go = GameObject.FindWithTag("MainCamera");
						GardenCamera camscript = cam_go.GetComponent<GardenCamera>();
						if(GardenCamera.levelData.numLollipop>0)
						{
						   camscript.StartTutorialMode(0);//needs to show text without delay.
				        }else
				        {
							camscript.bringNextTutorialMsg(TutorialPanel.PANEL_TYPE.NONE,"TXID_TITLE_LOLLIPOP","TXID_INFO_LOLLIPOP",true, false, 1, -4f, false);
				        }
				    }
				   
				   
				   return;
			   }
			   // The first fruit that passes isMaturedFruit(true) becomes the target; the pet
			   // flips to face right when the fruit lies to its right.
			   FruitSimple[] fruitlist = FindObjectsOfType(typeof(FruitSimple)) as FruitSimple[];
			   foreach (FruitSimple fruit in fruitlist)
			   {
			      if(fruit.isMaturedFruit(true))
			      {
				        myStatus = STATUS.GETFRUIT;
				        myTargetFruit = fruit;
				        myScript.PlayAnim("fly");
				        targetPos = myTargetFruit.transform.position;
				        xyFactor = Mathf.Abs((targetPos.x-transform.position.x)/(targetPos.y-transform.position.y));
					    if(targetPos.x > transform.position.x){
					        transform.localScale = new Vector3(-1, 1, 1);
					        xyFactor *= 0.8f;
					    }else
					       xyFactor *= 1.2f;
				        
				        return;
			       } 
			   }
			   // With no fruit to chase, a pet that is off its seat flies back once more than 3
			   // units of gBubbleTime have passed since myTimerStart.
			   if( transform.position != playerscript.GetPetSeatPos() && dis_y > 3 ){
				   returnCarStart();
			   }
			} 
		}else if(myStatus == STATUS.GETFRUIT){
			 if(GardenCamera.myGameStage>=GardenCamera.STAGE.WAVE_BEETDIRECTION && GardenCamera.myGameStage < GardenCamera.STAGE.END ){
				 if(myTargetFruit )
				 { 
				     FruitSimple targetFruitscript = myTargetFruit.GetComponent<FruitSimple>( );
				     if(targetFruitscript.isMaturedFruit(false))
				     {
					    int flyleft = 1;
					    if(myTargetFruit.transform.position.x> transform.position.x){
						    flyleft = -1;
					    }else
						    flyleft = 1;
				        
					    // The pet always climbs at 3 per clock delta while moving sideways at 3
					    // times xyFactor. flyleft is -1 for a target on the right, which turns the
					    // subtraction into a move rightwards.
					    float dest_x =  transform.position.x - 3 * xyFactor * flyleft * clock.getClockDelta();
					    float dest_y =  transform.position.y + 3*clock.getClockDelta();
					    // Within 0.6 of the target's height the net fires and the pet does not
					    // move that frame.
					    if(Mathf.Abs(dest_y-targetPos.y)< 0.6f)
				        {
				           netScript.PlayAnim(0);
				           netScript.SetAnimCompleteDelegate(finishNetDelegate);
				           // CATCH has no branch in Update; the pet stays in it until
				           // finishNetDelegate calls returnCarStart.
				           myStatus = STATUS.CATCH;
						   
				        }else{
			                transform.position = new Vector3(dest_x , dest_y, transform.position.z); 
				        }
				    }else{
						// The target fruit is gone or no longer matured, so the pet hovers and
						// looks again after REST_SPAN.
						myStatus = STATUS.RESTINAIR;
						myTimerRest = GardenCamera.gBubbleTime;
					}
				 }else{
					 myStatus = STATUS.RESTINAIR; 
					 myTimerRest = GardenCamera.gBubbleTime;
				 }
			}else if(GardenCamera.myGameStage>=GardenCamera.STAGE.END)
			{
				returnCarStart();
			}
		}else if(myStatus == STATUS.RETURN){
			if(GardenCamera.myGameStage>=GardenCamera.STAGE.WAVE_BEETDIRECTION || GardenCamera.myGameStage <= GardenCamera.STAGE.END )
			{
			  // flyProgress grows by 1.5 per clock delta, so about 0.65 of clock delta reaches
			  // 0.98, and the pet then snaps exactly onto the seat.
			  if(flyProgress<0.98f)
			  {
				  flyProgress+=  clock.getClockDelta() * 1.5f;
			      transform.position = Vector3.Lerp(flyFrom, playerscript.GetPetSeatPos(), flyProgress);
				 
			  }else{
				  // Before END the pet takes a short rest first; from END on it goes straight to
				  // AWAKE.
				  if(GardenCamera.myGameStage < GardenCamera.STAGE.END){
				    myStatus = STATUS.SHORTREST;
				  }else 
				    myStatus = STATUS.AWAKE;
				  transform.localScale = 	Vector3.one;
				  myScript.PlayAnim("idle");
				  transform.position = playerscript.GetPetSeatPos();
				  myTimerRest = GardenCamera.gBubbleTime;
			  }
			}
 		}else if(myStatus == STATUS.SLEEP)
		{
		    // Besides AddLollipop, this is the only way out of sleep: reaching END restarts the
		    // awake timer.
		    if(GardenCamera.myGameStage >= GardenCamera.STAGE.END){
				ResetLifeSpan();
			}
			   
		}else if(myStatus == STATUS.RESTINAIR){
			if(GardenCamera.myGameStage>=GardenCamera.STAGE.WAVE_BEETDIRECTION && GardenCamera.myGameStage < GardenCamera.STAGE.END )
			{
			   // After resting REST_SPAN in the air, the pet either targets another matured fruit
			   // (same setup as in AWAKE) or flies back to its seat.
			   float dis_y = GardenCamera.gBubbleTime - myTimerRest;
			   if(dis_y > REST_SPAN)
			   {
				   FruitSimple[] fruitlist = FindObjectsOfType(typeof(FruitSimple)) as FruitSimple[];
			       foreach (FruitSimple fruit in fruitlist)
			       {
			           if(fruit.isMaturedFruit(true)){
				           myStatus = STATUS.GETFRUIT;
				           myTargetFruit = fruit;
				           myScript.PlayAnim("fly");
				           targetPos = myTargetFruit.transform.position;
				           xyFactor = Mathf.Abs((targetPos.x-transform.position.x)/(targetPos.y-transform.position.y));
					       if(targetPos.x > transform.position.x){
					           transform.localScale = new Vector3(-1, 1, 1);
					           xyFactor *= 0.8f;
					       }else
					          xyFactor *= 1.2f;
				           return;
					   }
			       }
			       returnCarStart( ); 
			   }
			}else if(GardenCamera.myGameStage >= GardenCamera.STAGE.END)
			{
				returnCarStart( ); 
			}
		}else if(myStatus == STATUS.SHORTREST)
		{
			if(GardenCamera.myGameStage >= GardenCamera.STAGE.WAVE_BEETDIRECTION && GardenCamera.myGameStage < GardenCamera.STAGE.END ){
			     // The sleep check against myTimerStart runs before the rest check against
			     // myTimerRest, so a pet that has been awake too long sleeps straight from its
			     // short rest.
			     float dis_y = GardenCamera.gBubbleTime - myTimerStart;
			     if(GardenCamera.levelData.bubbleLevel > 4 && dis_y > AWAKE_SPAN){
				    myStatus = STATUS.SLEEP;
				    myScript.PlayAnim("sleep");
				   
				    GameObject go_inv = GameObject.FindWithTag("Inventory");
			        GuiInventory guiinv = go_inv.GetComponent<GuiInventory>();
				    guiinv.ToggleInventory(ANIM_GIFT.LOLLIPOP, true );
				   
				    if(GardenCamera.tutorialPlayed==false && GardenCamera.myCurLevelDef.bubbleTutorial==TUTORIAL_TYPE.TUTORIAL_LOLLIPOP){
						GameObject cam_go = GameObject.FindWithTag("MainCamera");
						GardenCamera camscript = cam_go.GetComponent<GardenCamera>();
						if(GardenCamera.levelData.numLollipop>0)
						{
						   camscript.StartTutorialMode(0);//needs to show text without delay.
				        }else
				        {
							camscript.bringNextTutorialMsg(TutorialPanel.PANEL_TYPE.NONE,"TXID_TITLE_LOLLIPOP","TXID_INFO_LOLLIPOP",true, false, 1, -4f, false);
				        }
				    }
				   return;
			     }
				 dis_y = GardenCamera.gBubbleTime - myTimerRest;
			     if(dis_y > REST_SPAN)
				 { 
				    myStatus = STATUS.AWAKE;
				 }
			} else if(GardenCamera.myGameStage >= GardenCamera.STAGE.END)
			{
				ResetLifeSpan();
			}
		}
		return;
    }
    
    /// <summary>
    /// Runs when the net animation completes. Clearing the delegate stops it from firing on later
    /// net plays. The fruit is picked only if it is still matured, but the pet returns either way.
    /// </summary>
    private void finishNetDelegate( SpriteBase sp )
    {
		netScript.RevertToStatic();
		netScript.SetAnimCompleteDelegate(null);
		
		if(myTargetFruit != null){
	       FruitSimple targetFruitscript = myTargetFruit.GetComponent<FruitSimple>();
			if(targetFruitscript.isMaturedFruit(false)) 
			{
		        targetFruitscript.petPickFruit();
			    returnCarStart();
				return; 
			}
		}
		returnCarStart();
		return;
    }
    /// <summary>
    /// Saves the current position as the lerp start and faces the seat, using an x scale of -1 when
    /// the seat is to the right, the same convention as the fruit chase.
    /// </summary>
    private void returnCarStart(){
		myStatus = STATUS.RETURN;
		flyFrom = transform.position;
		if(playerscript.GetPetSeatPos().x > flyFrom.x){
			transform.localScale = new Vector3(-1, 1, 1);
		}else{
		    transform.localScale = 	Vector3.one;
		}
		flyProgress = 0f;  
    }
    
    /// <summary>
    /// Restarts the awake timer, wakes the pet and resets the net and facing; does nothing while
    /// the pet is hidden.
    /// </summary>
    void ResetLifeSpan(){
		if(gameObject.renderer.enabled==false)
			return;
		myTimerStart = GardenCamera.gBubbleTime;
	    myStatus = STATUS.AWAKE;
	    myScript.PlayAnim("idle");
	    netScript.RevertToStatic();
		transform.localScale = 	Vector3.one;
	}
	
	/// <summary>
	/// Unlike ResetLifeSpan, this also zeroes the rest timer and the return progress.
	/// </summary>
	public void ResetPet(){
	    ResetLifeSpan();
		myTimerRest = 0;
		flyProgress = 0f; 
	}
    
   
    
    /// <summary>
    /// Returns true only when a visible sleeping pet is woken; in that case the awake timer
    /// restarts and the lollipop item is made unclickable again.
    /// </summary>
    public bool AddLollipop(){
		if(gameObject.renderer.enabled==false) return false;
		if(myStatus== STATUS.SLEEP)
		{
		   myTimerStart = GardenCamera.gBubbleTime;
	       myStatus = STATUS.AWAKE;
	       myScript.PlayAnim("idle");
	       GameAudio gaudio = GameAudio.instance;
	       gaudio.Play2DSound("Ahh", 1f);
	       GameObject go_inv = GameObject.FindWithTag("Inventory");
			GuiInventory guiinv = go_inv.GetComponent<GuiInventory>();
			guiinv.ToggleInventory(ANIM_GIFT.LOLLIPOP, false );
	       return true;
		}
		return false;
	       
    }
	
	/// <summary>
	/// Update, PausePet, ResumePet, AddLollipop and ResetLifeSpan all check the pet's renderer, so
	/// hiding the pet also freezes its behaviour.
	/// </summary>
	public void HidePetAll(){
		 gameObject.renderer.enabled=false; 
		 myNet.renderer.enabled=false; 
	}
	public void ShowPetAll(){
		 gameObject.renderer.enabled=true;
		 myNet.renderer.enabled=true; 
	}
	
	/// <summary>
	/// Every status except SLEEP, including the hunting and resting states, counts as awake.
	/// </summary>
	public bool isPetAwake(){
		if(myStatus == Pet.STATUS.SLEEP)
			return false;
		else return true;
	}
}
