/*
 * Tracks how many background quads are still visible and passes fade requests on to every child
 * quad.
 */
using System;
using UnityEngine;

[Serializable]
public class MenuBG : MonoBehaviour
{
    public int visibleQuads;

    public bool faded;

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
        // MenuBgQuad raises visibleQuads in its Start and lowers it when a fade-out finishes, so
        // zero means every quad has faded; this method only ever sets faded to true.
        if (visibleQuads == 0)
        {
            faded = true;
        }
    }

    /// <summary>
    /// Starts one fade coroutine per direct child; a child without MenuBgQuad throws.
    /// </summary>
    public virtual void FadeOut()
    {
        foreach (Transform child in transform)
        {
            StartCoroutine(((MenuBgQuad)child.GetComponent(typeof(MenuBgQuad))).FadeOut());
        }
    }

    public virtual void FadeIn()
    {
        foreach (Transform child in transform)
        {
            StartCoroutine(((MenuBgQuad)child.GetComponent(typeof(MenuBgQuad))).FadeIn());
        }
    }
}
