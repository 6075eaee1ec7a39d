// Stand-in for UnityEngine.Tilemaps' Tile and Tilemap: a tile keeps its colour; nothing is drawn.
namespace UnityEngine.Tilemaps
{
    public abstract class TileBase : ScriptableObject { }

    public class Tile : TileBase
    {
        public Color color = Color.white;
    }

    public class Tilemap : Behaviour
    {
        /// <summary>Redraws the tiles with their current settings: nothing to draw here.</summary>
        public void RefreshAllTiles() { }
    }
}
