// Attaches the two components that no scene of the game holds, PlayerSpriteSwitch and
// DropdownSample, to objects of a scene of its own, as a user's scene would, and shows what they do.
// Run from the project's folder: dotnet run examples/Components.cs
#:project ../play/Play.csproj
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

Engine.Reset();

// A player whose level has the yellow mask switched off.
GameObject player = new GameObject("Player");
SpriteRenderer spriteRenderer = player.AddComponent<SpriteRenderer>();
PlayerSpriteSwitch sprites = player.AddComponent<PlayerSpriteSwitch>();
sprites.spriteQ = new Sprite("BlueMask", 1, 1);
sprites.spriteW = new Sprite("RedMask", 1, 1);
sprites.spriteE = new Sprite("YellowMask", 1, 1);
sprites.canSwitchToYellow = false;
foreach (KeyCode key in new[] { KeyCode.Q, KeyCode.W, KeyCode.E })
{
    Input.SetKeys(new[] { key });
    Engine.Frame(1f / 60);
    Input.SetKeys(new KeyCode[0]);
    Engine.Frame(1f / 60);
    Console.WriteLine(key + ": " + spriteRenderer.sprite.name);
}

// Two dropdowns, the second with a placeholder that reads -1 until a choice is made.
GameObject sample = new GameObject("DropdownSample");
DropdownSample dropdowns = sample.AddComponent<DropdownSample>();
TextMeshProUGUI text = sample.AddComponent<TextMeshProUGUI>();
TMP_Dropdown withoutPlaceholder = new GameObject("DropdownWithoutPlaceholder").AddComponent<TMP_Dropdown>();
TMP_Dropdown withPlaceholder = new GameObject("DropdownWithPlaceholder").AddComponent<TMP_Dropdown>();
withPlaceholder.value = -1;
Scenes.Set(dropdowns, "text", text);
Scenes.Set(dropdowns, "dropdownWithoutPlaceholder", withoutPlaceholder);
Scenes.Set(dropdowns, "dropdownWithPlaceholder", withPlaceholder);
Button button = new GameObject("Button").AddComponent<Button>();
button.onClick.AddListener(dropdowns.OnButtonClick);
button.onClick.Invoke();
Console.WriteLine(text.text);
withoutPlaceholder.value = 1;
withPlaceholder.value = 2;
button.onClick.Invoke();
Console.WriteLine(text.text);
