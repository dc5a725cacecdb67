/*
 * Shows or hides this renderer from a static flag shared by every ShadowPlane; TurnOn and TurnOff
 * change the flag, and each instance applies it in its next Update.
 */
using System;
using UnityEngine;

[Serializable]
public class ShadowPlane : MonoBehaviour
{
    [NonSerialized]
    public static bool visibleState;

    private bool oldVisibleState;

    public virtual void Start()
    {
        visibleState = Sys.IntToBool(Globals.graphics);
        // Starting from the opposite value forces the first Update to apply the flag.
        oldVisibleState = !visibleState;
    }

    public virtual void Update()
    {
        if (oldVisibleState != visibleState)
        {
            renderer.enabled = visibleState;
            oldVisibleState = visibleState;
        }
    }

    public static void TurnOff()
    {
        visibleState = false;
    }

    public static void TurnOn()
    {
        visibleState = true;
    }
}
