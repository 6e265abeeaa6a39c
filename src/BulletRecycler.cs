/*
 * Fetches the PathologicalGames spawn pool named by poolName from PoolManager at Start and keeps
 * it.
 */
using PathologicalGames;
using UnityEngine;

public class BulletRecycler : MonoBehaviour
{
    public string poolName = "BulletPool";
    private SpawnPool bulletPool;

    private void Start()
    {
        bulletPool = PoolManager.Pools[poolName];
    }
}
