/*
 * A singleton component that plays music and sound effects by cloning prefabs that carry an
 * AudioSource, chosen by string id from the soundinfo table. Awake copies the inspector prefabs
 * into that table. Each play method computes the clip volume as caller volume × table volume ×
 * category volume and records the clone in active_audio. Update walks that list every frame:
 * finished, unpaused effects are destroyed, and music entries advance their fade. A music change
 * fades the current track out, then starts the stored next track and fades it in.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameAudio : MonoBehaviour
{

    /// <summary>
    /// The category selects which global multiplier scales a clip and how Update handles it: Music
    /// entries are faded, while SFX and Voice entries are destroyed once they stop playing.
    /// </summary>
    public enum AudioType
    {
        Music, SFX, Voice
    }

    /// <summary>
    /// One row of the sound table. The id is the key FindSoundData matches, name is compared with a
    /// GameObject's name in InitSoundData, sound is the prefab filled in at runtime, and volume is
    /// a per-clip multiplier.
    /// </summary>
    public class SOUNDDEF
    {
        public string id;
        public string name;
        public AudioType type;
        public GameObject sound;
        public float volume;

        public SOUNDDEF(string p_id, string p_name, AudioType p_type, GameObject p_sound, float p_volume)
        {
            id = p_id;
            name = p_name;
            type = p_type;
            sound = p_sound;
            volume = p_volume;
        }
    }

    /// <summary>
    /// Tracks one live clone. user_volume keeps the caller's volume so the final volume can be
    /// recomputed later, and volume is the last value pushed to the AudioSource. fade_volume is an
    /// extra music multiplier where 1 is full. fade_speed is negative while fading out, positive
    /// while fading in and zero when idle. paused stops Update from treating a paused clip as
    /// finished.
    /// </summary>
    public class AUDIODEF
    {
        public AudioSource sound;
        public AudioType type;
        public float user_volume;
        public float volume;
        public SOUNDDEF data;
        public float fade_volume;
        public float fade_speed;
        public float target_volume;
        public bool paused;

        /// <summary>
        /// A new entry starts at full fade_volume with no fade running, so its first volume depends
        /// only on the caller, table and category factors.
        /// </summary>
        public AUDIODEF(AudioSource p_sound, AudioType p_type, float p_user_volume, float p_volume, SOUNDDEF p_data)
        {
            sound = p_sound;
            type = p_type;
            user_volume = p_user_volume;
            volume = p_volume;
            data = p_data;
            fade_volume = 1.0f;
            fade_speed = 0.0f;
            target_volume = 0.0f;
            paused = false;
        }
    }

    /// <summary>
    /// Assigned in Awake, so the last GameAudio to wake is the one other code reaches.
    /// </summary>
    public static GameAudio instance;

    /// <summary>
    /// Category multipliers applied to every music clip and every effect respectively; changing
    /// them later only affects live clips through ChangeMusicVolume or ChangeSoundVolume.
    /// </summary>
    private float MusicVolume = 0.25f;
    private float SFXVolume = 0.5f;

    /// <summary>
    /// Every clone created by the play methods stays here until Update or StopSound removes it;
    /// loops that remove entries walk it backwards.
    /// </summary>
    private List<AUDIODEF> active_audio = new List<AUDIODEF>();
    public GameObject MusicTempPrefab;

    /// <summary>
    /// Inspector prefabs copied into soundinfo by Awake; each must carry an AudioSource, because
    /// the play methods call GetComponent&lt;AudioSource&gt; on the clone and use the result at
    /// once.
    /// </summary>
    public GameObject BubbleMusicPrefab;
    public GameObject SushiMusicPrefab;
    public GameObject JuiceMusicPrefab;
    public GameObject GeneralMusicPrefab;
    public GameObject EggHouseMusicPrefab;
    public GameObject ShopMusicPrefab;
    public GameObject SoundCorrectPrefab;
    public GameObject SoundWrongPrefab;
    public GameObject SoundBonusPrefab;
    public GameObject SoundFoodMadePrefab;
    public GameObject SoundOrderPrefab;
    public GameObject SoundBubbleEmptyPrefab;
    public GameObject SoundShockPrefab;
    public GameObject SoundExplosionPrefab;
    public GameObject SoundCanonPrefab;
    public GameObject SoundCrashcartPrefab;
    public GameObject SoundCollectingPrefab;
    public GameObject SoundSwishNetPrefab;
    public GameObject SoundStampingPrefab;
    public GameObject SoundOpenDoorPrefab;
    public GameObject SoundCloseDoorPrefab;
    public GameObject SoundPop1Prefab;
    public GameObject SoundPop2Prefab;
    public GameObject SoundPop3Prefab;
    public GameObject SoundRustlePrefab;
    public GameObject SoundScissorsPrefab;
    public GameObject SoundSpray1Prefab;
    public GameObject SoundSpray2Prefab;

    public GameObject SoundChoppingPrefab;

    public GameObject SoundMumble1Prefab;
    public GameObject SoundMumble2Prefab;
    public GameObject SoundMumble3Prefab;
    public GameObject SoundMumble4Prefab;
    public GameObject SoundMumble5Prefab;
    public GameObject SoundMumble6Prefab;
    public GameObject SoundMumble7Prefab;

	public GameObject SoundMoan1Prefab;
	public GameObject SoundMoan2Prefab;
	public GameObject SoundMoan3Prefab;
	public GameObject SoundMoan4Prefab;
	public GameObject SoundMoan5Prefab;

    public GameObject SoundBeep1Prefab;
    public GameObject SoundBeep2Prefab;
    public GameObject SoundBeep3Prefab;
    public GameObject SoundBeep4Prefab;
    public GameObject SoundBeep5Prefab;
    public GameObject SoundBeep6Prefab;
    public GameObject SoundBeep7Prefab;
    public GameObject SoundBeep8Prefab;
    public GameObject SoundBeep9Prefab;
    public GameObject SoundBeep10Prefab;
    public GameObject SoundBeep11Prefab;
    public GameObject SoundBeep12Prefab;
    public GameObject SoundBeep13Prefab;
    public GameObject SoundBeep14Prefab;
    public GameObject SoundBeep15Prefab;
    public GameObject SoundBeep16Prefab;
    public GameObject SoundBeep17Prefab;

    public GameObject SoundTickingPrefab;
    public GameObject SoundBlenderPrefab;
    public GameObject SoundGrillPrefab;

    public GameObject SoundFanfarePrefab;
    public GameObject SoundAhPrefab;
    public GameObject SoundCryBigPrefab;
    public GameObject SoundCryLongPrefab;
    public GameObject SoundRocketPrefab;
    public GameObject SoundSucessPrefab;
    public GameObject SoundFallingPrefab;
    public GameObject SoundFireworkPrefab;
    public GameObject SoundEggcrackPrefab;

    /// <summary>
    /// The ids must be unique because FindSoundData returns the first match. The sound slot starts
    /// null and is filled in Awake. The last column is a per-clip multiplier, so Blender at 0.2
    /// plays at a fifth of a full-volume clip.
    /// </summary>
    public SOUNDDEF[] soundinfo = new SOUNDDEF[]
    {
        new SOUNDDEF("BubbleMusic","BubbleMusic",AudioType.Music,null,1.0f),
        new SOUNDDEF("SushiMusic","SushiMusic",AudioType.Music,null,1.0f),
        new SOUNDDEF("JuiceMusic","JuiceMusic",AudioType.Music,null,1.0f),
        new SOUNDDEF("GeneralMusic","GeneralMusic",AudioType.Music,null,1.0f),
        new SOUNDDEF("EggHouseMusic","EggHouseMusic",AudioType.Music,null,1.0f),
        new SOUNDDEF("ShopMusic","ShopMusic",AudioType.Music,null,1.0f),
        new SOUNDDEF("Correct","snd_button", AudioType.SFX, null, 1.0f),
        new SOUNDDEF("Incorrect","mgwrong",AudioType.SFX,null,1.0f),
        new SOUNDDEF("Bonus", "bamfsound", AudioType.SFX, null, 1.0f),
        new SOUNDDEF("FoodReady","mgbutton", AudioType.SFX, null, 1.0f),
        new SOUNDDEF("FoodOrder","snd_button", AudioType.SFX, null, 1.0f),
        new SOUNDDEF("BubbleEmptyAlert","bubbleEmpty Alert", AudioType.SFX, null, 0.5f),
        new SOUNDDEF("Shock","Shock", AudioType.SFX, null, 1.0f),
        new SOUNDDEF("Explosion","Explosion", AudioType.SFX, null, 1.0f),
        new SOUNDDEF("Canon","Canon", AudioType.SFX, null, 1.0f),
        new SOUNDDEF("CrashCart","CrashCart", AudioType.SFX, null, 1.0f),
        new SOUNDDEF("Collecting","Collecting", AudioType.SFX, null, 0.8f),
        new SOUNDDEF("SwishNet","SwishNet", AudioType.SFX, null, 0.9f),
        new SOUNDDEF("Stamping","Stamping", AudioType.SFX, null, 0.9f),
        new SOUNDDEF("OpenDoor","OpenDoor", AudioType.SFX, null, 0.9f),
        new SOUNDDEF("CloseDoor","CloseDoor", AudioType.SFX, null, 0.9f),
        new SOUNDDEF("Pop1","Pop1", AudioType.SFX, null, 0.7f),
        new SOUNDDEF("Pop2","Pop2", AudioType.SFX, null, 0.7f),
        new SOUNDDEF("Pop3","Pop3", AudioType.SFX, null, 1.0f),
        new SOUNDDEF("Rustle","Rustle", AudioType.SFX, null, 0.6f),
        new SOUNDDEF("Scissors","Scissors", AudioType.SFX, null, 1.0f),
        new SOUNDDEF("Spray1","Spray1", AudioType.SFX, null, 1.0f),
        new SOUNDDEF("Spray2","Spray2", AudioType.SFX, null, 1.0f),
        new SOUNDDEF("Beep1","Beep1", AudioType.SFX, null, 1.0f),
        new SOUNDDEF("Beep2","Beep2", AudioType.SFX, null, 1.0f),
        new SOUNDDEF("Beep3","Beep3", AudioType.SFX, null, 1.0f),
        new SOUNDDEF("Beep4","Beep4", AudioType.SFX, null, 1.0f),
        new SOUNDDEF("Beep5","Beep5", AudioType.SFX, null, 1.0f),
        new SOUNDDEF("Beep6","Beep6", AudioType.SFX, null, 1.0f),
        new SOUNDDEF("Beep7","Beep7", AudioType.SFX, null, 1.0f),
        new SOUNDDEF("Beep8","Beep8", AudioType.SFX, null, 1.0f),
        new SOUNDDEF("Beep9","Beep9", AudioType.SFX, null, 1.0f),
        new SOUNDDEF("Beep10","Beep10", AudioType.SFX, null, 1.0f),
        new SOUNDDEF("Beep11","Beep11", AudioType.SFX, null, 1.0f),
        new SOUNDDEF("Beep12","Beep12", AudioType.SFX, null, 1.0f),
        new SOUNDDEF("Beep13","Beep13", AudioType.SFX, null, 1.0f),
        new SOUNDDEF("Beep14","Beep14", AudioType.SFX, null, 1.0f),
        new SOUNDDEF("Beep15","Beep15", AudioType.SFX, null, 1.0f),
        new SOUNDDEF("Beep16","Beep16", AudioType.SFX, null, 1.0f),
        new SOUNDDEF("Beep17","Beep17", AudioType.SFX, null, 1.0f),
        new SOUNDDEF("Chopping","Chopping", AudioType.SFX, null, 1.0f),
        new SOUNDDEF("Mumble1","Mumble1", AudioType.SFX, null, 1.0f),
        new SOUNDDEF("Mumble2","Mumble2", AudioType.SFX, null, 1.0f),
        new SOUNDDEF("Mumble3","Mumble3", AudioType.SFX, null, 1.0f),
        new SOUNDDEF("Mumble4","Mumble4", AudioType.SFX, null, 1.0f),
        new SOUNDDEF("Mumble5","Mumble5", AudioType.SFX, null, 1.0f),
        new SOUNDDEF("Mumble6","Mumble6", AudioType.SFX, null, 1.0f),
        new SOUNDDEF("Mumble7","Mumble7", AudioType.SFX, null, 1.0f),
        new SOUNDDEF("Moan1","Moan1", AudioType.SFX, null, 1.0f),
        new SOUNDDEF("Moan2","Moan2", AudioType.SFX, null, 1.0f),
        new SOUNDDEF("Moan3","Moan3", AudioType.SFX, null, 1.0f),
        new SOUNDDEF("Moan4","Moan4", AudioType.SFX, null, 1.0f),
        new SOUNDDEF("Moan5","Moan5", AudioType.SFX, null, 1.0f),
        new SOUNDDEF("Ticking","Ticking", AudioType.SFX, null, 1.0f),
        new SOUNDDEF("Blender","Blender", AudioType.SFX, null, 0.2f),
        new SOUNDDEF("Grill","Grill", AudioType.SFX, null, 0.2f),
        new SOUNDDEF("Fanfare","Fanfare", AudioType.SFX, null, 0.6f),
         new SOUNDDEF("Ahh","Ahh", AudioType.SFX, null, 1.0f),
         new SOUNDDEF("CryBig","CryBig", AudioType.SFX, null, 1.0f),
         new SOUNDDEF("CryLong","CryLong", AudioType.SFX, null, 1.0f),
         new SOUNDDEF("RocketShoot","RocketShoot", AudioType.SFX, null, 1.0f),
         new SOUNDDEF("BigWin","BigWin", AudioType.SFX, null, 1.0f),
         new SOUNDDEF("StuffFalling","StuffFalling", AudioType.SFX, null, 1.0f),
         new SOUNDDEF("Fireworks","Fireworks", AudioType.SFX, null, 1.0f),
         new SOUNDDEF("Eggcrack","Eggcrack", AudioType.SFX, null, 1.0f)

    };

    /// <summary>
    /// The one track that is playing or fading; null when no music has started. A track started by
    /// BufferMusic is not stored here.
    /// </summary>
    private AUDIODEF active_music;
    private float fade_speed;
    /// <summary>
    /// Id of the track to start when the current fade-out ends; written by ChangeMusic and read in
    /// UpdateMusicFade.
    /// </summary>
    private string change_name = string.Empty;

    /// <summary>
    /// Handles kept so the helper methods can tell whether a customer voice, grill or blender clip
    /// is already running and can stop the process sounds later.
    /// </summary>
    private AUDIODEF customer_audio;
    private AUDIODEF grill_audio;
    private AUDIODEF blender_audio;

    /// <summary>
    /// Ids picked at random by PlayOrderSound and PlayComplainSound; each one must exist in
    /// soundinfo or FindSoundData returns null and Play2DSound throws.
    /// </summary>
    private string[] order_sound = new string[]{"Mumble1", "Mumble2", "Mumble3", "Mumble4"};
    private string[] complain_sound = new string[] { "Mumble5", "Mumble6", "Mumble7" };

    /// <summary>
    /// Every id looked up here must exist in soundinfo. An unknown id makes FindSoundData return
    /// null, and assigning to its sound then throws a NullReferenceException.
    /// </summary>
    void Awake()
    {
        instance = this;
        // The manager must outlive scene loads because the clones it tracks are also kept across
        // loads and are only cleaned up through this component.
        DontDestroyOnLoad(this);

        FindSoundData("BubbleMusic").sound = BubbleMusicPrefab;
        FindSoundData("SushiMusic").sound = SushiMusicPrefab;
        FindSoundData("JuiceMusic").sound = JuiceMusicPrefab;
        FindSoundData("GeneralMusic").sound = GeneralMusicPrefab;
        FindSoundData("EggHouseMusic").sound = EggHouseMusicPrefab;
        FindSoundData("ShopMusic").sound = ShopMusicPrefab;
        FindSoundData("Correct").sound = SoundCorrectPrefab;
        FindSoundData("Incorrect").sound = SoundWrongPrefab;
        FindSoundData("Bonus").sound = SoundBonusPrefab;
        FindSoundData("FoodReady").sound = SoundFoodMadePrefab;
        FindSoundData("FoodOrder").sound = SoundOrderPrefab;
        FindSoundData("Beep1").sound = SoundBeep1Prefab;
        FindSoundData("Beep2").sound = SoundBeep2Prefab;
        FindSoundData("Beep3").sound = SoundBeep3Prefab;
        FindSoundData("Beep4").sound = SoundBeep4Prefab;
        FindSoundData("Beep5").sound = SoundBeep5Prefab;
        FindSoundData("Beep6").sound = SoundBeep6Prefab;
        FindSoundData("Beep7").sound = SoundBeep7Prefab;
        FindSoundData("Beep8").sound = SoundBeep8Prefab;
        FindSoundData("Beep9").sound = SoundBeep9Prefab;
        FindSoundData("Beep10").sound = SoundBeep10Prefab;
        FindSoundData("Beep11").sound = SoundBeep11Prefab;
        FindSoundData("Beep12").sound = SoundBeep12Prefab;
        FindSoundData("Beep13").sound = SoundBeep13Prefab;
        FindSoundData("Beep14").sound = SoundBeep14Prefab;
        FindSoundData("Beep15").sound = SoundBeep15Prefab;
        FindSoundData("Beep16").sound = SoundBeep16Prefab;
        FindSoundData("Beep17").sound = SoundBeep17Prefab;
        FindSoundData("Chopping").sound = SoundChoppingPrefab;
        FindSoundData("Mumble1").sound = SoundMumble1Prefab;
        FindSoundData("Mumble2").sound = SoundMumble2Prefab;
        FindSoundData("Mumble3").sound = SoundMumble3Prefab;
        FindSoundData("Mumble4").sound = SoundMumble4Prefab;
        FindSoundData("Mumble5").sound = SoundMumble5Prefab;
        FindSoundData("Mumble6").sound = SoundMumble6Prefab;
        FindSoundData("Mumble7").sound = SoundMumble7Prefab;
        FindSoundData("Ticking").sound = SoundTickingPrefab;
        FindSoundData("Blender").sound = SoundBlenderPrefab;
        FindSoundData("Grill").sound = SoundGrillPrefab;
        FindSoundData("BubbleEmptyAlert").sound = SoundBubbleEmptyPrefab;
        FindSoundData("Shock").sound = SoundShockPrefab;
        FindSoundData("Explosion").sound = SoundExplosionPrefab;
        FindSoundData("Canon").sound = SoundCanonPrefab;
        FindSoundData("CrashCart").sound = SoundCrashcartPrefab;
        FindSoundData("Collecting").sound = SoundCollectingPrefab;
        FindSoundData("SwishNet").sound = SoundSwishNetPrefab;
        FindSoundData("Stamping").sound = SoundStampingPrefab;
        FindSoundData("OpenDoor").sound = SoundOpenDoorPrefab;
        FindSoundData("CloseDoor").sound = SoundCloseDoorPrefab;
        FindSoundData("Pop1").sound = SoundPop1Prefab;
        FindSoundData("Pop2").sound = SoundPop2Prefab;
        FindSoundData("Pop3").sound = SoundPop3Prefab;
        FindSoundData("Rustle").sound = SoundRustlePrefab;
        FindSoundData("Scissors").sound = SoundScissorsPrefab;
        FindSoundData("Spray1").sound = SoundSpray1Prefab;
        FindSoundData("Spray2").sound = SoundSpray2Prefab;
        FindSoundData("Fanfare").sound = SoundFanfarePrefab;
        FindSoundData("Ahh").sound = SoundAhPrefab;
        FindSoundData("CryBig").sound = SoundCryBigPrefab;
        FindSoundData("CryLong").sound = SoundCryLongPrefab;
        FindSoundData("RocketShoot").sound = SoundRocketPrefab;
        FindSoundData("BigWin").sound = SoundSucessPrefab;
        FindSoundData("StuffFalling").sound = SoundFallingPrefab;
        FindSoundData("Fireworks").sound = SoundFireworkPrefab;
        FindSoundData("Eggcrack").sound = SoundEggcrackPrefab;
        FindSoundData("Moan1").sound= SoundMoan1Prefab;
        FindSoundData("Moan2").sound = SoundMoan2Prefab;
        FindSoundData("Moan3").sound = SoundMoan3Prefab;
        FindSoundData("Moan4").sound = SoundMoan4Prefab;
        FindSoundData("Moan5").sound = SoundMoan5Prefab;
    }

    /// <summary>
    /// Walks backwards because removing an entry shifts only the entries already visited. A music
    /// switch inside UpdateMusicFade appends a new entry past the starting index, so that entry is
    /// not processed until the next frame.
    /// </summary>
    void Update()
    {
        int count = getActiveAudioCount();
        AUDIODEF audio;
        for (int a = count - 1; a >= 0; a--)
        {
            audio = getActiveAudio(a);
            switch (audio.type)
            {
                case AudioType.Music:
                    UpdateMusicFade(audio);
                    break;
                case AudioType.SFX:
                case AudioType.Voice:
                    // A paused AudioSource also reports isPlaying as false, so without the paused
                    // check PauseAllSounds would get every effect destroyed. A looping clip never
                    // stops on its own and stays until StopSound.
                    if ((audio.sound.isPlaying == false) && (audio.paused == false))
                    {
                        Destroy(audio.sound.gameObject);
                        deleteFromActiveAudio(audio);
                    }
                    break;
            }
        }
    }

    int getActiveAudioCount()
    {
        return active_audio.Count;
    }

    AUDIODEF getActiveAudio(int id)
    {
        return active_audio[id];
    }

    void addToActiveAudio(AUDIODEF item)
    {
        active_audio.Add(item);
    }

    /// <summary>
    /// List.Remove compares these entries by reference and returns without change when the entry is
    /// absent, so removing the same entry twice does nothing to the list.
    /// </summary>
    void deleteFromActiveAudio(AUDIODEF item)
    {
        active_audio.Remove(item);
    }

    /// <summary>
    /// A second way to bind prefabs: the object must be a GameObject, otherwise the cast throws. It
    /// is assigned to every row whose name equals the object's name, so an object named snd_button
    /// fills both the Correct and FoodOrder rows.
    /// </summary>
    public void InitSoundData(object obj)
    {
        int a, count = soundinfo.Length;
        for (a = 0; a < count; a++)
        {
            if (soundinfo[a].name == ((GameObject)obj).name)
            {
                soundinfo[a].sound = (GameObject)obj;
            }
        }
    }

    /// <summary>
    /// Linear search by id; returns null for an unknown id, and every caller dereferences the
    /// result without a check.
    /// </summary>
    SOUNDDEF FindSoundData(string id)
    {
        int a, count = soundinfo.Length;
        SOUNDDEF data = null;

        for (a = 0; a < count; a++)
        {
            if (soundinfo[a].id == id)
            {
                data = soundinfo[a];
                break;
            }
        }
        return data;
    }

    //************************* music functions ****************************//

    public string GetActiveMusic()
    {
        // During a fade-out this still reports the old track, because active_music changes only
        // when the fade-out completes.
        string id = null;
        if (active_music != null)
        {
            id = active_music.data.id;
        }
        return id;
    }

    /// <summary>
    /// Ids that are not music are ignored, and asking for the track already active does nothing.
    /// When another track is active, the switch goes through a fade and the volume argument is not
    /// kept: the next track later starts at volume 1.0 from UpdateMusicFade.
    /// </summary>
    public void PlayMusic(string id, float volume = 1.0f)
    {
        GameGlobals glob = GameGlobals.instance;
        SOUNDDEF data = FindSoundData(id);

        if (data.type == AudioType.Music)
        {
            if ((active_music == null) || (data.id != active_music.data.id))
            {
                if (active_music != null)
                {
                    ChangeMusic(id);
                }
                else
                {
                    GameObject obj = (GameObject)Instantiate(data.sound, Vector3.zero, Quaternion.identity);
                    // The clone survives scene loads, so only StopSound or the fade logic removes
                    // it.
                    DontDestroyOnLoad(obj);
                    AudioSource sound = obj.GetComponent<AudioSource>();
                    // With the default argument, a table volume of 1.0 and MusicVolume at 0.25,
                    // the stored and applied volume is 1 × 1 × 0.25 = 0.25.
                    AUDIODEF audio = new AUDIODEF(sound, AudioType.Music, volume, volume * data.volume * MusicVolume, data);
                    addToActiveAudio(audio);
                    sound.volume = audio.volume;
                    sound.Play();
                    active_music = audio;
                }
            }
        }
    }

    /// <summary>
    /// Creates a music clone, starts it and pauses it at once, then registers it without making it
    /// active_music. UnPauseAllSounds therefore leaves it paused, and because its fade_speed is 0
    /// UpdateMusicFade leaves it alone.
    /// </summary>
    public void BufferMusic(string id, float volume)
    {
        SOUNDDEF data = FindSoundData(id);

        if (data.type == AudioType.Music)
        {
            GameObject obj = (GameObject)Instantiate(data.sound, Vector3.zero, Quaternion.identity);
            DontDestroyOnLoad(obj);
            AudioSource sound = obj.GetComponent<AudioSource>();
            AUDIODEF audio = new AUDIODEF(sound, AudioType.Music, volume, volume * data.volume * MusicVolume, data);
            addToActiveAudio(audio);
            sound.volume = audio.volume;
            sound.Play();
            sound.Pause();
        }
    }

    void ChangeMusic(string id)
    {
        //store id for future use
        change_name = id;
        //use the fade down stuff to handle changing music
        StartMusicFade();
    }

    // ***************************** sound functions **********************//

    public AUDIODEF Play2DSound(string id, float volume = 1.0f)
    {
        // Returns null for ids that are not effects, so callers that keep the handle get null. The
        // clone spawns at the origin and is removed by Update after it finishes, unless it loops.
        // For example, Blender at volume 1 plays at 1 × 0.2 × 0.5 = 0.1.
        AUDIODEF audio = null;
        SOUNDDEF data = FindSoundData(id);

        if (data.type == AudioType.SFX)
        {
            GameObject obj = (GameObject)Instantiate(data.sound, Vector3.zero, Quaternion.identity);
            DontDestroyOnLoad(obj);
            AudioSource sound = obj.GetComponent<AudioSource>();
            audio = new AUDIODEF(sound, AudioType.SFX, volume, volume * data.volume * SFXVolume, data);
            addToActiveAudio(audio);
            sound.volume = audio.volume;
            sound.Play();
        }

        return audio;
    }

    /// <summary>
    /// Same as Play2DSound except that the clone is spawned at the given position, and the volume
    /// has no default.
    /// </summary>
    public AUDIODEF Play3DSound(string id, Vector3 position, float volume)
    {
        AUDIODEF audio = null;
        SOUNDDEF data = FindSoundData(id);

        if (data.type == AudioType.SFX)
        {
            GameObject obj = (GameObject)Instantiate(data.sound, position, Quaternion.identity);
            DontDestroyOnLoad(obj);
            AudioSource sound = obj.GetComponent<AudioSource>();
            audio = new AUDIODEF(sound, AudioType.SFX, volume, volume * data.volume * SFXVolume, data);
            addToActiveAudio(audio);
            sound.volume = audio.volume;
            sound.Play();
        }

        return audio;
    }

    private void PauseSound(AUDIODEF audio)
    {
        // The flag is set first so that Update keeps the entry while its source is not playing.
        audio.paused = true;
        audio.sound.Pause();
    }

    /// <summary>
    /// Pauses every tracked entry, music and buffered tracks included.
    /// </summary>
    public void PauseAllSounds()
    {
        int a, count = getActiveAudioCount();
        AUDIODEF audio;

        for (a = 0; a < count; a++)
        {
            audio = getActiveAudio(a);
            PauseSound(audio);
        }
    }

    private void UnPauseSound(AUDIODEF audio)
    {
        audio.paused = false;
        audio.sound.Play();
    }

    public void UnPauseAllSounds()
    {
        int a, count = getActiveAudioCount();
        AUDIODEF audio;

        for (a = 0; a < count; a++)
        {
            audio = getActiveAudio(a);
            // Music other than active_music, such as a buffered track, stays paused; the current
            // track and every effect are resumed.
            if ((audio.type == AudioType.Music) && (audio != active_music))
            {
                continue;
            }
            UnPauseSound(audio);
        }
    }

    /// <summary>
    /// Recomputes each music volume from its stored factors. For example, fade 0.5 × user 1 × table
    /// 1 × MusicVolume 0.25 gives 0.125.
    /// </summary>
    private void AdjustMusicVolume()
    {
        int a, count = getActiveAudioCount();
        AUDIODEF audio;

        for (a = 0; a < count; a++)
        {
            audio = getActiveAudio(a);
            if (audio.type == AudioType.Music)
            {
                audio.volume = audio.fade_volume * audio.user_volume * audio.data.volume * MusicVolume;
                audio.sound.volume = audio.volume;
            }
        }
    }

    /// <summary>
    /// The same recomputation for effects; fade_volume stays 1 for them because only music fades
    /// change it.
    /// </summary>
    private void AdjustSFXVolume()
    {
        int a, count = getActiveAudioCount();
        AUDIODEF audio;

        for (a = 0; a < count; a++)
        {
            audio = getActiveAudio(a);
            if ((audio.type == AudioType.SFX) || (audio.type == AudioType.Voice))
            {
                audio.volume = audio.fade_volume * audio.user_volume * audio.data.volume * SFXVolume;
                audio.sound.volume = audio.volume;
            }
        }
    }

    /// <summary>
    /// Sets only the multiplier used for clips started later. ChangeMusicVolume also reapplies it
    /// to the clips already playing.
    /// </summary>
    public void SetMusicVolume(float volume)
    {
        MusicVolume = volume;
    }

    public void ChangeMusicVolume(float volume)
    {
        MusicVolume = volume;
        AdjustMusicVolume();
    }

    public void SetSoundVolume(float volume)
    {
        SFXVolume = volume;
    }

    public void ChangeSoundVolume(float volume)
    {
        SFXVolume = volume;
        AdjustSFXVolume();
    }

    /// <summary>
    /// The null check covers a source whose GameObject has already been destroyed. The entry is
    /// removed either way, but any field still holding the AUDIODEF has to be cleared by its owner,
    /// as StopProcessSound does.
    /// </summary>
    public void StopSound(AUDIODEF audio)
    {
        if (audio.sound != null)
        {
            audio.sound.Stop();
            Destroy(audio.sound.gameObject);
        }
        deleteFromActiveAudio(audio);
    }

    /// <summary>
    /// Walks backwards because StopSound removes entries. Music entries are left running.
    /// </summary>
    public void StopAllSounds()
    {
        int a, count = getActiveAudioCount();
        AUDIODEF audio;
        for (a = count - 1; a >= 0; a--)
        {
            audio = getActiveAudio(a);
            if ((audio.type == AudioType.SFX) || (audio.type == AudioType.Voice))
            {
                StopSound(audio);
            }
        }
    }

    /// <summary>
    /// Only effects with loop set are stopped; these never finish on their own, so Update would
    /// never clean them up.
    /// </summary>
    public void StopLoopingSounds()
    {
        int a, count = getActiveAudioCount();
        AUDIODEF audio;

        for (a = count - 1; a >= 0; a--)
        {
            audio = getActiveAudio(a);
            if (audio.type == AudioType.SFX)
            {
                if (audio.sound.loop == true)
                {
                    StopSound(audio);
                }
            }
        }
    }

    //***********************************************************************//

    private void StartMusicFade()
    {
        // Requires active_music to be non-null. A speed of −1 makes UpdateMusicFade lower
        // fade_volume by one clock delta per frame, so the fade from 1 to 0 takes one unit of
        // GameClock time.
        active_music.fade_volume = 1.0f;
        active_music.fade_speed = -1.0f;
        active_music.target_volume = 0.0f;
    }

    /// <summary>
    /// Called once per music entry per frame, using GameClock's delta rather than Unity's Time. A
    /// negative speed fades toward the target and then switches tracks. A positive speed raises
    /// fade_volume and then clamps and stops. The volume is applied before the increment, so the
    /// audible level lags one frame; at speed 1 and delta 0.1, a fade-in from 0 reaches 1 after ten
    /// frames.
    /// </summary>
    private void UpdateMusicFade(AUDIODEF audio)
    {
        GameClock clock = GameClock.instance;
        float delta_time = clock.getClockDelta();

        if (audio.fade_speed < 0.0f)
        {
            if (audio.fade_volume <= audio.target_volume)
            {
                // The speed is read before StopSound discards the old entry, so the new track
                // fades in at the same rate it faded out.
                float fade_speed = -audio.fade_speed;
                StopSound(audio);
                // Clearing active_music first is required: otherwise PlayMusic would see a
                // different active track and call ChangeMusic again, starting another fade instead
                // of playing change_name.
                active_music = null;
                PlayMusic(change_name, 1.0f);
                active_music.fade_volume = 0.0f;
                active_music.fade_speed = fade_speed;
                active_music.target_volume = 1.0f;
                AdjustMusicVolume();
            }
            else
            {
                AdjustMusicVolume();
                // Dividing by a negative speed makes the step negative; with delta 0.1 and speed
                // −1, fade_volume drops by 0.1.
                audio.fade_volume += delta_time / audio.fade_speed;
            }
        }
        else if (audio.fade_speed > 0.0f)
        {
            if (audio.fade_volume >= audio.target_volume)
            {
                // The clamp removes overshoot, so a step that reaches 1.05 plays at exactly the
                // target of 1.
                audio.fade_volume = audio.target_volume;
                AdjustMusicVolume();
                audio.fade_speed = 0.0f;
            }
            else
            {
                AdjustMusicVolume();
                audio.fade_volume += delta_time / audio.fade_speed;
            }
        }
    }

    /// <summary>
    /// Starts a random mumble from the four order ids (the integer Random.Range excludes its upper
    /// bound) at a volume between 0.25 and 0.75, but only when no customer clip is tracked. If the
    /// tracked clip has finished or been destroyed by Update, this call only clears the field, so
    /// the next call plays.
    /// </summary>
    public void PlayOrderSound()
    {
        if(customer_audio == null)
        {
            customer_audio = Play2DSound(order_sound[Random.Range(0, order_sound.Length)], Random.Range(0.25f, 0.75f));
        }
        else if(customer_audio.sound == null || customer_audio.sound.isPlaying == false)
        {
            customer_audio = null;
        }
    }

    /// <summary>
    /// Shares customer_audio with PlayOrderSound, so these two helpers never start a second
    /// customer clip over one that is still tracked. Complaints play louder, between 0.5 and 1.0.
    /// </summary>
    public void PlayComplainSound()
    {
        if (customer_audio == null)
        {
            customer_audio = Play2DSound(complain_sound[Random.Range(0, complain_sound.Length)], Random.Range(0.5f, 1.0f));
        }
        else if (customer_audio.sound == null || customer_audio.sound.isPlaying == false)
        {
            customer_audio = null;
        }
    }

    /// <summary>
    /// True selects the grill clip and false the blender clip. A clip is started only while its
    /// handle is null, so repeated calls do not stack copies; the handle stays set until
    /// StopProcessSound clears it.
    /// </summary>
    public void PlayProcessSound(bool toaster)
    {
        if (toaster == true)
        {
            if (grill_audio == null)
            {
                grill_audio = instance.Play2DSound("Grill", 1.0f);
            }
        }
        else
        {
            if (blender_audio == null)
            {
                blender_audio = instance.Play2DSound("Blender", 1.0f);
            }
        } 
    }

    /// <summary>
    /// Stops and forgets the matching process clip; does nothing when none is tracked, so extra
    /// calls are harmless.
    /// </summary>
    public void StopProcessSound(bool toaster)
    {
        if (toaster == true)
        {
            if (grill_audio != null)
            {
                instance.StopSound(grill_audio);
                grill_audio = null;
            }
        }
        else
        {
            if (blender_audio != null)
            {
                instance.StopSound(blender_audio);
                blender_audio = null;
            }
        }
    }
}
