/*
 * A serializable pairing of a skin id with a screen tint colour.
 */
using System;
using UnityEngine;

[Serializable]
public class Glasses
{
    public string skinId;
    public Color32 glassesColor = Color.white;
}
