/*
 * Start-screen page manager that logs a design event with the page id each time a page gains
 * focus. It also sets sound effects to full volume on the home page and to 0.3 on any other page.
 */
using TORDATRA.BrariDex;
using UnityEngine;

public class FCStartPageManager : PageManager
{
	public const string PAGE_HOME = "HomePage";
	public const string PAGE_SHOP = "InventoryPage";
	public const string PAGE_MISSIONS = "MissionsPage";

	private const string PAGE_FOCUSED_ANALYTICS_KEY = "HomeScreenFocus";

	private static FCStartPageManager _instance;
	/// <summary>
	/// Found by a scene search on first access and then cached; it stays null if no such object
	/// exists.
	/// </summary>
	public static FCStartPageManager instance
	{
		get
		{
			if (_instance == null) {
				_instance = GameObject.FindObjectOfType<FCStartPageManager>();
			}
			return _instance;
		}
	}

    protected override void Awake()
    {
		base.Awake();
		onPageFocused += Handle_OnPageFocused;
    }

    private void Handle_OnPageFocused(Page page)
    {
        AnalyticsManager.LogDesignEvent(PAGE_FOCUSED_ANALYTICS_KEY, page.id);
		SoundManager.instance.SetSfxSourceVolume(page.id == PAGE_HOME ? 1f : 0.3f);
    }
}
