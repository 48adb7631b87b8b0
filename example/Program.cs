/*
 * Runs the scene as a console program: Main builds it with Scene.Load, steps one frame, then reads
 * commands from standard input until the input ends or Engine.quitRequested is set. Each non-blank
 * line is split on spaces and handed to Run. Run's first word picks a built-in command; any other
 * first word names an object whose method is called by reflection. A failing command prints its
 * error after "! " and the loop goes on, and every command except wait is followed by exactly one
 * Engine.Step.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The engine's part: loads the scene, runs its frames and delivers the player's actions, read from
/// standard input one a line (README.md lists the commands).
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scene.Load();
        Engine.Step();
        string line;
        while (!Engine.quitRequested && (line = Console.ReadLine()) != null)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;
            try
            {
                Run(words);
            }
            catch (Exception e)
            {
                // Methods reached through reflection throw a TargetInvocationException around the
                // real error, so the inner exception's message is printed when there is one.
                Console.WriteLine("! " + (e.InnerException ?? e).Message);
            }
            // wait has already advanced time through Engine.Run, so it gets no extra frame; a
            // command that failed still gets its frame.
            if (words[0] != "wait")
                Engine.Step();
        }
    }

    static void Run(string[] w)
    {
        switch (w[0])
        {
            case "wait":
                Engine.Run(float.Parse(w[1], CultureInfo.InvariantCulture));
                break;
            case "mouse":
                Input.mousePosition = new Vector3(float.Parse(w[1], CultureInfo.InvariantCulture), float.Parse(w[2], CultureInfo.InvariantCulture), 0);
                break;
            case "key":
                Engine.PressKey(Enum.Parse<KeyCode>(w[1]));
                break;
            case "hit":
                Engine.Contact(Collider(w[1]), Collider(w[2]));
                break;
            case "show":
                Console.WriteLine("screens: " + string.Join(" ", SceneManager.SceneList));
                foreach (var c in UnityEngine.Object.FindObjectsOfType<Component>())
                {
                    string text = c is Text t ? t.text : c is TextMesh m ? m.text : c is GUIText g ? g.text : null;
                    if (text != null)
                        Console.WriteLine(PathOf(c.transform) + ": " + text);
                }
                break;
            case "set":
                // The second word is Component.member: "set Score Text.text 12" sets the text of
                // the first Text found on an object named Score. The value is everything after the
                // third word, so it may contain spaces.
                var names = w[2].Split('.');
                var target = Find(w[1]).First(c => c.GetType().Name == names[0]);
                var member = target.GetType().GetMember(names[1])[0];
                string value = string.Join(" ", w.Skip(3));
                if (member is FieldInfo f)
                    f.SetValue(target, Convert.ChangeType(value, f.FieldType, CultureInfo.InvariantCulture));
                else
                    ((PropertyInfo)member).SetValue(target, Convert.ChangeType(value, ((PropertyInfo)member).PropertyType, CultureInfo.InvariantCulture));
                break;
            default:
                // Any other line reads "object method argument". It uses the first component on
                // that object with a public method of that name and converts the rest of the line
                // to the type of its first parameter. A non-void result is printed after "= ".
                var call = Find(w[0]).Select(c => (c, m: c.GetType().GetMethod(w[1]))).First(p => p.m != null);
                var parameters = call.m.GetParameters();
                var args = parameters.Length == 0 ? null : new[] { Convert.ChangeType(string.Join(" ", w.Skip(2)), parameters[0].ParameterType, CultureInfo.InvariantCulture) };
                var result = call.m.Invoke(call.c, args);
                if (call.m.ReturnType != typeof(void))
                    Console.WriteLine("= " + result);
                break;
        }
    }

    /// <summary>
    /// The components of the active objects with that name.
    /// </summary>
    static Component[] Find(string name)
    {
        return UnityEngine.Object.FindObjectsOfType<Component>().Where(c => c.name == name).ToArray();
    }

    static Collider2D Collider(string name)
    {
        return Find(name).OfType<Collider2D>().First(c => c.enabled);
    }

    static string PathOf(Transform t)
    {
        // Builds the path by recursion up the parents, so the title's score label prints as
        // UI/MainCanvas/Title/Result/Score.
        return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
    }
}
