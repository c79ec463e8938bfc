/*
 * Empty overridable IPoolReceiver callbacks, plus the message names GenericPoolGroup broadcasts,
 * read by reflection from the interface's first and second methods.
 */
using UnityEngine;

namespace UltimatePooling
{
    public class PoolBehaviour : MonoBehaviour, IPoolReceiver
    {
        public static string monoSpawnedEvent = typeof(IPoolReceiver).GetMethods()[0].Name;
        public static string monoDespawnedEvent = typeof(IPoolReceiver).GetMethods()[1].Name;

        public virtual void OnSpawned(PoolGroup pool)
        {
        }

        public virtual void OnDespawned(PoolGroup pool)
        {
        }
    }
}
