/*
 * Exercises the pooling library in its demo scene and in a level. The constructor loads PoolDemo
 * after the base start-up and keeps the DemoCube prefab from Resources for direct spawns. The
 * tests check which receivers hear spawn events under each event type, that null or missing
 * prefabs are refused, and that despawned objects come back re-armed.
 */
using System;
using System.IO;
using System.Linq;
using UltimatePooling;
using UnityEngine;
using Xunit;

public class PoolTests : GameTest
{
    GameObject cube;

    public PoolTests()
    {
        host.Load("PoolDemo");
        cube = (GameObject)Resources.Load("DemoCube");
    }

    [Fact]
    public void TheDemoButtonsSpawnAndDespawnAndEveryReceiverHearsIt()
    {
        // The Spawn button makes one DemoCube clone, and under the scene's default event type the
        // broadcast, interface and behaviour receivers all log. Despawn removes the clone from the
        // scene objects.
        string spawned = Logged(() => host.Execute("gui Spawn"));
        Assert.Contains("[Broadcast Method]: Message from 'OnSpawned'", spawned);
        Assert.Contains("[Interface Method]: Message for 'OnSpawned'", spawned);
        Assert.Contains("[Behaviour Method]: Message from 'OnSpawned'", spawned);
        Assert.Single(Engine.SceneObjects, g => g.name == "DemoCube(Clone)");
        Assert.Contains("'OnDespawned'", Logged(() => host.Execute("gui Despawn")));
        Assert.DoesNotContain(Engine.SceneObjects, g => g.name == "DemoCube(Clone)");
    }

    [Fact]
    public void InterfaceEventsReachOnlyTheReceivers()
    {
        // With InterfaceCallback, the broadcast receiver stays silent while the other two still
        // log.
        Get<ResourcesPoolGroup>("Pool").eventType = PoolEventType.InterfaceCallback;
        string log = Logged(() => UltimatePool.spawn(cube));
        Assert.DoesNotContain("[Broadcast Method]", log);
        Assert.Contains("[Interface Method]: Message for 'OnSpawned'", log);
        Assert.Contains("[Behaviour Method]: Message from 'OnSpawned'", log);
    }

    [Fact]
    public void BadPrefabsAreRefused()
    {
        // A null prefab throws UnityException. A group naming a missing resource logs the failure
        // within 0.04 seconds.
        Assert.Throws<UnityException>(() => UltimatePool.spawn(null));
        var group = new GameObject("Lost").AddComponent<ResourcesPoolGroup>();
        group.prefabName = "Nowhere";
        Assert.Contains("Failed to load resource prefab 'Nowhere'", Logged(() => host.Wait(0.04f)));
    }

    [Fact]
    public void SpawningReArmsUnitsAndBullets()
    {
        Level(8);
        Get<MainManager>("Manager").SpanNewGringo(new Vector3(0, 0, -10), false);
        var unit = Engine.SceneObjects.Select(g => g.GetComponent<GringoUpdate>()).First(g => g != null);
        Assert.InRange(unit._deadAudio.pitch, 1.75f, 2.25f);
        // After the kill and 3 seconds, the next spawn must re-enable the unit and its Root child.
        unit.Kill();
        host.Wait(3);
        Get<MainManager>("Manager").SpanNewGringo(new Vector3(0, 0, -10), false);
        Assert.True(unit.gameObject.activeSelf && unit.transform.Find("Root").gameObject.activeSelf);

        var prefab = Get<EnemyManager>("Enemy1")._bulletPrefab;
        var bullet = UltimatePool.spawn(prefab);
        // StopBullet hides the mesh. Despawning and then spawning at (3, 0, 4) returns the same
        // object, visible again and placed there.
        bullet.SendMessage("StopBullet");
        Assert.False(bullet.GetComponent<MeshRenderer>().enabled);
        UltimatePool.despawn(bullet);
        Assert.Same(bullet, UltimatePool.spawn(prefab, new Vector3(3, 0, 4), Quaternion.identity));
        Assert.True(bullet.GetComponent<MeshRenderer>().enabled);
        Assert.Equal(new Vector3(3, 0, 4), bullet.transform.position);
    }
}
