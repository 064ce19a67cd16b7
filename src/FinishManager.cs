/*
 * Two static counters that any code can read without an instance.
 */
using UnityEngine;

public class FinishManager : MonoBehaviour
{
    public static int countToShowLuckRoll, countToShowLuckRoll_huawei;
}
