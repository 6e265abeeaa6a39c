/*
 * Drives the top battle HUD: a score label, an experience slider with level cells, and a pause
 * button, all found by child path in Awake. The whole bar slides with one TweenPosition. Start
 * plays it in reverse to hide the bar, and ShowPanel plays it forward and hides the experience
 * elements on boss levels.
 */
using UnityEngine;

public class BattleUpperUIController : MonoBehaviour {

    private TweenPosition moveTween;

    private ScoreContro scoreContro;
    private SliderExpContro expContro;

    private UILabel currentLvLabel;
    private UILabel nextLvLabel;
    private UISprite currentBossSprite;
    private UISprite nextBossSprite;
    private UIButton pauseBtn;

    private BattleManager battleManager;

    public PausePanelContro pausePanelContro;

    private void Awake()
    {
        moveTween = this.GetComponent<TweenPosition>();
        scoreContro = transform.Find("Label-Score").GetComponent<ScoreContro>();
        expContro = transform.Find("Progress-Exp").GetComponent<SliderExpContro>();
        pauseBtn= transform.Find("Button-Pause").GetComponent<UIButton>();
        
        battleManager = GameObject.FindGameObjectWithTag(GamePoorManager.TAG_BATTLE_CONTROLLER).GetComponent<BattleManager>();

        pauseBtn.onClick.Add(new EventDelegate(PauseClick));
    }

    // Use this for initialization
    void Start () {
        HidenUpperUI();
    }


    //----------------------公有方法------------------------
    public void UpdateScore(int score)
    {
        scoreContro.UpdateScore(score);
    }

    public void UpdateExpSlider(float value)
    {
        expContro.UpdateSlider(value);
    }

    public void SetLvIndex(int currentLv)
    {
        expContro.SetLevelCellData(currentLv);
    }

    public void HidenUpperUI() {
        moveTween.PlayReverse();
    }

    public void ShowPanel()
    {
        moveTween.enabled = true;
        moveTween.PlayForward();
        if (GamePoorManager._instance.CurrentLevelType == ELevelType.Boss)
        {

            expContro.HidenAllElemes();
        }
        else {
            expContro.ShowAllElemes();
        }
    }

    /// <summary>
    /// Pauses through GamePoorManager, sets BattleManager's state to GamePause, then opens the
    /// pause panel; pausePanelContro is assigned in the inspector, not in Awake.
    /// </summary>
    public void PauseClick() {
        GamePoorManager._instance.PauseGame();
        battleManager.GameState = EGameState.GamePause;
        pausePanelContro.ShowPanel();
    }
}
