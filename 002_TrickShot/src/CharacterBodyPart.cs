namespace TORDATRA.BrariDex.Config
{
    /// <summary>
    /// The gymnast's body parts that a character skin can give their own physics.
    /// </summary>
    public enum CharacterBodyPart
    {
        Forearm,
        Arm,
        Hand,
        Leg,
        Calf,
        Foot,
        Trunk,
        Head
    }
}
