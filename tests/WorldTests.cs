/*
 * Covers street cars, the enemy vehicle, the camera, and the scenery props of the Props scene.
 * Where motion is tracked, time advances in 0.02 second waits. Vehicles collects every VehicleMngr
 * among the scene objects, and Alpha reads the material alpha of a car's first child mesh. The
 * tests check fading, crossing and pooling, speed matching, traffic deaths, the waypoint loop,
 * camera pan and zoom limits with the tutorial hand, and prop triggers, motion and shots.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

// Street traffic, the patrolling enemy vehicle, the camera and the scene props.
public class WorldTests : GameTest
{
    static VehicleMngr[] Vehicles() => Engine.SceneObjects.Select(g => g.GetComponent<VehicleMngr>()).Where(v => v != null).ToArray();
    static float Alpha(VehicleMngr v) => v.GetComponentInChildren<MeshRenderer>().material.color.a;

    [Fact]
    public void StreetVehiclesFadeInCrossAndGoBackToThePool()
    {
        Level(7);
        // Level 7 holds exactly one street car at start. It is nearly transparent and becomes
        // fully opaque after 1.2 seconds.
        var car = Vehicles().Single();
        Assert.True(Alpha(car) < 0.2f);
        host.Wait(1.2f);
        Assert.Equal(1, Alpha(car));
        float furthest = 0;
        // Up to 600 steps of 0.02 seconds, or 12 seconds, record the car's x until it deactivates,
        // and by then it must have passed x 10.
        for (int f = 0; f < 600 && car.gameObject.activeSelf; f++) { host.Wait(0.02f); furthest = car.transform.position.x; }
        Assert.False(car.gameObject.activeSelf);
        Assert.True(furthest > 10);
        // The prefab is matched by name prefix because a clone's name begins with its prefab's
        // name. Spawning that prefab returning the same object shows the car went back to the
        // pool.
        var prefab = Get<StreetMngr>("Street").vehiclePrefabs.First(p => car.name.StartsWith(p.name));
        Assert.Same(car.gameObject, UltimatePooling.UltimatePool.spawn(prefab));
    }

    [Fact]
    public void AFastVehicleSlowsBehindASlowOne()
    {
        Level(7);
        var prefab = Get<StreetMngr>("Street").vehiclePrefabs[0];
        var slow = UltimatePooling.UltimatePool.spawn(prefab).GetComponent<VehicleMngr>();
        var fast = UltimatePooling.UltimatePool.spawn(prefab).GetComponent<VehicleMngr>();
        // The slow car starts at x -6 with speed 2, and the fast one at x -19 with speed 8 in the
        // same lane. After 3 seconds the fast car has taken the slow car's speed and is still
        // behind it.
        slow.StartMovement(new Vector3(-6, 0, -12), new Vector3(19, 0, -12), 2);
        fast.StartMovement(new Vector3(-19, 0, -12), new Vector3(19, 0, -12), 8);
        host.Wait(3);
        Assert.Equal(slow.GetComponent<NavMeshAgent>().speed, fast.GetComponent<NavMeshAgent>().speed);
        Assert.True(fast.transform.position.x < slow.transform.position.x);
    }

    [Fact]
    public void AVehicleKillsTheUnitItHitsWhereThereIsTraffic()
    {
        Level(7);
        var unit = Send(0, -12);
        var car = UltimatePooling.UltimatePool.spawn(Get<StreetMngr>("Street").vehiclePrefabs[0]).GetComponent<VehicleMngr>();
        // The car starts 3 units left of the unit at the unit's z and drives through it, so within
        // half a second the unit is dying.
        car.StartMovement(unit.transform.position - new Vector3(3, 0, 0), new Vector3(19, 0, unit.transform.position.z), 8);
        host.Wait(0.5f);
        Assert.Equal(GringoUpdate.GringoState.dying, unit.state);

        // On level 8 the same spot leaves the unit's VehicleHit disabled after 0.1 seconds.
        Level(8);
        var hitter = Send(0, -12).GetComponentInChildren<VehicleHit>();
        host.Wait(0.1f);
        Assert.False(hitter.enabled);
    }

    [Fact]
    public void TheEnemyVehicleLoopsItsWaypoints()
    {
        Level(7);
        var v = GameObject.Find("EnemyVehicle").transform;
        var points = Enumerable.Range(1, 4).Select(i => GameObject.Find("evp" + i).transform.position).ToArray();
        var visits = new List<int>();
        // 900 steps of 0.02 seconds make 18 seconds. A waypoint within 2 units is recorded only
        // when it differs from the last one recorded, so lingering near a point counts once, and
        // the loop must read evp1 to evp4, then evp1 again.
        for (int f = 0; f < 900; f++)
        {
            host.Wait(0.02f);
            int near = System.Array.FindIndex(points, p => Vector3.Distance(p, v.position) < 2);
            if (near >= 0 && (visits.Count == 0 || visits.Last() != near)) visits.Add(near);
        }
        Assert.Equal(new[] { 0, 1, 2, 3, 0 }, visits.Take(5));
    }

    [Fact]
    public void TheCameraPansInsideItsBordersZoomsToItsLimitAndTheHandFollows()
    {
        Level(1);
        var rig = GameObject.Find("MobileRTSCam").transform;
        // The drag runs from the screen centre toward the left and down, and the rig must end at x
        // 4 and z 4.
        host.Execute("press 960 540");
        host.Execute("move 700 540");
        host.Execute("move 100 300");
        host.Execute("release");
        Assert.Equal(4, rig.position.x, 3);
        Assert.Equal(4, rig.position.z, 3);
        // Wheel -100 zooms out to the limit of 17 times 1.12, about 19.04.
        host.Execute("wheel -100");
        Assert.Equal(17 * 1.12f, Camera.main.orthographicSize, 3);

        // After the first dialog's OK, the hand sits over the factory. The viewport position is
        // mapped to a 1920 by 1080 canvas centred on 0, so viewport x 0.75 gives 1440 minus 960,
        // which is 480.
        host.Wait(2.7f);
        host.Button("OkButton", "ProceedTutorial");
        host.Wait(0.1f);
        var factory = Camera.main.WorldToViewportPoint(GameObject.Find("GringoFactory").transform.position);
        var hand = GameObject.Find("Hand").transform.localPosition;
        Assert.Equal(factory.x * 1920 - 960, hand.x, 1);
        Assert.Equal(factory.y * 1080 - 540, hand.y, 1);
    }

    [Fact]
    public void TheDoorAndTheJumpTriggerAnswerOnlyWhileThePlayerIsInside()
    {
        // E does nothing with the player away. Once the player is placed at z 5, E opens the door,
        // which turns to between 100 and 111 degrees within 3 seconds.
        host.Load("Props");
        var player = GameObject.Find("Player").transform;
        var door = Get<open_door>("Door");
        host.Key("e");
        Assert.False(door.open);
        host.Execute("place Player 0 5");
        host.Key("e");
        Assert.True(door.open);
        host.Wait(3);
        Assert.InRange(door.transform.localRotation.eulerAngles.y, 100, 111);
        // At z -5 the door stays open on E and the jump trigger sets JumpDown. Moving to z -10
        // clears JumpDown.
        host.Execute("place Player 0 -5");
        host.Key("e");
        Assert.True(door.open);
        Assert.True(player.GetComponent<Animator>().GetBool("JumpDown"));
        host.Execute("place Player 0 -10");
        Assert.False(player.GetComponent<Animator>().GetBool("JumpDown"));
    }

    [Fact]
    public void PropsMoveFaceAndFollow()
    {
        host.Load("Props");
        var weed = GameObject.Find("Tumbleweed").transform;
        // After 2 seconds the tumbleweed is right of x -20, and within 10 more seconds it is back
        // left of x -19.
        host.Wait(2);
        Assert.True(weed.position.x > -20);
        bool restarted = false;
        for (int f = 0; f < 500 && !restarted; f++) { host.Wait(0.02f); restarted = weed.position.x < -19; }
        Assert.True(restarted);

        var player = GameObject.Find("Player").transform;
        // After 3 seconds the camera is at x 10 and z -10 for the player at x 10. The effect
        // cylinder shares the camera's yaw, and the sign faces the camera with a dot product above
        // 0.99.
        player.position = new Vector3(10, 0, 0);
        host.Wait(3);
        var cam = Camera.main.transform;
        Assert.Equal(10, cam.position.x, 1);
        Assert.Equal(-10, cam.position.z, 1);
        Assert.Equal(cam.eulerAngles.y, GameObject.Find("EffectCylinder").transform.eulerAngles.y, 1);
        var sign = GameObject.Find("Sign").transform;
        Assert.True(Vector3.Dot(sign.forward, (cam.position - sign.position).normalized) > 0.99f);
    }

    [Fact]
    public void TheWeaponFiresPooledShotsAndTheLinksOpen()
    {
        host.Load("Props");
        // Fire 1 makes one Shot clone. It moves over 5 units along z in half a second, is still
        // active at 2.8 seconds and inactive by 3.1.
        host.Key("Fire 1");
        var shot = Engine.SceneObjects.Single(g => g.name == "Shot(Clone)");
        float z = shot.transform.position.z;
        host.Wait(0.5f);
        Assert.True(shot.transform.position.z > z + 5);
        host.Wait(2.3f);
        Assert.True(shot.activeSelf);
        host.Wait(0.3f);
        Assert.False(shot.activeSelf);
        string[] links = { "FacebookLink", "GooglePlayLink" };
        var opened = links.Select(l => Logged(() => host.Button("Links", l)).Split('\n').Single(s => s.StartsWith("Open URL: https://"))).ToArray();
        Assert.NotEqual(opened[0], opened[1]);
    }
}
