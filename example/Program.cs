/*
 * Drives the game from standard input. It registers the scenes, loads the main menu and runs one
 * frame, then handles one command per line until input ends or Application.isPlaying turns false.
 * Each command becomes held axes, a key or button down for one frame, a button click or a listing
 * of every object, and most commands then run frames before the next line is read.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;

/// <summary>
/// Plays Unity's part: loads the main menu, runs the frames, and takes typed commands, one a line,
/// in place of the keyboard and mouse.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        SceneManager.LoadScene("MainMenu");
        // Engine.Frame takes pending scene loads first, so the requested MainMenu is handled
        // before any command is read.
        Engine.Frame();
        string line;
        while (Application.isPlaying && (line = Console.ReadLine()) != null)
        {
            if (!Run(line))
                Console.WriteLine("Unknown command or bad number: " + line);
        }
    }

    public static bool Run(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float[] n = new float[w.Length];
        // Each word after the first must parse as an invariant-culture float, so "move 1 0 10"
        // gives n = {0, 1, 0, 10}; key and click skip this check because their arguments are
        // names.
        for (int i = 1; i < w.Length; i++)
            if (!float.TryParse(w[i], NumberStyles.Float, CultureInfo.InvariantCulture, out n[i]) && w[0] != "key" && w[0] != "click")
                return false;
        switch (w.Length > 0 ? w[0] : "")
        {
            case "":
                return true;
            // Frames loops while i < count, so "wait 2.5" runs 3 frames and a count of 0 or less
            // runs none.
            case "wait" when w.Length == 2:
                return Frames(n[1]);
            case "move" when w.Length == 4:
                return Hold("Horizontal", "Vertical", n);
            case "look" when w.Length == 4:
                return Hold("Mouse X", "Mouse Y", n);
            case "jump" when w.Length == 1:
                Input.Press("Jump");
                return Frames(1);
            case "key" when w.Length == 2 && Enum.TryParse(w[1], out KeyCode key) && key != KeyCode.None:
                Input.Press(key.ToString());
                return Frames(1);
            case "click" when w.Length >= 2:
                string label = string.Join(" ", w.Skip(1));
                // Empty words were dropped, so the label is rejoined with single spaces and must
                // match a Text exactly; from the first match, its parents are searched for a
                // Button.
                Button button = UnityEngine.Object.FindObjectsOfType<Text>().FirstOrDefault(t => t.text == label)?.GetComponentInParent<Button>();
                if (button == null || !button.Click())
                    Console.WriteLine("Nothing to click: " + label);
                return Frames(1);
            case "list" when w.Length == 1:
                foreach (GameObject o in Engine.objects)
                    Console.WriteLine(Describe(o));
                return true;
        }
        return false;
    }

    private static bool Hold(string xAxis, string yAxis, float[] n)
    {
        // The axes keep these values for every frame of the hold and return to 0 afterwards, so no
        // motion carries into the next command.
        Input.SetAxis(xAxis, n[1]);
        Input.SetAxis(yAxis, n[2]);
        Frames(n[3]);
        Input.SetAxis(xAxis, 0);
        Input.SetAxis(yAxis, 0);
        return true;
    }

    private static bool Frames(float count)
    {
        for (int i = 0; i < count && Application.isPlaying; i++)
            Engine.Frame();
        return true;
    }

    private static string Describe(GameObject o)
    {
        string s = o.name + " " + o.transform.position + " " + o.transform.rotation.eulerAngles;
        Renderer renderer = o.GetComponent<Renderer>();
        Graphic graphic = o.GetComponent<Graphic>();
        if (renderer != null || graphic != null)
            s += " color " + (renderer != null ? renderer.material.color : graphic.color);
        string text = o.GetComponent<Text>()?.text ?? o.GetComponent<TMP_Text>()?.text;
        if (text != null)
            s += " text \"" + text + "\"";
        Camera camera = o.GetComponent<Camera>();
        if (camera != null)
            s += camera.enabled ? " camera on" : " camera off";
        AudioSource audio = o.GetComponent<AudioSource>();
        if (audio != null && audio.isPlaying)
            s += " playing " + audio.clip.name;
        return s;
    }
}
