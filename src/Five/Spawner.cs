/*
 * Clones the prefab whose name matches exactly; an unmatched name passes null to Instantiate.
 */
using System;
using UnityEngine;

namespace Five
{
    public class Spawner : SceneSingleton<Spawner>
    {
        public GameObject[] prefabs;

        public GameObject Spawn(string name)
        {
            return Instantiate(Array.Find(prefabs, prefab => prefab.name == name));
        }
    }
}
