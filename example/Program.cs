using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part, as Unity's player would do it: a 1280x720 screen at 60 frames a second, scene 0
/// loaded first, keys held as the input lines say, and the HUD printed after each line.
/// </summary>
public class Host
{
    public const float FrameTime = 1f / 60f;

    readonly TextWriter output;

    public Host(TextWriter output)
    {
        this.output = output;
        Engine.Reset();
        Engine.Output = output;
        Engine.SetScreen(1280, 720);
        Scenes.Register();
        Engine.LoadScene(0);
    }

    public bool Stopped => Engine.QuitRequested;

    public static void Main()
    {
        new Host(Console.Out).Run(Console.In);
    }

    /// <summary>Reads lines until the input ends or the game quits.</summary>
    public void Run(TextReader input)
    {
        PrintHud();
        string line;
        while (!Stopped && (line = input.ReadLine()) != null)
        {
            if (Do(line)) PrintHud();
        }
    }

    /// <summary>`N KEY...` runs N frames with those keys held, `click NAME` clicks a button, `show` lists the sprites.</summary>
    public bool Do(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#")) return false;
        if (words[0] == "show")
        {
            Show();
        }
        else if (words[0] == "click" && words.Length == 2)
        {
            if (!Click(words[1])) output.WriteLine("no button to click: " + words[1]);
        }
        else if (int.TryParse(words[0], out int frames))
        {
            Frames(frames, words.Skip(1).Select(k => Enum.Parse<KeyCode>(k)).ToArray());
        }
        else
        {
            output.WriteLine("unknown input: " + line);
            return false;
        }
        return true;
    }

    public void Frames(int count, params KeyCode[] keys)
    {
        Engine.HeldKeys.Clear();
        Engine.HeldKeys.UnionWith(keys);
        for (int i = 0; i < count && !Stopped; i++)
        {
            Engine.Frame(FrameTime);
        }
        Engine.HeldKeys.Clear();
    }

    /// <summary>Clicks the active button of that object, as a mouse would, in the next frame.</summary>
    public bool Click(string name)
    {
        Button button = GameObject.Find(name)?.GetComponent<Button>();
        if (button == null || !button.enabled || !button.interactable) return false;
        button.onClick.Invoke();
        Frames(1);
        return true;
    }

    public void PrintHud()
    {
        output.WriteLine("-- frame " + Engine.FrameCount);
        foreach (GameObject go in Engine.SceneObjects())
        {
            Text text = go.GetComponent<Text>();
            if (text != null && text.enabled) output.WriteLine("   " + text.text);
            Image image = go.GetComponent<Image>();
            if (image != null && image.enabled) output.WriteLine("   " + go.name + " " + image.fillAmount.ToString("0.###"));
        }
    }

    public void Show()
    {
        foreach (GameObject go in Engine.SceneObjects())
        {
            SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
            if (sprite != null && sprite.enabled) output.WriteLine("   " + go.name + " " + go.transform.position + " " + sprite.ShownColor);
        }
    }
}
