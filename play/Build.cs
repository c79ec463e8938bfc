// Small helpers the scene builders use to make objects with their names, tags, layers and parts.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Play
{
    static class Build
    {
        /// <summary>
        /// Creates the object already carrying a RectTransform when ui is set. Parenting uses
        /// worldPositionStays false, so the position given in at is local to the parent, and it is
        /// applied after parenting. A null tag or layer leaves the new object's defaults.
        /// </summary>
        public static GameObject Obj(string name, GameObject parent = null, Vector3? at = null, string tag = null, string layer = null, bool ui = false)
        {
            var go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
            if (parent != null) go.transform.SetParent(parent.transform, false);
            if (at.HasValue) go.transform.localPosition = at.Value;
            if (tag != null) go.tag = tag;
            if (layer != null) go.layer = LayerMask.NameToLayer(layer);
            return go;
        }

        /// <summary>
        /// Every object made this way has a RectTransform and sits on the UI layer.
        /// </summary>
        public static GameObject UI(string name, GameObject parent, string tag = null) => Obj(name, parent, null, tag, "UI", true);

        /// <summary>
        /// The init callback runs right after AddComponent and before the component is returned, so
        /// builders set fields inside it.
        /// </summary>
        public static T Add<T>(this GameObject go, Action<T> init = null) where T : Component
        {
            var c = go.AddComponent<T>();
            init?.Invoke(c);
            return c;
        }

        public static GameObject Hidden(this GameObject go) { go.SetActive(false); return go; }

        public static Text Label(string name, GameObject parent, string text = "") => UI(name, parent).Add<Text>(t => t.text = text);

        public static Slider Bar(GameObject go, float max = 1) => go.Add<Slider>(s => s.maxValue = max);

        public static Image Picture(this GameObject go, string sprite = null) => go.Add<Image>(i => i.sprite = sprite == null ? null : new Sprite(sprite));

        public static AudioSource Sound(this GameObject go, float seconds = 1)
        {
            // The clip is mono at 1000 samples per second and holds seconds times 1000 samples, so
            // its length is the requested time: 2 seconds gives 2000 samples.
            var clip = AudioClip.Create(go.name + " sound", (int)(seconds * 1000), 1, 1000, false);
            return go.Add<AudioSource>(a => a.clip = clip);
        }

        public static BoxCollider Box(this GameObject go, Vector3 size, Vector3 center, bool trigger = false) =>
            go.Add<BoxCollider>(b => { b.size = size; b.center = center; b.isTrigger = trigger; });

        public static Vector3 V(float x, float y, float z) => new Vector3(x, y, z);
    }
}
