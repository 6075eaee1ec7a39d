/*
 * Page manager for inventory pages, reached through a static instance found lazily in the scene,
 * that focuses a page by skin category.
 */
using UnityEngine;
using TORDATRA.BrariDex;

/// <summary>
/// Totally reworked manager with a simpler approach.
/// </summary>
public class FCInventoryPageManager : TORDATRA.BrariDex.PageManager
{
    private static FCInventoryPageManager _instance;

    public static FCInventoryPageManager instance
    {
        get
        {
            // Found in the scene on first access and cached; it stays null while no such object
            // exists.
            if (_instance == null)
            {
                _instance = FindObjectOfType<FCInventoryPageManager>();
            }
            return _instance;
        }
    }

    public void FocusByCategory(string category)
    {
        for (int i = 0; i < _pages.Count; i++)
        {

            // Linear scan: the first page whose category equals the argument is focused, and the
            // search stops there.
            if ((_pages[i] as TORDATRA.BrariDex.InventoryPage).category.Equals(category))
            {
                base.Focus(i);
                return;
            }
        }

        // Reached only when no page's category matched.
        Debug.LogErrorFormat("The Page of category '{0}' was not found", category);
    }

    
}
