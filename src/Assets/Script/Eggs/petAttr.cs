// One pet of the egg house, kept in SaveData.fuzzballs and saved with XmlSerializer.
// state is the pet's step in EgghouseGame.AllOrders: the number of orders (rattle, food, milk, honey,
// shower, book) it has been given so far; -1 marks an empty slot. The stage (EGG_STATE) follows
// from the step counts EgghouseGame.TOTALSTEPS_* set up in Awake.
public class petAttr {
	public int state;
	public int type;
	
	public petAttr() {
		reset();
	}
	
	public petAttr(Fuzzball.STAGE stage, int type) {
		this.state = (int)stage;
		this.type = type;
	}
	
	// empty slot, as EgghouseGame.SaveAllEgghouseProgress writes it
	public void reset() {
		state = -1;
		type = 0;
	}
	
	// a whole egg is NONE: Fuzzball shows the egg animation for NONE and the cracked one for EGG_CRACKED
	public EGG_STATE getPetGameState() {
		if(state < 0) {
			return EGG_STATE.NONE;
		}
		int step = EgghouseGame.TOTALSTEPS_EGG;
		if(state < step) {
			return EGG_STATE.NONE;
		}
		step += EgghouseGame.TOTALSTEPS_CRACKEDEGG;
		if(state < step) {
			return EGG_STATE.EGG_CRACKED;
		}
		step += EgghouseGame.TOTALSTEPS_BABY;
		if(state < step) {
			return EGG_STATE.BABY;
		}
		step += EgghouseGame.TOTALSTEPS_ADULT;
		if(state < step) {
			return EGG_STATE.ADULT;
		}
		step += EgghouseGame.TOTALSTEPS_STUDY;
		if(state < step) {
			return EGG_STATE.ADULT_STUDY;
		}
		return EGG_STATE.GRADUATION;
	}
	
	public bool isNotYetBaby() {
		return getPetGameState() < EGG_STATE.BABY;
	}
	
	public bool isStateBaby() {
		return getPetGameState() == EGG_STATE.BABY;
	}
	
	public bool isStateAdult() {
		return getPetGameState() == EGG_STATE.ADULT;
	}
	
	// called once an order has been fed: one step on; true when that step starts a new stage
	public bool isLevelUp(ref EGG_STATE newState) {
		EGG_STATE oldState = getPetGameState();
		++state;
		newState = getPetGameState();
		return newState != oldState;
	}
	
	// the story egg has only had rattles so far (egg and cracked steps), so state is the rattles it used
	public bool isStoryLinePet() {
		return type == (int)EGG_TYPE.JUICEMOUSE 
			&& state <= EgghouseGame.TOTALSTEPS_EGG + EgghouseGame.TOTALSTEPS_CRACKEDEGG;
	}
	
	// the story egg has hatched: the story line ends there (Fuzzball.delayStoryLineExit)
	public bool isStoryLineExitPet() {
		return isStoryLinePet() 
			&& state == EgghouseGame.TOTALSTEPS_EGG + EgghouseGame.TOTALSTEPS_CRACKEDEGG;
	}
}
