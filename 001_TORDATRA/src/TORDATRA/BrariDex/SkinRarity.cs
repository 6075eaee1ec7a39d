/*
 * Eight skin rarity tiers, numbered in declared order from Common at 0.
 */
namespace TORDATRA.BrariDex
{
	public enum SkinRarity
	{
		Common,
		Rare,
		Epic,
		Secret,
		Social,
		Level,
		Legendary,
		Premium
	}
}
