/*
 * Runs one track obstacle. It plays a one-shot proximity sound when the camera pivot comes within
 * 4 units, and spins at rotateSpeed degrees per second. It destroys itself once the track's
 * nearest point is one past its own index, waiting for the sound to end first.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Obstacle : MonoBehaviour
{
    public int num;

    public Transform[] soundPoints;

    public Renderer[] geometry;

    public Material material;

    public float rotateSpeed;

    private bool soundFlag;

    private Transform cameraPivot;

    private Transform obstaclePivot;

    public virtual void Start()
    {
        soundFlag = false;
        cameraPivot = Camera.main.transform.parent;
        obstaclePivot = transform;
        foreach (Renderer part in geometry)
        {
            part.material = material;
        }
    }

    public virtual void Update()
    {
        if (!soundFlag && Vector3.Distance(cameraPivot.position, obstaclePivot.position) < 4f)
        {
            // Finds the sound point nearest the player in 2D, each placed from a z angle and a
            // radius; with no sound points minDistance stays infinite and the volume is 0.
            float minDistance = float.PositiveInfinity;
            foreach (Transform point in soundPoints)
            {
                float playerRadius = Globals.player.transform.localPosition.magnitude;
                Vector2 playerPoint = Sys.AngleToVector2(cameraPivot.localEulerAngles.z) * playerRadius;
                float pointRadius = point.localPosition.magnitude;
                Vector2 soundPoint = Sys.AngleToVector2(transform.localEulerAngles.z + Vector2.Angle(point.localPosition, Vector2.up) * Mathf.Sign(-point.localPosition.x)) * pointRadius;
                float distance = Vector2.Distance(playerPoint, soundPoint);
                if (distance < minDistance)
                {
                    minDistance = distance;
                }
            }
            // Volume falls linearly to 0 at 2.3 units: a distance of 1.15 gives 0.5.
            float volume = minDistance < 2.3f ? Mathf.Lerp(1f, 0f, minDistance / 2.3f) : 0f;
            // With sound off, soundFlag stays false, so this whole check repeats every frame while
            // in range.
            if (Globals.sound != 0)
            {
                audio.pitch = UnityEngine.Random.Range(0.9f, 1.1f);
                audio.volume = volume;
                audio.Play();
                soundFlag = true;
            }
        }
        if (rotateSpeed != 0f)
        {
            obstaclePivot.Rotate(0f, 0f, rotateSpeed * Time.deltaTime);
        }
        int pointOffset = 1;
        int passedPoint = Globals.track.nearestPointNumber - pointOffset;
        // Point indices wrap at 165: a nearest point of 0 makes point 164 the passed one.
        if (passedPoint < 0)
        {
            passedPoint += 165;
        }
        if (num == passedPoint)
        {
            if (soundFlag)
            {
                StartCoroutine(DestroyAfterSound());
            }
            else
            {
                UnityEngine.Object.Destroy(gameObject);
            }
        }
    }

    public virtual IEnumerator DestroyAfterSound()
    {
        while (audio.isPlaying)
        {
            yield return null;
        }
        UnityEngine.Object.Destroy(gameObject);
    }
}
