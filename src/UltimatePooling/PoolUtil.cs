/*
 * Shared pool helpers: argument checks that throw, instantiation and destruction of pooled
 * objects, and logging filtered by the global UltimatePool.logLevel.
 */
using System;
using UnityEngine;

namespace UltimatePooling
{
    internal static class PoolUtil
    {
        static string prefabError = "The thing you want to spawn is null";

        /// <summary>
        /// Throws UnityException, not ArgumentNullException; Unity's overloaded null comparison
        /// also treats a destroyed object as null.
        /// </summary>
        public static void validatePrefab(UnityEngine.Object reference)
        {
            if (reference == null)
            {
                throw new UnityException(prefabError);
            }
        }

        /// <summary>
        /// Compares as plain object, so unlike validatePrefab it only catches true null references.
        /// </summary>
        public static void validateReference(object arg, string name)
        {
            if (arg == null)
            {
                throw new ArgumentNullException(name, string.Format("Argument '{0}' cannot be null", name));
            }
        }

        public static UnityEngine.Object instantiate(UnityEngine.Object prefab, Vector3 position, Quaternion rotation, Transform parent = null, bool initialState = true)
        {
            validatePrefab(prefab);

            var newInstance = UnityEngine.Object.Instantiate(prefab, position, rotation);

            var go = default(GameObject);         
            // The clone's GameObject is what gets activated, parented and returned, so a Component
            // prefab yields its GameObject and any other asset type yields null.
            if (newInstance is GameObject)
            {
                go = newInstance as GameObject;
            }
            else if (newInstance is Component)
            {
                go = (newInstance as Component).gameObject;
            }

            if (go != null)
            {
                go.SetActive(initialState);

                // SetParent with its default keeps the world position given to Instantiate.
                if (parent != null)
                {
                    go.transform.SetParent(parent);
                }
            }

            return go;
        }

        public static void destroy(UnityEngine.Object instance)
        {
            validateReference(instance, "instance");
            UnityEngine.Object.Destroy(instance);
        }

        public static void log(string msg)
        {
            // Levels are ordered, so Message also allows warnings and errors, while Error allows
            // only errors.
            if (UltimatePool.logLevel >= LogLevel.Message)
            {
                Debug.Log(msg);
            }
        }

        public static void logWarning(string msg)
        {
            if (UltimatePool.logLevel >= LogLevel.Warning)
            {
                Debug.LogWarning(msg);
            }
        }

        public static void logError(string msg)
        {
            if (UltimatePool.logLevel >= LogLevel.Error)
            {
                Debug.LogError(msg);
            }
        }
    }
}
