/*
 * Sets the device screen sleep timeout once at Start, either disabling sleep or applying
 * sleepTimeout.
 */
using UnityEngine;

public class ScreenSleep : MonoBehaviour
{
    public bool neverSleep;
    public int sleepTimeout;

    void Start()
    {
        if (neverSleep)
        {
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
        }
        else
        {
            Screen.sleepTimeout = sleepTimeout;
        }
    }
}
