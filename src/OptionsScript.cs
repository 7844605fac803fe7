/*
 * Drives an options panel. It mirrors the global volume settings onto two sliders and writes
 * slider changes back to GameProperties and PlayerPrefs. It moves between itself and the credits
 * and abandon panels by toggling their GameObjects. Quit, resume and restart set Time.timeScale
 * back to 1, since that value is global and would otherwise carry over. Quitting in tournament
 * mode opens the abandon panel, whose confirm button hands off to the penalty or free-kick script
 * on mSceneController, chosen by GameProperties.playMode.
 */
using UnityEngine;
public class OptionsScript : MonoBehaviour
{
    public GameObject mSceneController;

    public UISlider mSoundSlider;
    public UISlider mMusicSlider;
    public GameObject mCreditsPanel;
    public GameObject mAbandonPanel;

    /// <summary>
    /// The field is static, so one cached music source is shared by every instance and across scene
    /// loads. Unity's null check treats a destroyed source as null, so Start searches for the
    /// "Music"-tagged object again once the old source is gone.
    /// </summary>
    private static AudioSource music;

    public AudioSource mStaticSound;

    public GameObject mTipsDisabledTexture;
    public UITexture mTipHandTexture;
    // Use this for initialization
    void Start()
    {
        mSoundSlider.value   = GameProperties.SoundVolume;
        mMusicSlider.value   = GameProperties.MusicVolume;

        //background music  
        if(music == null) {
            GameObject musicObject = GameObject.FindGameObjectWithTag("Music");
            if(musicObject != null) {
                music = musicObject.GetComponent<AudioSource>();
                music.volume = GameProperties.MusicVolume;
            }
        }
        
        // The tips state is only shown in MainMenuScene. Any stored value other than "on" or "off"
        // leaves both textures as they were set in the scene.
        if( Application.loadedLevelName == "MainMenuScene")
        {
            if( PlayerPrefs.GetString("GameTips") == "on" )
            {
                mTipsDisabledTexture.SetActive(false);
                mTipHandTexture.color = new Color32(255, 255, 255, 255);
            }
            else if (PlayerPrefs.GetString("GameTips") == "off")
            {
                mTipsDisabledTexture.SetActive(true);
                mTipHandTexture.color = new Color32(100, 100, 100, 255);
            }
        }
    }

    public void onBackClicked()
    {
        gameObject.SetActive(false);
    }

    public void onCreditsClicked()
    {
        mCreditsPanel.SetActive(true);
        gameObject.SetActive(false);
    }

    public void onCreditsBackClicked()
    {
        gameObject.SetActive(true);
        mCreditsPanel.SetActive(false);
    }

    public void onQuitClicked()
    {
        // The analytics event is sent before the mode check; with the defaults it reads
        // "AbandonScene:arcade:freekick". For a mode other than the four named here, the method
        // only sends the event and resets the time scale.
        GA.API.Design.NewEvent("AbandonScene:" + GameProperties.gameMode + ":" + GameProperties.playMode);
        Time.timeScale = 1;
        if ( GameProperties.gameMode == "tournament" ){
            mAbandonPanel.SetActive(true);
            gameObject.SetActive(false);
        }else if ( GameProperties.gameMode == "5on5" || GameProperties.gameMode == "arcade" || GameProperties.gameMode == "practice"){
            Application.LoadLevel("MainMenuScene");
        }
        
    }

    public void onAbandonOkClicked(){
        if( GameProperties.playMode == "penalty" ){
            // The scene controller must carry the script that matches the play mode. GetComponent
            // returns null when that script is absent, and the call on it then throws.
            mSceneController.GetComponent<FiveonFivePenaltyScript>().abandonGame();
        }else if (GameProperties.playMode == "freekick"){
            mSceneController.GetComponent<FiveonFiveFreekickScript>().abandonGame();
        }
    }

    public void onAbandonBackClicked(){
        gameObject.SetActive(true);
        mAbandonPanel.SetActive(false);
    }

    public void onResumeClicked()
    {
        Time.timeScale = 1;
        gameObject.SetActive(false);
    }

    public void onRestartClicked()
    {
        Time.timeScale = 1;
        Application.LoadLevel(Application.loadedLevelName);
    }

    public void onTipsClicked()
    {
        // A stored value other than "on" or "off" makes the click change neither the setting nor
        // the textures.
        if( PlayerPrefs.GetString("GameTips") == "on" )
        {
            PlayerPrefs.SetString("GameTips", "off");
            mTipsDisabledTexture.SetActive(true);
            mTipHandTexture.color = new Color32(100, 100, 100, 255);
        }
        else if (PlayerPrefs.GetString("GameTips") == "off")
        {
            PlayerPrefs.SetString("GameTips", "on");
            mTipsDisabledTexture.SetActive(false);
            mTipHandTexture.color = new Color32(255, 255, 255, 255);
        }

        // This key is set on the first click, whichever branch ran, and nothing here clears it.
        if( ! PlayerPrefs.HasKey("IsTipButtonClicked") )
        {
            PlayerPrefs.SetInt("IsTipButtonClicked", 1);
        }
    }

    public void onMusicValueChanged(){
        GameProperties.MusicVolume = mMusicSlider.value;
        PlayerPrefs.SetFloat("MusicVolume", mMusicSlider.value);
        if (music != null){
            music.volume = GameProperties.MusicVolume;
        }
    }

    public void onSoundValueChanged(){
        GameProperties.SoundVolume = mSoundSlider.value;
        PlayerPrefs.SetFloat("SoundVolume", mSoundSlider.value);
        if( mStaticSound != null ){
            // The static sound plays at half the sound setting; for example, a slider value of 0.8
            // gives a volume of 0.4.
            mStaticSound.volume = GameProperties.SoundVolume / 2f;
        }
    }
}
