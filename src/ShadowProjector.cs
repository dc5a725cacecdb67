using System;
using UnityEngine;

[Serializable]
public class ShadowProjector : MonoBehaviour
{
    /// <summary>
    /// Shared by every instance, so TurnOn and TurnOff switch all projectors at once.
    /// </summary>
    [NonSerialized]
    public static bool visibleState;

    private bool oldVisibleState;

    private Projector projector;

    public virtual void Start()
    {
        projector = (Projector)GetComponent(typeof(Projector));
        visibleState = Sys.IntToBool(Globals.graphics);
        // Starting opposite to visibleState makes the first in-range Update apply it.
        oldVisibleState = !visibleState;
        projector.enabled = false;
    }

    public virtual void Update()
    {
        // Beyond 30 units nothing changes, so a toggle made while the player is far away takes
        // effect only when they come near.
        if (Vector3.Distance(transform.position, Globals.player.transform.position) < 30f && oldVisibleState != visibleState)
        {
            projector.enabled = visibleState;
            oldVisibleState = visibleState;
        }
    }

    public static void TurnOff() => visibleState = false;

    public static void TurnOn() => visibleState = true;
}
