/*
 * Shows a score on a UILabel with a short pop effect. UpdateScore sets the text and calls
 * ShowScaleAnim, which starts the effect only when the frame counter is negative. Update lowers
 * the counter every frame and applies the scale that matches it.
 */
using UnityEngine;

/// <summary>
/// Use:   挂载于分数Label（底本）  分数Label，会自动动态更新显示数值.并可显示弹性动效果。
/// </summary>
public class ScoreContro : MonoBehaviour {
    
    private UILabel scoreText;
    private const float SCALE_FACTORY = 0.0575f;
    /// <summary>
    /// 触发动画过程中的计时帧数
    /// </summary>
    private int currentAnimFrame = 0;  

    void Awake()
    {
        scoreText = GetComponent<UILabel>();
    }

    /// <summary>
    /// 更新分数文本,在Update方法中调动ShowScoreScaleAnim()用于触发动画光
    /// </summary>
    /// <param name="scoreToSet"></param>
    public void UpdateScore(long scoreToSet)
    {
        scoreText.text = scoreToSet.ToString();
        ShowScaleAnim();
    }
	
    void Update()
    {
        ShowScoreScaleAnim();
    }

    /// <summary>
    /// 能够执行弹性动画的方法，当updateScore()方法被调动时要显示动画就执行此方法。
    /// </summary>
    public void ShowScaleAnim()
    {
        // A score change during a running effect does not restart it.
        if (currentAnimFrame<0)
        {
            //初始放大一级
            scoreText.transform.localScale = Vector2.one + new Vector2(SCALE_FACTORY, SCALE_FACTORY);
            //设置动画执行帧数为4帧
            currentAnimFrame = 4;
        }
    }

    /// <summary>
    /// 重点:用于触发GUI动画效果的私有方法
    /// </summary>
    private void ShowScoreScaleAnim()
    {
        //每帧执行一次
        currentAnimFrame--;
        //当计时大于0时执行动画
        if (currentAnimFrame>0)
        {
            //由1 Scaling至4次到1.23
            scoreText.transform.localScale = new Vector2(1 + SCALE_FACTORY * (4 - currentAnimFrame + 1), 1 + SCALE_FACTORY * (4 - currentAnimFrame + 1));
        }
        else if (currentAnimFrame == 0)
        {
            scoreText.transform.localScale = Vector2.one;
        }
    }

}
