using UnityEngine;

namespace TrickShot
{
    /// <summary>
    /// Marks a footer button with the index of the page it opens.
    /// </summary>
    public class FooterButtonScript : MonoBehaviour
    {
        public int index;
    }
}
