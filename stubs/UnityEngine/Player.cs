// Stand-in for the Unity player: the mouse, keyboard and UI event system as input lines, one frame after each.
using System;
using System.Globalization;
using System.IO;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Player
    {
        // The scene's first frame, then a line and its frames each until the input ends or the game quits.
        public static void Run(TextReader input)
        {
            Engine.Frame();
            string line;
            while (!Application.quit && (line = input.ReadLine()) != null)
            {
                Apply(line);
            }
        }

        public static void Apply(string line)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
            if (words.Length == 0 || words[0].StartsWith("#"))
            {
                return;
            }
            bool performed;
            try
            {
                performed = Perform(words);
            }
            catch (Exception exception)
            {
                Debug.LogException(exception);
                performed = true;
            }
            if (!performed)
            {
                Console.WriteLine("Skipped: " + line.Trim());
                return;
            }
            if (words[0] == "wait")
            {
                // A wait plays a fixed 60 frames per second of its argument, rounded, so wait 1.1
                // plays 66 frames and wait 0.05 plays 3; in the Unity player, frames follow real
                // time.
                for (int i = (int)Math.Round(Number(words[1]) * 60); i > 0 && !Application.quit; i--)
                {
                    Engine.Frame();
                }
                return;
            }
            Engine.Frame();
        }

        private static bool Perform(string[] words)
        {
            switch (words.Length > 0 ? words[0] : string.Empty)
            {
                case "over" when words.Length == 1:
                    Engine.pointing = false;
                    return true;
                case "over" when words.Length == 3 && int.TryParse(words[1], out Engine.pointX) && int.TryParse(words[2], out Engine.pointY):
                    Engine.pointing = true;
                    return true;
                case "mouse" when words.Length == 3 && !float.IsNaN(Number(words[1])) && !float.IsNaN(Number(words[2])):
                    Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]), 0);
                    return true;
                case "down" or "up" when words.Length == 2 && Enum.TryParse(words[1], out KeyCode key):
                    Input.Press(key, words[0] == "down");
                    return true;
                case "wait" when words.Length == 2:
                    return Number(words[1]) >= 0;
                case "click" when words.Length == 2 && Find<Button>(words[1]) is Button button:
                    // Only enter and click reach the button, found by name rather than under the
                    // pointer; Unity's event system also sends pointer down and up on a real
                    // click.
                    button.OnPointerEnter(new PointerEventData());
                    button.OnPointerClick(new PointerEventData());
                    return true;
                case "set" when words.Length == 3:
                    return Set(words[1], words[2]);
            }
            return false;
        }

        private static bool Set(string name, string value)
        {
            if (Find<Slider>(name) is Slider slider && !float.IsNaN(Number(value)))
            {
                slider.value = Number(value);
                return true;
            }
            if (Find<Toggle>(name) is Toggle toggle && bool.TryParse(value, out var isOn))
            {
                toggle.isOn = isOn;
                return true;
            }
            if (Find<Dropdown>(name) is Dropdown dropdown && int.TryParse(value, out var index))
            {
                dropdown.value = index;
                return true;
            }
            return false;
        }

        private static T Find<T>(string name) where T : Selectable
        {
            return (T)Engine.behaviours.Find(b => b is T && b.gameObject.name == name && b.gameObject.activeInHierarchy);
        }

        private static float Number(string text)
        {
            return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var number) ? number : float.NaN;
        }
    }
}
