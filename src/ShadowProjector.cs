using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class ShadowProjector : MonoBehaviour
{
    /// <summary>
    /// Shared by every ShadowProjector, so TurnOff and TurnOn affect all at once.
    /// </summary>
    [NonSerialized]
    public static bool visibleState;

    private bool oldVisibleState;

    private Projector projector;

    public ShadowProjector()
    {
    }

    public virtual void Start()
    {
        this.projector = (Projector) this.GetComponent(typeof(Projector));
        visibleState = Sys.IntToBool(Globals.graphics);
        // Inverting forces the first in-range Update to apply visibleState, since the two differ
        // until then.
        this.oldVisibleState = !visibleState;
        this.projector.enabled = false;
    }

    public virtual void Update()
    {
        // The projector is only synced within 30 units of the player; farther away it keeps its
        // last state, even after TurnOff or TurnOn.
        if (!(Vector3.Distance(this.transform.position, Globals.player.transform.position) >= 30f) && (this.oldVisibleState != visibleState))
        {
            this.projector.enabled = visibleState;
            this.oldVisibleState = visibleState;
        }
    }

    public static void TurnOff() => visibleState = false;

    public static void TurnOn() => visibleState = true;
}
