// Builders for the packages' demo scene: the pooling example with its three kinds of event receiver.
using UnityEngine;
using UltimatePooling;
using UltimatePooling.Demo;
using static Play.Build;

namespace Play
{
    public static partial class Scenes
    {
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
    }
}
