using UnityEngine;

/// <summary>
/// Shakes the battle floor when a stone lands, like CameraController shakes the camera: a random
/// offset around the floor's rest position that fades out over the shake time.
/// </summary>
public class FloorShake : MonoBehaviour
{
    public static FloorShake instance = null;

    private Vector3 restPos;
    private Vector3 shakeDir;
    private float currentTime;
    private float totalTime;

    private void Awake()
    {
        instance = this;
        restPos = transform.localPosition;
    }

    public void Shaking(EStoneSizeType eStoneType)
    {
        // From 0.035 for a small stone up to 0.095 for a huge one; as for the camera, the
        // amplitude is also the duration in seconds.
        float shake = 0.035f + 0.02f * (int)eStoneType;
        shakeDir = new Vector3(shake, shake, 0);
        totalTime = shake;
        currentTime = shake;
    }

    void LateUpdate()
    {
        if (currentTime > 0 && totalTime > 0)
        {
            float percent = currentTime / totalTime;
            Vector3 offset = Vector3.zero;
            offset.x = Random.Range(-shakeDir.x * percent, shakeDir.x * percent);
            offset.y = Random.Range(-shakeDir.y * percent, shakeDir.y * percent);
            transform.localPosition = restPos + offset;
            currentTime -= Time.deltaTime;
            if (currentTime <= 0)
            {
                transform.localPosition = restPos;      //震动结束回到原位
            }
        }
    }
}
