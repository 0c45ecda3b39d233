// The start: plays the engine's part. It registers the game's scenes, loads "MainMenu", then reads
// a player's input a line at a time until the input ends or Application.Quit is called.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public const string SaveFolderVariable = "GAME_SAVE_DIR";

    public static void Main()
    {
        string folder = Environment.GetEnvironmentVariable(SaveFolderVariable);
        Application.persistentDataPath = string.IsNullOrEmpty(folder) ? Path.Combine(Path.GetTempPath(), "game-save") : folder;
        Start(Console.Out);
        string line;
        while (!Application.isQuitting && (line = Console.ReadLine()) != null)
        {
            Run(line, Console.Out);
        }
    }

    // Registers the scenes and loads the main menu.
    public static void Start(TextWriter output)
    {
        Scenes.Register();
        UnityEngine.SceneManagement.SceneManager.LoadScene("MainMenu");
        Frames(1, output);
    }

    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    static void Frames(int count, TextWriter output)
    {
        for (int i = 0; i < count && !Application.isQuitting; i++)
        {
            int scene = UnityEngine.SceneManagement.SceneManager.GetActiveScene().handle;
            Engine.Step();
            UnityEngine.SceneManagement.Scene now = UnityEngine.SceneManagement.SceneManager.GetActiveScene();
            if (now.handle == scene) continue;
            output.WriteLine("Scene loaded: " + now.name);
            // The new scene's first frame (its Start and Update) runs before the next line is read.
            Engine.Step();
        }
    }

    // Runs one line of input.
    public static void Run(string line, TextWriter output)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        switch (words[0])
        {
            case "click":
                GameObject target = GameObject.Find(string.Join(" ", words.Skip(1)));
                Button button = target != null ? target.GetComponent<Button>() : null;
                if (button == null) { output.WriteLine("No button named " + string.Join(" ", words.Skip(1))); return; }
                button.onClick.Invoke();
                Frames(1, output);
                break;
            case "goto":
                Walk(new Vector3(Number(words[1]), Number(words[2])), output);
                break;
            case "mouse":
                Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]));
                break;
            case "wait":
                Frames(int.Parse(words[1], CultureInfo.InvariantCulture), output);
                break;
            case "hud":
                Hud(output);
                break;
            default:
                Input.Hold(words);
                Frames(1, output);
                break;
        }
    }

    // Moves the player to the point in one frame, with the velocity that walking there takes.
    static void Walk(Vector3 point, TextWriter output)
    {
        Rigidbody2D body = GameManager.control.player.GetComponent<Rigidbody2D>();
        float step = Time.fixedDeltaTime * Time.timeScale;
        if (step > 0)
        {
            body.velocity = (Vector2)(point - body.transform.position) / step;
        }
        else
        {
            body.transform.position = point;
        }
        Frames(1, output);
        if (body)
        {
            body.velocity = Vector2.zero;
        }
    }

    static void Hud(TextWriter output)
    {
        GameGuiManager gui = GameManager.control.guiManager;
        if (gui == null)
        {
            foreach (Text label in GameObject.Find("Graphics Menu").GetComponent<GraphicsMenuManager>().text) output.WriteLine(label.text);
            return;
        }
        output.WriteLine($"Keys {gui.keysText.text} | Special keys {gui.specialKeysText.text} | Ammo {gui.ammoText.text} | Medkits {gui.medkitText.text}");
        output.WriteLine($"Health bar fill {gui.health.fillAmount:0.##}, colour r {gui.health.color.r:0.##} g {gui.health.color.g:0.##}");
        if (gui.note.activeInHierarchy)
        {
            output.WriteLine($"Note: {gui.noteTitleText.text} / {gui.noteBodyText.text}");
        }
    }
}
