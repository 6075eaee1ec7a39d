using System.Collections.Generic;
using System.Linq;
using System.Text;
using TMPro;
using TORDATRA.BrariDex;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TrickShotStart
{
    /// <summary>The stand-in's text renderer: what the screen shows, as lines of text.</summary>
    public static class ScreenText
    {
        /// <summary>What a tap clicks: buttons and toggles.</summary>
        public static IEnumerable<Selectable> Tappables()
            => Object.FindObjectsOfType<Selectable>().Where(s => s is IPointerClickHandler);

        /// <summary>
        /// A button or toggle a finger can reach: shown, interactable, under a live canvas and event system, and on
        /// top: nothing while an ad plays or the consent blocker's canvas is on, only the popup view while a popup is current.
        /// </summary>
        public static bool Reachable(Selectable b)
        {
            if (!b.IsActive() || !b.IsInteractable() || EventSystem.current == null || IronSource.Agent.isAdShowing) return false;
            if (Object.FindObjectsOfType<GdprPopupInputBlocker>().Any(g => g.GetComponent<Canvas>().enabled)) return false;
            if (PopupView.currentPopup != null && b.GetComponentInParent<PopupView>() == null) return false;
            for (Transform t = b.transform; t != null; t = t.parent)
            {
                CanvasGroup g = t.GetComponent<CanvasGroup>();
                if (g != null && g.enabled && !g.blocksRaycasts) return false;
                Canvas c = t.GetComponent<Canvas>();
                if (c != null && !c.enabled) return false;
                GraphicRaycaster r = t.GetComponent<GraphicRaycaster>();
                if (r != null && !r.enabled) return false;
            }
            return true;
        }

        public static string Describe()
        {
            var sb = new StringBuilder();
            var views = Object.FindObjectsOfType<View>().Where(v => v.isOpen).Select(v => v.name);
            sb.Append("screen: ").AppendLine(string.Join(", ", views));
            if (MainProcess.instance != null && MainProcess.instance.currentMode() != null)
                sb.Append("mode: ").AppendLine(MainProcess.instance.currentMode().name.Replace("(Clone)", ""));
            if (PopupView.currentPopup != null) sb.Append("popup: ").AppendLine(PopupView.currentPopup.name);
            var texts = new List<string>();
            foreach (Graphic g in Object.FindObjectsOfType<Graphic>())
            {
                string text = g is Text t ? t.text : g is TMP_Text tmp ? tmp.text : null;
                if (!string.IsNullOrEmpty(text)) texts.Add(g.name + "=\"" + text.Replace("\n", " ") + "\"");
            }
            if (texts.Count > 0) sb.Append("texts: ").AppendLine(string.Join(", ", texts));
            if (GUI.labels.Count + GUI.buttons.Count > 0)
                sb.Append("gui: ").AppendLine(string.Join(", ", GUI.labels.Select(l => "\"" + l + "\"").Concat(GUI.buttons.Select(b => "[" + b + "]"))));
            var buttons = Tappables().Where(Reachable).GroupBy(b => b.name)
                .Select(g => g.Count() > 1 ? g.Key + " x" + g.Count() : g.Key);
            sb.Append("buttons: ").AppendLine(string.Join(", ", buttons));
            sb.Append("coins: ").Append(StatsManager.instance.currency);
            return sb.ToString();
        }
    }
}
