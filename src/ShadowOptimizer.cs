/*
 * Turns the attached Projector off when its forward is under 90° from the camera's up and its
 * backward is under 90° from the camera's forward. It turns the projector back on once the
 * forward-to-up angle reaches 90°.
 */
using System;
using UnityEngine;

[Serializable]
public class ShadowOptimizer : MonoBehaviour
{
    private Projector projector;

    public virtual void Start()
    {
        projector = (Projector)GetComponent(typeof(Projector));
    }

    public virtual void Update()
    {
        if (Vector3.Angle(transform.forward, Camera.main.transform.up) < 90f)
        {
            if (Vector3.Angle(-transform.forward, Camera.main.transform.forward) < 90f && projector.enabled)
            {
                projector.enabled = false;
            }
        }
        else if (!projector.enabled)
        {
            projector.enabled = true;
        }
    }
}
