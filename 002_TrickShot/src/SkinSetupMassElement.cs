/*
 * Sets this body part's mass and 3D physic material from a character skin's per-part overrides,
 * falling back to the values found in Awake. The mass property works with either a Rigidbody or a
 * Rigidbody2D.
 */
using UnityEngine;

public class SkinSetupMassElement : SkinSetupElement
{
    Rigidbody _rigidbody;
    Rigidbody2D _rigidbody2D;
    Collider _collider;

    Rigidbody rigidbody {
        get {
            if (_rigidbody == null) {
                _rigidbody = GetComponent<Rigidbody>();
            }
            return _rigidbody;
        }
    }
    Rigidbody2D rigidbody2D {
        get {
            if (_rigidbody2D == null) {
                _rigidbody2D = GetComponent<Rigidbody2D>();
            }
            return _rigidbody2D;
        }
    }
    Collider collider {
        get {
            if (_collider == null) {
                _collider = GetComponent<Collider>();
            }
            return _collider;
        }
    }

    float initialMass;
    PhysicMaterial initialPhysicMaterial;

    /// <summary>
    /// The getter prefers Rigidbody. With neither body it logs an error and returns 0, which Awake
    /// would then store as initialMass. The setter writes to every body present.
    /// </summary>
    float mass {
        get {
            if (rigidbody != null) {
                return rigidbody.mass;
            } else if (rigidbody2D != null) {
                return rigidbody2D.mass;
            } else {
                Debug.LogError("SkinSetupMassElement without Rigidbody or Rigidbody2D");
                return 0;
            }
        }
        set {
            if (rigidbody != null) {
                rigidbody.mass = value;
            }
            if (rigidbody2D != null) {
                rigidbody2D.mass = value;
            }
        }
    }

    void Awake()
    {
        // Awake runs before SkinEffect.Start applies the first skin, so these are the values from
        // before any skin.
        initialMass = mass;
        initialPhysicMaterial = collider.material;
    }

    public override void Apply(FCSkinData skin)
    {
        var charSkin = skin as FCCharacterSkinData;

        // This object's name is the key for finding its body part.
        var bodyPart = FCCharacterSkinData.PATHS_BODY_PARTS[name];
        var bodyPartPhysic = charSkin.overrideBodyPartsPhysic.Find(bpp => bpp.bodyPart == bodyPart);
        // With no override for this part, mass and material stay as the previous skin left them.
        if (bodyPartPhysic != null) {
            // A mass of zero or less means the override restores the value from Awake; the same
            // holds for a null material.
            if (bodyPartPhysic.mass > 0) {
                mass = bodyPartPhysic.mass;
            } else {
                mass = initialMass;
            }
            if (bodyPartPhysic.physicMaterial != null) {
                collider.material = bodyPartPhysic.physicMaterial;
            } else {
                collider.material = initialPhysicMaterial;
            }
        }
    }


}
