// Stands in for the TJ SDK's analytics service: events and level failures print their id and values
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class TJGsa
{
    public class Param
    {
        public string id;
        public Dictionary<string, string> dic = new Dictionary<string, string>();
    }

    public static void Event(Param p)
    {
        Debug.Log("[gsa] event " + p.id + " {" + string.Join(", ", p.dic.Select(pair => pair.Key + "=" + pair.Value)) + "}");
    }

    public static void LevelFail(Param p)
    {
        Debug.Log("[gsa] levelFail " + p.id);
    }
}
