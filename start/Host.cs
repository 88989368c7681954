// The host: builds the scene, runs its frames and carries out the player's commands (see README.md,
// "Commands"). Program runs it in real time; the tests run it without sleeping.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.Host;
using UnityEngine.UI;
using Nordedor.Framework.Components;
using Object = UnityEngine.Object;

namespace Start
{
    public class Host
    {
        public const float FrameTime = 1f / 30f;

        public bool Running { get; private set; }

        // The scene's objects by the names the jobs know them by.
        public Scene Scene { get; private set; }

        /// <summary>
        /// A fresh scene over the saves in dataPath (the user's own folder when null); beforeScene may change
        /// the loaded assets first (a test's own data).
        /// </summary>
        public Host(string dataPath = null, Action beforeScene = null)
        {
            Engine.Reset();
            DomainReload.Run(typeof(_Scripts.Boothstrap.GameContext).Assembly);
            Engine.QuitRequested = false;
            if (dataPath != null)
                Engine.DataPath = dataPath;
            beforeScene?.Invoke();
            Scene = Scene.Build();
            Running = true;
            Engine.Frame(FrameTime);
        }

        /// <summary>
        /// Lets seconds of game time pass, a frame at a time.
        /// </summary>
        public void Wait(float seconds)
        {
            var frames = Math.Max(1, (int) Math.Round(seconds / FrameTime));
            for (var i = 0; i < frames && Running; i++)
                Frame();
        }

        public void Frame()
        {
            Engine.Frame(FrameTime);
            if (Engine.QuitRequested)
                Quit();
        }

        /// <summary>
        /// Pauses and quits as the device does, so that the game saves; the scene is gone after.
        /// </summary>
        public void Quit()
        {
            if (!Running)
                return;
            Running = false;
            Engine.Quit();
        }

        /// <summary>
        /// Carries out one command line and returns what it prints.
        /// </summary>
        public string Execute(string line)
        {
            var words = (line ?? "").Trim().Split(new[] {' '}, 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                return "";
            var argument = words.Length > 1 ? words[1].Trim() : "";
            switch (words[0].ToLowerInvariant())
            {
                case "screen":
                    return ScreenText();
                case "click":
                    return Act(argument, Tap, "click");
                case "drag":
                    var ends = argument.Split(new[] {" to "}, 2, StringSplitOptions.None);
                    if (ends.Length < 2)
                        return "drag SOURCE to DESTINATION\n";
                    var destination = Find(ends[1].Trim());
                    if (destination == null)
                        return $"nothing named {ends[1].Trim()} is on the screen\n";
                    return Act(ends[0].Trim(), go => Pointer.Drag(go, destination), "drag");
                case "type":
                    var parts = argument.Split(new[] {' '}, 2);
                    return Act(parts[0], go => Pointer.Type(go, parts.Length > 1 ? parts[1] : ""), "type into");
                case "back":
                    Engine.PressKey(KeyCode.Escape);
                    Frame();
                    Frame();
                    return "";
                case "wait":
                    float seconds;
                    if (!float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                        return "wait takes a number of seconds\n";
                    Wait(seconds);
                    return "";
                case "quit":
                    Quit();
                    return "";
                default:
                    return "commands: screen, click NAME, drag NAME to NAME, type NAME TEXT, back, wait SECONDS, quit\n";
            }
        }

        /// <summary>
        /// A finger's tap on the object: Input reports it at the object's screen point, and the pointer events
        /// reach the object unless an overlay that takes the taps (the tutorial's focused view) covers it: its
        /// panels block around the highlighted area, and the area itself passes a tap on only when it propagates.
        /// </summary>
        public bool Tap(GameObject target)
        {
            if (!target.activeInHierarchy)
                return false;
            var point = ScreenPoint(target.transform.position);
            var blocked = false;
            var overlay = Object.FindObjectsOfType<FocusedRectView>().FirstOrDefault(x => x.isActiveAndEnabled && x._MouseBlock);
            if (overlay != null && !target.transform.IsChildOf(overlay.transform))
            {
                // The data give the UI no positions: the highlighted area covers the guide's target and what
                // lies in it, and a tap on anything else lands just beside the area.
                var area = overlay._ClickAbleArea;
                var guide = overlay.GetComponentInParent<Nordedor.Framework.TutorialManager.OnBoarding.OnboardingGuide>();
                var inside = area != null && target.transform.IsChildOf(guide._Target);
                if (!inside && area != null)
                {
                    var corners = new Vector3[4];
                    area.GetComponent<RectTransform>().GetWorldCorners(corners);
                    point = ScreenPoint(corners[2]) + Vector3.one;
                }
                // An object drawn above the guide (a later sibling of it, or in one: a popup opened over the
                // hint) takes the tap before the overlay does.
                var above = target.transform;
                while (above != null && above.parent != guide.transform.parent)
                    above = above.parent;
                blocked = (!inside || !overlay._PropagateClickOnArea) && (above == null || above.GetSiblingIndex() < guide.transform.GetSiblingIndex());
            }
            // The frame in which the finger is down, then what the pointer events make of the tap.
            Engine.Tap(point);
            Frame();
            return blocked || Pointer.Click(target);
        }

        private static Vector3 ScreenPoint(Vector3 world)
        {
            return Camera.main != null ? Camera.main.WorldToScreenPoint(world) : world;
        }

        private string Act(string name, Func<GameObject, bool> action, string verb)
        {
            var target = Find(name);
            if (target == null)
                return $"nothing named {name} is on the screen\n";
            if (!action(target))
                return $"cannot {verb} {name}\n";
            Frame();
            Frame();
            return "";
        }

        /// <summary>
        /// The active object, in the order the screen lists them, whose name (or path ending, A/B) fits; when
        /// none does, the one that takes the click for a shown text that fits (a card showing "Archer"). NAME#2
        /// is the second that fits.
        /// </summary>
        public GameObject Find(string name)
        {
            var index = 1;
            var hash = name.LastIndexOf('#');
            if (hash > 0 && int.TryParse(name.Substring(hash + 1), out index))
                name = name.Substring(0, hash);
            var path = name.Split('/');
            var listed = Listed().Select(x => x.Key).ToList();
            var found = listed.Where(go => Fits(go.transform, path)).ToList();
            if (found.Count == 0)
                found = listed.Where(go => Shown(go) == name).Select(Clicked).Where(go => go != null).Distinct().ToList();
            return index >= 1 && index <= found.Count ? found[index - 1] : null;
        }

        private static GameObject Clicked(GameObject go)
        {
            for (var t = go.transform; t != null; t = t.parent)
            {
                if (Pointer.TakesClick(t.gameObject))
                    return t.gameObject;
            }
            return null;
        }

        private static bool Fits(Transform transform, string[] path)
        {
            for (var i = path.Length - 1; i >= 0; i--, transform = transform.parent)
            {
                if (transform == null || transform.name != path[i])
                    return false;
            }
            return true;
        }

        public string ScreenText()
        {
            var text = new StringBuilder();
            foreach (var item in Listed())
                text.Append(' ', 2 * item.Value).Append(Describe(item.Key)).Append('\n');
            return text.ToString();
        }

        // The canvas's active objects that show a text or take a click, then the world's that take a
        // click, each with its depth among the listed ones.
        private IEnumerable<KeyValuePair<GameObject, int>> Listed()
        {
            var canvas = Scene.Canvas.transform;
            foreach (var item in Walk(canvas, 0, true))
                yield return item;
            // The screens cover the world but for the combat screen, through which the grid is played.
            if (!(Scene.GameContext._screenManager?.CurrentScreen is _Scripts.UI.CombatScreen.CombatScreen))
                yield break;
            foreach (var root in Engine.Roots.ToList())
            {
                if (root == null || root.transform == canvas)
                    continue;
                foreach (var item in Walk(root.transform, 0, false))
                    yield return item;
            }
        }

        private static IEnumerable<KeyValuePair<GameObject, int>> Walk(Transform transform, int depth, bool ui)
        {
            var go = transform.gameObject;
            if (go == null || !go.activeInHierarchy || transform.localScale.x == 0 || transform.localScale.y == 0)
                yield break;
            var listed = Pointer.TakesClick(go) || ui && Shown(go) != null;
            if (listed)
                yield return new KeyValuePair<GameObject, int>(go, depth);
            for (var i = 0; i < transform.childCount; i++)
            {
                foreach (var item in Walk(transform.GetChild(i), listed ? depth + 1 : depth, ui))
                    yield return item;
            }
        }

        private static string Shown(GameObject go)
        {
            var tmp = go.GetComponent<TMP_Text>();
            if (tmp != null && tmp.enabled && !string.IsNullOrEmpty(tmp.text))
                return tmp.text;
            var text = go.GetComponent<Text>();
            if (text != null && text.enabled && !string.IsNullOrEmpty(text.text))
                return text.text;
            return null;
        }

        private static string Describe(GameObject go)
        {
            var shown = Shown(go);
            var name = Pointer.TakesClick(go) ? "[" + go.name + "]" : go.name;
            if (shown != null)
                return name + ": " + shown.Replace("\n", " | ");
            var selectable = go.GetComponent<Selectable>();
            if (selectable != null && !selectable.IsInteractable())
                return name + " (locked)";
            var toggle = go.GetComponent<Toggle>();
            if (toggle != null)
                return name + (toggle.isOn ? " (on)" : " (off)");
            return name;
        }
    }
}
