/*
 * A base for classes that log to Unity's console, prefixing each message with the runtime subclass
 * name.
 */
using UnityEngine;

namespace BelviNia.Tools
{
    public class TJLogger
    {
        protected void TJLog(string msg)
        {
            Debug.Log(GetType().Name + ": " + msg);
        }

        protected void TJLogError(string msg)
        {
            Debug.LogError(GetType().Name + ": " + msg);
        }
    }
}
