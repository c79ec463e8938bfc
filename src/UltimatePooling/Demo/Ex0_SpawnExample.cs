/*
 * Draws an IMGUI box with Spawn and Despawn buttons. Each spawn is pushed onto a stack, so Despawn
 * returns the newest instance to UltimatePool first.
 */
using UnityEngine;
using System.Collections.Generic;

namespace UltimatePooling.Demo
{
    public class Ex0_SpawnExample : MonoBehaviour {

        public GameObject prefab;
        Stack<GameObject> spawned = new Stack<GameObject>();
        void OnGUI() {
            GUILayout.BeginVertical(GUI.skin.box);
            GUILayout.Label("Spawn Example");
            if (GUILayout.Button("Spawn")) {
                var go = UltimatePool.spawn(prefab);
                spawned.Push(go);
            }
            // With an empty stack, clicking Despawn does nothing.
            if (GUILayout.Button("Despawn") && spawned.Count > 0) {
                var go = spawned.Pop();
                UltimatePool.despawn(go);
            }
            GUILayout.EndVertical();
        }
    }
}
