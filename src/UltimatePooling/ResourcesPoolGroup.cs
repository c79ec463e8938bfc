/*
 * Pool group whose prefab is loaded lazily from the Resources path prefabName, with a warning at
 * Start if loading fails.
 */
using System;
using UnityEngine;

namespace UltimatePooling
{
    public class ResourcesPoolGroup : GenericPoolGroup
    {
        public String prefabName = String.Empty;

        public override UnityEngine.Object Prefab
        {
            get
            {
                if (Application.isPlaying)
                {
                    if (base.Prefab == null)
                    {
                        // Only in play mode; the base setter turns other asset types into null,
                        // and a null result is retried on each later read.
                        base.Prefab = Resources.Load(prefabName);
                    }
                }

                return base.Prefab;
            }
            set
            {
                base.Prefab = value;
            }
        }

        protected override void Start()
        {
            if (Prefab == null)
            {
                PoolUtil.logWarning(string.Format("Failed to load resource prefab '{0}', Are you sure it exists and is located within a valid 'Resources' folder?", prefabName));
            }

            base.Start();
        }
    }
}
