/*
 * Shows a frames-per-second reading in the attached GUIText, averaged over windows of at least
 * updateInterval real seconds, so timeScale does not affect it.
 */
using System;
using UnityEngine;

[Serializable]
public class Fps : MonoBehaviour
{
    public float updateInterval = 0.5f;

    private double lastInterval;

    private int frames;

    private float fps;

    public virtual void Start()
    {
        lastInterval = Time.realtimeSinceStartup;
        frames = 0;
    }

    public virtual void Update()
    {
        frames++;
        float realtimeSinceStartup = Time.realtimeSinceStartup;
        if (realtimeSinceStartup > lastInterval + updateInterval)
        {
            // The rate is averaged over the whole window: 30 frames in 0.5 s gives 60.
            fps = (float)(frames / (realtimeSinceStartup - lastInterval));
            frames = 0;
            lastInterval = realtimeSinceStartup;
        }
    }

    public virtual void OnGUI()
    {
        guiText.text = "Fps: " + fps.ToString("f2");
        // On a Russian system language the reading is replaced by a fixed text.
        if (Application.systemLanguage == SystemLanguage.Russian)
        {
            guiText.text = "ОЛОЛО ШЯЧЛО ШЯЧЛО ПОПЯЧТСА!!!1!!11адынадын";
        }
    }
}
