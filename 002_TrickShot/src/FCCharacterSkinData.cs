/*
 * Skin data for a character: body and leg force values, per-body-part physics overrides (mass and
 * physic material), and a fixed lookup from object names to body-part categories.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
using TORDATRA.BrariDex;
using TORDATRA.BrariDex.Config;

/// <summary>
/// Serializable so the override entries can be stored and edited inside the skin asset's list.
/// </summary>
[Serializable]
public class CharacterBodyPartPhysic
{
    public CharacterBodyPart bodyPart;
    public float mass;
    public PhysicMaterial physicMaterial;
}

public class FCCharacterSkinData : FCSkinData
{    
    public float                            bodyForce;
    public float                            legForce;

    /// <summary>
    /// Data saved under the old field name "overrideMasses" still loads into this list.
    /// </summary>
    [FormerlySerializedAs("overrideMasses")]
    public List<CharacterBodyPartPhysic>    overrideBodyPartsPhysic;

    /// <summary>
    /// Several names share a category: the left and right variants of a part map to the same value,
    /// and "Body", "Man1_LowTrunk" and "Man1_TopTrunk" all map to Trunk. A name that is not listed
    /// finds no entry.
    /// </summary>
    public static readonly Dictionary<string, CharacterBodyPart> PATHS_BODY_PARTS = new Dictionary<string, CharacterBodyPart>() { 
        { "Forearm", CharacterBodyPart.Forearm},
        { "Arm", CharacterBodyPart.Arm},
        { "Hand", CharacterBodyPart.Hand},
        { "Leg", CharacterBodyPart.Leg},
        { "Calf", CharacterBodyPart.Calf},
        { "Foot", CharacterBodyPart.Foot},
        { "Body", CharacterBodyPart.Trunk},
        { "Head", CharacterBodyPart.Head},
        { "Man1_Forearm_L", CharacterBodyPart.Forearm },
        { "Man1_Forearm_R", CharacterBodyPart.Forearm },
        { "Man1_Arm_L", CharacterBodyPart.Arm },
        { "Man1_Arm_R", CharacterBodyPart.Arm },
        { "Hand_L", CharacterBodyPart.Hand },
        { "Hand_R", CharacterBodyPart.Hand },
        { "Man1_Tigh_L", CharacterBodyPart.Leg },
        { "Man1_Tigh_R", CharacterBodyPart.Leg },
        { "Man1_Calf_L", CharacterBodyPart.Calf },
        { "Man1_Calf_R", CharacterBodyPart.Calf },
        { "Man1_Foot_L", CharacterBodyPart.Foot },
        { "Man1_Foot_R", CharacterBodyPart.Foot },
        { "Man1_LowTrunk", CharacterBodyPart.Trunk },
        { "Man1_TopTrunk", CharacterBodyPart.Trunk },
        { "Man1_Head", CharacterBodyPart.Head }
    };   
}
