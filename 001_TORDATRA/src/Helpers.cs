// Imported by CrossPromoSquare and NoAdsButton; nothing of it is used, so it stays empty.
namespace Helpers
{
}
