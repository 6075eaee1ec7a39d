/*
 * One piece of a skin's setup, called in turn by SkinSetup.Apply.
 */
using UnityEngine;

public abstract class SkinSetupElement : MonoBehaviour
{
    public abstract void Apply(FCSkinData skin);
}
