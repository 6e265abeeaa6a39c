/*
 * Idles the car: it eases toward a random x between -2 and 2, picks a new target once within 0.1
 * of it, and turns any wheels it found by the angle that matches the distance moved each frame.
 */
using UnityEngine;

public class StartPlayerContro : MonoBehaviour
{
    private Wheel leftWheel;
    private Wheel rightWheel;
    private Animator playerAnimator;


    public float carWheelRadius = 0.885f;

    private float targetPosX;

    public float playerMoveSmothing = 2;


    private float gamePrePlayerPosY = -3.7f;
    private float gameBattlePlayerPosY = -4.388f;


    private void Awake()
    {
        playerAnimator = GetComponent<Animator>();

        // Wheels are optional; a missing bone path leaves the field null, and RotateWheels then
        // skips that wheel.
        if (transform.Find("SkeletonUtility-Root/root/W2/Left-Wheel"))
        {
            leftWheel = transform.Find("SkeletonUtility-Root/root/W2/Left-Wheel").GetComponent<Wheel>();
        }
        if (transform.Find("SkeletonUtility-Root/root/W1/Right-Wheel"))
        {
            rightWheel = transform.Find("SkeletonUtility-Root/root/W1/Right-Wheel").GetComponent<Wheel>();
        }
    }

    private void Start()
    {
        targetPosX = transform.position.x;
    }


    private void Update()
    {

        MoothingMovePlayer(targetPosX);

        if (Mathf.Abs(transform.position.x - targetPosX) <= 0.1f)
        {
            // A fresh random target is picked only once the car is within 0.1 of the current one.
            targetPosX = UnityEngine.Random.Range(-2f, 2f);
        }
    }




    private void MoothingMovePlayer(float posX)
    {
        Vector2 playerTargetPos = new Vector2(posX, transform.position.y);
        // Covers deltaTime*playerMoveSmothing of the remaining x gap each frame, so the car slows
        // as it nears the target.
        Vector2 targetPos = Vector3.Lerp(transform.position, playerTargetPos, Time.deltaTime * playerMoveSmothing);

        float playerPosOffsetX = targetPos.x - transform.position.x;
        bool playerMoveRight = targetPos.x - transform.position.x > 0;

        transform.position = targetPos;

        float angle = CaculatorAngle(playerPosOffsetX, carWheelRadius);
        RotateWheels(Vector3.back, angle);
    }

    public float CaculatorAngle(float distance, float radius)
    {
        // Converts distance travelled into a roll angle in degrees, 180*d/(pi*r); moving 0.1 with
        // radius 0.885 turns about 6.5 degrees, and a leftward move gives a negative angle.
        return 180 * distance / (Mathf.PI * radius);
    }


    private void RotateWheels(Vector3 axis, float angle)
    {
        if (leftWheel)
        {
            leftWheel.RotateTo(axis, angle);
        }
        if (rightWheel)
        {
            rightWheel.RotateTo(axis, angle);
        }
    }

}
