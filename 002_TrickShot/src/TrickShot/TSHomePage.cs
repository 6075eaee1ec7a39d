using TORDATRA.BrariDex;

namespace TrickShot
{
    public class TSHomePage : Page
    {
    }
}
