/*
 * Holds an ink amount and a list of hints, each with a position, rotation and point path,
 * converted to and from JSON with JsonUtility through the Item overrides.
 */
using UnityEngine;

[System.Serializable]
public class Metadata : Item
{
    public Data data;

    public override void Deserialize(string data)
    {
        this.data = JsonUtility.FromJson<Data>(data);
    }

    public override string Serialize()
    {
        return JsonUtility.ToJson(data);
    }

    [System.Serializable]
    public struct Data
    {
        public float ink;
        public Hint[] hints;
    }

    [System.Serializable]
    public struct Hint
    {
        public Vector3 position;
        public float rotation;
        public Vector2[] points;
    }
}
