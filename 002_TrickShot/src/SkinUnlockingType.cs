/// <summary>
/// How a skin is obtained: bought with currency, owned while VIP, given for a visit to a social
/// page, or given by the daily gift.
/// </summary>
public enum SkinUnlockingType
{
    Normal,
    VIP,
    Facebook,
    Twitter,
    Instagram,
    DailyGift
}
