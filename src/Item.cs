/*
 * A base for level items that load from and save to a string.
 */
using UnityEngine;

public abstract class Item : MonoBehaviour
{
    public abstract void Deserialize(string data);

    public abstract string Serialize();
}
