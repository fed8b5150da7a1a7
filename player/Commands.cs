/*
 * Turns one typed line into an action on the running scene and returns the text to print. Run
 * splits off the verb, finds the target through Component (or Host.Find for send), and then either
 * sets the control's value or invokes its event. Failed lookups, missing words and bad numbers
 * come back as an exception message, so the player keeps running. Wait and load advance frames
 * through Host.Frame, so a command's effects show only as frames run.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Player
{
    // The typed commands of the player (and the same calls from tests): screen, type, click, toggle, slide, select, send, load, wait.
    public static class Commands
    {
        public static string Run(string line)
        {
            // The count of 3 keeps everything after the second word in parts[2], spaces included:
            // "type chatInput hello there" gives the text "hello there".
            string[] parts = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) return "";
            try
            {
                switch (parts[0])
                {
                    case "screen": return Host.Screen();
                    case "type":
                        var input = Component<InputField>(parts[1]);
                        input.Select();
                        input.text = parts.Length > 2 ? parts[2] : "";
                        // Setting text does not raise onEndEdit, so it is invoked here with the
                        // new text, as if the user had left the field.
                        input.onEndEdit.Invoke(input.text);
                        Input.heldFrames = 1;
                        return "ok";
                    case "click":
                        // Popup buttons are named after their label, which may hold spaces ("Đồng ý").
                        var button = Component<Button>(string.Join(" ", parts.Skip(1)));
                        button.onClick.Invoke();
                        return "ok";
                    case "toggle":
                        var toggle = Component<Toggle>(parts[1]);
                        // This flips the current state, so two toggle commands leave the toggle as
                        // it was.
                        toggle.isOn = !toggle.isOn;
                        return "ok";
                    case "slide":
                        Component<Slider>(parts[1]).value = float.Parse(parts[2], System.Globalization.CultureInfo.InvariantCulture);
                        return "ok";
                    case "select":
                        Component<Dropdown>(parts[1]).value = int.Parse(parts[2], System.Globalization.CultureInfo.InvariantCulture);
                        return "ok";
                    case "send": return Send(parts[1], parts.Length > 2 ? parts[2] : null);
                    case "load": SceneManager.LoadScene(parts[1]); Host.Frame(); return "ok";
                    case "wait": Wait(double.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture)); return "ok";
                    default: return "unknown command: " + parts[0];
                }
            }
            catch (Exception e) when (e is ArgumentException || e is IndexOutOfRangeException || e is FormatException)
            {
                // Only argument, index and format errors come back as text. For example, "type"
                // with no name fails on parts[1] and returns the index message. Any other
                // exception leaves Run.
                return e.Message;
            }
        }

        public static void Wait(double seconds)
        {
            var clock = Stopwatch.StartNew();
            // The do-while always runs at least one frame, even for 0 seconds. Each pass sleeps 16
            // ms, so Wait(0.05) runs about three or four frames.
            do { Host.Frame(); Thread.Sleep(16); } while (clock.Elapsed.TotalSeconds < seconds);
        }

        static T Component<T>(string name) where T : Component
        {
            // "PARENT/NAME#N": the N-th active child of that name (cloned rows share one name).
            int hash = name.LastIndexOf('#'), slash = name.LastIndexOf('/');
            // Example: "list/row#2" finds "list", walks its direct children, keeps the active ones
            // named "row" and takes the second. #0, or a count past the end, yields null. A name
            // with no '#' after its last '/', or with '/' first, goes to Host.Find whole.
            GameObject go = hash > slash && slash > 0 && int.TryParse(name.Substring(hash + 1), out int n)
                ? Host.Find(name.Substring(0, slash))?.transform.Cast<Transform>().Select(t => t.gameObject)
                    .Where(g => g.activeInHierarchy && g.name == name.Substring(slash + 1, hash - slash - 1)).ElementAtOrDefault(n - 1)
                : Host.Find(name);
            if (go == null) throw new ArgumentException("no active object " + name);
            T c = go.GetComponent<T>();
            if (c == null) throw new ArgumentException(name + " has no " + typeof(T).Name);
            return c;
        }

        // GameObject.SendMessage as a scene file's handler or an animation event calls it; the typed argument is converted to the method's parameter.
        static string Send(string name, string call)
        {
            if (call == null) return "usage: send NAME METHOD [ARG]";
            string[] a = call.Split(' ', 2);
            GameObject go = Host.Find(name);
            if (go == null) return "no active object " + name;
            foreach (var c in go.GetComponents<MonoBehaviour>())
            {
                // This takes the first instance method of that name, public or not, with zero or
                // one parameter. Components are tried in GetComponents order, and only the first
                // match is called.
                MethodInfo m = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(x => x.Name == a[0] && x.GetParameters().Length <= 1);
                if (m == null) continue;
                var ps = m.GetParameters();
                // The argument stays a string until ChangeType converts it with invariant culture,
                // so "send Board SetCount 3" passes the int 3 to an int parameter.
                object[] args = ps.Length == 0 ? new object[0]
                    : new[] { Convert.ChangeType(a.Length > 1 ? a[1] : null, ps[0].ParameterType, System.Globalization.CultureInfo.InvariantCulture) };
                // An exception thrown inside the called method is logged, and the command still
                // answers ok.
                try { m.Invoke(c, args); }
                catch (TargetInvocationException e) { UnityEngine.Debug.LogException(e.InnerException); }
                return "ok";
            }
            return "no method " + a[0] + " on " + name;
        }
    }
}
