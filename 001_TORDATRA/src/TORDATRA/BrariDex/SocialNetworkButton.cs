/*
 * Button that opens the page of the social network chosen in the inspector through
 * ViralityManager, after the base click sound.
 */
using UnityEngine;

namespace TORDATRA.BrariDex
{
	public class SocialNetworkButton : ButtonController
	{
		[SerializeField]
		private SocialNetwork _socialNetwork;
		
		protected override void Awake()
		{
			base.Awake();

			_button.onClick.AddListener(OnPressed);
		}

		private void OnPressed()
		{
			// A value not covered by these four cases does nothing beyond the click sound.
			switch (_socialNetwork)
			{
				case SocialNetwork.Facebook:
				{
					ViralityManager.instance.OpenFacebookPage();
                    break;
				}

                case SocialNetwork.Instagram:
				{
					ViralityManager.instance.OpenInstagramPage();
					break;
				}

                case SocialNetwork.Twitter:
				{
                    ViralityManager.instance.OpenTwitterPage();
					break;
				}

				case SocialNetwork.YouTube:
				{
                    ViralityManager.instance.OpenYouTubePage();
                    break;
				}
			}
		}
	}
}
