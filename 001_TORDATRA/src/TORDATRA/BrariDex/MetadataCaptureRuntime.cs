/*
 * Takes one screenshot per job at different resolutions, from a lazily created object. The
 * coroutine freezes time and, for each job, switches resolution through the caller's callback. It
 * waits for the end of the frame and writes a PNG into a Screenshots folder. Afterwards it can
 * restore the starting resolution, and it restores the time scale.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace TORDATRA.BrariDex
{
    public class MetadataCaptureRuntime : MonoBehaviour
    {
        private static MetadataCaptureRuntime _instance;

        public static MetadataCaptureRuntime GetInstance()
        {
            if(_instance == null)
            {
                GameObject captureHolder = new GameObject("MetadataCapture", typeof(MetadataCaptureRuntime));
                _instance = captureHolder.GetComponent<MetadataCaptureRuntime>();
            }

            return _instance;
        }

        public void SendCaptureJobs(List<MetadataCaptureJob> jobs, Action<int> changeResolutionMethod, int initialIndex, bool callEnd = true)
        {
            StartCoroutine(Capture(jobs, changeResolutionMethod, initialIndex, callEnd));
        }

        IEnumerator Capture(List<MetadataCaptureJob> jobs, Action<int> changeResolutionMethod, int initialIndex, bool callEnd = true)
        {
            var prevTimeScale = Time.timeScale;
            Time.timeScale = 0;

            // Directory
            var dir = "Screenshots";
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }

            // Filename pattern
            var stamp = DateTime.UtcNow.ToString("yyyy-MM-dd_HH-mm-ss-fff", CultureInfo.InvariantCulture);
            var pattern = $"{dir}/{stamp}";
            // Appended outside the interpolated string so {0}x{1} survives for String.Format; a
            // 1080x1920 job writes Screenshots/<stamp>_1080x1920.png. All jobs share one stamp, so
            // jobs with equal sizes write the same name.
            pattern += "_{0}x{1}.png";

            // Capture
            for (int i = 0; i < jobs.Count; i++)
            {
                var job = jobs[i];
                // Each job switches to its own resolution; callEnd controls only the restore at
                // the end.
                changeResolutionMethod(job.index);

                // Lets the new resolution render before capture; it still completes with timeScale
                // at 0.
                yield return new WaitForEndOfFrame();
                var filename = String.Format(pattern, job.width, job.height);
                ScreenCapture.CaptureScreenshot(filename);
            }

            if (callEnd)
            {
                changeResolutionMethod(initialIndex);
            }

            Time.timeScale = prevTimeScale;
        }
    }
}
