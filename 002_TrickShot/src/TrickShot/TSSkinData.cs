using TORDATRA.BrariDex;

namespace TrickShot
{
    /// <summary>
    /// A skin with a rarity and a localized display name.
    /// </summary>
    public class TSSkinData : FCSkinData, IRarityClassifiable
    {
        public SkinRarity rarity;

        public LocalizationKey localizedDisplayText;

        public SkinRarity GetRarity()
        {
            return rarity;
        }
    }
}
