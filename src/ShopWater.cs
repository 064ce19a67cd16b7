/*
 * Marks water number index as unlocked by storing 1 under a key such as Water3.
 */
using UnityEngine;

public class ShopWater : MonoBehaviour
{
    public static void Unlock(int index)
    {
        PlayerPrefs.SetInt("Water" + index, 1);
    }
}
