// The start: plays the engine's part. Loads the start scene, then runs frames, prints the screen
// and taps the button whose name is typed (also: wait N, back, quit).
using System;
using System.Linq;
using UnityEngine;

static class Program
{
    /// <summary>
    /// Count of Debug.lines entries already printed; PrintScreen prints only the entries after it
    /// and then moves it to the end of the list.
    /// </summary>
    static int logShown;

    static void Main()
    {
        StartScene.Load();
        while (!Application.quitting)
        {
            Engine.Run(5f);
            PrintScreen();
            Console.Write("> ");
            string line = Console.ReadLine();
            // ReadLine returns null once input ends, and that ends the loop just as "quit" does.
            if (line == null || line.Trim() == "quit")
            {
                break;
            }
            line = line.Trim();
            if (line.StartsWith("wait "))
            {
                // For example, "wait 2.5" runs 2.5 more seconds on top of the five that every pass
                // runs; a value that is not a number makes float.Parse throw.
                Engine.Run(float.Parse(line.Substring(5)));
            }
            else if (line == "back")
            {
                Engine.ReleaseKey(KeyCode.Escape);
            }
            else if (line != "" && !UICamera.Click(line))
            {
                Console.WriteLine("no active button " + line);
            }
        }
    }

    static void PrintScreen()
    {
        Console.WriteLine("== " + UIManager.UIManagerScript.uiState + " ==");
        foreach (string line in Debug.lines.Skip(logShown))
        {
            Console.WriteLine("  log: " + line);
        }
        logShown = Debug.lines.Count;
        // Objects that are inactive in the hierarchy are left out, including hidden panels and
        // everything under inactive holders.
        GameObject[] shown = Engine.Objects.Where(o => o.activeInHierarchy).ToArray();
        foreach (UILabel label in shown.Select(o => o.GetComponent<UILabel>()).Where(l => l != null && l.text != ""))
        {
            Console.WriteLine("  " + label.name + ": " + label.text.Trim());
        }
        Console.WriteLine("  buttons: " + string.Join(" ", shown.Where(o => o.GetComponent<MyUIButton>() != null).Select(o => o.name)));
    }
}
