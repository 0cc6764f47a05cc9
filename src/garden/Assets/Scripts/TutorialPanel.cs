using UnityEngine;

public class TutorialPanel : MonoBehaviour {

    public GameObject Title;
    public GameObject Desc;

    private SpriteText titlescript;
    private SpriteText contentscript;

    public GameObject BtnContinue;

    public enum PANEL_TYPE {
        NONE,
        PICKGIFT,
        BEE
    }

    private string nextTitle;
    private string nextMsg;
    private bool showCont;
    private int y_pos;
    private bool gamePause;
    private bool isOnScreen;
    public PANEL_TYPE type;

    private bool done_in;
    private bool done_off;
    private float z_forcefront;


    // Use this for initialization
    void Start() {
        if (Title) {
            titlescript= Title.GetComponent<SpriteText>();
        }
        
        if (Desc) {
            contentscript= Desc.GetComponent<SpriteText>();
        }

        if (BtnContinue) {
            BtnContinue.transform.localPosition = new Vector3(-0.05f, -1.52f, -1.0f);
            BtnContinue.transform.localScale = new Vector3(0.85f, 0.85f, 1.0f);
        }

        gamePause = false;
        isOnScreen = false;
    }


    private void DoneInScreenDelegate( EZAnimation anim ) {
        done_in = true;
    }


    private void DoneOffScreenDelegate( EZAnimation anim ) {
        done_off = true;
        transform.position = new Vector3(transform.position.x, transform.position.y, 11.0f);//receed to back
    }

    public bool isTutorialOnScreen() {
        return isOnScreen;
    }

    public void EnableTutorialContButton(bool paused) {
        if (!BtnContinue.renderer.enabled) {
            return;
        }
        gamePause = paused;
        panelContinueButton bscript = BtnContinue.GetComponent<panelContinueButton>();
        bscript.EnableClick(!paused);
    }


    public void SlideToCenter(PANEL_TYPE paneltype, string title, string instruction,bool showContBtn, int y_High, float z, bool isBig) {
        done_in = false;
        done_off = false;
        isOnScreen = true;
        renderer.enabled= true;
        type= paneltype;
        if (gamePause) {
            return;
        }

        if (y_High==0) {
            transform.position = new Vector3(3.75f, -1.9f, z);
        }else if (y_High==1){
            transform.position=new Vector3(3.75f, -(1.2f), z);
        }else if(y_High==2) {
            transform.position=new Vector3(3.75f, -(0.0f), z);
        }
        else {
            transform.position = new Vector3(3.75f, 3, z);
        }
        Desc.renderer.enabled = true;
        contentscript.renderer.enabled = true;
        contentscript.Text = instruction;

        if (title != string.Empty) {
            Title.renderer.enabled= true;
            titlescript.renderer.enabled= true;
            titlescript.Text = title;
        }

        if(showContBtn) {
            BtnContinue.renderer.enabled = true;
            EnableTutorialContButton(false);
        }
        else {
            BtnContinue.renderer.enabled = false;
        }
        

        if (!isBig) {
            Title.transform.localPosition = new Vector3(-0.2f, 1.32f, -1.0f);
            Desc.transform.localPosition = new Vector3(-0.2f, 0.67f, -1.0f);
            Title.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            Desc.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            contentscript.SetMaxWidth(4.6f);
            AnimateScale.Do
            ( 
                gameObject,           // GameObject to animate
                EZAnimation.ANIM_MODE.By,   // Animation mode.
                Vector3.zero,       // Start Value.
                new Vector3(0.85f,0.85f,1),          // End Value.
                new EZAnimation.Interpolator(EZAnimation.expIn), // Easing.
                0.3f,                 // How long to animate.
                0.0f,                 // Write 0.0f here to start the animation right away.
                null,                 // Start delegate.  Just use null for a parameter if you do not need it.
                new EZAnimation.CompletionDelegate( DoneInScreenDelegate ) // Specify a delegate to be called when animation is complete.
            );
        }
        else {
            Title.transform.localPosition = new Vector3(0.0f, 1.67f, -1.0f);
            Desc.transform.localPosition = new Vector3(0.0f, 1.1f, -1.0f);
            Title.transform.localScale = new Vector3(0.85f, 0.85f, 1.0f);
            Desc.transform.localScale = new Vector3(0.75f, 0.75f, 1.0f);
            contentscript.SetMaxWidth(5.5f);
            transform.position = new Vector3(0.0f, 1.0f, z);
            AnimateScale.Do
            ( 
                gameObject,           // GameObject to animate
                EZAnimation.ANIM_MODE.By,   // Animation mode.
                Vector3.zero,       // Start Value.
                new Vector3(2.0f,2.0f,1),          // End Value.
                new EZAnimation.Interpolator(EZAnimation.expIn), // Easing.
                0.3f,                 // How long to animate.
                0.0f,                 // Write 0.0f here to start the animation right away.
                null,                 // Start delegate.  Just use null for a parameter if you do not need it.
                new EZAnimation.CompletionDelegate( DoneInScreenDelegate ) // Specify a delegate to be called when animation is complete.
            );

        }
    }

    public void SlideToOffscreen() {
        type= PANEL_TYPE.NONE;
        done_in = false;
        done_off = false;
        isOnScreen = false;
        AnimateScale.Do
        ( 
            gameObject,           // GameObject to animate
            EZAnimation.ANIM_MODE.By,   // Animation mode.
            new Vector3(0.85f,0.85f,0.85f),          // Start Value.
            Vector3.zero,       // End Value.
            new EZAnimation.Interpolator(EZAnimation.expOut), // Easing.
            0.3f,                 // How long to animate.
            0.0f,                 // Write 0.0f here to start the animation right away.
            null,                 // Start delegate.  Just use null for a parameter if you do not need it.
            new EZAnimation.CompletionDelegate( DoneOffScreenDelegate ) // Specify a delegate to be called when animation is complete.
        );

    }

    public void SlideToOffscreenNextMsg(string title, string next, bool contbtn, int y, float z) {
        done_in= false;
        done_off= false;
        nextTitle= title;
        nextMsg = next;
        showCont= contbtn;
        y_pos= y;
        z_forcefront= z;

        AnimateScale.Do
        ( 
            gameObject,           // GameObject to animate
            EZAnimation.ANIM_MODE.By,   // Animation mode.
            new Vector3(0.85f,0.85f,0.85f),         // Start Value.
            Vector3.zero,       // End Value.
            new EZAnimation.Interpolator(EZAnimation.expOut), // Easing.
            0.3f,                 // How long to animate.
            0.0f,                 // Write 0.0f here to start the animation right away.
            null,                 // Start delegate.  Just use null for a parameter if you do not need it.
            new EZAnimation.CompletionDelegate( DoneOffScreenNextMsgDelegate ) // Specify a delegate to be called when animation is complete.
        );

    }

    private void DoneOffScreenNextMsgDelegate( EZAnimation ez ) {

        /*don't call DoneOffScreenDelegate, just call DoneOffScreenDelegate's things*/
        done_off = true;

        if (nextMsg != string.Empty) {

            SlideToCenter(PANEL_TYPE.NONE, nextTitle, nextMsg, showCont, y_pos, z_forcefront, false);
        }
    }

    public bool IfDoneSliding() {
        return done_in;
    }

    public bool ifOffScreen() {
        return done_off;
    }
}
