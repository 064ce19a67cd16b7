/*
 * Publishes the last awakened T as Instance. OnDestroy clears it only while it still points here,
 * so a newer instance that replaced it survives.
 */
using UnityEngine;

namespace Five
{
    public class SceneSingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        public static T Instance { get; private set; }

        protected virtual void Awake()
        {
            Instance = this as T;
        }

        protected virtual void OnDestroy()
        {
            if (Instance == this)
            {
                Instance = null;
            }
        }
    }
}
