/*
 * Hides the cursor and locks it to the window once at start; Update and Main do nothing.
 */
using System;
using UnityEngine;

[Serializable]
public class ScreenLock : MonoBehaviour
{
    public ScreenLock()
    {
    }

    public virtual void Start()
    {
        UnityEngine.Screen.showCursor = false;
        UnityEngine.Screen.lockCursor = true;
    }

    public virtual void Update()
    {
    }

    public virtual void Main()
    {
    }
}
