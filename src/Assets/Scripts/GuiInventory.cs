/*
 * Keeps the row of on-screen inventory gift objects and passes item-count changes on to them.
 * InitInventory creates one gift for each item type that the current bubbleLevel unlocks and
 * appends it to myStock, so each gift's x position follows its list index; each new gift then
 * starts unclickable. ToggleInventory switches clicking on or off for one type's gift, and
 * enabling is allowed only when GardenCamera.levelData holds a matching count. AddIntoStock raises
 * those counts and notifies every stocked gift. The remaining methods loop over myStock to
 * refresh, show or hide, or destroy all gifts; destroying also clears the list.
 */
using System.Collections.Generic;
using UnityEngine;
public class GuiInventory : MonoBehaviour
{
	public GameObject linkGiftPrefab;
	/// <summary>
	/// Gifts in creation order; a gift's index here sets its x slot in CreateStock, and the list is
	/// emptied only by RemoveAllInventory.
	/// </summary>
	private List<GameObject> myStock = new List<GameObject>();
	/// <summary>
	/// Horizontal spacing in world units between neighbouring gift slots.
	/// </summary>
	private float INVENTORY_GAP = 0.75f;
	/// <summary>
	/// Holds only the component of the most recently created gift.
	/// </summary>
	private Gift giftscript;
	public bool inventoryLocked;
	void Start()
	{
		inventoryLocked = false; 
	}
	/// <summary>
	/// The null check before each CreateStock means repeat calls do not duplicate a type. On a
	/// first call at level 21, slots are assigned in the order of these blocks: bucket 0, bomb 1,
	/// lollipop 2, spiderspray 3, rocket 4.
	/// </summary>
	public void InitInventory()
	{
		GameObject tmpgiftgo =null;
		// The numbers passed to CreateStock match the animindex values AddIntoStock uses for the
		// same items: 2 bucket, 11 bomb, 5 lollipop, 8 spiderspray, 10 rocket, 9 webspray.
		if( GardenCamera.levelData.bubbleLevel >= 2 ){//bucket
			tmpgiftgo = GetInventoryGameObject( ANIM_GIFT.BUCKET );
			if(tmpgiftgo==null) CreateStock(2);
			ToggleInventory( ANIM_GIFT.BUCKET, false );
		}
		if( GardenCamera.levelData.bubbleLevel >= 21 ){//bomb
			tmpgiftgo = GetInventoryGameObject( ANIM_GIFT.BOMB );
			if(tmpgiftgo==null) CreateStock(11);
			ToggleInventory( ANIM_GIFT.BOMB, false );
		}
		if( GardenCamera.levelData.bubbleLevel > 4 ){//lollipop
			tmpgiftgo = GetInventoryGameObject( ANIM_GIFT.LOLLIPOP );
			if(tmpgiftgo==null) CreateStock(5);
			ToggleInventory( ANIM_GIFT.LOLLIPOP, false );
		}
		if( GardenCamera.levelData.bubbleLevel >= 16 ){//spiderspray
			tmpgiftgo = GetInventoryGameObject( ANIM_GIFT.SPIDERSPRAY );
			if(tmpgiftgo==null) CreateStock(8);
			ToggleInventory( ANIM_GIFT.SPIDERSPRAY, false );
		}
		if( GardenCamera.levelData.bubbleLevel >= 19 ){//Rocket
			tmpgiftgo = GetInventoryGameObject( ANIM_GIFT.ROCKET );
			if(tmpgiftgo==null) CreateStock(10);
			ToggleInventory( ANIM_GIFT.ROCKET, false );
		}
		if( GardenCamera.levelData.bubbleLevel >= 23 ){//webspray
			tmpgiftgo = GetInventoryGameObject( ANIM_GIFT.WEBSPRAY );
			if(tmpgiftgo==null) CreateStock(9);
			ToggleInventory( ANIM_GIFT.WEBSPRAY, false );
		}
		
	}
	/// <summary>
	/// Returns the first stocked gift whose mode is INVENTORY and whose int giftType equals the
	/// enum value cast to int, or null if there is none.
	/// </summary>
	public GameObject GetInventoryGameObject(ANIM_GIFT type)
	{
		for(int i=0; i<myStock.Count; i++)
		{
			Gift tmpgiftscript = myStock[i].GetComponent<Gift>();
			if( tmpgiftscript.giftMode==Gift.GIFT_MODE.INVENTORY && tmpgiftscript.giftType == (int)type )
				return myStock[i];
		}
		return null;
	}
	
	/// <summary>
	/// Disabling always goes ahead, but enabling needs a count above zero. For example, with
	/// numBombs at 0, ToggleInventory(BOMB, true) returns without touching the gift. Types not
	/// listed below leave hasValue false and are ignored.
	/// </summary>
	public void ToggleInventory(ANIM_GIFT gifttype, bool enable){
		 
		bool hasValue = false;
		    if (gifttype == ANIM_GIFT.BOMB)
			{
				if ((GardenCamera.levelData.numBombs > 0 && enable) || (!enable))
					hasValue = true;
			}
		    else if (gifttype == ANIM_GIFT.LOLLIPOP)
			{
				if ((GardenCamera.levelData.numLollipop > 0 && enable) || (!enable))
					hasValue = true;
			}
		    else if (gifttype == ANIM_GIFT.SPIDERSPRAY)
			{
				if ((GardenCamera.levelData.numSpiderSpray > 0 && enable) || (!enable))
					hasValue = true;
			}
		    else if (gifttype == ANIM_GIFT.WEBSPRAY)
			{
				if ((GardenCamera.levelData.numWebSpray > 0 && enable) || (!enable))
					hasValue = true;
			}
		    else if (gifttype == ANIM_GIFT.ROCKET)
			{
				if ((GardenCamera.levelData.numRockets > 0 && enable) || (!enable))
					hasValue = true;
			}
		    else if (gifttype == ANIM_GIFT.BUCKET)
			{
				if ((GardenCamera.levelData.numBuckets > 0 && enable) || (!enable))
					hasValue = true;
			}
		
		
	 
		if (hasValue==false) return; // no need to change visibility.
		 
		
		GameObject tmpgiftgo  = GetInventoryGameObject(gifttype);
		if(tmpgiftgo!=null){
			Gift tmpgift = tmpgiftgo.GetComponent<Gift>();
			if(enable) tmpgift.EnableInvClick();
			else tmpgift.DisableInvClick();
			// Only the rocket gift gets its counter reprinted on a toggle.
			if(gifttype == ANIM_GIFT.ROCKET)
				tmpgift.PrintCounter();
			
		}
	}
	
	/// <summary>
	/// Asks every gift to refresh itself; the return value is always null.
	/// </summary>
	public GameObject UpdateAllInventoryStatus(){
		for(int i=0; i<myStock.Count; i++)
		{
			Gift tmpgiftscript = myStock[i].GetComponent<Gift>();
			tmpgiftscript.updateInventoryStatus();
		}
		
		return null;
	}
	/// <summary>
	/// x is the slot index times the gap, shifted left by 1. For example, a third gift (Count 2)
	/// lands at 2*0.75-1 = 0.5, slightly below this object's y, at z -0.4.
	/// </summary>
	private void CreateStock(int type)
	{
		float pos_x = myStock.Count * INVENTORY_GAP;
		GameObject invgift = (GameObject)Instantiate(linkGiftPrefab,
			new Vector3(pos_x-1f, this.transform.position.y-0.14f, -0.4f), Quaternion.identity);
		giftscript  = invgift.GetComponent<Gift>();
		giftscript.initInventGift(type);
		
		myStock.Add(invgift);
	}
	/// <summary>
	/// Increments the level count that matches animindex (index 12 sets hasChest instead). Every
	/// stocked gift then receives IncrementInventory with the same index and decides for itself
	/// whether it is affected.
	/// </summary>
	public void AddIntoStock(int animindex){
	  	if(animindex == 2){
			GardenCamera.levelData.numBuckets +=1;
		}else if(animindex == 3){
		    GardenCamera.levelData.numEggs +=1;
		}else if(animindex == 4){ 
			GardenCamera.levelData.numPines +=1;
		}else if(animindex == 5){ 
			GardenCamera.levelData.numLollipop +=1;
		}else if(animindex == 6){ 
			GardenCamera.levelData.numMilk +=1;
		}else if(animindex == 7){ 
			GardenCamera.levelData.numRattle +=1;
		}else if(animindex == 8){ 
			GardenCamera.levelData.numSpiderSpray +=1;
		}else if(animindex == 9){
			GardenCamera.levelData.numWebSpray +=1;
		}else if(animindex == 11){
			GardenCamera.levelData.numBombs +=1;
		}else if(animindex == 12){
			GardenCamera.levelData.hasChest = true;
		}else if(animindex == 10){ 
			GardenCamera.levelData.numRockets +=1;
			// A rocket gained during the WAVE_ROCKBEE stage also switches the player's cannon aim
			// back on.
			if(GardenCamera.myGameStage == GardenCamera.STAGE.WAVE_ROCKBEE){
				GameObject player_go = GameObject.FindWithTag("Player");
				Player player = player_go.GetComponent<Player>();
	
				CanonAim aim = player.myCanonAim.GetComponent<CanonAim>(); 
				aim.EnableCanonAim();  
	        
			}
		}
		for(int i=0; i<myStock.Count; i++)
		{
		    Gift tmpgiftscript = myStock[i].GetComponent<Gift>();
			tmpgiftscript.IncrementInventory(animindex);
		}
		 
	}
	
	/// <summary>
	/// Each gift destroys itself; clearing the list afterwards makes the next CreateStock start
	/// again at slot 0.
	/// </summary>
	public void RemoveAllInventory(){
		for(int i=0; i<myStock.Count; i++)
		{
			Gift tmpgiftscript = myStock[i].GetComponent<Gift>();
			tmpgiftscript.DestroyInventory();
		}
		myStock.Clear();
	}
	
	/// <summary>
	/// hidden is passed straight to each gift's DisplayGift.
	/// </summary>
	public void DisplayAllInventory( bool hidden){
		for(int i=0; i<myStock.Count; i++)
		{
			Gift tmpgiftscript = myStock[i].GetComponent<Gift>();
			tmpgiftscript.DisplayGift(hidden);
		}
	}
	
	//end of class
}
