// The start: builds the five scenes on the stand-in engine in stubs/ and plays them on commands
// typed one a line, as the README describes.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Program
{
    public const float FrameSeconds = 0.02f;
    const string Usage = "commands: click NAME | press KEY | hold KEY[+KEY...] SECONDS | wait SECONDS | show";
    readonly TextWriter output;

    public static void Main()
    {
        Run(Console.In, Console.Out, "playerprefs.txt");
    }

    /// <summary>
    /// Plays the commands until the input ends or the game quits, with the saved progress loaded
    /// from prefsPath and written back at the end.
    /// </summary>
    public static void Run(TextReader input, TextWriter output, string prefsPath)
    {
        Application.quitRequested = false;
        PlayerPrefs.Load(prefsPath);
        Program program = new Program(output);
        string line;
        while (!Application.quitRequested && (line = input.ReadLine()) != null)
        {
            program.Command(line);
        }
        PlayerPrefs.Save(prefsPath);
    }

    /// <summary>
    /// Registers the scenes and opens the main menu.
    /// </summary>
    public Program(TextWriter output)
    {
        this.output = output;
        Scenes.Register();
        SceneManager.LoadScene("MainMenuScene");
        SceneManager.LoadPending();
    }

    public void Command(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case null:
                break;
            case "click" when words.Length == 2:
                Click(words[1]);
                break;
            case "press" when words.Length == 2:
                Play(words[1], FrameSeconds);
                break;
            case "hold" when words.Length == 3 && Seconds(words[2]) is float seconds:
                Play(words[1], seconds);
                break;
            case "wait" when words.Length == 2 && Seconds(words[1]) is float seconds:
                Play("", seconds);
                break;
            case "show" when words.Length == 1:
                Show();
                break;
            default:
                output.WriteLine(Usage);
                break;
        }
    }

    static float? Seconds(string word) => float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds) && seconds >= 0 ? seconds : null;

    /// <summary>
    /// What a button does: the public method of that name on a script of the scene, then a frame.
    /// </summary>
    void Click(string method)
    {
        var target = SceneManager.objects.Where(o => o.activeInHierarchy)
            .SelectMany(o => o.components.OfType<MonoBehaviour>())
            .Select(script => (script, method: script.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly, Type.EmptyTypes)))
            .FirstOrDefault(t => t.method != null);
        if (target.method == null)
        {
            output.WriteLine($"no script in {SceneManager.loaded} has {method}");
            return;
        }
        target.method.Invoke(target.script, null);
        Engine.Frame(FrameSeconds);
    }

    /// <summary>
    /// Holds the keys (none for a wait) while frames run for that many seconds, at least one.
    /// </summary>
    void Play(string keys, float seconds)
    {
        string[] names = keys.Split('+', StringSplitOptions.RemoveEmptyEntries);
        KeyCode[] codes = names.Select(name => Enum.TryParse(name, true, out KeyCode code) && Enum.IsDefined(code) ? code : (KeyCode?)null)
            .OfType<KeyCode>().ToArray();
        if (codes.Length != names.Length)
        {
            output.WriteLine($"keys: {string.Join(", ", Enum.GetNames<KeyCode>())}");
            return;
        }
        Input.SetKeys(codes);
        for (int frame = 0; frame < Math.Max(1, (int)Math.Round(seconds / FrameSeconds)); frame++)
        {
            Engine.Frame(FrameSeconds);
        }
        Input.SetKeys(Array.Empty<KeyCode>());
    }

    /// <summary>
    /// The scene's name, then each active object: name, position, rotation angle, sprite and text
    /// where it has them.
    /// </summary>
    void Show()
    {
        output.WriteLine(SceneManager.loaded);
        foreach (GameObject o in SceneManager.objects.Where(o => o.activeInHierarchy))
        {
            Vector3 p = o.transform.position;
            StringBuilder line = new StringBuilder($"  {o.name} ({Number(p.x)}, {Number(p.y)}, {Number(p.z)})");
            float angle = o.transform.rotation.eulerAngles.z;
            if (angle != 0)
            {
                line.Append($" angle {Number(angle)}");
            }
            Sprite sprite = o.GetComponent<SpriteRenderer>()?.sprite ?? o.GetComponent<Image>()?.sprite;
            if (sprite != null)
            {
                line.Append($" sprite {sprite.name}");
            }
            TMP_Text text = o.GetComponent<TMP_Text>();
            if (text != null)
            {
                line.Append($" \"{text.text}\"");
            }
            output.WriteLine(line);
        }
    }

    static string Number(float value) => value.ToString("0.##", CultureInfo.InvariantCulture);
}
