/*
 * Tints the wall tiles once at startup and makes each listed tilemap redraw with the new color.
 */
using TORDATRA.BrariDex;
using UnityEngine;
using UnityEngine.Tilemaps;

namespace TrickShot
{
    public class WallsColorSetter : MonoBehaviour
    {
        [SerializeField]
        private Color m_defaultColor;
        [SerializeField]
        private Color m_color;
        [SerializeField]
        private Tile[] m_tiles;
        [SerializeField]
        private Tilemap[] m_tileMaps;
        
        #region Cycle de vie
        private void Awake()
        {
            for (int i = 0; i < m_tiles.Length; ++i)
            {
                // Tile assets are shared, so every tilemap using them picks up this color.
                m_tiles[i].color = m_color;
            }

            //Pour refresh il faut que le transform soit activé.
            for (int i = 0; i < m_tileMaps.Length; ++i)
            {
                //Obligatoire pour refresh.
                m_tileMaps[i].gameObject.SetActive(true);
                // The refresh runs while the tilemap is active; each one is left inactive
                // afterwards, whatever its state before.
                m_tileMaps[i].RefreshAllTiles();
                m_tileMaps[i].gameObject.SetActive(false);
            }
        }
        #endregion
    }
}
