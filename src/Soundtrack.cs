/*
 * Fades the attached audio's pitch between 1 and 0 over fadeTime real seconds to pause or resume
 * it, using realtimeSinceStartup so the fade still runs when timeScale is 0.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Soundtrack : MonoBehaviour
{
    private float volume;

    public virtual void Start()
    {
        volume = audio.volume;
    }

    public virtual void Update()
    {
    }

    public virtual IEnumerator Pause(bool state, float fadeTime)
    {
        if (!audio.isPlaying)
        {
            audio.Play();
        }
        bool flag = false;
        float fade = 0f;
        float startTime = Time.realtimeSinceStartup;
        while (!flag)
        {
            float t = (Time.realtimeSinceStartup - startTime) / fadeTime;
            // Lerp clamps t, so this becomes true once fadeTime has passed, and the loop makes one
            // final pass at the end value.
            if (Mathf.Lerp(0f, 1f, t) == 1f)
            {
                flag = true;
            }
            fade = state ? Mathf.Lerp(1f, 0f, t) : Mathf.Lerp(0f, 1f, t);
            audio.pitch = fade;
            yield return null;
        }
        audio.pitch = Sys.BoolToInt(!state);
        if (state)
        {
            audio.Pause();
        }
    }
}
