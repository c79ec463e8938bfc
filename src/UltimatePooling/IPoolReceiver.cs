/*
 * Two callbacks, each given the PoolGroup involved, one for spawn and one for despawn.
 */
using UnityEngine;

namespace UltimatePooling
{
    public interface IPoolReceiver
    {
        void OnSpawned(PoolGroup pool);
        void OnDespawned(PoolGroup pool);
    }
}
