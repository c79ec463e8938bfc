/*
 * Pools clones of a prefab that is a GameObject or a Component, and on spawn or despawn positions,
 * activates or deactivates the clone and notifies its scripts. The two overridden hooks each
 * reduce the instance to its GameObject through getInstanceObject, and the PoolEventType picks a
 * named BroadcastMessage or direct IPoolReceiver calls.
 */
using UnityEngine;

namespace UltimatePooling
{
    public class GenericPoolGroup : PoolGroup
    {
        [SerializeField]
        UnityEngine.Object prefab;

        public override UnityEngine.Object Prefab
        {
            get
            {
                return prefab;
            }
            set
            {
                // Any other asset type is stored as null rather than rejected, so callers then see
                // a null Prefab.
                if (value is Component || value is GameObject)
                {
                    prefab = value;
                }
                else
                {
                    prefab = null;
                }
            }
        }

        protected override void onInstanceSpawned(Object instance, PoolEventType type, Vector3 position, Quaternion rotation)
        {
            var go = getInstanceObject(instance);
            if (go == null)
            {
                return;
            }

            go.transform.position = position;
            go.transform.rotation = rotation;
            // Activation comes before notifying because GetComponentsInChildren without
            // includeInactive skips inactive objects, so receivers would otherwise be missed.
            go.SetActive(true);
            if (type == PoolEventType.BroadcastMessage)
            {
                go.BroadcastMessage(PoolBehaviour.monoSpawnedEvent, this, SendMessageOptions.DontRequireReceiver);
            }
            else if (type == PoolEventType.InterfaceCallback)
            {
                var instances = go.GetComponentsInChildren<IPoolReceiver>();
                foreach (var receiver in instances)
                {
                    receiver.OnSpawned(this);
                }
            }
        }

        protected override void onInstanceDespawned(Object instance, PoolEventType type)
        {
            var go = getInstanceObject(instance);
            if (go == null)
            {
                return;
            }

            if (type == PoolEventType.BroadcastMessage)
            {
                go.BroadcastMessage(PoolBehaviour.monoDespawnedEvent, this, SendMessageOptions.DontRequireReceiver);
            }
            else if (type == PoolEventType.InterfaceCallback)
            {
                var instances = go.GetComponentsInChildren<IPoolReceiver>();
                foreach (var receiver in instances)
                {
                    receiver.OnDespawned(this);
                }
            }

            // Deactivating last lets receivers run while the object is still active, mirroring the
            // spawn order.
            go.SetActive(false);
        }

        /// <summary>
        /// Returns the GameObject a Component belongs to, the GameObject itself, or null for
        /// anything else; both hooks skip all work on null.
        /// </summary>
        GameObject getInstanceObject(Object instance)
        {
            GameObject go = null;

            if (instance is Component)
            {
                go = (instance as Component).gameObject;
            }
            if (instance is GameObject)
            {
                go = instance as GameObject;
            }

            return go;
        }
    }
}
