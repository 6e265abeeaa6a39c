/*
 * Plays a fire bob on the car body. It dips 0.2 local units over durationTime scaled by
 * PARAMS_HALF, then rises back over the same time while sending EmitingBullets up the hierarchy.
 * Start must record the resting y before PlayFireAnimation is called.
 */
using DG.Tweening;
using UnityEngine;

public class CarBodyContro : MonoBehaviour
{
    private const float pingPongOffset = -0.2f;

    private float initPosY;
    private float duration;

    private void Start()
    {
        initPosY = transform.localPosition.y;
    }

    public void PlayFireAnimation(float durationTime)
    {
        duration = durationTime * GamePoorManager.PARAMS_HALF;
        //先跳下去
       transform.DOLocalMoveY(initPosY + pingPongOffset, duration).onComplete += PlayBack;
    }

    private void PlayBack()
    {
        transform.DOLocalMoveY(initPosY, duration);
        SendMessageUpwards("EmitingBullets");
    }
    
}
