// The start: does Unity's part for the game's scripts. It builds the scenes, loads the menu and plays
// the commands read from standard input, one a line, as keyboard, mouse and frames.
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

GameScenes.Register();
SceneManager.LoadScene(0);

string line;
while ((line = Console.ReadLine()) != null)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    switch (words.FirstOrDefault())
    {
        case null:
            break;
        case "start" when words.Length == 1:
            var button = UnityEngine.Object.FindObjectOfType<StartGameButton>();
            if (button) button.StartGame();
            else Console.WriteLine("There is no Start button on the screen.");
            break;
        case "press" when words.Length == 2:
            Input.SetKey(words[1], true);
            break;
        case "release" when words.Length == 2:
            Input.SetKey(words[1], false);
            break;
        case "axis" when words.Length == 3 && Number(words[2], out var value):
            Input.SetAxis(words[1], Math.Clamp(value, -1, 1));
            break;
        case "mouse" when words.Length == 3 && Number(words[1], out var x) && Number(words[2], out var y):
            Input.mousePosition = new Vector3(x, y);
            break;
        case "wait" when words.Length == 2 && Number(words[1], out var seconds):
            GameScenes.Wait(seconds);
            break;
        case "screen" when words.Length == 1:
            foreach (var transform in UnityEngine.Object.FindObjectsOfType<Transform>())
            {
                var text = transform.GetComponent<TMP_Text>();
                var image = transform.GetComponent<Image>();
                Console.WriteLine($"{transform.name} {(Vector2)transform.position}"
                    + (text ? $" text \"{text.text}\"" : "") + (image ? $" fill {image.fillAmount:F2}" : ""));
            }
            break;
        default:
            Console.WriteLine($"Unknown command: {line}");
            break;
    }
}

static bool Number(string text, out float value) =>
    float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
