using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

/// <summary>
/// Root of the menu backdrop; each child is expected to carry a MenuBgQuad, which counts itself in
/// and out through visibleQuads.
/// </summary>
[Serializable]
public class MenuBG : MonoBehaviour
{
    /// <summary>
    /// Raised by each quad's Start and lowered when a quad's FadeOut finishes, so zero means every
    /// quad has fully faded.
    /// </summary>
    public int visibleQuads;

    /// <summary>
    /// Only ever set to true here; nothing in this class sets it back after FadeIn.
    /// </summary>
    public bool faded;

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
        // Also true before any quad has started, so faded can turn true on the first frame.
        if (visibleQuads == 0)
        {
            faded = true;
        }
    }

    /// <summary>
    /// Starts one fade coroutine per direct child; a child without MenuBgQuad throws on the cast.
    /// </summary>
    public virtual void FadeOut()
    {
        IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(transform);
        while (enumerator.MoveNext())
        {
            object current = enumerator.Current;
            Transform child = (Transform)(!(current is Transform) ? RuntimeServices.Coerce(current, typeof(Transform)) : current);
            StartCoroutine_Auto(((MenuBgQuad)child.GetComponent(typeof(MenuBgQuad))).FadeOut());
            UnityRuntimeServices.Update(enumerator, child);
        }
    }

    /// <summary>
    /// Mirror of FadeOut, running each quad's FadeIn coroutine instead.
    /// </summary>
    public virtual void FadeIn()
    {
        IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(transform);
        while (enumerator.MoveNext())
        {
            object current = enumerator.Current;
            Transform child = (Transform)(!(current is Transform) ? RuntimeServices.Coerce(current, typeof(Transform)) : current);
            StartCoroutine_Auto(((MenuBgQuad)child.GetComponent(typeof(MenuBgQuad))).FadeIn());
            UnityRuntimeServices.Update(enumerator, child);
        }
    }
}
