/*
 * Three components show three shapes a spawn and despawn handler can take: a plain pair of public
 * methods, an implementation of IPoolReceiver, and overrides on a PoolBehaviour subclass; each
 * handler only logs a message.
 */
using UnityEngine;
using UltimatePooling;

public class EventMethod1 : MonoBehaviour {

    /// <summary>
    /// Takes no parameter, unlike the handlers in the other two classes, which receive the
    /// PoolGroup.
    /// </summary>
    public void OnSpawned()
    {
        Debug.Log("[Broadcast Method]: Message from 'OnSpawned'");
    }

    public void OnDespawned()
    {
        Debug.Log("[Broadcast Method]: Message from 'OnDespawned'");
    }
}

public class EventMethod2 : MonoBehaviour, IPoolReceiver
{
    public void OnSpawned(PoolGroup pool)
    {
        Debug.Log("[Interface Method]: Message for 'OnSpawned'");
    }

    public void OnDespawned(PoolGroup pool)
    {
        Debug.Log("[Interface Method]: Message for 'OnDespawned'");
    }
}

public class EventMethod3 : PoolBehaviour
{
    /// <summary>
    /// The override keyword requires PoolBehaviour to declare both methods virtual or abstract.
    /// </summary>
    public override void OnSpawned(PoolGroup pool)
    {
        Debug.Log("[Behaviour Method]: Message from 'OnSpawned'");
    }

    public override void OnDespawned(PoolGroup pool)
    {
        Debug.Log("[Behaviour Method]: Message from 'OnDespawned'");
    }
}
