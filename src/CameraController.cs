/*
 * Shakes the main camera briefly, with a strength chosen by stone size. Shaking only sets the
 * amplitude and the timers. LateUpdate then moves Camera.main to random offsets around x 0, y 0
 * that shrink linearly to zero. After that both timers are cleared, so nothing moves until the
 * next Shaking call.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {

    /// <summary>
    /// The first instance to wake becomes the shared one; later instances leave it unchanged.
    /// </summary>
    public static CameraController _instance = null;

    Vector3 shakeDir = new Vector3(GamePoorManager.PARAMS_UNIT, GamePoorManager.PARAMS_UNIT, 0);
    float shakeTime = 0.1f;
    float currentTime;
    float totalTime;

    private void Awake()
    {
        if(_instance == null)
        {
            _instance = this;
        }
    }

    public void Shaking (EStoneSizeType eStoneType) {
        float shake = 0;
        switch (eStoneType)
        {
            case EStoneSizeType.E_Small:
                shake = 0.035f;                
                break;
            case EStoneSizeType.E_Center:
                shake = 0.055f;             
                break;
            case EStoneSizeType.E_Large:
                shake = 0.075f;
                break;
            case EStoneSizeType.E_Huge:
                shake = 0.092f;
                break;
            default:
                break;
        }
        // Amplitude and duration share one number, so a large stone shakes 0.075 units for 0.075
        // s. An unmatched size gives 0, and the next UpdateShake just stops.
        shakeDir = new Vector3(shake, shake, 0);
        shakeTime = shake;
        totalTime = shakeTime;
        currentTime = shakeTime;
    }
	
    private void Stop()
    {
        currentTime = 0;
        totalTime = 0;
    }

    public void UpdateShake()
    {
        if (currentTime > 0 && totalTime > 0)
        {
            // percent falls from 1 to 0 over the shake; e.g. halfway through a 0.075 shake the
            // offset stays within ±0.0375.
            float percent = currentTime / totalTime;
            Vector3 shakePosition = Vector3.zero;
            shakePosition.x = UnityEngine.Random.Range(-Mathf.Abs(shakeDir.x) * percent, Mathf.Abs(shakeDir.x) * percent);
            shakePosition.y = UnityEngine.Random.Range(-Mathf.Abs(shakeDir.y) * percent, Mathf.Abs(shakeDir.y) * percent);           
            shakePosition.z = transform.position.z;      
            // x and y are set outright, not added, so the shake is centred on x 0, y 0, while z
            // keeps this object's z.
            Camera.main.transform.position = shakePosition;
            currentTime -= Time.deltaTime;
        }
        else
        {
            Stop();
        }

    }

    /// <summary>
    /// Running in LateUpdate applies the shake after other scripts have moved things this frame.
    /// </summary>
    void LateUpdate()
    {
        UpdateShake();
    }
}
