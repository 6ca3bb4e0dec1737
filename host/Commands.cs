/*
 * Drives the built game from typed text. Start registers the menu scenes, loads "MainMenu" and
 * steps one frame, then may load a second scene. Run splits a line into a verb and an argument and
 * hands it to Click, a key press, a timed run or Show. Click and Show share one visibility test:
 * an object counts as on screen only while neither it nor any ancestor has a disabled Canvas. Show
 * builds a text report with the scene, then the visible UI tree of each root canvas, then the
 * visible sprites, then the GUI labels, then the audio playing on each object.
 */
using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace GameHost
{
    // The typed commands: touches, keys, waiting and a text print of the screen.
    public static class Commands
    {
        // Builds the first scene and runs its first frame, as the game's start shows the menu; then
        // opens the scene given, if any, with the managers that the menu made.
        public static void Start(string scene = null)
        {
            MenuScenes.Register();
            Engine.LoadScene("MainMenu");
            Engine.Step();
            // The frame is stepped only if LoadScene reports success, so an unknown scene name
            // leaves the menu running.
            if (scene != null && Engine.LoadScene(scene)) Engine.Step();
        }

        public static void Run(string line)
        {
            // The line is split into at most two pieces, so the argument may contain spaces. For
            // example, "  wait 1.5 " gives the verb "wait" and the argument "1.5". The argument is
            // trimmed again in case extra spaces remain at its start.
            string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            string verb = words.Length > 0 ? words[0] : "", arg = words.Length > 1 ? words[1].Trim() : "";
            // An empty line gives the verb "" and does nothing. A key name must parse as a
            // KeyCode, and wait parses its number with the invariant culture, so "1.5" works in
            // any locale. Any argument that fails to parse falls through to the usage message.
            if (verb == "click") Click(arg);
            else if (verb == "key" && Enum.TryParse(arg, out KeyCode key)) Engine.PressKey(key);
            else if (verb == "wait" && float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) Engine.Run(seconds);
            else if (verb == "show") Console.Write(Show());
            else if (verb != "") Console.WriteLine("commands: click NAME | key NAME | wait SECONDS | show");
        }

        static bool UnderDisabledCanvas(Transform t)
        {
            // Walks from t up to the root. A disabled Canvas on t itself or on any ancestor hides
            // t.
            for (; t != null; t = t.parent)
            {
                Canvas canvas = t.GetComponent<Canvas>();
                if (canvas != null && !canvas.enabled) return true;
            }
            return false;
        }

        // Touches the first button on screen with this name: active, enabled, taking touches.
        public static bool Click(string name)
        {
            // The loop runs over a copy, so a click handler may add or remove objects without
            // disturbing it. The first qualifying match in Objects order wins, so later objects
            // with the same name are not clicked while an earlier one qualifies.
            foreach (GameObject go in Engine.Objects.ToArray())
            {
                Button button = go.GetComponent<Button>();
                Image image = go.GetComponent<Image>();
                if (go.name != name || !go.activeInHierarchy || button == null || !button.enabled) continue;
                // An Image with raycastTarget off blocks the click. A button with no Image can
                // still be clicked.
                if ((image != null && !image.raycastTarget) || UnderDisabledCanvas(go.transform)) continue;
                button.onClick.Invoke();
                return true;
            }
            Console.WriteLine("no button " + name + " on screen");
            return false;
        }

        public static string Show()
        {
            var s = new StringBuilder();
            // A timeScale of exactly 0 is shown as stopped time.
            s.AppendLine("scene " + Engine.SceneName + (Time.timeScale == 0f ? " (time stopped)" : ""));
            foreach (GameObject go in Engine.Objects)
            {
                Canvas canvas = go.GetComponent<Canvas>();
                // Only enabled, active root canvases start a section. Canvases nested deeper are
                // reached through the ShowUI recursion.
                if (canvas != null && canvas.enabled && go.activeInHierarchy && go.transform.parent == null)
                {
                    s.AppendLine("canvas " + go.name);
                    foreach (Transform child in go.transform) ShowUI(child, s, "  ");
                }
            }
            foreach (GameObject go in Engine.Objects)
            {
                SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
                if (sprite == null || !sprite.enabled || !go.activeInHierarchy) continue;
                Animator animator = go.GetComponent<Animator>();
                // The reported state is read from animator layer 0 only.
                string state = animator != null && animator.runtimeAnimatorController != null ? " [" + animator.GetCurrentStateName(0) + "]" : "";
                Weapon weapon = go.GetComponent<Weapon>();
                string ammo = weapon != null ? " ammo " + weapon.ClipAmmo + "/" + weapon.MaxAmmo : "";
                // If the renderer has no sprite, the null-conditional leaves the sprite name empty
                // instead of throwing.
                s.AppendLine(go.name + " " + go.transform.position + " " + sprite.sprite?.name + state + ammo);
            }
            foreach (string label in GUI.Labels) s.AppendLine("label \"" + label + "\"");
            foreach (GameObject go in Engine.Objects)
            {
                var clips = new System.Collections.Generic.List<string>();
                foreach (AudioSource source in go.GetComponentsInChildren<AudioSource>())
                    if (source.gameObject == go) clips.AddRange(source.PlayingClips().ConvertAll(c => c.name));
                if (clips.Count > 0) s.AppendLine("audio " + go.name + ": " + string.Join(", ", clips));
            }
            return s.ToString();
        }

        static void ShowUI(Transform t, StringBuilder s, string indent)
        {
            // Only activeSelf is checked here, because the recursion never descends into an
            // inactive parent. The canvas walk catches a disabled canvas nested inside the tree.
            if (!t.gameObject.activeSelf || UnderDisabledCanvas(t)) return;
            Button button = t.GetComponent<Button>();
            Text text = t.GetComponent<Text>();
            Image image = t.GetComponent<Image>();
            var line = new StringBuilder(indent + t.name + ":");
            if (button != null)
            {
                line.Append(button.enabled ? " button" : " button (off)");
                // GetComponentInChildren can return a Text on the button itself or on its child.
                // The first one found is shown as the label.
                Text label = t.GetComponentInChildren<Text>();
                if (label != null) line.Append(" \"" + label.text + "\"");
            }
            else if (text != null && text.enabled && t.parent.GetComponent<Button>() == null) line.Append(" \"" + text.text + "\"");
            if (image != null && image.enabled)
            {
                // Buttons made by Build.Button always carry an Image, so the word "image" is added
                // only for plain images.
                if (button == null) line.Append(" image");
                if (image.sprite != null) line.Append(" " + image.sprite.name);
                if (image.color != Color.white) line.Append(" " + image.color);
                // The fill is printed with two decimals, so 0.5 shows as "fill 0.50".
                if (image.fillAmount < 1f) line.Append(" fill " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
            }
            // A line with nothing after the name is dropped, but the element's children are still
            // visited.
            if (line.ToString() != indent + t.name + ":") s.AppendLine(line.ToString());
            foreach (Transform child in t) ShowUI(child, s, indent + "  ");
        }
    }
}
