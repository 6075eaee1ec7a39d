/*
 * Settings view with no behaviour beyond the base View.
 */
using TORDATRA.BrariDex;

namespace TrickShot
{
    public class TSSettingsView : View
    {
    }
}
