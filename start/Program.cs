using System;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace TrickShotStart
{
    /// <summary>
    /// Starts the game and turns each line of standard input into what a player does, then prints
    /// what the screen shows. Lines: tap NAME [N], hold, release, wait SECONDS, contact A B, anim NAME EVENT.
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
            // The player leaves the app: it goes to the background, then is closed.
            Host.SendToAll("OnApplicationPause", true);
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
                case "contact": return w.Length < 3 ? "contact A B" : Contact(w[1], w[2]);
                case "anim":
                    if (w.Length < 3) return "anim NAME EVENT";
                    GameObject target = GameObject.Find(w[1]);
                    if (target == null) return "no active object " + w[1];
                    target.SendMessage(w[2]);
                    Host.Step();
                    return null;
                default: return "unknown input " + w[0];
            }
        }

        /// <summary>
        /// A tap on the active, interactable button of the object so named; of several so named (the
        /// items a list makes from one prefab), on the nth, in the order they were made.
        /// </summary>
        public static string Tap(string name, int nth = 1)
        {
            foreach (UnityEngine.UI.Button b in UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Button>())
            {
                if (b.name != name || !ScreenText.Reachable(b) || --nth > 0) continue;
                // The event system logs what a handler throws and goes on, as Unity's does.
                try { b.OnPointerClick(new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current)); }
                catch (Exception e) { Host.exceptions.Add(e); Debug.LogException(e); }
                Host.Step();
                return null;
            }
            return "no button " + name + " to tap";
        }

        /// <summary>Physics delivers a contact between two objects: the trigger or collision messages on both.</summary>
        public static string Contact(string a, string b)
        {
            GameObject ga = GameObject.Find(a), gb = GameObject.Find(b);
            if (ga == null || gb == null) return "no active object " + (ga == null ? a : b);
            Collider2D ca = ga.GetComponentInChildren<Collider2D>(), cb = gb.GetComponentInChildren<Collider2D>();
            if (ca == null || cb == null) return "no collider on " + (ca == null ? a : b);
            if (ca.isTrigger || cb.isTrigger)
            {
                ga.SendMessage("OnTriggerEnter2D", cb, SendMessageOptions.DontRequireReceiver);
                gb.SendMessage("OnTriggerEnter2D", ca, SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                ga.SendMessage("OnCollisionEnter2D", new Collision2D { collider = cb, otherCollider = ca }, SendMessageOptions.DontRequireReceiver);
                gb.SendMessage("OnCollisionEnter2D", new Collision2D { collider = ca, otherCollider = cb }, SendMessageOptions.DontRequireReceiver);
            }
            Host.Step();
            return null;
        }
    }
}
