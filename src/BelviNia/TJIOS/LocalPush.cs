/*
 * Exposes two native iOS functions as instance methods on the LocalPush singleton: one schedules a
 * local notification from a time value and a message, and the other cancels. Both pass their
 * arguments straight through.
 */
using UnityEngine;
using System.Runtime.InteropServices;

namespace BelviNia.TJIOS
{
    public class LocalPush : MonoSingleton<LocalPush>
    {
        [DllImport("__Internal")]
        private static extern void registerLocalNotification(int notifyTime, string message);

        [DllImport("__Internal")]
        private static extern void cancelLocalNotification();

        public void RegisterLocalNotification(int notifyTime, string message)
        {
            registerLocalNotification(notifyTime, message);
        }

        public void CancelLocalNotification()
        {
            cancelLocalNotification();
        }
    }
}
