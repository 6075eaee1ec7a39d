/*
 * Returns a mode's id, or -1 for a null mode.
 */
using UnityEngine;
using TORDATRA.BrariDex;

public static class ModeExtensions 
{
    public static int GetId(this Mode mode)
    {
        if (mode == null)
            return -1;

        return mode.id;
    }
}
