/*
 * Runs the pause panel's buttons: Awake finds and wires them, Start hides the panel, and ShowPanel
 * reopens it and syncs the button sprites. The resume button ends the pause and returns the battle
 * to play. The vibration and sound buttons flip 0/1 flags on GamePoorManager, swap sprites, and
 * trigger a vibration or start or stop the background music.
 */
using UnityEngine;

public class PausePanelContro : MonoBehaviour {

    private BattleManager battleManager;

    private UIButton reSumeBtn;
    private UIButton vebratingBtn;
    private UIButton soundBtn;


    /// <summary>
    /// Awake runs before Start, so the buttons are found and wired even though Start then
    /// deactivates the object; if a named child is missing, Find returns null and GetComponent
    /// throws.
    /// </summary>
    void Awake()
    {
        vebratingBtn = transform.Find("Button-NoVabreting").GetComponent<UIButton>();
        soundBtn = transform.Find("Button-SoundOff").GetComponent<UIButton>();

        vebratingBtn.onClick.Add(new EventDelegate(OnVebratingBtnClick));
        soundBtn.onClick.Add(new EventDelegate(OnSoundOnBtnClick));
        this.battleManager = GameObject.FindGameObjectWithTag(GamePoorManager.TAG_BATTLE_CONTROLLER).GetComponent<BattleManager>();
        // The resume button is the UIButton on this panel's own object, so clicking the panel
        // itself resumes the game.
        reSumeBtn = this.GetComponent<UIButton>();
        reSumeBtn.onClick.Add(new EventDelegate(OnClick));
    }

	void Start ()
    {
        gameObject.SetActive(false);
    }

    public void ShowPanel()
    {
        gameObject.SetActive(true);
        // The sprites are read again from the shared flags each time the panel opens, so they show
        // the current settings.
        InitBtnsSprite();
    }

    private void HidenPanel()
    {
        battleManager.HidenRunPanel();
        gameObject.SetActive(false);
    }

    private void OnClick()
    {
        // The pause is cancelled and the battle state set before hiding, which also tells the
        // battle manager to hide its run panel.
        GamePoorManager._instance.CancelPauseGame();
        battleManager.GameState = EGameState.GameBattle;
        this.HidenPanel();
    }

    private void OnVebratingBtnClick()
    {
        int useVebrating = GamePoorManager._instance.UseVebrating;
        // A flag of 0 means off and any other value means on; turning vibration on vibrates once
        // at once.
        if (0 == useVebrating)
        {
            GamePoorManager._instance.UseVebrating = 1;
            vebratingBtn.normalSprite = "MAIN_ui_wave";
            NativePlantformCallHelper._instance.CallVibrating(GamePoorManager.USE_VIBRATE);
        }
        else
        {
            GamePoorManager._instance.UseVebrating = 0;
            vebratingBtn.normalSprite = "MAIN_ui_wave_b";
        }
    }

    private void OnSoundOnBtnClick()
    {
        int soundOn = GamePoorManager._instance.SoundOn;
        if (0 == soundOn)
        {
            GamePoorManager._instance.SoundOn = 1;
            // Here "_b" marks sound on, while on the vibration button it marks off; InitBtnsSprite
            // uses the same mapping.
            soundBtn.normalSprite = "MAIN_ui_voice_b";
            AudioManager.Instance.PlayBgSound("bgm");
        }
        else
        {
            GamePoorManager._instance.SoundOn = 0;
            soundBtn.normalSprite = "MAIN_ui_voice";
            AudioManager.Instance.StopBgSound();
        }
    }

    private void InitBtnsSprite()
    {
        int useVebrating = GamePoorManager._instance.UseVebrating;
        if (0 == useVebrating)
        {
            vebratingBtn.normalSprite = "MAIN_ui_wave_b";
        }
        else
        {
            vebratingBtn.normalSprite = "MAIN_ui_wave";
        }

        int soundOn = GamePoorManager._instance.SoundOn;
        if (0 == soundOn)
        {
            soundBtn.normalSprite = "MAIN_ui_voice";
        }
        else
        {
            soundBtn.normalSprite = "MAIN_ui_voice_b";
        }
    }
}
