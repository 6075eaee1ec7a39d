/*
 * Copies a character skin's body and leg forces onto the Gymnast on this object. A force of zero
 * or less keeps the gymnast's current value.
 */
using UnityEngine;

public class SkinSetupGymnastForceElement : SkinSetupElement
{
    Gymnast _gymnast;
    Gymnast gymnast {
        get {
            if (_gymnast == null) {
                _gymnast = GetComponent<Gymnast>();
            }
            return _gymnast;
        }
    }

    public override void Apply(FCSkinData skin)
    {
        var charSkin = skin as FCCharacterSkinData;

        if (charSkin.bodyForce > 0) {
            gymnast._bodyForce = charSkin.bodyForce;
        }
        if (charSkin.legForce > 0) {
            gymnast._legForce = charSkin.legForce;
        }
    }


}
