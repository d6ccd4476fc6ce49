// The start. Each line of standard input is one frame of 1/60 s in which the keys named on it
// (KeyCode names) are held and the buttons named on it are clicked, where their object is active;
// a line holding only a number runs that many seconds with nothing held. It ends at the end of
// input or when the game quits.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

const float frameTime = 1f / 60;
Scenes.Start();
string line;
while (!Application.quitRequested && (line = Console.ReadLine()) != null)
{
    if (float.TryParse(line, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
    {
        Input.SetKeys(new KeyCode[0]);
        for (int i = 0; i < Math.Round(seconds / frameTime) && !Application.quitRequested; i++) Engine.Frame(frameTime);
        continue;
    }
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    Input.SetKeys(words.Where(Enum.GetNames<KeyCode>().Contains).Select(Enum.Parse<KeyCode>));
    Engine.Frame(frameTime);
    foreach (string word in words) GameObject.Find(word)?.GetComponent<Button>()?.onClick.Invoke();
}
