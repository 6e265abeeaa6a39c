/*
 * Controls the player car. It reads touch state from the UserInput on the "Input"-tagged object
 * and, each frame, acts on the state from BattleManager. In the input-driven states it slides the
 * car toward the finger's x position, switches the shoot animation, and steps 2D physics by hand.
 * In GameStart it lets the car drift toward one of two fixed targets chosen by
 * GamePoorManager.isMovingLeft. The canMove and canFire flags and the colliders are switched by
 * the Enable and Disable methods. Invincibility makes the car blink for three seconds, and coins
 * are collected through the trigger callback.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    //静态
    public float fireAnimDurationTime = 0.1f; //子弹射出来攻击动画持续时间
    public float fireColdTime = 0.2f; // 发射冷却时间
    /// <summary>
    /// Used as the radius that turns horizontal distance into wheel rotation in CaculatorAngle.
    /// </summary>
    public float carWheelRadius = 0.885f;
    public float playerMoveSmothing = 20f;
    public float playerAIMoveSmothing = 3f;
    private float gamePrePlayerPosY = -3f;
    private float gameBattlePlayerPosY = -4.549f;
    /// <summary>
    /// Replaced by CaculateAnimSpeed in Start and ReStorePlayerState, so the value set here only
    /// lasts until then.
    /// </summary>
    private float shootAnimSpeed = 2f;
    //输入
    private UserInput pi;
    private Wheel leftWheel;
    private Wheel rightWheel;
    private BoxCollider2D[] boxCollider;
    //组件
    private Animator playerAnimator;
    private BulletManager bulletManager;

    private BattleManager battleManager;

    //左右运动的目标位置
    private Vector3 leftTarget = new Vector3(-0.5f, 1f, 1f);
    private Vector3 rightTarget = new Vector3(0.5f, 1f, 1f);
    private bool isInvincible; //在无敌状态不受伤害
    private float timeSpentInvincible;  //无敌状态已经持续时间

    //可运动和可射击标识
    private bool canMove = true;
    private bool canFire = true;

    private MeshRenderer meshRenderer;

    //升级特效需要飘完才能出现下一价的车
    private ParticleController upgradeParticle;

    private void Awake()
    {
        InitComponents();
    }

    private void Start()
    {
        CaculateAnimSpeed();
    }

    void Update()
    {
        // In these states physics no longer runs on its own and advances only through the Simulate
        // calls below: 0.017 s per frame while touching and 0.012 s otherwise, whatever the real
        // frame time.
        if (battleManager.GameState == EGameState.GameBattle || battleManager.GameState == EGameState.GameWin ||
            battleManager.GameState == EGameState.GamePre || battleManager.GameState == EGameState.GameGuideStart)
        {
            Physics2D.autoSimulation = false;
            if (pi.isTouched || pi.isClickDown)
            {
                if (canMove)
                {
                    // The target keeps the car's own y, so touch input only moves it sideways.
                    MoothingMovePlayer(new Vector2(pi.currentPos.x, transform.position.y), playerMoveSmothing);
                }
                if (canFire)
                {
                    //正常射击
                    MoothingFireAnim();
                }
                else
                {
                    NormalAnim();
                }
                //每帧最大调用时间的百分比控制
                Physics2D.Simulate(0.017f);
            }
            else
            {
                NormalAnim();
                Physics2D.Simulate(0.012f);
            }

            if (isInvincible)
            {
                timeSpentInvincible += Time.deltaTime;
                if (timeSpentInvincible < 3.0f)
                {
                    // The phase runs from 0 to 0.3 and the car is visible only in its upper half,
                    // e.g. at 1.25 s the phase is 0.05 (hidden) and at 1.4 s it is 0.2 (visible).
                    float blinkPhase = timeSpentInvincible % 0.3f;
                    meshRenderer.enabled = blinkPhase > 0.15f;
                    if (leftWheel)
                        leftWheel.gameObject.SetActive(meshRenderer.enabled);
                    // The wheels are optional children, so each is checked before it is hidden or
                    // shown with the body.
                    if (rightWheel)
                        rightWheel.gameObject.SetActive(meshRenderer.enabled);
                }
                else
                {
                    // After three seconds the car, its wheels and its colliders are restored and
                    // the timer is reset for the next invincibility.
                    meshRenderer.enabled = true;
                    if (leftWheel)
                        leftWheel.gameObject.SetActive(true);
                    if (rightWheel)
                        rightWheel.gameObject.SetActive(true);
                    isInvincible = false;
                    timeSpentInvincible = 0;
                    EnableCollision();
                }
            }
        }
        else if (battleManager.GameState == EGameState.GameStart)
        {
            // In GameStart physics runs on its own again and the car moves toward x = -0.5 or 0.5
            // with the slower smoothing factor.
            Physics2D.autoSimulation = true;
            if (GamePoorManager.isMovingLeft)
            {
                MoothingMovePlayer(leftTarget, playerAIMoveSmothing);
            }
            else
            {
                MoothingMovePlayer(rightTarget, playerAIMoveSmothing);
            }
        }
        else
        {
            // Every other state stops the shoot animation, resets its speed and hands physics back
            // to automatic simulation.
            playerAnimator.SetBool("shoot", false);
            playerAnimator.speed = 1;
            Physics2D.autoSimulation = true;
        }

    }

    public void SetInvincible()
    {
        // EnableInput turns the colliders on, so DisableCollision must come after it to keep the
        // car untouchable until Update re-enables them at three seconds.
        isInvincible = true;
        EnableInput();
        DisableCollision();
    }

    /// <summary>
    /// 关闭输入
    /// </summary>
    public void DisableInput()
    {
        DisableMove();
        DisableFire();
        DisableCollision();
    }

    /// <summary>
    /// 开启输入
    /// </summary>
    public void EnableInput()
    {
        EnableCollision();
        EnableMove();
        EnableFire();
    }

    public void EnableCollision()
    {
        for (int i = 0; i < boxCollider.Length; i++)
        {
            boxCollider[i].enabled = true;
        }
    }


    public void DisableCollision()
    {
        for (int i = 0; i < boxCollider.Length; i++)
        {
            boxCollider[i].enabled = false;
        }
    }

    public void InitComponents()
    {
        // Both tags must be present in the scene, and BulletManager and BattleManager must sit on
        // the same battle-controller object.
        pi = GameObject.FindGameObjectWithTag("Input").GetComponent<UserInput>();
        meshRenderer = GetComponent<MeshRenderer>();
        playerAnimator = GetComponent<Animator>();
        boxCollider = transform.GetComponents<BoxCollider2D>();
        // A missing wheel path leaves that wheel null, which Update and RotateWheels check for.
        if (transform.Find("SkeletonUtility-Root/root/W2/Left-Wheel"))
            leftWheel = transform.Find("SkeletonUtility-Root/root/W2/Left-Wheel").GetComponent<Wheel>();
        if (transform.Find("SkeletonUtility-Root/root/W1/Right-Wheel"))
            rightWheel = transform.Find("SkeletonUtility-Root/root/W1/Right-Wheel").GetComponent<Wheel>();
        upgradeParticle = transform.GetComponentInChildren<ParticleController>();
        bulletManager = GameObject.FindGameObjectWithTag(GamePoorManager.TAG_BATTLE_CONTROLLER)
            .GetComponent<BulletManager>();
        battleManager = GameObject.FindGameObjectWithTag(GamePoorManager.TAG_BATTLE_CONTROLLER)
            .GetComponent<BattleManager>();
    }

    public void ShowUpgradeEffect()
    {
        upgradeParticle.ShowEffect();
    }

    /// <summary>
    /// 不允许运动
    /// </summary>
    public void DisableMove()
    {
        canMove = false;
    }

    /// <summary>
    /// 允许运动
    /// </summary>
    public void EnableMove()
    {
        canMove = true;
    }

    /// <summary>
    /// 不允许射击
    /// </summary>
    public void DisableFire()
    {
        canFire = false;
    }

    /// <summary>
    /// 允许射击
    /// </summary>
    public void EnableFire()
    {
        canFire = true;
    }

    private void MoothingFireAnim()
    {
        playerAnimator.SetBool("shoot", true);
        playerAnimator.speed = shootAnimSpeed;
    }

    private void NormalAnim()
    {
        playerAnimator.SetBool("shoot", false);
        playerAnimator.speed = 1;
    }

    //平滑移动汽车
    private void MoothingMovePlayer(Vector2 targetPos, float moveSmothing)
    {
        targetPos.y = transform.position.y;
        //下一个移动位置
        Vector2 newPoss = Vector3.Lerp(transform.position, targetPos, Time.deltaTime * moveSmothing);
        //之间的差值即为具体的滑动距离
        float distance = newPoss.x - transform.position.x;
        //计算的时候，正右方是正方向，正左方是负方向
        //根据距离差值判断左右
        bool isMoveRight = newPoss.x - transform.position.x > 0;  ////通过X轴的差值做比较，确定方向
        // Assigning the Vector2 back to the position sets z to 0.
        transform.position = newPoss;
        //这样计算出来的角度  左加右减等路线角度是一致的，所以计算出的方向为负则为往左，反之为往右
        float angle = CaculatorAngle(distance, carWheelRadius);
        RotateWheels(Vector3.back, angle);
    }

    private void EmitingBullets()
    {
        bulletManager.EmitingBullets();
    }


    /// <summary>
    /// 重置角色状态
    /// </summary>
    public void ReStorePlayerState()
    {
        EnableInput();
        EnableCollision();
        CaculateAnimSpeed();
    }

    /// <summary>
    /// 根据弧长和半径求角度
    /// </summary>
    /// <param name="distance"></param>
    /// <param name="radius"></param>
    /// <returns></returns>
    public float CaculatorAngle(float distance, float radius)
    {
        // Converts arc length to degrees (angle = 180 * s / (π * r)), e.g. distance 0.64 with
        // radius 0.885 gives about 41.4 degrees.
        return 180 * distance / (Mathf.PI * radius);
    }

    private void RotateWheels(Vector3 axis, float angle)
    {
        if (leftWheel)
            leftWheel.RotateTo(axis, angle);
        if (rightWheel)
            rightWheel.RotateTo(axis, angle);
    }

    private bool CheckState(string animStateName, string layerName = "Base Layer")
    {
        // Looks up the layer by name, then compares the name of that layer's current state.
        int layerIndex = playerAnimator.GetLayerIndex(layerName);
        return playerAnimator.GetCurrentAnimatorStateInfo(layerIndex).IsName(animStateName);
    }

    /// <summary>
    /// 用户处于拖拽状态
    /// </summary>
    /// <returns></returns>
    public bool isDraging()
    {
        return pi.isTouched || pi.isClickDown;
    }

    /// <summary>
    /// 用户按下
    /// </summary>
    /// <returns></returns>
    public bool isClickDown()
    {
        return pi.isClickDown;
    }

    /// <summary>
    /// 用户松手
    /// </summary>
    public bool isClickUp()
    {
        return pi.isClickUp;
    }

    public void CaculateAnimSpeed()
    {
        // At 16 or more bullets per second the speed is capped at 2.0; below that it grows by 0.1
        // per bullet, e.g. 1 gives 0.7 and 10 gives 1.6.
        if (GamePoorManager._instance.BulletNumberPerSecond >= 16)
        {
            shootAnimSpeed = 2.0f;
        }
        else
        {
            shootAnimSpeed = 0.7f + (GamePoorManager._instance.BulletNumberPerSecond - 1) * 0.1f;
            Debug.Log("动画速度:" + shootAnimSpeed);
        }
    }

    public void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag(GamePoorManager.TAG_COIN))
        {
            // The coin value is read and sent to BattleManager before the coin is recycled.
            Coin coin = collision.GetComponent<Coin>();
            coin.ShowGainEffect();
            battleManager.UpdateCoin(coin.GetCoinNumber());
            coin.RecycleThis();
        }
    }

}
