// The host program: does the Unity player's part for the game through the engine stand-in. It starts
// the game, then reads one command a line until `quit` or the end of input and prints the screen
// after each: press NAME, touch X Y, release, tap [X Y], wait SECONDS (X Y in screen pixels).
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
    /// <summary>
    /// Starts with the assembly that holds GameManagerBehavior, runs one frame and prints the first
    /// screen before reading any command. The loop ends at end of input (ReadLine returns null) or
    /// on a line that trims to "quit".
    /// </summary>
    static void Main()
    {
        StandIn.Start(typeof(GameManagerBehavior).Assembly);
        StandIn.Frame();
        PrintScreen();
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            // Only spaces separate words, and runs of them collapse: "touch  10 20" gives three
            // words, while tabs stay inside a word.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines whose first word starts with # are skipped without echo or a
            // screen print.
            if (words.Length == 0 || words[0].StartsWith("#"))
                continue;
            Console.WriteLine("> " + line.Trim());
            try
            {
                // A missing argument throws IndexOutOfRangeException at words[1]; a bad number or
                // unknown command throws FormatException. Either one prints the usage line and
                // skips the screen print.
                Run(words);
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
            {
                Console.WriteLine("Commands: press NAME, touch X Y, release, tap [X Y], wait SECONDS, quit");
                continue;
            }
            PrintScreen();
        }
        StandIn.Quit();
    }

    /// <summary>
    /// Parses with the invariant culture, so "0.5" reads the same on every machine; "0,5" throws
    /// and falls into the usage message.
    /// </summary>
    static float Number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

    static void Run(string[] words)
    {
        switch (words[0])
        {
            case "press":
                // The name must match the GameObject name exactly, and the first match wins.
                // Invoke calls the listeners directly, without any touch.
                Button button = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.gameObject.name == words[1]);
                if (button == null)
                    Console.WriteLine("No button " + words[1] + " on the screen");
                else
                    button.onClick.Invoke();
                StandIn.Frame();
                break;
            case "touch":
                StandIn.Touch(new Vector2(Number(words[1]), Number(words[2])));
                StandIn.Frame();
                break;
            case "release":
                StandIn.Release();
                StandIn.Frame();
                break;
            case "tap":
                // Without coordinates the tap lands at the screen centre: a 1080×1920 screen gives
                // (540, 960). The touch is held for 0.1 s before release.
                StandIn.Touch(words.Length > 2 ? new Vector2(Number(words[1]), Number(words[2])) : new Vector2(Screen.width / 2f, Screen.height / 2f));
                StandIn.Wait(0.1f);
                StandIn.Release();
                StandIn.Frame();
                break;
            case "wait":
                // Unlike the other commands, wait calls no extra Frame after itself.
                StandIn.Wait(Number(words[1]));
                break;
            default:
                // An unknown word reuses FormatException, so Main's handler prints the usage line.
                throw new FormatException();
        }
    }

    static void PrintScreen()
    {
        GameManagerBehavior gameManager = GameManagerBehavior.instance;
        Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "=== {0:F2}s  {1}", Time.time, gameManager.gameState));
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
            Console.WriteLine("  " + text.gameObject.name + ": " + text.text);
        string buttons = string.Join(" ", UnityEngine.Object.FindObjectsOfType<Button>().Select(b => "[" + b.gameObject.name + "]"));
        // Join gives an empty string when no button is found, so the buttons line is left out.
        if (buttons != "")
            Console.WriteLine("  buttons: " + buttons);
        if (gameManager.player != null)
            Console.WriteLine("  player at " + (Vector2)gameManager.player.transform.position);
        // Pooled monsters and coins show their enemyType; menu monsters, which have none, show
        // their object name. The z angle prints in 0–360, so a -20° tilt shows as 340.
        foreach (MonoBehaviour thing in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().Where(b => b is Enemyable || b is EnemyBehavior_MainMenu))
        {
            Transform t = thing.transform;
            string what = thing is Enemyable ? ((Enemyable)thing).enemyType.ToString() : t.gameObject.name;
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "  {0} at {1} facing {2:F0}", what, (Vector2)t.position, t.rotation.eulerAngles.z));
        }
    }
}
