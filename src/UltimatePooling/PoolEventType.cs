/*
 * Two ways to deliver pool events: BroadcastMessage or an interface callback.
 */
using UnityEngine;

namespace UltimatePooling
{
    public enum PoolEventType
    {
        BroadcastMessage,
        InterfaceCallback
    }
}
