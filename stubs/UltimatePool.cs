// Stand-in for the missing half of the UltimatePooling package: UltimatePool, the static entry
// point, and PoolGroup, the abstract base of GenericPoolGroup. A group keeps the instances of one
// prefab; spawn reuses an inactive one or makes a new one, despawn keeps it for reuse.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UltimatePooling
{
    public abstract class PoolGroup : MonoBehaviour
    {
        public abstract Object Prefab { get; set; }
        public PoolEventType eventType = PoolEventType.BroadcastMessage;
        [System.NonSerialized] internal List<GameObject> spawned = new List<GameObject>(), idle = new List<GameObject>();

        protected virtual void Start() => UltimatePool.register(this);

        protected abstract void onInstanceSpawned(Object instance, PoolEventType type, Vector3 position, Quaternion rotation);
        protected abstract void onInstanceDespawned(Object instance, PoolEventType type);

        internal GameObject spawn(Vector3 position, Quaternion rotation)
        {
            idle.RemoveAll(g => g == null);
            GameObject go = idle.FirstOrDefault();
            if (go != null) idle.Remove(go);
            else
            {
                go = (GameObject)PoolUtil.instantiate(Prefab, position, rotation, transform, false);
                PoolUtil.log("Pool '" + name + "' made a new instance");
            }
            spawned.Add(go);
            onInstanceSpawned(go, eventType, position, rotation);
            return go;
        }

        internal bool despawn(GameObject go)
        {
            if (!spawned.Remove(go)) return idle.Contains(go);
            onInstanceDespawned(go, eventType);
            idle.Add(go);
            return true;
        }

        internal IEnumerator despawnLater(GameObject go, float delay)
        {
            yield return new WaitForSeconds(delay);
            if (go != null) despawn(go);
        }
    }

    public static class UltimatePool
    {
        public static LogLevel logLevel = LogLevel.Warning;
        static List<PoolGroup> groups = new List<PoolGroup>();

        internal static void register(PoolGroup g)
        {
            groups.RemoveAll(x => x == null);
            if (!groups.Contains(g)) groups.Add(g);
        }

        static PoolGroup groupOf(Object prefab)
        {
            groups.RemoveAll(x => x == null);
            var g = groups.FirstOrDefault(x => x.Prefab == prefab);
            if (g == null)
            {
                g = new GameObject("Pool " + prefab.name).AddComponent<GenericPoolGroup>();
                g.Prefab = prefab;
                register(g);
            }
            return g;
        }

        static GameObject objectOf(Object o) => o is Component c ? c.gameObject : o as GameObject;

        public static GameObject spawn(Object prefab)
        {
            PoolUtil.validatePrefab(prefab);
            Transform t = objectOf(prefab).transform;
            return spawn(prefab, t.position, t.rotation);
        }

        public static GameObject spawn(Object prefab, Vector3 position, Quaternion rotation)
        {
            PoolUtil.validatePrefab(prefab);
            return groupOf(prefab).spawn(position, rotation);
        }

        public static void despawn(Object instance)
        {
            PoolUtil.validateReference(instance, "instance");
            GameObject go = objectOf(instance);
            groups.RemoveAll(x => x == null);
            if (!groups.Any(g => g.despawn(go)))
            {
                PoolUtil.logWarning("'" + go.name + "' was not spawned by a pool and is destroyed");
                PoolUtil.destroy(go);
            }
        }

        public static void despawn(Object instance, float delay)
        {
            PoolUtil.validateReference(instance, "instance");
            GameObject go = objectOf(instance);
            var owner = groups.FirstOrDefault(g => g != null && g.spawned.Contains(go));
            if (owner != null) owner.StartCoroutine(owner.despawnLater(go, delay));
            else Object.Destroy(go, delay);
        }
    }
}
