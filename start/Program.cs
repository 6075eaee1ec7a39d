using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

namespace TrickShotStart
{
    /// <summary>
    /// Starts the game and turns each line of standard input into what a player does, then prints
    /// what the screen shows. Lines: tap NAME [N], hold, release, wait SECONDS, contact A B [IMPULSE], anim NAME EVENT [STRING], gui TEXT.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            string prefs = Environment.GetEnvironmentVariable("TRICKSHOT_PREFS")
                ?? Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
            PlayerPrefs.UseFile(prefs);
            Scenes.StartGame();
            Console.WriteLine(ScreenText.Describe());
            string line;
            while (!Host.quitRequested && (line = Console.ReadLine()) != null)
            {
                if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
                Console.WriteLine("> " + line.Trim());
                string error = Player.Do(line);
                if (error != null) Console.WriteLine("! " + error);
                Console.WriteLine(ScreenText.Describe());
            }
            // The player leaves the app: it goes to the background, then is closed (unless the game quit by itself).
            if (!Host.quitRequested) Host.SendToAll("OnApplicationPause", true);
            Application.Quit();
            return 0;
        }
    }

    /// <summary>The player's input, as the engine would deliver it.</summary>
    public static class Player
    {
        /// <summary>Does one input line; returns an error text when it cannot be done.</summary>
        public static string Do(string line)
        {
            string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            switch (w[0].ToLowerInvariant())
            {
                case "tap":
                    if (w.Length < 2) return "tap NAME [N]";
                    if (w.Length < 3) return Tap(w[1]);
                    return int.TryParse(w[2], out int nth) && nth > 0 ? Tap(w[1], nth) : "tap NAME [N]";
                case "hold": Input.Press(new Vector2(Screen.width / 2f, Screen.height / 2f)); Host.Step(); return null;
                case "release": Input.Release(); Host.Step(); return null;
                case "wait":
                    if (w.Length < 2 || !float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float s)) return "wait SECONDS";
                    Host.Run(s);
                    return null;
                case "contact":
                    float impulse = 0f;
                    if (w.Length < 3 || w.Length > 3 && !float.TryParse(w[3], NumberStyles.Float, CultureInfo.InvariantCulture, out impulse)) return "contact A B [IMPULSE]";
                    return Contact(w[1], w[2], impulse);
                case "anim":
                    if (w.Length < 3) return "anim NAME EVENT [STRING]";
                    GameObject target = GameObject.Find(w[1]);
                    if (target == null) return "no active object " + w[1];
                    target.SendMessage(w[2], w.Length > 3 ? w[3] : null);
                    Host.Step();
                    return null;
                case "gui":
                    // The OnGUI button so labelled: the rest of the line, spaces included.
                    string text = line.Trim().Substring(w[0].Length).Trim();
                    if (!GUI.Press(text)) return "no GUI button " + text;
                    Host.Step();
                    return null;
                default: return "unknown input " + w[0];
            }
        }

        /// <summary>
        /// A tap on the active, interactable button (or toggle) of the object so named; of several so named (the
        /// items a list makes from one prefab), on the nth, in the order they were made.
        /// </summary>
        public static string Tap(string name, int nth = 1)
        {
            foreach (UnityEngine.UI.Selectable b in ScreenText.Tappables())
            {
                if (b.name != name || !ScreenText.Reachable(b) || --nth > 0) continue;
                // The event system logs what a handler throws and goes on, as Unity's does.
                try { ((UnityEngine.EventSystems.IPointerClickHandler)b).OnPointerClick(new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current)); }
                catch (Exception e) { Host.exceptions.Add(e); Debug.LogException(e); }
                Host.Step();
                return null;
            }
            return "no button " + name + " to tap";
        }

        /// <summary>
        /// Physics delivers a contact between two objects: the trigger or collision messages to the
        /// objects of both colliders (2D when both have an enabled 2D collider, else 3D; a disabled
        /// collider meets nothing). A 3D collision carries the impulse given.
        /// </summary>
        public static string Contact(string a, string b, float impulse = 0f)
        {
            GameObject ga = GameObject.Find(a), gb = GameObject.Find(b);
            if (ga == null || gb == null) return "no active object " + (ga == null ? a : b);
            Collider2D ca = Enabled<Collider2D>(ga), cb = Enabled<Collider2D>(gb);
            if (ca != null && cb != null)
            {
                if (ca.isTrigger || cb.isTrigger)
                {
                    ca.SendMessage("OnTriggerEnter2D", cb, SendMessageOptions.DontRequireReceiver);
                    cb.SendMessage("OnTriggerEnter2D", ca, SendMessageOptions.DontRequireReceiver);
                }
                else
                {
                    ca.SendMessage("OnCollisionEnter2D", new Collision2D { collider = cb, otherCollider = ca }, SendMessageOptions.DontRequireReceiver);
                    cb.SendMessage("OnCollisionEnter2D", new Collision2D { collider = ca, otherCollider = cb }, SendMessageOptions.DontRequireReceiver);
                }
            }
            else
            {
                Collider ca3 = Enabled<Collider>(ga), cb3 = Enabled<Collider>(gb);
                if (ca3 == null || cb3 == null) return "no enabled collider on " + (ca3 == null ? a : b);
                if (ca3.isTrigger || cb3.isTrigger)
                {
                    ca3.SendMessage("OnTriggerEnter", cb3, SendMessageOptions.DontRequireReceiver);
                    cb3.SendMessage("OnTriggerEnter", ca3, SendMessageOptions.DontRequireReceiver);
                }
                else
                {
                    ca3.SendMessage("OnCollisionEnter", new Collision { collider = cb3, impulse = Vector3.up * impulse }, SendMessageOptions.DontRequireReceiver);
                    cb3.SendMessage("OnCollisionEnter", new Collision { collider = ca3, impulse = Vector3.down * impulse }, SendMessageOptions.DontRequireReceiver);
                }
            }
            Host.Step();
            return null;
        }

        private static T Enabled<T>(GameObject go) where T : Behaviour
            => go.GetComponentsInChildren<T>().FirstOrDefault(c => c.enabled);
    }
}
