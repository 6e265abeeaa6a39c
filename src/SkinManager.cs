/*
 * Applies the chosen car and background skins. Start reads both indices from GamePoorManager,
 * spawns the matching car prefab and swaps the sky and building sprites.
 */
using UnityEngine;

/// <summary>
/// Use:   挂载于GameManager，用于切换皮肤
/// </summary>
public class SkinManager : MonoBehaviour {
    public GameObject[] carArray;
    public Sprite[] skySprites;
    public Sprite[] buildingSprites;
    public SpriteRenderer buildingRender;
    public SpriteRenderer skyRender;
    private GameObject normalCar;
    private float posY = -3.95f;

    void Awake()
    {
    
    }
    
    void Start()
    {
        SpawnNormalCar(GamePoorManager._instance.CarIndex);
        ChangeBackSkin(GamePoorManager._instance.BackThemsIndex);
    }
    
    public void SpawnNormalCar(int index)
    {
        // Only one object tagged PlayerNormal is destroyed. Destroy is deferred to the end of the
        // frame, so the old and new cars exist together until then.
        if(GameObject.FindGameObjectWithTag("PlayerNormal")) {
            normalCar = GameObject.FindGameObjectWithTag("PlayerNormal").gameObject ;
            Destroy(normalCar);
        }
        // The index must be within carArray. The car spawns at x 0, y posY.
        Instantiate(carArray[index],new Vector3(0,posY,0),Quaternion.identity);
    }
    
    public void ChangeBackSkin(int index)
    {
        // One index serves both arrays, so the sky and building sprites must be in matching order.
        buildingRender.sprite = buildingSprites[index];
        skyRender.sprite = skySprites[index];
    }
}
