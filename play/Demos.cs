// Builders for the demo scenes: the pooling example with its three kinds of event receiver, and
// the props (door, jump trigger, tumbleweed, camera-facing cylinder and canvas, following camera,
// fire button weapon, web links).
using UnityEngine;
using UltimatePooling;
using UltimatePooling.Demo;
using static Play.Build;

namespace Play
{
    public static partial class Scenes
    {
        /// <summary>
        /// The cube prefab is registered as a resource under the name DemoCube, and the pool group
        /// finds it by that same prefabName string, so the two must match. The spawner gets the
        /// prefab object directly.
        /// </summary>
        static void PoolDemo()
        {
            Camera(Obj("CameraRig", at: V(0, 20, 0)), 10);
            var cube = Engine.MakePrefab(Obj("DemoCube"));
            cube.Box(Vector3.one, Vector3.zero);
            cube.Add<MeshRenderer>();
            cube.Add<EventMethod1>();
            cube.Add<EventMethod2>();
            cube.Add<EventMethod3>();
            Engine.RegisterResource("DemoCube", cube);
            Obj("Pool").Add<ResourcesPoolGroup>(p => p.prefabName = "DemoCube");
            Obj("Spawner").Add<Ex0_SpawnExample>(e => e.prefab = cube);
        }

        static void Props()
        {
            // The player is tagged Player and its rigidbody is kinematic, so physics forces do not
            // push it.
            var player = Obj("Player", at: V(0, 0, -10), tag: "Player");
            player.Add<Rigidbody>(r => r.isKinematic = true);
            player.Add<CapsuleCollider>(c => c.center = V(0, 1, 0));
            player.Add<Animator>();
            player.Add<AnimTriggers>();
            // The shot is a prefab, not a live scene object, and is handed to the Weapon as its
            // bullet.
            var shot = Engine.MakePrefab(Obj("Shot"));
            shot.Add<MeshRenderer>();
            shot.Add<Rigidbody>();
            player.Add<Weapon>(w => w.bullet = shot);

            var cam = Obj("Main Camera", at: V(0, 5, -20), tag: "MainCamera");
            cam.Add<Camera>(c => c.orthographicSize = 10);
            cam.Add<smoothFollow>(f => f.target = player.transform);

            var door = Obj("Door", at: V(0, 0, 5));
            door.Box(V(4, 3, 4), V(0, 1.5f, 0), true);
            door.Add<open_door>();
            // A trigger box 4 wide, 2 high and 2 deep whose centre is at half its height, so it
            // rests on the ground; it gets no script here.
            Obj("JumpTrigger", at: V(0, 0, -5)).Box(V(4, 2, 2), V(0, 1, 0), true);

            var weed = Obj("Tumbleweed", at: V(-20, 0, 10));
            weed.Add<Rigidbody>();
            weed.Add<TumbleweedMngr>(t => { t.forceX = 2; t.forceZ = 1; });
            Obj("EffectCylinder", at: V(5, 0, 0)).Add<EffectCylinder>();
            Obj("Sign", at: V(-5, 2, 0), ui: true).Add<WorldSpaceCanvasRotate>();
            Obj("Links").Add<FacebookButton>();
        }
    }
}
