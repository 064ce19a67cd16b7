/*
 * Marks look number index as unlocked by storing 1 under a key such as Look3.
 */
using UnityEngine;

public class ShopLook : MonoBehaviour
{
    public static void Unlock(int index)
    {
        PlayerPrefs.SetInt("Look" + index, 1);
    }
}
