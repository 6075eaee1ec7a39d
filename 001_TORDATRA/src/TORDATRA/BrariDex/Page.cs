/*
 * Base for pages held by a page view or a page manager. Initialize stores the owner and the page
 * index and then calls OnInitialize, while Focus and Hide forward to hooks that subclasses
 * override.
 */
using UnityEngine;

namespace TORDATRA.BrariDex
{
	public class Page : MonoBehaviour
	{
		#region Properties
		[SerializeField]
		[Tooltip("Index of the Mode to set when this page is focused (set to negative if none).")]
		private string _id;

		[SerializeField]
		[Tooltip("Index of the Mode to set when this page is focused (set to negative if none).")]
		private int _modeId = -1;
		public int modeId { get { return _modeId; } }
		protected PageView pageView { get; private set; }
		protected PageManager pageManager { get; private set; }

		protected int pageNumber { get; private set; }

		public string id
		{
			get
			{
				// An empty id falls back to the GameObject's name, so a page can be looked up by
				// its name without setting an id.
				if(string.IsNullOrEmpty(_id))
				{
					return this.name;
				}
				return _id;
			}
		}
		#endregion Properties

		public void Initialize(PageView pageView, int pageNumber)
		{
			this.pageView = pageView;
			this.pageNumber = pageNumber;

			OnInitialize();
		}

		public void Initialize(PageManager pageManager, int pageNumber)
		{
			this.pageManager = pageManager;
			this.pageNumber = pageNumber;

			OnInitialize();
		}

		public void Focus()
		{
			OnFocused();
		}

		public void Hide()
		{
			OnHide();
		}

		protected virtual void OnInitialize()
		{

		}

		protected virtual void OnFocused()
		{

		}

		protected virtual void OnHide()
		{

		}
	}
}
