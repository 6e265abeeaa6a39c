/*
 * Applies cosmetic choices to the battle scene: it spawns the selected car under the Floor child,
 * registers its PlayerController with the BattleManager, and swaps background, floor, bullet and
 * stone sprites by theme index. Stone and bullet sprites are written onto the prefabs held by
 * GamePoorManager, so they reach objects created from those prefabs afterwards, and the bullet
 * sprite is also handed to BulletsPool. Awake spawns the car from GamePoorManager.CarIndex, then
 * Start applies the saved BackThemsIndex; the theme panel calls ChangeBackSkin again when the
 * player confirms a theme.
 */
using DG.Tweening;
using UnityEngine;

public class BattleSkinManager : MonoBehaviour
{
    private Transform CarParent;

    public GameObject[] carArray;

    public Sprite[] backSprites;
    public Sprite[] floorSprites;

    public Sprite[] hugeStoneSkins;
    public Sprite[] largeStoneSkins;
    public Sprite[] centerStoneSkins;
    public Sprite[] smallStoneSkins;


    public Sprite[] bulletSkins;

    public SpriteRenderer backRender;
    public SpriteRenderer floorRender;

    BattleManager battleManager;
    /// <summary>
    /// World y at which a new car is spawned; setting transform.parent afterwards keeps that world
    /// position.
    /// </summary>
    public float posY = -4.549f;

    private void Awake()
    {
        battleManager = GameObject.FindGameObjectWithTag(GamePoorManager.TAG_BATTLE_CONTROLLER).GetComponent<BattleManager>();
        CarParent = transform.Find("Floor").transform;

        SpawnNormalCar(GamePoorManager._instance.CarIndex);
    }


    // Use this for initialization
    void Start()
    {
        ChangeBackSkin(GamePoorManager._instance.BackThemsIndex);
    }
    public void SpawnNormalCar(int index)
    {
        var oldPos = Vector3.zero;
        // Finds the current car by the player tag so a swap keeps its place; with no car found,
        // the new one stays at the spawn point.
        var oldCar = GameObject.FindGameObjectWithTag(GamePoorManager.TAG_PLAYER);
        if (oldCar != null)
        {
            oldPos = oldCar.transform.localPosition;
            Destroy(oldCar.gameObject);
        }

        var newCar = Instantiate(carArray[index], new Vector3(0, posY, 0), Quaternion.identity);
        // InitComponents runs before the controller is handed to BattleManager, so the manager
        // receives it already initialised.
        newCar.GetComponent<PlayerController>().InitComponents();
        battleManager.PlayerController = newCar.GetComponent<PlayerController>();
        newCar.transform.parent = CarParent;
        // A zero old position also stands for no old car, so a car sitting exactly at the local
        // origin is respawned at posY instead.
        if (oldPos != Vector3.zero) newCar.transform.localPosition = oldPos;
    }

    /// <summary>
    /// One index selects from backSprites, floorSprites and bulletSkins alike, so those arrays must
    /// line up and cover every theme index.
    /// </summary>
    public void ChangeBackSkin(int index)
    {
        backRender.sprite = backSprites[index];
        floorRender.sprite = floorSprites[index];
        ChangeBulletSkin(index);
        ChangeStoneSkin(index);
    }

    public void ChangeBulletSkin(int index)
    {
        ChangeBulletSkin(bulletSkins[index]);
        BulletsPool.bulletsPoolInstance.ChangeBulletSprite(bulletSkins[index]);
    }

    public void ChangeStoneSkin(int index)
    {

        // Themes share three stone sets: 4 and 6 use set 0; 0, 2, 3 and 5 use set 1; every other
        // index, such as 1 or 7, uses set 2.
        if (index == 6 || index == 4)
        {
            GamePoorManager._instance._stoneHugePrefab.GetComponent<SpriteRenderer>().sprite = hugeStoneSkins[0];
            GamePoorManager._instance._stoneLargePrefab.GetComponent<SpriteRenderer>().sprite = largeStoneSkins[0];
            GamePoorManager._instance._stoneCenterPrefab.GetComponent<SpriteRenderer>().sprite = centerStoneSkins[0];
            GamePoorManager._instance._stoneSmallPrefab.GetComponent<SpriteRenderer>().sprite = smallStoneSkins[0];
        }
        else if (index == 0 || index == 2 || index == 3 || index == 5)
        {
            GamePoorManager._instance._stoneHugePrefab.GetComponent<SpriteRenderer>().sprite = hugeStoneSkins[1];
            GamePoorManager._instance._stoneLargePrefab.GetComponent<SpriteRenderer>().sprite = largeStoneSkins[1];
            GamePoorManager._instance._stoneCenterPrefab.GetComponent<SpriteRenderer>().sprite = centerStoneSkins[1];
            GamePoorManager._instance._stoneSmallPrefab.GetComponent<SpriteRenderer>().sprite = smallStoneSkins[1];
        }
        else
        {
            GamePoorManager._instance._stoneHugePrefab.GetComponent<SpriteRenderer>().sprite = hugeStoneSkins[2];
            GamePoorManager._instance._stoneLargePrefab.GetComponent<SpriteRenderer>().sprite = largeStoneSkins[2];
            GamePoorManager._instance._stoneCenterPrefab.GetComponent<SpriteRenderer>().sprite = centerStoneSkins[2];
            GamePoorManager._instance._stoneSmallPrefab.GetComponent<SpriteRenderer>().sprite = smallStoneSkins[2];
        }
    }


    public void ChangeStoneSkin(ELevelType levelType)
    {

        if (levelType == ELevelType.Trump)
        {
            // The int overload of Random.Range excludes its maximum, so this picks a set from 3
            // through 18; any other level type leaves the stones unchanged.
            var randomMapIndex = Random.Range(3, 19);
            Debug.Log("特朗普 地图 Index : " + randomMapIndex);
            GamePoorManager._instance._stoneHugePrefab.GetComponent<SpriteRenderer>().sprite = hugeStoneSkins[randomMapIndex];
            GamePoorManager._instance._stoneLargePrefab.GetComponent<SpriteRenderer>().sprite = largeStoneSkins[randomMapIndex];
            GamePoorManager._instance._stoneCenterPrefab.GetComponent<SpriteRenderer>().sprite = centerStoneSkins[randomMapIndex];
            GamePoorManager._instance._stoneSmallPrefab.GetComponent<SpriteRenderer>().sprite = smallStoneSkins[randomMapIndex];
        }
    }


    public void ChangeStoneSkin(ELevelType levelType, int index)
    {

        if (levelType == ELevelType.Trump)
        {
            // Clamped to 3 through 19, so index 25 uses set 19 and index 0 uses set 3; the log
            // prints the unclamped value.
            var remoteResetMapIndex = Mathf.Clamp(index, 3, 19);
            Debug.Log("特朗普 地图 Index : " + index);
            GamePoorManager._instance._stoneHugePrefab.GetComponent<SpriteRenderer>().sprite = hugeStoneSkins[remoteResetMapIndex];
            GamePoorManager._instance._stoneLargePrefab.GetComponent<SpriteRenderer>().sprite = largeStoneSkins[remoteResetMapIndex];
            GamePoorManager._instance._stoneCenterPrefab.GetComponent<SpriteRenderer>().sprite = centerStoneSkins[remoteResetMapIndex];
            GamePoorManager._instance._stoneSmallPrefab.GetComponent<SpriteRenderer>().sprite = smallStoneSkins[remoteResetMapIndex];
        }
    }

    public void ChangeBossStoneSkin(Texture skinSprite)
    {
        Debug.Log(" 改变当前的 Spin 贴图 ");

        MeshRenderer _tempRender = null;

        // Each boss stone prefab needs a child named Spin-Face with a MeshRenderer; the same
        // texture goes into _MainTex on all four.
        _tempRender = GamePoorManager._instance._bossStoneHugePrefab.transform.Find("Spin-Face").GetComponent<MeshRenderer>();
        _tempRender.material.SetTexture("_MainTex", skinSprite);

        _tempRender = GamePoorManager._instance._bossStoneLargePrefab.transform.Find("Spin-Face").GetComponent<MeshRenderer>();
        _tempRender.material.SetTexture("_MainTex", skinSprite);

        _tempRender = GamePoorManager._instance._bossStoneCenterPrefab.transform.Find("Spin-Face").GetComponent<MeshRenderer>();
        _tempRender.material.SetTexture("_MainTex", skinSprite);

        _tempRender = GamePoorManager._instance._bossStoneSmallPrefab.transform.Find("Spin-Face").GetComponent<MeshRenderer>();
        _tempRender.material.SetTexture("_MainTex", skinSprite);
    }

    public void ChangeBulletSkin(Sprite sprite)
    {

        // Only the prefab's sprite changes here; bullets that already exist are not touched by
        // this method.
        GamePoorManager._instance._bulletPrefab.GetComponent<SpriteRenderer>().sprite = sprite;
    }
}
