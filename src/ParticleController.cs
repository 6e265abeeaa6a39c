using UnityEngine;

/// <summary>
/// A particle effect without a particle system: it keeps its colour, size and image and plays
/// for `duration` seconds (0 or less: until HidenEffect). An effect from one of GamePoorManager's
/// pools names that pool in `recyclePool` and goes back to it when it ends.
/// </summary>
public class ParticleController : MonoBehaviour
{
    public float duration = 1f;             //播放时长
    // "HitEffectPool", "ExplodeEffectPool", "MoneyEffectPool", "DustEffectPool", "FireEffectPool"
    // or "MatchEffect"; empty for an effect that is not pooled.
    public string recyclePool = "";

    private bool isPlaying;
    private float playTime;
    private Color particleColor = new Color(1, 1, 1);
    private EStoneSizeType particleSize = EStoneSizeType.E_Small;
    private Texture particleImage;

    public void ShowEffect()
    {
        isPlaying = true;
        playTime = 0;
    }

    public void HidenEffect()
    {
        isPlaying = false;
        playTime = 0;
    }

    public void SetParticleColor(Color color)
    {
        particleColor = color;
    }

    public void SetParticleSize(EStoneSizeType sizeType)
    {
        particleSize = sizeType;
    }

    public void SetParticleImage(Texture image)
    {
        particleImage = image;
    }

    private void Update()
    {
        if (!isPlaying || duration <= 0)
        {
            return;
        }
        playTime += Time.deltaTime;
        if (playTime >= duration)
        {
            HidenEffect();
            Recycle();
        }
    }

    /// <summary>
    /// 播放完毕回收到对应的对象池
    /// </summary>
    private void Recycle()
    {
        switch (recyclePool)
        {
            case "HitEffectPool":
                GamePoorManager._instance.SaveHitEffectParticle(transform);
                break;
            case "ExplodeEffectPool":
                GamePoorManager._instance.SaveExplodeEffectParticle(transform);
                break;
            case "MoneyEffectPool":
                GamePoorManager._instance.SaveMoneyEffect(transform);
                break;
            case "DustEffectPool":
                GamePoorManager._instance.SaveDustEffect(transform);
                break;
            case "FireEffectPool":
                GamePoorManager._instance.SaveFireEffect(transform);
                break;
            case "MatchEffect":
                // This queue does not hide what it keeps; GetMatchEffectFromPoor shows it again.
                gameObject.SetActive(false);
                GamePoorManager._instance.SaveMatchEffectParticle(transform);
                break;
            default:
                break;
        }
    }
}
