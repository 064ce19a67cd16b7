/*
 * Marks pencil number index as unlocked by storing 1 under a key such as Pencel3.
 */
using UnityEngine;

public class ShopPencel : MonoBehaviour
{
    public static void Unlock(int index)
    {
        PlayerPrefs.SetInt("Pencel" + index, 1);
    }
}
