/*
 * Each call to Create releases count drops from the spawner around the factory's position.
 */
using Five;
using UnityEngine;

namespace Water
{
    public class WaterFactory : MonoBehaviour
    {
        public static int checkTime, failCount;
        public int count = 20;

        public void Create()
        {
            for (int i = 0; i < count; i++)
            {
                GameObject drop = SceneSingleton<Spawner>.Instance.Spawn("drop");
                // With count 20, i % 5 - 2 gives x offsets from -0.2 to 0.2, and i / 5 gives rows
                // with y offsets from 0 to 0.3.
                drop.transform.position = transform.position + new Vector3((i % 5 - 2) * 0.1f, i / 5 * 0.1f, 0);
            }
        }
    }
}
