/*
 * Animates a calendar page tearing off. The page sprite and its child paper, texts, task graphics
 * and stamp slide through five fixed waypoints while they rotate and fade out. ResetCalendar needs
 * the sprite and children that Start caches. It puts the page on the first waypoint and aims it at
 * the second, and StartTearOffAnim then starts the drop. Each Update first asks ClampObject
 * whether the page has left the screen. Otherwise it moves toward the current waypoint, steps to
 * the next one on arrival, and applies the shared alpha to every part.
 */
using UnityEngine;

public class CalendarAnim : BaseMoveObject {

	private PackedSprite myPackedSprite;
	private bool isDropping = false;

	private PackedSprite outroPaper;
	private SpriteText outro_title_text;
	private SpriteText outro_message;
	private SpriteText outro_task_text;
	private PackedSprite outro_taskitem_script;
	private SpriteText outro_task2_text;
	private PackedSprite outro_taskitem2_script;
	private PackedSprite outroStamp;

	private float alpha = 1f;

	public float xspeed;
	public float yspeed;
	public float screenleft;
	public float screenbottom;

	/// <summary>
	/// Local-space waypoints, each further down and to the left. Every goal's x and y are
	/// multiplied by scene_scale, while z stays at -0.7 throughout.
	/// </summary>
	private Vector3[] points = new Vector3[] { new Vector3(0f, 0.07f, -0.7f), new Vector3(-1.6f, -1.7f, -0.7f), 
												new Vector3(-3.9f, -3.45f, -0.7f), new Vector3(-6.9f, -5.1f, -0.7f), 
												new Vector3(-10.2f, -7.8f, -0.7f)};
	/// <summary>
	/// Target Z rotation in degrees for the matching waypoint. angles[0] is never used as a goal,
	/// because goalId starts at 1 and the start rotation is identity.
	/// </summary>
	private float[] angles = new float[] { 0, -3.1f, -6.95f, -18.5f, -32.5f};
	private int goalId = 0;

	/// <summary>
	/// Interpolation parameter for the current segment. Lerp clamps it at 1, so the page rests
	/// exactly on the goal until the arrival test in Update fires.
	/// </summary>
	private float progress = 0f;
	private float startX, startY, goalX, goalY;
	private float scene_scale = 1f;
	private Quaternion startRot = Quaternion.identity;
	private Quaternion goalRot = Quaternion.identity;


	// Use this for initialization
	void Start() {
		isDropping = false;
		alpha = 1f;
		myPackedSprite = gameObject.GetComponent<PackedSprite>();
		myPackedSprite.SetColor(new Color(1f, 0.627f, 0.850f, 1f));

		outroPaper = transform.FindChild("CalendarPaper").gameObject.GetComponent<PackedSprite>();
		outro_title_text = transform.FindChild("TitleText").gameObject.GetComponent<SpriteText>();
		outro_message = transform.FindChild("Message").gameObject.GetComponent<SpriteText>();
		outro_task_text = transform.FindChild("TaskText").gameObject.GetComponent<SpriteText>();
		outro_taskitem_script = transform.FindChild("TaskGraphics").gameObject.GetComponent<PackedSprite>();
		outro_task2_text = transform.FindChild("Task2Text").gameObject.GetComponent<SpriteText>();
		outro_taskitem2_script = transform.FindChild("Task2Graphics").gameObject.GetComponent<PackedSprite>();
		outroStamp = transform.FindChild("Stamp").gameObject.GetComponent<PackedSprite>();
	}

	
	protected override bool ClampObject()
	{
		// The inherited sprite field is filled lazily so the extent math below always has a sprite
		// to read.
		if(myPackedScript == null){

			myPackedScript = GetComponent<PackedSprite>(); 
		}

		// Clamping applies only during a drop, so a resting calendar is never hidden here.
		if(isDropping == false){
			return false;
		}

		if(gameObject != null)
		{						
			// Half extents come from sprite size times absolute scale, so a mirrored page still
			// has a positive size.
			float ww = ((((myPackedScript.width)*Mathf.Abs(transform.localScale.x))))/2f;
			float hh = ((myPackedScript.height)*Mathf.Abs(transform.localScale.y))/2f;
			
			//this mess is computing extents, relative to anchor
			float x1 = transform.position.x;
			float x2 = transform.position.x;
			// x1 and x2 end up as the left and right edges. With ww=1 at x=0, a left anchor gives
			// 0 to 2 and a center anchor gives -1 to 1; any other anchor leaves both at the
			// position.
			if(myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.MIDDLE_LEFT || myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.BOTTOM_LEFT || myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.UPPER_LEFT)
			{	
				x2 += ww*2f;
			}
			else if(myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.TEXT_ALIGNMENT || myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.MIDDLE_CENTER || myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.UPPER_CENTER || myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.BOTTOM_CENTER)
			{
				x1 -= ww;
				x2 += ww;
			}
			else if(myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.MIDDLE_RIGHT || myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.BOTTOM_RIGHT || myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.UPPER_RIGHT)
			{
				x1 -= ww*2f;
			}
			float y1 = transform.position.y;
			float y2 = transform.position.y;
			// y1 ends up as the top edge and y2 as the bottom. For example, a bottom anchor at y=0
			// with hh=1 gives y1=2.
			if (myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.BOTTOM_CENTER || myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.BOTTOM_LEFT || myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.BOTTOM_RIGHT)
			{
				y1 += hh*2f;
			}
			else if (myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.TEXT_ALIGNMENT || myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.MIDDLE_CENTER || myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.MIDDLE_LEFT || myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.MIDDLE_RIGHT)
			{
				y1 += hh;	
				y2 -= hh;							
			}
			else if (myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.UPPER_CENTER || myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.UPPER_LEFT || myPackedScript.Anchor == SpriteRoot.ANCHOR_METHOD.UPPER_RIGHT)
			{
				y2 -= hh*2f;
			}

			// The page counts as gone once its top edge is below screenbottom or its right edge is
			// left of screenleft. Only the calendar sprite is hidden here, and returning true
			// makes Update skip the frame.
			if(y1 < screenbottom || x2 < screenleft){
				isDropping = false;
				myPackedSprite.SetColor(new Color(1f, 0.627f, 0.850f, 0f));
				return true;
			}

		}
		return false;		
	}

	public void ResetCalendar(float scale){
		progress = 0f;
		scene_scale = scale;

		// points[0] is applied unscaled, unlike every goal. With scale 2, the first goal is (-3.2,
		// -3.4).
		transform.localPosition = points[0];
		goalId = 1;
		goalX = (points[goalId].x)*scene_scale;
		goalY = (points[goalId].y)*scene_scale;
		startX = transform.localPosition.x;
		startY = transform.localPosition.y;
		startRot = Quaternion.identity;
		goalRot = Quaternion.Euler(0, 0, angles[goalId]);
		transform.localRotation = startRot;

		myPackedSprite.SetColor(new Color(1f, 0.627f, 0.850f, 1f));
		// Only the visible colors are restored here; the alpha field is reset by StartTearOffAnim.
		setTransparency(1f);
	}

	private void setTransparency(float a){
		// The calendar keeps its pink tint and the paper and stamp stay white. The texts and task
		// graphics keep their own RGB, so only their alpha changes.
		myPackedSprite.SetColor(new Color(1f, 0.627f, 0.850f, a));

		outroPaper.SetColor(new Color(1f, 1f, 1f, a));
		Color temp_color = outro_title_text.Color;
		outro_title_text.SetColor(new Color(temp_color.r, temp_color.g, temp_color.b, a));
		temp_color = outro_message.Color;
		outro_message.SetColor(new Color(temp_color.r, temp_color.g, temp_color.b, a));
		temp_color = outro_task_text.Color;
		outro_task_text.SetColor(new Color(temp_color.r, temp_color.g, temp_color.b, a));
		temp_color = outro_taskitem_script.Color;
		outro_taskitem_script.SetColor(new Color(temp_color.r, temp_color.g, temp_color.b, a));
		temp_color = outro_task2_text.Color;
		outro_task2_text.SetColor(new Color(temp_color.r, temp_color.g, temp_color.b, a));
		temp_color = outro_taskitem2_script.Color;
		outro_taskitem2_script.SetColor(new Color(temp_color.r, temp_color.g, temp_color.b, a));
		outroStamp.SetColor(new Color(1f, 1f, 1f, a));
	}

	// Update is called once per frame
	void Update() {
		if(ClampObject() || alpha <= 0){
			return;
		}
		if(isDropping){	
			// Motion always heads down and left, so reaching or passing either goal coordinate
			// counts as arrival.
			if(transform.localPosition.x <= goalX || transform.localPosition.y <= goalY){
				// Waypoint 4 is the last one, so arriving there ends the drop.
				if(goalId < 4){
					progress = 0f;
					goalId++;
					// The next segment starts from where the page actually is, so any overshoot
					// past the previous goal carries over.
					startX = transform.localPosition.x;
					startY = transform.localPosition.y;
					goalX = scene_scale*points[goalId].x;
					goalY = scene_scale*points[goalId].y;
					startRot = transform.localRotation;
					goalRot = Quaternion.Euler(0, 0, angles[goalId]);

				}else{
					isDropping = false;
				}
			}else if(alpha <= 0){
				isDropping = false;
			}
			if(isDropping){
				GameClock inst = GameClock.instance;				
				// Later segments run faster. The rate is 6.2 per clock second for segment 1 (about
				// 0.16 s) and 10.7 for segment 4 (about 0.09 s).
				progress += inst.getClockDelta()*(4.7f + 1.5f*goalId);
				transform.localPosition = Vector3.Lerp(new Vector3(startX, startY, -0.7f), new Vector3(goalX, goalY, -0.7f), progress);
				transform.localRotation = Quaternion.Lerp(startRot, goalRot, progress);

				if(alpha > 0){
					// Alpha drops by 0.01 per Update call whatever the clock delta, so a full fade
					// takes 100 calls.
					alpha -= 0.01f;
				}
				setTransparency(alpha);
			}else{
				// After the last waypoint, every part snaps to fully transparent. The alpha check
				// at the top of Update then stops all further work.
				alpha = 0f;
				setTransparency(0f);
			}

		}
	}

	public void StartTearOffAnim()
	{
		// The drop continues from the start and goal that ResetCalendar last set.
		isDropping = true;
		alpha = 1f;
	}
}
