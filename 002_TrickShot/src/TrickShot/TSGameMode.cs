using TORDATRA.BrariDex;

namespace TrickShot
{
    /// <summary>
    /// The framework's game mode for a TrickShot run, selected with the Game screen.
    /// </summary>
    public class TSGameMode : GameMode<TSGameMode>
    {
        public void EndGame()
        {
            End();
        }
    }
}
