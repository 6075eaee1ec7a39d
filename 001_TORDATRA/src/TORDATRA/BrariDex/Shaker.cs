/*
 * Jitters this object's local position by random XY offsets each frame for a set time, ignoring
 * time scale, then puts it back. While a shake is running, new Shake requests are ignored.
 */
using System.Collections;
using UnityEngine;

namespace TORDATRA.BrariDex
{
    public class Shaker : MonoBehaviour
    {
        [SerializeField] private float _shakeDuration = 0.8f;
        [SerializeField] private float _shakeAmount = 0.7f;

        private bool _isShaking;
        private Vector3 _initialPos;

        public void Shake()
        {
            if (!_isShaking)
            {
                StartCoroutine(ShakeCoroutine(_shakeDuration, _shakeAmount));
            }
        }

        public void Shake(float duration, float amount)
        {
            if (!_isShaking)
            {
                StartCoroutine(ShakeCoroutine(duration, amount));
            }
        }

        private IEnumerator ShakeCoroutine(float duration, float amount)
        {
            _isShaking = true;
            var t = 0f;
            var transform = this.transform;
            var initialPos = transform.localPosition;
            _initialPos = initialPos;
            // t runs from 0 to 1. With 0.8 s the inverse is 1.25, so at 60 fps each frame adds
            // about 0.021 and the loop lasts about 48 frames; a duration of 0 gives a single
            // frame.
            var durationInverse = 1 / duration;

            while (t <= 1f)
            {
                // A point inside the unit circle, scaled by amount, keeps each offset within
                // amount units of the start.
                var newPos = Random.insideUnitCircle;
                transform.localPosition = initialPos + ((Vector3)newPos * amount);
                yield return null;
                t += Time.unscaledDeltaTime * durationInverse;
            }
            transform.localPosition = initialPos;

            _isShaking = false;
        }

        /// <summary>
        /// Deactivation stops the shake's coroutine (disabling the component stops it too), so the
        /// object goes back to its start position and can shake again.
        /// </summary>
        private void OnDisable()
        {
            if (_isShaking)
            {
                StopAllCoroutines();
                transform.localPosition = _initialPos;
                _isShaking = false;
            }
        }
    }
}
