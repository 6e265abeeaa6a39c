/*
 * Controls one bouncing ball: it flies in from a screen side, bounces under physics, takes damage
 * from bullets and floor hits, and splits into two smaller balls until the smallest size breaks
 * into coins. Start sets the sorting order, spin and either the fly-in (new balls) or an upward
 * launch velocity (split children), while an outside caller drives OnUpdate each frame for the
 * fly-in, the hit-effect throttle, the scale pulse and the shadow. The three hit paths all lower
 * HP through the model, tint normal balls along a colour scale built from HP thresholds, and call
 * SpawnChildenStones plus DestoryThis once HP runs out. A parent's coin list is cut in half and
 * handed to its two children, and only balls split from a small one spawn coins.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/**
 * Stone球类
 * **/
public class Stone : MonoBehaviour
{
    /// <summary>
    /// Per-hit step subtracted from the current colour while HP stays inside one colour band;
    /// ResetColor sets it to cover the gap to the next lower band's colour.
    /// </summary>
    private float colorFactorR;     //颜色渐变R
    private float colorFactorG;     //颜色渐变G
    private float colorFactorB;     //颜色渐变B

    private float colorR;
    private float colorG;
    private float colorB;

    /// <summary>
    /// Index into the boxColorArr arrays and boxColorScoreArr for the band the current HP falls in;
    /// 0 is the lowest band and gets no gradient.
    /// </summary>
    private int _colorIndex = 0;    //当前球的颜色区域
    /// <summary>
    /// Length of the threshold array; InitColorArray fills only the first six entries, and the rest
    /// stay 0, which GetColorIndex skips.
    /// </summary>
    public static int MAX_BOX_COLOR_INDEX = 15; //球颜色的分割点数量

    //球颜色Color区域初始化
    public static float BOX_COLOR_6_R = 255f / 255f;
    public static float BOX_COLOR_6_G = 38f / 255f;
    public static float BOX_COLOR_6_B = 38f / 255f;

    public static float BOX_COLOR_5_R = 236f / 255f;
    public static float BOX_COLOR_5_G = 69f / 255f;
    public static float BOX_COLOR_5_B = 156f / 255f;

    public static float BOX_COLOR_4_R = 199f / 255f;
    public static float BOX_COLOR_4_G = 78f / 255f;
    public static float BOX_COLOR_4_B = 242f / 255f;
    
    public static float BOX_COLOR_3_R = 116f / 255f;
    public static float BOX_COLOR_3_G = 152f / 255f;
    public static float BOX_COLOR_3_B = 255f / 255f;

    public static float BOX_COLOR_2_R = 33f / 255f;
    public static float BOX_COLOR_2_G = 234f / 255f;
    public static float BOX_COLOR_2_B = 209f / 255f;

    public static float BOX_COLOR_1_R = 41f / 255f;
    public static float BOX_COLOR_1_G = 234f / 255f;
    public static float BOX_COLOR_1_B = 43f / 255f;


    /// <summary>
    /// Countdown for the hit scale pulse; ShowScaleAnim sets it to 4 and ShowScoreScaleAnim lowers
    /// it once per OnUpdate, so a negative value means no pulse is running.
    /// </summary>
    private int currentAnimFrame;
    private SpriteRenderer spriteRenderer;
    private SpriteRenderer extraRender;

    public bool isAlive = true;             //球是否活着

    private Animator flashAnimator;     //撞击闪红动画
    private float horizontalSpeed = 2f;
    private float verticalSpeed = 4.5f;
    private float maxAngleSpeed = 65;       //球角速度最大值
    private Animator[] spinAnimators;       //转珠球动画
    private bool isDied;                    //球是否死亡
    /// <summary>
    /// Upward speed forced on each floor bounce, indexed by size from Small (0) to Huge (3) in
    /// OnCollisionEnter2D.
    /// </summary>
    private float[] gravitySpeedArray = { 9.330199f, 9.8884f, 10.9656f, 12.44661f }; //死亡下落期望速度
    public EStoneSizeType stoneSizeType;    //球类尺寸类型
    private bool willMoveTo;                //是否执行移动
    private StoneModel stoneModel;
    /// <summary>
    /// Frames since the last hit particle; starting at 50 lets the first hit show an effect at
    /// once, and a hit resets it to 0, so the next effect needs 15 more OnUpdate calls.
    /// </summary>
    private int hitEffectFrameCounter = 50; //反弹特效计数
    /// <summary>
    /// Index i of each array holds BOX_COLOR_(i+1), so the arrays line up with the threshold
    /// indices used by GetColorIndex.
    /// </summary>
    private float[] boxColorArrR = { BOX_COLOR_1_R, BOX_COLOR_2_R, BOX_COLOR_3_R, BOX_COLOR_4_R, BOX_COLOR_5_R, BOX_COLOR_6_R };
    private float[] boxColorArrG = { BOX_COLOR_1_G, BOX_COLOR_2_G, BOX_COLOR_3_G, BOX_COLOR_4_G, BOX_COLOR_5_G, BOX_COLOR_6_G };
    private float[] boxColorArrB = { BOX_COLOR_1_B, BOX_COLOR_2_B, BOX_COLOR_3_B, BOX_COLOR_4_B, BOX_COLOR_5_B, BOX_COLOR_6_B };
    private int[] boxColorScoreArr = new int[MAX_BOX_COLOR_INDEX];  //颜色分割数组
    private Text hpText;
    private Rigidbody2D rb2d;
    private CircleCollider2D circleCollider;
    private float moothingMoveSpeed = 3f;
    private float currentStoneRadius;      //当前球半径
    private Canvas canvas;
    private ShadonContro shadonContro;
    /// <summary>
    /// Coins this ball (or its descendants) will drop; filled by CaculateSpawnCoinList for new
    /// balls or handed in by the parent through SetSpawnCoinList.
    /// </summary>
    private List<ECoinType> spawnCoinList;     //当前被打死球生成金币出来
    /// <summary>
    /// Scale added per remaining pulse frame, so the pulse peaks at 1 + 3 × 0.0385 = 1.1155 and
    /// returns to 1.
    /// </summary>
    private const float SCALE_FACTORY = 0.0385f;     //收到伤害缩放参数，

    /// <summary>
    /// 缩放效果
    /// </summary>
    public void ShowScaleAnim()
    {
        // Only starts a pulse when none is running, so hits during a pulse do not restart it.
        if (currentAnimFrame < 0)
        {
            // The pulse starts at 1.0385, and the next OnUpdate drops the counter to 3, so the
            // scale runs 1.0385, 1.1155, 1.077, 1.0385, 1.0.
            this.transform.localScale = Vector2.one + new Vector2(SCALE_FACTORY, SCALE_FACTORY);
            currentAnimFrame = 4;
        }
    }

    /// <summary>
    /// 缩放效果
    /// </summary>
    private void ShowScoreScaleAnim()
    {
        // Decrements every call, so the counter keeps going below zero once idle; the scale is
        // only rewritten while it is 0 or more, and frame 0 restores a scale of exactly 1.
        currentAnimFrame--;
        if (currentAnimFrame >= 0)
        {
            this.transform.localScale = new Vector2(1f + SCALE_FACTORY * currentAnimFrame,
                1f + SCALE_FACTORY * currentAnimFrame);
        }
    }

    private void Awake()
    {
        // Looks up child objects by path; the HP text and its flash animator share one object, and
        // both lookups must succeed before other methods use them.
        hpText = this.transform.Find("Canvas/Text-Hp").GetComponent<Text>();
        flashAnimator = hpText.GetComponent<Animator>();
        canvas = this.transform.Find("Canvas").GetComponent<Canvas>();
        spriteRenderer = this.GetComponent<SpriteRenderer>();
        extraRender = this.transform.Find("Damage-Trigger").GetComponent<SpriteRenderer>();
        rb2d = this.GetComponent<Rigidbody2D>();
    }


    // Start is called before the first frame update
    void Start()
    {
        // HP text and colour are set before the collider is read, and StoneModel must already be
        // assigned because both read it.
        UpdateHpShow();
        InitStoneColor();
        // The collider has to be fetched here, before DisablePhysic and InitPosition, which need
        // it and the radius.
        circleCollider = this.transform.GetComponent<CircleCollider2D>();
        CurrentStoneRadius = circleCollider.radius;
        // A random starting spin in either direction within ±65 degrees per second.
        rb2d.angularVelocity = UnityEngine.Random.Range(-maxAngleSpeed, maxAngleSpeed);
        //球层次设置
        switch (stoneSizeType)
        {
            case EStoneSizeType.E_Huge:
                // Integer Random.Range excludes its upper bound, so Huge draws 10–29, Large 35–59,
                // Center 65–99 and Small 100–139; smaller balls therefore draw over larger ones.
                spriteRenderer.sortingOrder = UnityEngine.Random.Range(10, 30);
                break;
            case EStoneSizeType.E_Large:
                spriteRenderer.sortingOrder = UnityEngine.Random.Range(35, 60);
                break;
            case EStoneSizeType.E_Center:
                spriteRenderer.sortingOrder = UnityEngine.Random.Range(65, 100);
                break;
            case EStoneSizeType.E_Small:
                spriteRenderer.sortingOrder = UnityEngine.Random.Range(100, 140);
                break;
        }
        // Keeps the HP canvas at the same order as its ball so the number is layered with it.
        canvas.sortingOrder = spriteRenderer.sortingOrder;
        if (this.StoneModel.IsNewStone)     //是新生成球
        {
            // New balls start just off screen, with physics off so they can slide in untouched;
            // OnUpdate moves them and EnablePhysic turns physics back on at the end.
            InitPosition();
            DisablePhysic();        //关掉物理和碰撞
            WillMoveTo = true;      //出现飞入动画
            CaculateSpawnCoinList();       //计算要产出金币集合
        }
        else     //不是新生成的球
        {
            // A ball marked IsFromLeft gets (-2, 4.5) and any other gets (2, 4.5), so split
            // children pop up and away from each other.
            rb2d.velocity = this.StoneModel.IsFromLeft ? new Vector2(-1f * horizontalSpeed, verticalSpeed) : new Vector2(horizontalSpeed, verticalSpeed);     //初始化速度
        }
        // Takes a shadow from the pool; DestoryThis returns it.
        shadonContro = GamePoorManager._instance.GetShadowEffect().GetComponent<ShadonContro>();
        shadonContro.SetScale(stoneSizeType);
    }
    
    /// <summary>
    /// 初始化转珠组件
    /// </summary>
    private void InitBossSpinComponents()
    {
        //隐藏转珠球
        if(stoneModel.StoneType == EStoneType.HidenBoth)
        {
            // HidenBoth balls hide their whole HP canvas, but still go on to the Boss check.
            canvas.gameObject.SetActive(false);
        }
        if (stoneModel.StoneType != EStoneType.Boss)
        {
            return;
        }
        try
        {
            // Collects every Animator in this object and its children; TakeDamage later uses
            // entries 0 and 1 for boss balls.
            spinAnimators = this.transform.GetComponentsInChildren<Animator>();
        }catch(Exception)
        {
            Debug.Log("当前无Spin球形状");
        }
    }
    
    /// <summary>
    /// Called from outside once per frame; handles the fly-in, the hit-effect throttle, the scale
    /// pulse and the shadow position.
    /// </summary>
    public void OnUpdate()
    {
        //每帧的Update操作
        if (WillMoveTo)
        {
            // A dead ball that is still flying in stops the whole update, so its pulse and shadow
            // freeze too.
            if (!isAlive)
            {
                return;
            }
            //需要移动
            Vector2 targetVector2 = Vector2.zero;
            if (stoneModel.IsFromLeft)
            {
                // Target x is the left edge of the safe width plus 1.3 radii, so the ball ends
                // fully inside the safe area; the right-hand case mirrors it.
                targetVector2 = new Vector2(-1f * GamePoorManager.SCREEN_SAFE_WIDTH * GamePoorManager.PARAMS_UNIT * GamePoorManager.PARAMS_HALF + CurrentStoneRadius * 1.3f, this.transform.position.y);
            }
            else
            {
                targetVector2 = new Vector2(GamePoorManager.SCREEN_SAFE_WIDTH * GamePoorManager.PARAMS_UNIT * GamePoorManager.PARAMS_HALF - CurrentStoneRadius * 1.3f, this.transform.position.y);
            }
            //执行平滑移动
            bool isMoveDone = GamePoorManager.MoveTo(this.transform.gameObject, targetVector2, moothingMoveSpeed, false);
            if (isMoveDone)     //移动完成
            {
                EnablePhysic();     //移动结束，启用物理参数
                WillMoveTo = false;     //结束移动
            }
        }
        // Counts frames for the 15-frame hit-particle throttle used by OnTriggerEnter2D and
        // BulletDamage.
        hitEffectFrameCounter++;
        ShowScoreScaleAnim();       //缩放
        //移动影子
        if (shadonContro != null)
        {
            shadonContro.UpdateShadowPos(this.transform.position);
        }
    }
    
    /// <summary>
    /// 碰撞检测
    /// </summary>
    /// <param name="collision"></param>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        //掉落移动中，和死亡中不触发
        if (isDied || WillMoveTo)
        {
            return;
        }
        if(collision == null)       //碰撞空判空
        {
            return;
        }
        if (collision.CompareTag(GamePoorManager.TAG_BULLET))     //基类判别
        {
            Bullet bullet = collision.GetComponent<Bullet>();        //获取
            int damage = bullet.GetBulletDamage();  //获取子弹的伤害
            // Death is flagged before the damage is applied so later triggers in the same frame
            // are ignored; HP 10 with damage 10 flags death here and takes the split branch below.
            if (stoneModel.CurrentHp - damage <= 0)       //死亡标记
            {
                isDied = true;
            }

            // Puts the particle on the ball's rim, facing the bullet: centre plus the unit
            // direction to the bullet times the radius.
            Vector2 effectPos = this.transform.position + (collision.transform.position - this.transform.position).normalized * CurrentStoneRadius;
            if (hitEffectFrameCounter >= 15)
            {
                Transform hitEffect = GamePoorManager._instance.GetHitEffectFromPoor(); //效果位置设置
                hitEffect.transform.position = effectPos;
                hitEffect.GetComponent<ParticleController>().SetParticleColor(GetStoneColor());     //调取粒子颜色
                hitEffect.GetComponent<ParticleController>().ShowEffect();
                hitEffectFrameCounter = 0;
            }
            
            // Score rises by the full bullet damage even when that exceeds the HP left.
            stoneModel.GameManager.UpdateScore(damage);      //积累得分
            // Strictly greater keeps the ball alive; equal or more splits it or breaks it.
            if (this.StoneModel.CurrentHp > damage)
            {
                TakeDamage(damage);
                if (stoneModel.StoneType == EStoneType.Boss)
                {
                    AudioManager.Instance.PlayNormalSound("behit", 1f);
                }
                else
                {
                    AudioManager.Instance.PlayNormalSound("hit", 0.3f);
                }
            }
            else
            {
                SpawnChildenStones();
                DestoryThis();      //销毁这个球
            }
            // The pulse also runs on a killing hit, after Destroy has been requested, which takes
            // effect at the end of the frame.
            ShowScaleAnim(); //添加缩放动画
        }
        else if(collision.CompareTag(GamePoorManager.TAG_PLAYER))
        {
            Debug.Log("current Stone Name:" + this.transform.name + "位置:" + this.transform.position);
            // Touching the player ends the game, shakes the camera by size, vibrates the device
            // and flashes the HP text.
            stoneModel.GameManager.Lose();      //游戏结束
            //震动屏幕
            CameraController._instance.Shaking(stoneSizeType);
            NativePlantformCallHelper._instance.CallVibrating(GamePoorManager.USE_VIBRATE);
            flashAnimator.SetTrigger("ShowFlash");
        }
    }
    
    /// <summary>
    /// Only the bottom border counts; collisions with other objects are ignored here.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D collision)
    {
        //地面碰撞，碰撞特效和地面震动
        if (collision.transform.CompareTag(GamePoorManager.TAG_BOTTOM_BORD))
        {
            FloorShake.instance.Shaking(stoneSizeType);     //地面震动
            // Each floor bounce costs HP, but BounceDamage never takes the last point, so floor
            // bounces alone do not kill a ball.
            BounceDamage();         //反弹回血
            
            Transform dustEffect = GamePoorManager._instance.GetDustEffect();
            //计算地面的碰撞点
            if(collision.contacts != null && collision.contacts.Length > 0)
            {
                // Without contact points the pooled dust effect keeps whatever position it had
                // before.
                dustEffect.position = collision.contacts[0].point;
            }

            dustEffect.GetComponent<ParticleController>().ShowEffect();     //展示灰尘特效

            //矫正球落下去后开始反弹的速度
            Debug.Log("反弹速度校正");
            // The vertical speed is replaced by a fixed value for each size instead of trusting
            // the physics bounce, so each size keeps one steady bounce height.
            switch (stoneSizeType)
            {
                case EStoneSizeType.E_Small:
                    rb2d.velocity = new Vector2(rb2d.velocity.x, gravitySpeedArray[0]);
                    break;
                case EStoneSizeType.E_Center:
                    rb2d.velocity = new Vector2(rb2d.velocity.x, gravitySpeedArray[1]);
                    break;
                case EStoneSizeType.E_Large:
                    rb2d.velocity = new Vector2(rb2d.velocity.x, gravitySpeedArray[2]);
                    break;
                case EStoneSizeType.E_Huge:
                    rb2d.velocity = new Vector2(rb2d.velocity.x, gravitySpeedArray[3]);
                    break;
            }
        }
    }

    /// <summary>
    /// 反弹伤害  跌落生命减少
    /// </summary>
    private void BounceDamage()
    {
        // Takes 5% of current HP, rounded down, but at least 1: HP 100 loses 5, HP 30 loses 1 (1.5
        // truncated), HP 2 loses 1.
        int damage = (int)(this.stoneModel.CurrentHp * 0.05f);
        if(damage <= 1)
        {
            damage = 1;
        }
        // At HP 1 no damage is taken and no sound plays.
        if (this.stoneModel.CurrentHp > 1)
        {
            TakeDamage(damage);
            AudioManager.Instance.PlayNormalSound("hit", 1f);
        }
    }

    /// <summary>
    /// Public trigger entry point for a caller passing in the collider; unlike OnTriggerEnter2D it
    /// does not skip balls still flying in, has no 15-frame particle throttle, plays no hit sound
    /// and does not shake the camera on player contact.
    /// </summary>
    public void OnTriggerEnterReceive(Collider2D collider2d)
    {
        //死亡中不触发
        if (isDied)
        {
            return;
        }
        if (collider2d.CompareTag(GamePoorManager.TAG_BULLET))     //基类判别
        {
            Bullet bullet = collider2d.GetComponent<Bullet>();        //获取
            int damage = bullet.GetBulletDamage();  //获取子弹的伤害
            if (stoneModel.CurrentHp - damage <= 0)       //死亡标记
            {
                isDied = true;
            }

            Vector2 effectPos = this.transform.position + (collider2d.transform.position - this.transform.position).normalized * CurrentStoneRadius;
            Transform hitEffect = GamePoorManager._instance.GetHitEffectFromPoor(); //效果位置设置
            hitEffect.transform.position = effectPos;
            hitEffect.GetComponent<ParticleController>().SetParticleColor(GetStoneColor());     //调取粒子颜色
            hitEffect.GetComponent<ParticleController>().ShowEffect();
            
            stoneModel.GameManager.UpdateScore(damage);      //积累得分
            if (this.StoneModel.CurrentHp > damage)
            {
                TakeDamage(damage);
            }
            else
            {
                SpawnChildenStones();
                DestoryThis();      //销毁这个球
            }
            ShowScaleAnim(); //添加缩放动画
        }
        else if (collider2d.CompareTag(GamePoorManager.TAG_PLAYER))
        {
            Debug.Log("current Stone Name:" + this.transform.name + "位置:" + this.transform.position);
            stoneModel.GameManager.Lose();      //游戏结束
            flashAnimator.SetTrigger("ShowFlash");
        }
    }

    //被子弹击中效果
    public void BulletDamage(Vector3 bulletPos, int damage)
    {
        // Same death flag and strict-greater rule as the trigger paths, but the bullet position
        // and damage come in as arguments rather than from a collider.
        if (stoneModel.CurrentHp - damage <= 0)       //死亡标记
        {
            isDied = true;
        }

        //击中效果播放到这儿
        Vector2 effectPos = this.transform.position + (bulletPos - this.transform.position).normalized * CurrentStoneRadius;
        if (hitEffectFrameCounter >= 15)
        {
            Transform hitEffect = GamePoorManager._instance.GetHitEffectFromPoor(); //效果位置设置
            hitEffect.transform.position = effectPos;
            // HidenBoth and Boss balls use a fixed red particle, since their sprite colour is not
            // set from the HP scale.
            if (stoneModel.StoneType == EStoneType.HidenBoth)
                hitEffect.GetComponent<ParticleController>().SetParticleColor(new Color(1f, 0.102f, 0.102f));     //调取粒子颜色
            else if (stoneModel.StoneType == EStoneType.Boss)
                hitEffect.GetComponent<ParticleController>().SetParticleColor(new Color(1f, 0.102f, 0.102f));     //调取粒子颜色
            else
                hitEffect.GetComponent<ParticleController>().SetParticleColor(GetStoneColor());     //调取粒子颜色
            hitEffect.GetComponent<ParticleController>().ShowEffect();
            hitEffectFrameCounter = 0;      //计数归零
        }

        stoneModel.GameManager.UpdateScore(damage);      //积累得分
        
        
        //执行伤害
        if (this.StoneModel.CurrentHp > damage)
        {
            TakeDamage(damage);
        }
        else
        {
            SpawnChildenStones();
            DestoryThis();      //销毁这个球
        }
        ShowScaleAnim(); //添加缩放动画
    }
    
    /// <summary>
    /// 计算当前球死后生成金币规则
    /// </summary>
    private void CaculateSpawnCoinList()
    {
        // Only balls with IsNewStone build a list here; split children receive half of their
        // parent's list instead.
        spawnCoinList = new List<ECoinType>();
        // Size multiplier for coin value: Small 1, Center 2, Large 3, Huge 4.
        int times = 1;  //计算金币生成参数
        switch (stoneSizeType)
        {
            case EStoneSizeType.E_Huge:
                times = 4;
                break;
            case EStoneSizeType.E_Large:
                times = 3;
                break;
            case EStoneSizeType.E_Center:
                times = 2;
                break;
            case EStoneSizeType.E_Small:
                times = 1;
                break;
            default: break;
        }
        // Coin total is current HP × size multiplier × the game's and the online coin factors,
        // cast down to an int.
        int value = (int)(stoneModel.CurrentHp * times * stoneModel.GameManager.GetCoinGainDegreen() * GamePoorManager._instance.OnLineCoinGainDegreen);       //计算当前球爆炸后的金币数量
        Debug.Log("当前金币的系数k" + stoneModel.GameManager.GetCoinGainDegreen() + "当前金币产出:  " + value);
        // Breaks the total into coins from largest to smallest: 137 gives one 100, one 20, one 10,
        // one 5 and two 1s; a total of 0 gives an empty list.
        while (value != 0)
        {
            if (value >= 100)
            {
                this.spawnCoinList.Add(ECoinType.E_CoinType_E);     //增加一个100金币
                value = value - 100;
            }
            else if (value >= 20)
            {
                this.spawnCoinList.Add(ECoinType.E_CoinType_D);     //增加一个20
                value = value - 20;
            }
            else if (value >= 10)
            {
                this.spawnCoinList.Add(ECoinType.E_CoinType_C);     //增加一个10
                value = value - 10;
            }
            else if (value >= 5)
            {
                this.spawnCoinList.Add(ECoinType.E_CoinType_B);     //增加一个5
                value = value - 5;
            }
            else if (value >= 1)
            {
                this.spawnCoinList.Add(ECoinType.E_CoinType_A);     //增加一个金币
                value--;
            }
        }
        // The shuffled list is later cut in half for each split, so the shuffle mixes which child
        // gets which coins.
        spawnCoinList = ListRandom(spawnCoinList);      //列表重新排序
    }

    /// <summary>
    /// 金币列表随机交换位置
    /// </summary>
    /// <param name="myList"></param>
    /// <returns></returns>
    private List<ECoinType> ListRandom(List<ECoinType> myList)
    {
        int targetExChangeIndex;
        ECoinType temp;
        // Swaps each position with a random index in the whole list, in place, and returns the
        // same list object.
        for (int i = 0; i < myList.Count; i++)
        {
            targetExChangeIndex = UnityEngine.Random.Range(0, myList.Count);
            if (targetExChangeIndex != i)
            {
                temp = myList[i];
                myList[i] = myList[targetExChangeIndex];
                myList[targetExChangeIndex] = temp;
            }
        }
        return myList;
    }

    /// <summary>
    /// 设置生成球的生成列表
    /// </summary>
    /// <param name="coinList"></param>
    public void SetSpawnCoinList(List<ECoinType> coinList)
    {
        spawnCoinList = coinList;
    }

    /// <summary>
    /// 分割产出金币集合
    /// </summary>
    /// <param name="sourceList"></param>
    /// <param name="preList"></param>
    /// <param name="tailList"></param>
    private void CutRandomList(List<ECoinType> sourceList,List<ECoinType> preList, List<ECoinType> tailList)
    {
        // Integer halving puts the smaller half first: 5 coins give 2 to preList and 3 to
        // tailList, 1 coin goes only to tailList, and 0 coins leave both empty.
        int cutIndex = sourceList.Count / 2;
        for (int i = 0; i <sourceList.Count; i++)
        {
            if(i < cutIndex)
            {
                preList.Add(sourceList[i]);
            }
            else
            {
                tailList.Add(sourceList[i]);
            }
        }
    }

    /// <summary>
    /// stone球承伤害
    /// </summary>
    /// <param name="damage"></param>
    private void TakeDamage(int damage)
    {
        // The model lowers HP first, so the colour code below works on the new value.
        this.StoneModel.TakeDamage(damage);

        //颜色控制
        switch (stoneModel.StoneType)
        {
            case EStoneType.Normal: 
                UpdateHpShow();
                // A hit that moves HP into another band jumps straight to that band's base colour
                // and new step; otherwise the colour moves one step toward the next lower band.
                int colorIndex = GetColorIndex(stoneModel.CurrentHp);
                if (colorIndex != _colorIndex)
                {
                    ResetColor(colorIndex);
                }
                else
                {
                    colorR = colorR - colorFactorR;
                    colorG = colorG - colorFactorG;
                    colorB = colorB - colorFactorB;
                }
                spriteRenderer.color = new Color(colorR, colorG, colorB);
                /******球颜色变换控制*****/
            break;
            // HidenBoth balls are reset to white on every hit.
            case EStoneType.HidenBoth: spriteRenderer.color = new Color(1f, 1f, 1f); break;
            case EStoneType.Boss:
                //boss型不存在hp，而是披萨转轮转动
                if (spinAnimators[0] && spinAnimators[1])
                {
                    // Huge and Large boss balls play hit02 and smaller ones hit01.
                    if (stoneModel.SizeType == EStoneSizeType.E_Huge || stoneModel.SizeType == EStoneSizeType.E_Large)
                    {
                        spinAnimators[0].SetTrigger("hit02");
                        spinAnimators[1].SetTrigger("hit02");
                    }
                    else
                    {
                        spinAnimators[0].SetTrigger("hit01");
                        spinAnimators[1].SetTrigger("hit01");
                    }
                }
                break;

        }
    }

    /// <summary>
    /// 更新Hp文字
    /// </summary>
    private void UpdateHpShow()
    {
        // Number formatting is done by GamePoorManager.GetNumberToString.
        hpText.text = GamePoorManager.GetNumberToString(stoneModel.CurrentHp);
    }
    
    /// <summary>
    /// 生成2个子球
    /// </summary>
    private void SpawnChildenStones()
    {
        // Huge splits into two Large, Large into two Center and Center into two Small, using boss
        // prefabs for boss balls; Small produces no children and instead counts down the level's
        // balls and drops its coins.
        switch (stoneSizeType)
        {
            case EStoneSizeType.E_Huge:
                if (stoneModel.StoneType == EStoneType.Boss)     //boss
                {
                    CreateStone(GamePoorManager._instance._bossStoneLargePrefab);     //新建2个larget型
                }
                else
                {
                    CreateStone(GamePoorManager._instance._stoneLargePrefab);     //新建2个larget型
                }
                break;
            case EStoneSizeType.E_Large:
                if (stoneModel.StoneType == EStoneType.Boss)     //boss
                {
                    CreateStone(GamePoorManager._instance._bossStoneCenterPrefab);     //新建2个center型
                }
                else
                {
                    CreateStone(GamePoorManager._instance._stoneCenterPrefab);     //新建2个center型
                }
                break;
            case EStoneSizeType.E_Center:
                if (stoneModel.StoneType == EStoneType.Boss)     //boss
                {
                    CreateStone(GamePoorManager._instance._bossStoneSmallPrefab);     //新建2个small型
                }
                else
                {
                    CreateStone(GamePoorManager._instance._stoneSmallPrefab);     //新建2个small型
                }
                break;
            case EStoneSizeType.E_Small:
                //level stone--
                stoneModel.GameManager.ReduceStoneNumber(1);
                stoneModel.GameManager.IncreaseBreakNumber(1);
                SpawnCoin();        //生成金币
                break;
        }
    }

    /// <summary>
    /// 创建但不移动石头
    /// </summary>
    private void CreateStone(GameObject stonePrefab)
    {
        // The two children get separate halves of this ball's coin list, so every coin is dropped
        // once, by some Small descendant.
        List<ECoinType> childStoneCoinList1 = new List<ECoinType>();
        List<ECoinType> childStoneCoinList2 = new List<ECoinType>();
        CutRandomList(this.spawnCoinList, childStoneCoinList1, childStoneCoinList2);        //分割当前的生成金币列表

        // Children appear half a radius left and right of the parent's centre.
        GameObject leftStone = GameObject.Instantiate(stonePrefab, this.transform.position + new Vector3(-1f * CurrentStoneRadius * 0.5f, 0, 0), Quaternion.identity);
        GameObject rightStone = GameObject.Instantiate(stonePrefab, this.transform.position + new Vector3(CurrentStoneRadius * 0.5f, 0, 0), Quaternion.identity);
        Stone leftStoneController = leftStone.GetComponent<Stone>();
        Stone rightStoneController = rightStone.GetComponent<Stone>();
        leftStoneController.SetSpawnCoinList(childStoneCoinList1);      //分割金币列表赋值
        rightStoneController.SetSpawnCoinList(childStoneCoinList2);     //分割金币列表赋值

        //变量赋值
        //血量减半
        int intoChildStoneHp = this.StoneModel.InitHp / 2;
        if(intoChildStoneHp <= 0)
        {
            intoChildStoneHp = 1;
        }
        // The first boolean argument follows the parent's side (IsFromLeft) when the parent was
        // still flying in and is false for both children otherwise; the second is true for the
        // left child and false for the right.
        if (WillMoveTo)         //球是刚生成
        {
            if (stoneModel.IsFromLeft)
            {
                // The child's size is the parent's size enum value minus one, and assigning
                // StoneModel also runs InitBossSpinComponents on the child.
                leftStoneController.StoneModel = new StoneModel(intoChildStoneHp, true, true, this.StoneModel.StoneType, this.StoneModel.SizeType - 1, this.StoneModel.GameManager);
                rightStoneController.StoneModel = new StoneModel(intoChildStoneHp, false, false, this.StoneModel.StoneType, this.StoneModel.SizeType - 1, this.StoneModel.GameManager);
            }
            else
            {
                leftStoneController.StoneModel = new StoneModel(intoChildStoneHp, false, true, this.StoneModel.StoneType, this.StoneModel.SizeType - 1, this.StoneModel.GameManager);
                rightStoneController.StoneModel = new StoneModel(intoChildStoneHp, true, false, this.StoneModel.StoneType, this.StoneModel.SizeType - 1, this.StoneModel.GameManager);
            }
        }
        else
        {
            leftStoneController.StoneModel = new StoneModel(intoChildStoneHp, false, true, this.StoneModel.StoneType, this.StoneModel.SizeType - 1, this.StoneModel.GameManager);
            rightStoneController.StoneModel = new StoneModel(intoChildStoneHp, false, false, this.StoneModel.StoneType, this.StoneModel.SizeType - 1, this.StoneModel.GameManager);
        }

        //Boss模式下小石头的贴图应用
        if (GamePoorManager._instance.CurrentLevelType == ELevelType.Boss || GamePoorManager._instance.CurrentLevelType == ELevelType.BossAndTrmp)
        {
            // In boss levels the chosen boss texture is copied to each boss child's Spin-Face
            // renderer through a property block, so the shared material stays unchanged.
            if (GamePoorManager._instance.CurrentSelectedBossTexure && stoneModel.StoneType == EStoneType.Boss)
            {
                MaterialPropertyBlock propertyBlock = new MaterialPropertyBlock();
                propertyBlock.SetTexture("_MainTex", GamePoorManager._instance.CurrentSelectedBossTexure);
                leftStone.transform.Find("Spin-Face").GetComponent<Renderer>().SetPropertyBlock(propertyBlock);
                rightStone.transform.Find("Spin-Face").GetComponent<Renderer>().SetPropertyBlock(propertyBlock);
            }
        }

        // Children are registered with the manager here, while DestoryThis removes the parent.
        stoneModel.GameManager.PushStoneToStoneManager(leftStoneController);
        stoneModel.GameManager.PushStoneToStoneManager(rightStoneController);
    }

    /// <summary>
    /// 生成金币
    /// </summary>
    private void SpawnCoin()
    {
        //生成金币,轮训换需要生成的金币集合
        for(int i = 0;i < spawnCoinList.Count; i++)
        {
            // Each coin comes from the pool by type, gets a random velocity and is placed at the
            // ball's centre.
            GameObject coin = GamePoorManager._instance.GetCoinFromPoor(spawnCoinList[i]);
            coin.GetComponent<Coin>().AddRandomVelocity();        //初始化速度
            coin.transform.position = this.gameObject.transform.position;     //设置位置
        }
    }


    /// <summary>
    /// Goes through the StoneModel property, so the spin components are set up as well.
    /// </summary>
    public void SetStoneModel(StoneModel stoneModel)
    {
        this.StoneModel = stoneModel;
    }

    /// <summary>
    /// 初始化球的位置
    /// </summary>
    private void InitPosition()
    {
        //w/2 - radius
        float safeWidthHalf = GamePoorManager.SCREEN_SAFE_WIDTH * GamePoorManager.PARAMS_UNIT * GamePoorManager.PARAMS_HALF;
        //创建左侧还是右侧
        float initX = this.StoneModel.IsFromLeft ? -1f * safeWidthHalf - this.CurrentStoneRadius : safeWidthHalf + this.CurrentStoneRadius;
        //根据高度，随机生成的y刻度
        float initY = 0;
        switch (this.stoneSizeType)
        {
            case EStoneSizeType.E_Small:
                // Height is random between SmallLineY and HugeLineY, pulled in by 1, 1.5, 2 or 2.5
                // of the manager's StoneRadius for Small, Center, Large and Huge.
                initY = UnityEngine.Random.Range(stoneModel.GameManager.SmallLineY + stoneModel.GameManager.StoneRadius, stoneModel.GameManager.HugeLineY - stoneModel.GameManager.StoneRadius);
                break;
            case EStoneSizeType.E_Center:
                initY = UnityEngine.Random.Range(stoneModel.GameManager.SmallLineY + stoneModel.GameManager.StoneRadius * 1.5f, stoneModel.GameManager.HugeLineY - stoneModel.GameManager.StoneRadius * 1.5f);
                break;
            case EStoneSizeType.E_Large:
                initY = UnityEngine.Random.Range(stoneModel.GameManager.SmallLineY + stoneModel.GameManager.StoneRadius * 2, stoneModel.GameManager.HugeLineY - stoneModel.GameManager.StoneRadius * 2f); break;
            case EStoneSizeType.E_Huge:
                initY = UnityEngine.Random.Range(stoneModel.GameManager.SmallLineY + stoneModel.GameManager.StoneRadius * 2.5f, stoneModel.GameManager.HugeLineY - stoneModel.GameManager.StoneRadius * 2.5f);
                break;
            default:
                initY = UnityEngine.Random.Range(stoneModel.GameManager.SmallLineY + stoneModel.GameManager.StoneRadius, stoneModel.GameManager.HugeLineY - stoneModel.GameManager.StoneRadius);
                break;
        }
        this.transform.position = new Vector2(initX, initY);
    }

    /// <summary>
    /// 禁用物理
    /// </summary>
    private void DisablePhysic()
    {
        // Kinematic stops gravity and forces, and the disabled collider stops triggers and
        // collisions during the fly-in.
        rb2d.isKinematic = true;
        circleCollider.enabled = false;
    }

    /// <summary>
    /// 启用物理
    /// </summary>
    private void EnablePhysic()
    {
        rb2d.isKinematic = false;       //启用物理
        // After the fly-in the ball rolls toward the screen centre: a ball from the left gets +2
        // and one from the right gets -2, with no vertical speed.
        rb2d.velocity = new Vector2(stoneModel.IsFromLeft ? horizontalSpeed : -1f * horizontalSpeed, 0f);        //设置速度
        //设置一个自身旋转速度
        rb2d.angularVelocity = UnityEngine.Random.Range(40f, maxAngleSpeed);
        circleCollider.enabled = true;       //启用碰撞
    }

    /// <summary>
    /// DotWeen工具，执行平滑移动
    /// </summary>
    private void SmoothingMoveStone()
    {
        // DOTween version of the fly-in: a 1.5-second tween on x to the same target OnUpdate uses,
        // enabling physics when it completes.
        if (stoneModel.IsFromLeft)
        {
            this.transform.DOMoveX(-1f * GamePoorManager.SCREEN_SAFE_WIDTH * GamePoorManager.PARAMS_UNIT * GamePoorManager.PARAMS_HALF + this.CurrentStoneRadius * 1.3f, 1.5f).OnComplete(() =>
            {
                EnablePhysic();     //移动结束，启用物理参数
            });      //时间1.5s
        }
        else
        {
            this.transform.DOMoveX(GamePoorManager.SCREEN_SAFE_WIDTH * GamePoorManager.PARAMS_UNIT * GamePoorManager.PARAMS_HALF - this.CurrentStoneRadius * 1.3f, 1.5f).OnComplete(() =>
            {
                EnablePhysic();     //移动结束，启用物理参数
            });
        }
    }

    /// <summary>
    /// 设置贴图
    /// </summary>
    /// <param name="stoneSkin"></param>
    public void SetStoneSprite(Sprite stoneSkin, Sprite extraSkin)
    {
        // Fetches both renderers itself if spriteRenderer is still null, so the skin can be set
        // even if Awake has not assigned them yet.
        if(spriteRenderer == null)
        {
            spriteRenderer = this.GetComponent<SpriteRenderer>();
            extraRender = this.transform.Find("Damage-Trigger").GetComponent<SpriteRenderer>();
        }
        spriteRenderer.sprite = stoneSkin;
        extraRender.sprite = extraSkin;
    }

    /// <summary>
    /// 属性：是否需要移动，关系出生是否执行移动动画
    /// </summary>
    public bool WillMoveTo
    {
        set
        {
            willMoveTo = value;
        }
        get
        {
            return willMoveTo;
        }
    }
    /// <summary>
    /// 当前球半径
    /// </summary>
    public float CurrentStoneRadius
    {
        set
        {
            currentStoneRadius = value;
        }
        get{ return currentStoneRadius; 
        }
    }

    /// <summary>
    /// 属性Module注入set get方法
    /// </summary>
    public StoneModel StoneModel
    {
        // Assigning the model also sets up spin animators and hides the canvas for HidenBoth, so
        // the setter must run after Awake and before Start.
        set
        {
            stoneModel = value;
            //执行赋值属性后初始化转轮球series
            InitBossSpinComponents();
        }
        get
        {
            return stoneModel;
        }
    }

    /// <summary>
    /// stone球存活状态
    /// </summary>
    /// <param name="isAlive"></param>
    public void AliveStoneState(bool isAlive)
    {
        // Only turns the rigidbody's simulation on or off; the isAlive field is left unchanged.
        rb2d.simulated = isAlive;
    }

    /// <summary>
    /// 销毁当前Stone对象
    /// </summary>
    private void DestoryThis()
    {
        //调用震动
        NativePlantformCallHelper._instance.CallVibrating((int)stoneSizeType);
        // The ball leaves the manager and returns its shadow before the explosion and the deferred
        // Destroy.
        stoneModel.GameManager.ReMoveStoneFromStoneManager(this);        //移除对应的stone球
        GamePoorManager._instance.SaveShadowEffect(shadonContro.transform);        //存储stone球影子
        
        //屏幕震动
        CameraController._instance.Shaking(stoneSizeType);
        AudioManager.Instance.PlayNormalSound("stone_explode", 0.6f);
        Transform explodeEffect = GamePoorManager._instance.GetExplodeEffectFromPoor(); //爆炸效果位置设置
        explodeEffect.position = this.transform.position;
        explodeEffect.GetComponent<ParticleController>().SetParticleSize(stoneSizeType);
        explodeEffect.GetComponent<ParticleController>().ShowEffect();
        Destroy(this.gameObject);
    }

    /// <summary>
    /// 球颜色初始化
    /// </summary>
    private void InitStoneColor()
    {
        switch (stoneModel.StoneType)
        {
            // Only Normal balls get the HP colour scale, and HidenBoth and Boss balls hide the HP
            // text.
            case EStoneType.Normal:
                //初始化颜色数组
                InitColorArray();
                //初始化颜色和颜色渐变速率
                ResetColor(GetColorIndex(stoneModel.CurrentHp));
                //球颜色设置
                spriteRenderer.color = new Color(colorR, colorG, colorB); break;
            case EStoneType.HidenBoth:
                //血量文字禁用
                hpText.gameObject.SetActive(false);
                break;
            case EStoneType.Boss:
                //禁用普通球hp
                hpText.gameObject.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// 球颜色Color渐变模式
    /// </summary>
    /// <param name="score">当前球剩余分数</param>
    /// <returns>颜色渐变区域</returns>
    private int GetColorIndex(int score)
    {
        // Starts at 0 so any HP below every threshold still maps to a valid colour index.
        int colorIndex = 0; //默认绿色,不要用-1,数组异常；
        // Scans from the top and returns the highest non-zero threshold that is not above the
        // score. With thresholds 10, 20, 30, 40, 50, 60, score 35 gives index 2, and score 5 gives
        // 0.
        for (int i = MAX_BOX_COLOR_INDEX - 1; i >= 0; i--)
        {
            if (boxColorScoreArr[i] > 0 && boxColorScoreArr[i] <= score)
            {
                colorIndex = i;
                break;
            }
        }
        return colorIndex;
    }

    /// <summary>
    /// 初始化颜色区域+颜色渐变
    /// </summary>
    /// <param name="colorIndex"></param>
    private void ResetColor(int colorIndex)
    {
        _colorIndex = colorIndex;
        colorR = boxColorArrR[_colorIndex];
        colorG = boxColorArrG[_colorIndex];
        colorB = boxColorArrB[_colorIndex];

        // The lowest band has no lower colour to fade toward, so the colour stays fixed there.
        if (_colorIndex == 0)
        {
            colorFactorR = 0f;
            colorFactorG = 0f;
            colorFactorB = 0f;
        }
        else
        {
            int targetIndex = _colorIndex - 1;
            // Spreads the colour gap to the band below over the HP left above that band's
            // threshold, plus one: HP 35 in band 2 with threshold[1] = 20 divides by 16.
            // TakeDamage subtracts one step per hit, whatever the damage.
            colorFactorR = (colorR - boxColorArrR[targetIndex]) / (stoneModel.CurrentHp - boxColorScoreArr[targetIndex] + 1);
            colorFactorG = (colorG - boxColorArrG[targetIndex]) / (stoneModel.CurrentHp - boxColorScoreArr[targetIndex] + 1);
            colorFactorB = (colorB - boxColorArrB[targetIndex]) / (stoneModel.CurrentHp - boxColorScoreArr[targetIndex] + 1);
        }
    }

    /// <summary>
    /// 初始化颜色渐变区域
    /// </summary>
    private void InitColorArray()
    {
        // Thresholds are (i + 1) / 6 of twice the hurt damage per second, cast down: at 30 per
        // second they come out 10, 20, 30, 40, 50, 60.
        for (int i = 0; i < 6; i++)
        {
            Debug.Log("当前危险值:" + GamePoorManager._instance.GetHurtDamagePerSecond() * 3f);
            boxColorScoreArr[i] = (int)(GamePoorManager._instance.GetHurtDamagePerSecond() * 2f * (i + 1) / 6f);
        }
    }

    /// <summary>
    /// 重置颜色阵列
    /// </summary>
    private void ResetColorArray()
    {
        // Sets all 15 thresholds back to 0, so GetColorIndex then returns 0 for any score.
        for (int i = 0; i < MAX_BOX_COLOR_INDEX; i++)
        {
            boxColorScoreArr[i] = 0;
        }
    }

    /// <summary>
    /// 获取当前球的颜色，用于击中特效颜色赋值
    /// </summary>
    /// <returns></returns>
    public Color32 GetStoneColor()
    {
        // Converts the sprite colour to 0–255 bytes for the hit particles; boss and hidden balls
        // are given red in BulletDamage instead.
        return (Color32)this.spriteRenderer.color;
    }
}
