/*
 * Drives one background quad. While the game is in the menu state, its alpha pulses around a level
 * set by its height. Coroutines move it sideways off screen, or fade it out and back in with a
 * delay that depends on its height. It adds itself to the shared menu background count in Start
 * and removes itself when a fade-out completes.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class MenuBgQuad : MonoBehaviour
{
    private float alpha;

    private float alphaPos;

    private float offset;

    private int oldGameState;

    private Vector2 startPos;

    public virtual void Start()
    {
        Globals.menuBG.visibleQuads++;
        // Base alpha falls linearly with distance from the centre line: y 0 gives 0.9, y 6 gives
        // 0.45, and |y| of 12 or more gives 0 because Lerp clamps.
        alphaPos = Mathf.Lerp(0.9f, 0f, Mathf.Abs(transform.localPosition.y / 12f));
        offset = UnityEngine.Random.Range(-10f, 10f);
        renderer.material.SetColor("_Color", new Color(0.067f, 0.067f, 0.067f, alpha + UnityEngine.Random.Range(-0.1f, 0.1f)));
        oldGameState = Globals.gameState;
        startPos = new Vector2(transform.position.x, transform.position.y);
    }

    public virtual void Update()
    {
        if (Globals.gameState == State.menu)
        {
            // The sine term keeps alpha between alphaPos minus 0.2 and alphaPos, for example 0.7
            // to 0.9 at y 0.
            alpha = Mathf.Abs(transform.localPosition.y) < 9.9f ? alphaPos + Mathf.Sin(Time.time + offset) * 0.1f - 0.1f : alphaPos + Mathf.Sin(Time.time + offset) * 0.1f - 0.1f;
            renderer.material.SetColor("_Color", new Color(0.067f, 0.067f, 0.067f, alpha));
        }
    }

    public virtual IEnumerator MoveOut()
    {
        Vector2 endPos = new Vector2(Mathf.Sign(startPos.x) * 30f, startPos.y);
        Vector2 curPos = Vector2.zero;
        float delay = Mathf.Abs(transform.localPosition.y) / 24f;
        float startTime = Time.time;
        // Lerp clamps t to 1, so curPos lands exactly on endPos and the loop ends. A quad at y 0
        // starts moving after 0.4375 s and arrives 0.2 s later, while one at |y| 12 already starts
        // 31% of the way.
        while (curPos != endPos)
        {
            curPos = Vector2.Lerp(startPos, endPos, (Time.time - startTime - 0.4375f + delay) * 5f);
            Vector3 position = transform.position;
            position.x = curPos.x;
            position.y = curPos.y;
            transform.position = position;
            yield return null;
        }
    }

    public virtual IEnumerator FadeOut()
    {
        Vector3 position = transform.position;
        position.x = startPos.x;
        position.y = startPos.y;
        transform.position = position;
        float oldAlpha = renderer.material.color.a;
        float lAlpha = 1f;
        // The delay peaks at the centre: y 0 gives about 0.5, so the fade is already about 31%
        // done on the first frame, while |y| 12 gives about 0 and the fade waits 0.4375 s.
        float delay = Mathf.Abs(0.5f - Mathf.Abs(transform.localPosition.y) / 24f) + UnityEngine.Random.Range(-0.1f, 0.1f);
        float startTime = Time.time;
        while (lAlpha > 0f)
        {
            // The target is below zero, so lAlpha reaches 0 before t reaches 1 and the loop can
            // exit.
            lAlpha = Mathf.Lerp(oldAlpha, -0.1f, (Time.time - startTime - 0.4375f + delay) * 5f);
            Color color = renderer.material.color;
            color.a = lAlpha;
            renderer.material.color = color;
            yield return null;
        }
        Globals.menuBG.visibleQuads--;
    }

    public virtual IEnumerator FadeIn()
    {
        Vector3 position = transform.position;
        position.x = startPos.x;
        position.y = startPos.y;
        transform.position = position;
        Color color = renderer.material.color;
        color.a = 0f;
        renderer.material.color = color;
        float lAlpha = 0f;
        float delay = Mathf.Abs(0.5f - Mathf.Abs(transform.localPosition.y) / 24f) + UnityEngine.Random.Range(-0.1f, 0.1f);
        float startTime = Time.time;
        // alpha is the live pulsing target from Update; if it is zero or below, no frame runs and
        // the quad stays transparent.
        while (lAlpha < alpha)
        {
            lAlpha = Mathf.Lerp(0f, alpha, (Time.time - startTime - 0.4375f + delay) * 5f);
            color = renderer.material.color;
            color.a = lAlpha;
            renderer.material.color = color;
            yield return null;
        }
    }
}
