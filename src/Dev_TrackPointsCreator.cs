/*
 * Once per second it drops an empty GameObject named TrackPoint plus a running number at this
 * object's pose and files it under root.
 */
using System;
using UnityEngine;

[Serializable]
public class Dev_TrackPointsCreator : MonoBehaviour
{
    private float interval;

    private float timer;

    private int counter;

    public Transform root;

    public virtual void Start()
    {
        interval = 1f;
        timer = Time.time;
        counter = 0;
    }

    public virtual void Update()
    {
        if (Time.time > timer)
        {
            GameObject trackPoint = new GameObject();
            trackPoint.name = "TrackPoint" + counter;
            // Parenting here and zeroing local values copies this object's position and rotation,
            // and the later reparent to root keeps that world pose.
            trackPoint.transform.parent = transform;
            trackPoint.transform.localEulerAngles = Vector3.zero;
            trackPoint.transform.localPosition = Vector3.zero;
            trackPoint.transform.parent = root;
            timer = Time.time + interval;
            counter++;
        }
    }
}
