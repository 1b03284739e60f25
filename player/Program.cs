// The start: the Unity player's part and no more. It sets the screen, registers the scenes and
// prefabs, loads "Scenes/Start", runs frames of 1/30 s, and takes the player's commands from
// standard input, one a line, until its end:
//   name TEXT    type TEXT into the start screen's name field
//   start        press Start
//   move X Y S   hold the joystick at (X, Y) for S seconds, then let go
//   wait S       let S seconds pass
//   key K        press key K for one frame
//   restart      press the end panel's restart button
//   show         print what the screen shows
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public const float Frame = 1f / 30f;

    public static void Main()
    {
        Launch();
        string line;
        while ((line = System.Console.ReadLine()) != null)
        {
            Do(line).ForEach(System.Console.WriteLine);
        }
    }

    public static void Launch()
    {
        Screen.width = 1080;
        Screen.height = 1920;
        Assets.Register();
        SceneManager.LoadScene("Scenes/Start");
        Wait(2 * Frame);
    }

    /// <summary>
    /// Carries out one command, and gives what it has to say.
    /// </summary>
    public static List<string> Do(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        StartViewCtrl start = Find<StartViewCtrl>();
        GameViewCtrl game = Find<GameViewCtrl>();
        switch (words.FirstOrDefault())
        {
            case null:
                return new List<string>();
            case "name" when start != null:
                string typed = line.TrimStart();
                start.nameInput.text = typed.Length > 5 ? typed.Substring(5) : "";
                return new List<string>();
            case "start" when start != null:
                start.OnStartBtnClick();
                return Wait(Frame);
            case "move" when words.Length == 4 && game != null && game.joystick.activeInHierarchy:
                PlayerInputCtrl input = game.GetComponent<PlayerInputCtrl>();
                Vector2 dir = new Vector2(Number(words[1]), Number(words[2]));
                for (int i = Frames(Number(words[3])); i > 0; i--)
                {
                    input.OnJoystickMove(dir);
                    Engine.Step(Frame);
                }
                input.OnJoystickMoveEnd();
                return Wait(Frame);
            case "wait" when words.Length == 2:
                return Wait(Number(words[1]));
            case "key" when words.Length == 2 && char.IsLetter(words[1][0]) && Enum.TryParse(words[1], true, out KeyCode key):
                Engine.PressKey(key);
                return Wait(Frame);
            case "restart" when game != null && game.endPanel.activeInHierarchy:
                game.OnRestartBtnClick();
                return Wait(Frame);
            case "show":
                return Show();
            case "name":
            case "start":
                return new List<string> { "the start screen is not up" };
            case "move" when words.Length == 4:
                return new List<string> { "there is no joystick on the screen" };
            case "restart":
                return new List<string> { "the end panel is not up" };
            default:
                return new List<string> { "unknown command: " + line };
        }
    }

    private static float Number(string word)
    {
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    private static int Frames(float seconds)
    {
        return (int)Math.Round(seconds / Frame);
    }

    private static List<string> Wait(float seconds)
    {
        for (int i = Frames(seconds); i > 0; i--)
        {
            Engine.Step(Frame);
        }
        return new List<string>();
    }

    private static T Find<T>() where T : Component
    {
        return Engine.Objects.Where(go => go.activeInHierarchy).Select(go => go.GetComponent<T>()).FirstOrDefault(c => c != null);
    }

    /// <summary>
    /// What the screen shows, a line an element: the objects with placeholder art, the texts and
    /// input fields, the images filled less than full, and whether the end panel is up. A UI element's position
    /// is its own; a world object's is where the camera sees it.
    /// </summary>
    public static List<string> Show()
    {
        List<string> lines = new List<string> { "== screen" };
        Camera cam = Camera.main;
        foreach (GameObject go in Engine.Objects.Where(go => go.activeInHierarchy))
        {
            Vector3 p = go.transform is RectTransform || cam == null ? go.transform.position : cam.WorldToScreenPoint(go.transform.position);
            string at = $"at ({p.x:F0}, {p.y:F0}){(Engine.IsOnScreen(p) ? "" : " off screen")}";
            Text text = go.GetComponent<Text>();
            Image image = go.GetComponent<Image>();
            InputField field = go.GetComponent<InputField>();
            if (go.GetComponent<BlankArt>() != null)
            {
                lines.Add(go.name + " " + at);
            }
            if (text != null && text.enabled)
            {
                lines.Add($"text \"{text.text}\" {at}");
            }
            if (field != null && field.enabled)
            {
                lines.Add($"field \"{field.text}\" {at}");
            }
            if (image != null && image.enabled && image.fillAmount < 1)
            {
                lines.Add($"image filled {image.fillAmount:F2} {at}");
            }
        }
        GameViewCtrl game = Find<GameViewCtrl>();
        if (game != null)
        {
            lines.Add("end panel " + (game.endPanel.activeInHierarchy ? "up" : "down"));
        }
        return lines;
    }
}
