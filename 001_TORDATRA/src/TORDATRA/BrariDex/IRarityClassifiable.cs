/*
 * Lets an implementing object report its SkinRarity through GetRarity.
 */
namespace TORDATRA.BrariDex
{
	public interface IRarityClassifiable
	{
		SkinRarity GetRarity();
	}
}
