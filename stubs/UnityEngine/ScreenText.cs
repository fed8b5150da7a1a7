// Stand-in for the Unity engine: the text screen, a line per visible UI element of the active hierarchy.
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine.UI;

namespace UnityEngine
{
    // "[scene NAME]", then per active object in hierarchy order, indented two spaces per depth:
    //   NAME: "text"                 a Text with text
    //   NAME [button] "label"        a Button, with its first child Text as label
    //   NAME [input: "value"]        an InputField (its own Texts are not repeated)
    //   NAME [toggle on|off]         a Toggle
    //   NAME [slider V (MIN..MAX)]   a Slider
    //   NAME [dropdown: "option"]    a Dropdown (its own Texts are not repeated)
    internal static class ScreenText
    {
        public static string Render()
        {
            var sb = new StringBuilder();
            sb.Append("[scene ").Append(SceneManagement.SceneManager.GetActiveScene().name).Append("]\n");
            foreach (var root in Host.Roots) Walk(root, 0, null, sb);
            return sb.ToString();
        }

        static bool On(Component c) => c != null && (!(c is Behaviour b) || b.enabled);
        static string Q(string s) => "\"" + (s ?? "").Replace("\n", "\\n") + "\"";

        static void Walk(GameObject g, int depth, Text label, StringBuilder sb)
        {
            if (!g.activeInHierarchy) return;
            string pad = new string(' ', depth * 2), line = null;
            bool leaf = false;
            var input = g.GetComponent<InputField>();
            var drop = g.GetComponent<Dropdown>();
            var button = g.GetComponent<Button>();
            var toggle = g.GetComponent<Toggle>();
            var slider = g.GetComponent<Slider>();
            var text = g.GetComponent<Text>();
            if (On(input)) { line = g.name + " [input: " + Q(input.text) + "]"; leaf = true; }
            else if (On(drop))
            {
                line = g.name + " [dropdown: " + Q(drop.value < drop.options.Count ? drop.options[drop.value].text : "") + "]";
                leaf = true;
            }
            else if (On(button))
            {
                label = g.GetComponentsInChildren<Text>().FirstOrDefault(t => On(t) && t.text != "");
                line = g.name + " [button]" + (label != null ? " " + Q(label.text) : "");
            }
            else if (On(toggle)) line = g.name + " [toggle " + (toggle.isOn ? "on" : "off") + "]";
            else if (On(slider))
                line = g.name + string.Format(CultureInfo.InvariantCulture, " [slider {0} ({1}..{2})]", slider.value, slider.minValue, slider.maxValue);
            else if (On(text) && text != label && !string.IsNullOrEmpty(text.text)) line = g.name + ": " + Q(text.text);
            if (line != null) sb.Append(pad).Append(line).Append('\n');
            if (leaf) return;
            foreach (var child in g.transform.children.ToArray()) Walk(child.gameObject, depth + 1, label, sb);
        }
    }
}
