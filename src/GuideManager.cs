/*
 * Shows and hides five tutorial panels, each slid by its own TweenPosition, and moves the battle
 * to a new game state when a guide button is pressed. Awake disables all five tweens so none plays
 * on load. ShowGuidePanel enables the tween matching the code and plays it forward. The hide
 * methods play tweens in reverse, either all five or only one. Both button handlers hide every
 * panel, then set BattleManager's GameState: GameBattle for the regular guides, PlayInsti for the
 * fifth.
 */
using UnityEngine;

/// <summary>
/// 引导提示管理
/// </summary>
public class GuideManager : MonoBehaviour
{
    private TweenPosition guideOneStartTween;
    private TweenPosition guideTwoStartTween;
    private TweenPosition guideThreeStartTween;
    private TweenPosition guideFourStartTween;
    private TweenPosition guideFiveStartTween;

    private BattleManager battleManager;

    private void Awake()
    {
        guideOneStartTween = transform.Find("Panel-GuideOne").GetComponent<TweenPosition>();
        guideTwoStartTween = transform.Find("Panel-GuideTwo").GetComponent<TweenPosition>();
        guideThreeStartTween = transform.Find("Panel-GuideThree").GetComponent<TweenPosition>();
        guideFourStartTween = transform.Find("Panel-GuideFour").GetComponent<TweenPosition>();
        guideFiveStartTween = transform.Find("Panel-GuideFive").GetComponent<TweenPosition>();

        // Requires a scene object tagged TAG_BATTLE_CONTROLLER with a BattleManager.
        battleManager = GameObject.FindGameObjectWithTag(GamePoorManager.TAG_BATTLE_CONTROLLER).GetComponent<BattleManager>();

        // Disabled tweens do not play on their own, so each panel stays at its start until
        // ShowGuidePanel enables it.
        guideOneStartTween.enabled = false;
        guideTwoStartTween.enabled = false;
        guideThreeStartTween.enabled = false;
        guideFourStartTween.enabled = false;
        guideFiveStartTween.enabled = false;
    }

    public void ShowGuidePanel(EGuide_Code guideCode)
    {
        // A code that matches no case leaves every panel untouched.
        switch (guideCode) {
            case EGuide_Code.One_Start:
                guideOneStartTween.enabled = true;
                guideOneStartTween.PlayForward();
                break;
            case EGuide_Code.Two_Start:
                guideTwoStartTween.enabled = true;
                guideTwoStartTween.PlayForward();
                break;
            case EGuide_Code.Three_Start:
                guideThreeStartTween.enabled = true;
                guideThreeStartTween.PlayForward();
                break;
            case EGuide_Code.Four_Start:
                guideFourStartTween.enabled = true;
                guideFourStartTween.PlayForward();
                break;
            case EGuide_Code.Five_End:
                guideFiveStartTween.enabled = true;
                guideFiveStartTween.PlayForward();
                break;
        }
    }

    public void HidenGuidePanel()
    {
        // Reverses all five, whichever one is showing.
        guideOneStartTween.PlayReverse();
        guideTwoStartTween.PlayReverse();
        guideThreeStartTween.PlayReverse();
        guideFourStartTween.PlayReverse();
        guideFiveStartTween.PlayReverse();
    }

    /// <summary>
    /// 隐藏引导图
    /// </summary>
    /// <param name="code"></param>
    public void HidenGuidePanel(EGuide_Code code)
    {
        // Only the matching panel slides back; a code without a case does nothing.
        switch (code)
        {
            case EGuide_Code.One_Start:
                guideOneStartTween.PlayReverse();
                break;
            case EGuide_Code.Two_Start:
                guideTwoStartTween.PlayReverse();
                break;
            case EGuide_Code.Three_Start:
                guideThreeStartTween.PlayReverse();
                break;
            case EGuide_Code.Four_Start:
                guideFourStartTween.PlayReverse();
                break;
            case EGuide_Code.Five_End:
                guideFiveStartTween.PlayReverse();
                break;
        }
    }

    public void OnGuideBtnClick()
    {
        Debug.Log("新手引导界面点击");
        HidenGuidePanel();
        battleManager.GameState = EGameState.GameBattle;
    }

    public void OnGuideFiveBtnClick()
    {
        Debug.Log("新手引导界面点击");
        HidenGuidePanel();
        battleManager.GameState = EGameState.PlayInsti;
    }
}
