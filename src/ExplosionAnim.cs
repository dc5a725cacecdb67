/*
 * Animates a short-lived explosion effect. About every 0.03 s it steps through the four quadrants
 * of a 2x2 texture sheet and spins the object to a random angle. Every update it also grows the
 * object and fades its alpha, then destroys it after 0.167 s.
 */
using System;
using UnityEngine;

[Serializable]
public class ExplosionAnim : MonoBehaviour
{
    private Vector2 offset;
    private float delay;
    private float timer;
    private float lifeTime;
    private float startTime;
    private float frame;

    public virtual void Start()
    {
        delay = 0.03f;
        timer = Time.time;
        lifeTime = 0.167f;
        startTime = Time.time;
        // The integer overload of Random.Range excludes the maximum, so the starting frame is 0 to
        // 3.
        frame = UnityEngine.Random.Range(0, 4);
    }

    public virtual void Update()
    {
        if (Time.time > timer + delay)
        {
            frame += 1;
            if (frame > 3) frame = 0;
            if (frame == 0) offset = new Vector2(0f, 0f);
            if (frame == 1) offset = new Vector2(0.5f, 0f);
            if (frame == 2) offset = new Vector2(0f, 0.5f);
            if (frame == 3) offset = new Vector2(0.5f, 0.5f);

            var r = UnityEngine.Random.Range(0f, 360f);
            transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, r);

            renderer.material.mainTextureScale = new Vector2(0.5f, 0.5f);
            renderer.material.mainTextureOffset = offset;

            timer = Time.time;
        }

        // Scale grows linearly from 1 at spawn to 2 at lifeTime; halfway, at about 0.0835 s, it is
        // 1.5.
        var scale = (Time.time - startTime) / lifeTime + 1.0f;
        transform.localScale = new Vector3(scale, scale, scale);
        // Lerp clamps its t to 1, so alpha stays at 0 past lifeTime.
        var alpha = Mathf.Lerp(1.0f, 0.0f, (Time.time - startTime) / lifeTime);
        var color = renderer.material.color;
        color.a = alpha;
        renderer.material.color = color;

        if (Time.time > startTime + lifeTime) GameObject.Destroy(gameObject);
    }
}
