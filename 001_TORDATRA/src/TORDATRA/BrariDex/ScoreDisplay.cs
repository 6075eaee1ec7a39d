using UnityEngine;
using UnityEngine.UI;

namespace TORDATRA.BrariDex
{
    public class ScoreDisplay : MonoBehaviour
    {
        /// <summary>
        /// Text object to displayer score to
        /// </summary>
        [SerializeField]
        private Text _text;

        /// <summary>
        /// Formatting for display
        /// </summary>
        [SerializeField]
        private string _format;

        /// <summary>
        /// Score animator
        /// </summary>
        [SerializeField]
        private Animator _animator;

        /// <summary>
        /// Name of the trigger to play on new score received
        /// </summary>
        [SerializeField]
        private string _triggerName;

        /// <summary>
        /// The format is fixed at Awake: an empty format picks the plain handler, otherwise every
        /// score goes through string.Format, e.g. "Score: {0}" with 12 gives "Score: 12".
        /// </summary>
        private void Awake()
        {
            // Set initial score text
            if (string.IsNullOrEmpty(_format))
            {
                _text.text = "0";
                StatsManager.onScoreChanged += OnScoreChanged;
            }
            else
            {
                _text.text = string.Format(_format, 0);
                StatsManager.onScoreChanged += OnScoreChangedFormat;
            }
        }

        /// <summary>
        /// Removes whichever handler Awake added, so a destroyed display no longer hears the score.
        /// </summary>
        private void OnDestroy()
        {
            StatsManager.onScoreChanged -= OnScoreChanged;
            StatsManager.onScoreChanged -= OnScoreChangedFormat;
        }

        private void OnScoreChanged(int newScore)
        {
            _text.text = newScore.ToString();

            // The plain handler only triggers the animator while it is active in the hierarchy;
            // the formatted one does not check this.
            if (_animator != null && _animator.gameObject.activeInHierarchy)
            {
                _animator.SetTrigger(_triggerName);
            }
        }

        private void OnScoreChangedFormat(int newScore)
        {
            _text.text = string.Format(_format, newScore);

            if (_animator != null )
            {
                _animator.SetTrigger(_triggerName);
            }
        }
    }
}
