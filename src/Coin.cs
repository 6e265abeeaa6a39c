/*
 * Drives a pooled coin pickup. It launches with a random upward, sideways velocity, slows on each
 * collision, blinks from 5 s and returns itself to GamePoorManager's pool at 8 s. ShowGainEffect
 * places a pooled particle effect with this coin's texture at the coin's position.
 */
using UnityEngine;

/// <summary>
/// 金币脚步
/// </summary>
public class Coin : MonoBehaviour {

    /// <summary>
    /// Set in the inspector; Start maps it to a value: A=1, B=5, C=10, D=20, E=100.
    /// </summary>
    public ECoinType coinType;
    /// <summary>
    /// Lifetime in seconds before the coin is recycled; blinking begins 3 s earlier.
    /// </summary>
    private float recycleTime = 8.0f;
    /// <summary>
    /// Gates blinking; it is cleared once the blink phase ends so the sprite stays visible.
    /// </summary>
    private bool isInvincible = true;
    /// <summary>
    /// Stays 0 when coinType matches none of the five cases.
    /// </summary>
    private int coinNumber;

    private Rigidbody2D _rb2d;
    private SpriteRenderer spriteRenderer;
    private float timeSpentInvincible = 0.0f;
    private float recycletimer = 0.0f;
    public Texture particleImage;

    private bool willFly = false;
   
	void Awake () {
        _rb2d = GetComponent<Rigidbody2D>();
        spriteRenderer = GetComponent<SpriteRenderer>();
    }
	
	// Use this for initialization
	void Start () {
        switch (coinType)
        {
            case ECoinType.E_CoinType_A:
                coinNumber = 1;
                break;
            case ECoinType.E_CoinType_B:
                coinNumber = 5;
                break;
            case ECoinType.E_CoinType_C:
                coinNumber = 10;
                break;
            case ECoinType.E_CoinType_D:
                coinNumber = 20;
                break;
            case ECoinType.E_CoinType_E:
                coinNumber = 100;
                break;
        }
        // Start runs once per component, so a coin reused from the pool gets a new launch only if
        // AddRandomVelocity is called again.
        AddRandomVelocity();
    }

    public void AddRandomVelocity()
    {
        // Random.Range with ints excludes 2 and gives -2..1. Only 1 is positive, so a coin goes
        // right one time in four and left three times in four.
        bool isLeft = Random.Range(-2, 2) > 0 ? false : true;
        float velocityX = Random.Range(1, 2.3f);
        float velocityY = Random.Range(2f, 3f);
        if (isLeft)
        {
            velocityX = velocityX * -1;
        }
        // For example, going left with draws 1.5 and 2.4 sets the velocity to (-1.5, 2.4).
        _rb2d.velocity = new Vector2(velocityX, velocityY);
    }

    public int GetCoinNumber()
    {
        return coinNumber;
    }

    // Update is called once per frame
    void Update()
    {

        if (recycletimer >= recycleTime)
        {
            RecycleThis();
        }
        else if (recycletimer >= 5.0f)
        {
            // The coin blinks between 5 s and 8 s.
            ShowFlash();
        }
        recycletimer += Time.deltaTime;
    }

    /// <summary>
    /// 回收自己
    /// </summary>
    public void RecycleThis()
    {
        // Timers, visibility and blinking are reset so a reused coin starts a fresh 8 s life.
        recycletimer = 0;
        timeSpentInvincible = 0;
        spriteRenderer.enabled = true;
        isInvincible = true;
        GamePoorManager._instance.SaveCoinToPoor(gameObject);
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Each hit keeps 70% of horizontal and 30% of vertical speed, so (2, 3) becomes (1.4,
        // 0.9).
        _rb2d.velocity = new Vector2(_rb2d.velocity.x * 0.7f, _rb2d.velocity.y * 0.3f);
    }

    private void ShowFlash()
    {
        //如果允许闪，就开始计算闪式持续时间
        if (isInvincible)
        {
            timeSpentInvincible += Time.deltaTime;
            //如果是短这种，就开始闪
            if (timeSpentInvincible < 3f)
            {
                // The sprite shows while the time mod 0.3 exceeds 0.15, giving 0.15 s off, then
                // 0.15 s on.
                float remainder = timeSpentInvincible % .3f;
                spriteRenderer.enabled = remainder > .15f;
                return;
            }
            else
            {
                //持续时间超过了，那就不闪亮了
                spriteRenderer.enabled = true;
                isInvincible = false;
            }
        }
    }

    /// <summary>
    /// 播放获取金币的特效
    /// </summary>
    public void ShowGainEffect()
    {
        Transform eff = GamePoorManager._instance.GetMoneyEffect();
        eff.position = transform.position;
        // Rotates the effect -90° about X, and sets the texture before ShowEffect so the burst
        // uses this coin's image.
        eff.rotation = Quaternion.Euler(new Vector3(-90,0,0));
        eff.GetComponent<ParticleController>().SetParticleImage(particleImage);
        eff.GetComponent<ParticleController>().ShowEffect();
    }

}
