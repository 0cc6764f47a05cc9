/*
 * Drives a four-slot profile selection screen. Awake caches the child widgets by name, and
 * BringinProfileMenu fades the screen, reads the profile file list from GameGlobals and fills the
 * slot buttons. Update then either collects typed characters into the name box or, while no dialog
 * is open, enables Continue once a current profile exists. Slot buttons call SelectProfileN or
 * DeleteProfileN by method-name string: choosing an empty slot opens name entry, and deleting
 * opens a yes/no box wired to DeleteFile or DontDeleteFile. file_list and profile_name are
 * parallel arrays, rebuilt together after every create or delete and indexed by slot number.
 */
using UnityEngine;

public class ProfileMenu : MonoBehaviour {
	public static ProfileMenu	instance = null;
	private UIPanelManager		profile_manager = null;
	private UIPanel				profile_panel = null;
	private UIButton			profile_continue = null;
	/// <summary>
	/// These three arrays are indexed by slot 0 to 3, matching the children ProfileButton1 to
	/// ProfileButton4 and ProfileDelete1 to ProfileDelete4 that Awake looks up.
	/// </summary>
	private UIButton[]			profile_buttons = new UIButton[4];
	private SpriteText[]		profile_buttons_text = new SpriteText[4];
	private UIButton[]			profile_delete_buttons = new UIButton[4];
	private Sprite				profile_input_box = null;
	private SpriteText			profile_input_heading = null;
	private SpriteText			profile_input = null;
	/// <summary>
	/// Name typed so far; Update caps it at 9 characters, and an empty value shows the faded
	/// "Player" placeholder instead.
	/// </summary>
	private string				input_string = string.Empty;
	private UIButton			profile_input_accept = null;
	private UIButton			profile_input_cancel = null;
	private SimpleSprite		profile_input_dimmer = null;
	private SpriteText			profile_select = null;
	private Sprite				profile_delete = null;
	private SpriteText			profile_delete_heading = null;
	private UIButton			profile_delete_yes = null;
	private UIButton			profile_delete_no = null;
	private SimpleSprite		profile_delete_dimmer = null;
	private PackedSprite		profile_delete_paper = null;
	private PackedSprite		profile_delete_shadow = null;
	/// <summary>
	/// While either dialog flag is set, Update leaves the Continue button and the select prompt
	/// alone; profile_active gates all of Update.
	/// </summary>
	private bool				profile_input_active = false;
	private bool				profile_delete_active = false;
	private bool				profile_active = false;
	/// <summary>
	/// Paths from GameGlobals.GetAvailableProfiles; profile_name[x] is the bare name cut from
	/// file_list[x] by ExtractProfileNames, so both must be rebuilt together.
	/// </summary>
	private string[]			file_list = null;
	private string[]			profile_name = null;
	/// <summary>
	/// Slot chosen in DeleteProfile and read later by DeleteFile when the Yes button is pressed.
	/// </summary>
	private int					delete_profile;


	void Awake()
	{
		instance = this;
		profile_manager = this.gameObject.GetComponent<UIPanelManager>();
		// Every lookup below dereferences the result straight away, so a renamed or missing child
		// raises a NullReferenceException during Awake.
		profile_panel = this.transform.FindChild("Profile Panel").gameObject.GetComponent<UIPanel>();
		profile_continue = profile_panel.transform.FindChild("ContinueButton").gameObject.GetComponent<UIButton>();
		profile_input_box = profile_panel.transform.FindChild("InputBox").gameObject.GetComponent<Sprite>();
		profile_input_heading = profile_input_box.transform.FindChild("InputHeading").gameObject.GetComponent<SpriteText>();
		profile_input = profile_input_box.transform.FindChild("Input").gameObject.GetComponent<SpriteText>();
		profile_input_accept = profile_input_box.transform.FindChild("Accept").gameObject.GetComponent<UIButton>();
		profile_input_cancel = profile_input_box.transform.FindChild("Cancel").gameObject.GetComponent<UIButton>();
		profile_input_dimmer = profile_input_box.transform.FindChild("dimmer").gameObject.GetComponent<SimpleSprite>();
		profile_buttons[0] = profile_panel.transform.FindChild("ProfileButton1").gameObject.GetComponent<UIButton>();
		profile_buttons_text[0] = profile_buttons[0].transform.FindChild("Text").gameObject.GetComponent<SpriteText>();
		profile_delete_buttons[0] = profile_buttons[0].transform.FindChild("ProfileDelete1").gameObject.GetComponent<UIButton>();
		profile_buttons[1] = profile_panel.transform.FindChild("ProfileButton2").gameObject.GetComponent<UIButton>();
		profile_buttons_text[1] = profile_buttons[1].transform.FindChild("Text").gameObject.GetComponent<SpriteText>();
		profile_delete_buttons[1] = profile_buttons[1].transform.FindChild("ProfileDelete2").gameObject.GetComponent<UIButton>();
		profile_buttons[2] = profile_panel.transform.FindChild("ProfileButton3").gameObject.GetComponent<UIButton>();
		profile_buttons_text[2] = profile_buttons[2].transform.FindChild("Text").gameObject.GetComponent<SpriteText>();
		profile_delete_buttons[2] = profile_buttons[2].transform.FindChild("ProfileDelete3").gameObject.GetComponent<UIButton>();
		profile_buttons[3] = profile_panel.transform.FindChild("ProfileButton4").gameObject.GetComponent<UIButton>();
		profile_buttons_text[3] = profile_buttons[3].transform.FindChild("Text").gameObject.GetComponent<SpriteText>();
		profile_delete_buttons[3] = profile_buttons[3].transform.FindChild("ProfileDelete4").gameObject.GetComponent<UIButton>();
		profile_select = profile_panel.transform.FindChild("SelectText").gameObject.GetComponent<SpriteText>();
		profile_delete = profile_panel.transform.FindChild("DeleteBox").gameObject.GetComponent<Sprite>();
		profile_delete_heading = profile_delete.transform.FindChild("DeleteHeading").gameObject.GetComponent<SpriteText>();
		profile_delete_yes = profile_delete.transform.FindChild("DeleteYes").gameObject.GetComponent<UIButton>();
		profile_delete_no = profile_delete.transform.FindChild("DeleteNo").gameObject.GetComponent<UIButton>();
		profile_delete_paper = profile_delete.transform.FindChild("paper").gameObject.GetComponent<PackedSprite>();
		profile_delete_shadow = profile_delete.transform.FindChild("shadow").gameObject.GetComponent<PackedSprite>();
		profile_delete_dimmer = profile_delete.transform.FindChild("dimmer").gameObject.GetComponent<SimpleSprite>();
	}


	void Start()
	{
		// accept is false, so hiding the input box at start does not create a profile.
		InputHide(true, false);
		profile_select.Hide(true);
		DeleteHide(true);
	}	
	
	
	void Update()
	{
		// Nothing happens until BringinProfileMenu sets profile_active, and DismissProfile clears
		// it again.
		if (profile_active)
		{
			GameGlobals gg = GameGlobals.instance;
			if (profile_input_active)
			{
				// inputString holds every character typed this frame, so several keys can be
				// handled in order within one Update.
				string input = Input.inputString.ToString();
				if (input != string.Empty)
				{
					char[] c = input.ToCharArray();
					for (int x = 0; x < input.Length; x++)
					{
						switch (c[x])
						{
							// Enter commits the name; ProcessNameInput ignores it while the name
							// is empty, leaving the box open.
							case '\r':
								ProcessNameInput();
								break;
								
							// Backspace drops the last character and does nothing on an empty
							// name.
							case '\b':
								if (input_string != string.Empty)
								{
									input_string = input_string.Remove(input_string.Length-1);
								}
								break;
								
							default:
								// Other characters are appended only while the name is under 9
								// long; for example, after "Alexander" further keys are dropped.
								if (input_string.Length < 9)
								{
									input_string = input_string + c[x];
								}
								break;
								
						}
					}
				}
				
				// Empty name shows the placeholder as black at 25% alpha; real input is drawn in
				// opaque red.
				if (input_string == string.Empty)
				{
					profile_input.Text = "Player";
					profile_input.SetColor(new Color(0.0f, 0.0f, 0.0f, 0.25f));
				}
				else
				{
					profile_input.Text = input_string;
					profile_input.SetColor(new Color(1.0f, 0.0f, 0.0f, 1.0f));
				}
			}
			else if (profile_delete_active == false)
			{
				// Re-evaluated every frame, so a profile chosen or deleted elsewhere updates the
				// prompt and the Continue state on the next frame.
				if (gg.GetCurrentProfile() == string.Empty)
				{
					profile_select.Hide(false);
					profile_continue.SetControlState(UIButton.CONTROL_STATE.DISABLED);
				}
				else
				{
					profile_select.Hide(true);
					profile_continue.SetControlState(UIButton.CONTROL_STATE.NORMAL);
				}
			}
		}
	}
	
	
	public bool ProfileActive()
	{
		return profile_active;
	}
	
	
	/// <summary>
	/// flag true hides the name box and false shows it. accept matters only when hiding: it then
	/// creates a profile from input_string and makes it current, the same steps as
	/// ProcessNameInput.
	/// </summary>
	public void InputHide(bool flag, bool accept)
	{
		GameGlobals gg = GameGlobals.instance;
		
		profile_input_box.Hide(flag);
		profile_input_heading.Hide(flag);
		profile_input.Hide(flag);
		profile_input_accept.Hide(flag);
		profile_input_cancel.Hide(flag);
		profile_input_dimmer.Hide(flag);
		profile_input_active = !flag;
		if (profile_input_active)
		{
			// Opening the box clears any earlier text and blocks Continue while typing.
			input_string = string.Empty;
			profile_input.Text = input_string;
			profile_continue.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		}
		else
		{
			// Accept new profile name
			if (accept)
			{
				// Create profile
				gg.CreateGameData(input_string);
				
				// Refresh available profiles
				gg.GetAvailableProfiles(ref file_list);
				
				// Extract profile names
				ExtractProfileNames();	
				
				// Activate the new profile
				for (int x = 0; x < profile_name.Length; x++)
				{
					// The new profile's file is found by matching its name; if no name matches, no
					// profile becomes current.
					if (profile_name[x] == input_string)
					{
						gg.SetCurrentProfile(file_list[x]);
						gg.SetDefaultProfile();										
						break;
					}
				}
				
				// Update on-screen buttons
				UpdateProfileButtons();
				
				// Continue stays disabled here until Update re-checks the current profile on the
				// next frame.
				profile_continue.SetControlState(UIButton.CONTROL_STATE.DISABLED);
			}
		}
	}
	
	
	/// <summary>
	/// Shows (flag false) or hides the delete confirmation and rewires its Yes/No buttons by method
	/// name on every call.
	/// </summary>
	private void DeleteHide(bool flag)
	{
		profile_delete.Hide(flag);
		profile_delete_heading.Hide(flag);
		profile_delete_yes.Hide(flag);
		profile_delete_no.Hide(flag);
		profile_delete_dimmer.Hide(flag);
		profile_delete_paper.Hide(flag);
		profile_delete_shadow.Hide(flag);
		profile_delete_yes.scriptWithMethodToInvoke = this;
		profile_delete_yes.methodToInvoke = "DeleteFile";
		profile_delete_no.scriptWithMethodToInvoke = this;
		profile_delete_no.methodToInvoke = "DontDeleteFile";
		profile_delete_active = !flag;
		
		if (profile_delete_active)
		{
			profile_continue.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		}
	}
	
	
	/// <summary>
	/// Fades to 0.7 at depth -9, slides the panel in and rebuilds the slots; with no current
	/// profile the name box opens at once.
	/// </summary>
	public void BringinProfileMenu()
	{
		GameGlobals gg = GameGlobals.instance;
		
		ScreenFade sf = ScreenFade.instance;
		sf.SetScreenDepth(new Vector3(0.0f, 0.0f, -9.0f));
		sf.FadeOut(1.0f, 0.7f, false, false, false);
		
		profile_manager.BringIn("Profile Panel", UIPanelManager.MENU_DIRECTION.Forwards);
		
		gg.GetAvailableProfiles(ref file_list);
		
		// Extract profile names
		ExtractProfileNames();
		
		UpdateProfileButtons();
		
		if (gg.GetCurrentProfile() == string.Empty)
		{
			InputHide(false, false);
		}

		// Set last so Update starts only after file_list and profile_name are filled.
		profile_active = true;
	}
	
	
	/// <summary>
	/// For "saves/Bob.xml": start is the index after '/' (6), end is the '.' (9), and Substring(6,
	/// 3) gives "Bob". Entries not ending in ".xml" stay null.
	/// </summary>
	private void ExtractProfileNames()
	{
		int num_files = file_list.Length;
		profile_name = new string[num_files];
		for (int x = 0; x < num_files; x++)
		{
			string t = file_list[x];
			if (t.EndsWith(".xml"))
			{
				int start = t.LastIndexOf("/") + 1;
				int end = t.LastIndexOf(".");
				string name = file_list[x].Substring(start, end - start);
				profile_name[x] = name;
			}
		}
	}


	/// <summary>
	/// Shows the first four profiles: the current one in green, others in brown, and unused slots
	/// as faded "Empty" with delete disabled. Select callbacks are wired on all four slots so an
	/// empty one can open name entry.
	/// </summary>
	private void UpdateProfileButtons()
	{
		GameGlobals gg = GameGlobals.instance;
		int num_profiles = profile_name.Length;
		for (int x = 0; x < 4; x++)
		{
			if (x < num_profiles)
			{
				profile_buttons_text[x].Text = profile_name[x];
				if (gg.IsCurrentProfile(file_list[x]))
				{
					profile_buttons_text[x].SetColor(new Color(0.0f, 1.0f, 0.0f, 1.0f));
				}
				else
				{
					profile_buttons_text[x].SetColor(new Color(0.52f, 0.375f, 0.2f, 1.0f));
				}
				profile_delete_buttons[x].scriptWithMethodToInvoke = this;
				// Builds "DeleteProfile0" to "DeleteProfile3", which must match the wrapper
				// methods below by name.
				profile_delete_buttons[x].methodToInvoke = "DeleteProfile" + x;
				profile_delete_buttons[x].SetControlState(UIButton.CONTROL_STATE.NORMAL);
			}
			else
			{
				profile_buttons_text[x].Text = "Empty";
				profile_buttons_text[x].SetColor(new Color(0.0f, 0.0f, 0.0f, 0.25f));
				profile_delete_buttons[x].SetControlState(UIButton.CONTROL_STATE.DISABLED);
			}			
			profile_buttons[x].scriptWithMethodToInvoke = this;
			profile_buttons[x].methodToInvoke = "SelectProfile" + x;
		}
	}
	
	
	/// <summary>
	/// Parameterless wrappers, because the buttons invoke a method by name with no argument.
	/// </summary>
	private void SelectProfile0()
	{
		SelectProfile(0);
	}
	private void SelectProfile1()
	{
		SelectProfile(1);
	}
	private void SelectProfile2()
	{
		SelectProfile(2);
	}
	private void SelectProfile3()
	{
		SelectProfile(3);
	}	
	
	
	/// <summary>
	/// A filled slot becomes the current profile unless it already is; a slot beyond the list opens
	/// name entry. Both cases beep and recolor the slots.
	/// </summary>
	private void SelectProfile(int profile)
	{
		GameGlobals gg = GameGlobals.instance;
		if (profile < profile_name.Length)
		{
			// Don't do anything if profile is current
			if (gg.IsCurrentProfile(file_list[profile]) == false)
			{
				// Set active profile
				gg.SetCurrentProfile(file_list[profile]);
				gg.SetDefaultProfile();
			}
			
			GameAudio.instance.Play2DSound("Beep3", 1.0f);
		}
		else
		{
			InputHide(false, false);
			GameAudio.instance.Play2DSound("Beep3", 1.0f);
		}
		
		UpdateProfileButtons();

	}
	private void DeleteProfile0()
	{
		DeleteProfile(0);
	}
	private void DeleteProfile1()
	{
		DeleteProfile(1);
	}
	private void DeleteProfile2()
	{
		DeleteProfile(2);
	}
	private void DeleteProfile3()
	{
		DeleteProfile(3);
	}	
	
	
	/// <summary>
	/// Ignores empty slots; otherwise opens the confirmation and remembers which slot to delete.
	/// </summary>
	private void DeleteProfile(int profile)
	{
		if (profile < profile_name.Length)
		{			
			DeleteHide(false);
			delete_profile = profile;
			GameAudio.instance.Play2DSound("Beep3", 1.0f);			
		}
	}
	
		
	/// <summary>
	/// The current profile is cleared before deletion when it is the one being removed, so Update
	/// shows the prompt and disables Continue afterwards. The list is then reloaded and the slots
	/// and box refreshed.
	/// </summary>
	public void DeleteFile()
	{
		GameGlobals gg = GameGlobals.instance;
		
		// Reset current profile if it's being deleted
		if (gg.IsCurrentProfile( file_list[delete_profile]))
		{
			gg.SetCurrentProfile(string.Empty);
		}
		
		gg.DeleteGameData(file_list[delete_profile]);
		gg.GetAvailableProfiles(ref file_list);
		ExtractProfileNames();
		UpdateProfileButtons();
		DeleteHide(true);
		
		GameAudio.instance.Play2DSound("Beep3", 1.0f);
	}
	
	/// <summary>
	/// Closes the confirmation without deleting, using a different sound from DeleteFile.
	/// </summary>
	public void DontDeleteFile()
	{
		DeleteHide(true);
		GameAudio.instance.Play2DSound("Beep6", 1.0f);
	}
	
	
	/// <summary>
	/// Loads the game data through GameGlobals, fades the screen back in, slides the panel out
	/// backwards and stops Update.
	/// </summary>
	public void DismissProfile()
	{
		GameGlobals gg = GameGlobals.instance;
		gg.LoadGameData();

		ScreenFade sf = ScreenFade.instance;
		sf.SetScreenDepth(new Vector3(0.0f, 0.0f, -9.0f));
		sf.FadeIn(1.0f, 0.0f, false, false);
		
		profile_manager.Dismiss(UIPanelManager.MENU_DIRECTION.Backwards);	
		profile_active = false;
	}
	
	
	/// <summary>
	/// Called on Enter. It runs the same create-and-activate steps as InputHide with accept true,
	/// then hides the box with accept false so the profile is not created twice.
	/// </summary>
	public void ProcessNameInput()
	{
		GameGlobals gg = GameGlobals.instance;
		if (input_string != string.Empty)
		{
			// Create profile
			gg.CreateGameData(input_string);
			
			// Refresh available profiles
			gg.GetAvailableProfiles(ref file_list);
			
			// Extract profile names
			ExtractProfileNames();	
			
			// Activate the new profile
			for (int x = 0; x < profile_name.Length; x++)
			{
				if (profile_name[x] == input_string)
				{
					gg.SetCurrentProfile(file_list[x]);
					gg.SetDefaultProfile();										
					break;
				}
			}
			
			// Update on-screen buttons
			UpdateProfileButtons();
				
			// Hide input on-screen
			InputHide(true, false);
			
			GameAudio.instance.Play2DSound("Beep3", 1.0f);
		}
	}
}
