/*
 * Slides the main run panel with its TweenPosition and tracks a BeShowing flag: MoveOut plays the
 * tween in reverse and sets the flag true, and MoveIn plays it forward and sets it false.
 */
using UnityEngine;
using UnityEngine.UI;


public class MainRunPanelUIController : MonoBehaviour
{

    /** 动画组件 */
    private TweenPosition moveTween;
    /** 是否在展示中 只有两种情况一显示 */
    private bool beShowing;

    public bool BeShowing
    {
        get
        {
            return beShowing;
        }
        set 
        {
            beShowing = value;
        }
    }

    private void Awake()
    {
        moveTween = GetComponent<TweenPosition>();
    }
   
    public void MoveOut()
    {
        moveTween.PlayReverse();
        BeShowing = true;
    }
    
    public void MoveIn()
    {
        moveTween.PlayForward();
        BeShowing = false;
    }
}
