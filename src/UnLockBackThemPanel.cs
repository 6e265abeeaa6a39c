/*
 * Shows the panel that announces an unlocked background theme. ShowPanel starts the shake, slides
 * the panel in, picks the theme sprite, plays the particle effect and sound, and saves the unlock.
 * Tapping the panel applies the skin, stores the index as the current background and hides the
 * panel. Hiding sets the battle state to GameGuideEnd and plays the slide in reverse.
 */
using UnityEngine;

public class UnLockBackThemPanel : MonoBehaviour
{
    public BattleSkinManager battleSkinManager;
    private TweenPosition moveTween;
    private UIButton quitBtn;
    private UISprite backThemSprite;
    private int backIndex;
    private Animator shakeAnim;
    private ParticleController particleController;
    private BattleManager battleManager;

    void Awake()
    {
        moveTween = GetComponent<TweenPosition>();
        quitBtn = GetComponent<UIButton>();
        backThemSprite = transform.Find("Panel-Them/Sprite-Them").GetComponent<UISprite>();
        shakeAnim = transform.Find("Panel-Them").GetComponent<Animator>();
        quitBtn.onClick.Add(new EventDelegate(QuitClick));
        battleManager = GameObject.FindGameObjectWithTag(GamePoorManager.TAG_BATTLE_CONTROLLER).GetComponent<BattleManager>();
        particleController = transform.GetComponentInChildren<ParticleController>();
    }

    public void ShowPanel(int index)
    {
        shakeAnim.SetBool("Shake", true);

        backIndex = index;
        // The stored index stays zero-based while the sprite name uses index plus one: 2 gives
        // "st_bg_03", with the literal "0" prefix always added.
        index++;
        MoveIn();
        backThemSprite.spriteName = "st_bg_0" + index;
        if (particleController)
        {
            particleController.ShowEffect();
        }

        AudioManager.Instance.PlayNormalSound("unlock", 1.0f);

        // The unlock is saved as soon as the panel shows, before the player taps to close it.
        GamePoorManager._instance.SaveThemsUnLock(backIndex);
    }

    public void HidenPanel()
    {
        if (particleController)
        {
            particleController.HidenEffect();
        }
        MoveOut();
    }

    void MoveIn()
    {
        moveTween.enabled = true;
        moveTween.PlayForward();
    }

    void MoveOut()
    {
        // Moving out also changes the battle state, so any hide path ends the guide.
        battleManager.GameState = EGameState.GameGuideEnd;
        moveTween.PlayReverse();
    }

    void QuitClick()
    {
        battleSkinManager.ChangeBackSkin(backIndex);
        GamePoorManager._instance.BackThemsIndex = backIndex;
        HidenPanel();
    }
}
