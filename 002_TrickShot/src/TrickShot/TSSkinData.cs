using TORDATRA.BrariDex;

namespace TrickShot
{
    /// <summary>
    /// A skin with a rarity and a localized display name; a character skin also sets up the
    /// gymnast (SkinSetup's elements read it as an FCCharacterSkinData).
    /// </summary>
    public class TSSkinData : FCCharacterSkinData, IRarityClassifiable
    {
        public SkinRarity rarity;

        public LocalizationKey localizedDisplayText;

        public SkinRarity GetRarity()
        {
            return rarity;
        }
    }
}
