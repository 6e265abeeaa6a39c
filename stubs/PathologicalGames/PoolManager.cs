// Stand-in for PathologicalGames PoolManager (not the real package): named pools that reuse inactive instances.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
    }

    /// <summary>The pools of the live scene by name.</summary>
    public class SpawnPoolsDict
    {
        private readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

        public SpawnPool this[string key]
        {
            get
            {
                SpawnPool pool;
                if (!pools.TryGetValue(key, out pool) || pool == null)
                    throw new KeyNotFoundException("no pool named " + key);
                return pool;
            }
        }

        internal void Add(SpawnPool pool) { pools[pool.poolName] = pool; }

        internal void Remove(SpawnPool pool)
        {
            SpawnPool registered;
            if (pools.TryGetValue(pool.poolName, out registered) && ReferenceEquals(registered, pool))
                pools.Remove(pool.poolName);
        }
    }

    /// <summary>
    /// Registers itself in Awake under poolName (default: the object's name). Instances stay children of
    /// the pool: Spawn reactivates an inactive instance of the prefab or makes a new one; Despawn deactivates.
    /// </summary>
    public sealed class SpawnPool : MonoBehaviour
    {
        public string poolName = "";

        private readonly List<KeyValuePair<GameObject, Transform>> instances = new List<KeyValuePair<GameObject, Transform>>();

        private void Awake()
        {
            if (string.IsNullOrEmpty(poolName)) poolName = gameObject.name;
            PoolManager.Pools.Add(this);
        }

        private void OnDestroy()
        {
            PoolManager.Pools.Remove(this);
        }

        public Transform Spawn(GameObject prefab, Vector3 pos, Quaternion rot)
        {
            instances.RemoveAll(p => p.Value == null);
            foreach (KeyValuePair<GameObject, Transform> p in instances)
            {
                if (p.Key == prefab && !p.Value.gameObject.activeSelf)
                {
                    if (p.Value.parent != transform) p.Value.parent = transform;
                    p.Value.position = pos;
                    p.Value.rotation = rot;
                    // Nothing is messaged on reuse, unlike PoolManager, which sends OnSpawned to
                    // an instance it spawns.
                    p.Value.gameObject.SetActive(true);
                    return p.Value;
                }
            }
            GameObject go = (GameObject)Object.Instantiate(prefab, pos, rot);
            go.transform.parent = transform;
            if (!go.activeSelf) go.SetActive(true);
            instances.Add(new KeyValuePair<GameObject, Transform>(prefab, go.transform));
            return go.transform;
        }

        public void Despawn(Transform instance)
        {
            if (instance == null) return;
            foreach (KeyValuePair<GameObject, Transform> p in instances)
            {
                if (p.Value == instance)
                {
                    if (instance.parent != transform) instance.parent = transform;
                    // No OnDespawned message is sent, unlike PoolManager, which sends one to the
                    // instance before putting it back.
                    instance.gameObject.SetActive(false);
                    return;
                }
            }
            Debug.LogError("SpawnPool " + poolName + ": " + instance.name + " was not spawned by this pool.");
        }
    }
}
