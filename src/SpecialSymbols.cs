/*
 * Serializable data holder for four Texture references; it has no logic.
 */
using System;
using UnityEngine;

[Serializable]
public class SpecialSymbols
{
    public Texture space;

    public Texture backspace;

    public Texture shift;

    public Texture enter;
}
