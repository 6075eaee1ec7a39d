/*
 * Button that, when clicked, asks the PageView above it to focus the page with the configured id.
 */
using UnityEngine;
using TORDATRA.BrariDex;

public class PageAccessorButton : ButtonController
{
	[SerializeField]
	private string _pageId;

	private PageView _pageView;

	protected override void Awake()
	{
		base.Awake();
		_pageView = GetComponentInParent<PageView>();
		_button.onClick.AddListener(() => _pageView.Focus(_pageId));
	}
}
