/*
 * Checks two sample scripts on objects built by hand with no scene loaded. The sprite switch
 * follows the Q, W and E keys it allows, and the dropdown sample shows both picks or an error.
 */
using TMPro;
using UnityEngine;
using Xunit;

public class SampleTests : Game
{
    [Fact]
    public void PlayerSpriteSwitch_shows_the_sprite_of_each_allowed_key()
    {
        GameObject player = new GameObject("SpritePlayer");
        SpriteRenderer renderer = player.AddComponent<SpriteRenderer>();
        PlayerSpriteSwitch sprites = player.AddComponent<PlayerSpriteSwitch>();
        sprites.spriteQ = new Sprite("Q", 1, 1);
        sprites.spriteW = new Sprite("W", 1, 1);
        sprites.spriteE = new Sprite("E", 1, 1);
        // With red barred, W leaves the Q sprite in place while E still switches.
        sprites.canSwitchToRed = false;
        Press(KeyCode.Q);
        Assert.Same(sprites.spriteQ, renderer.sprite);
        Press(KeyCode.W);
        Assert.Same(sprites.spriteQ, renderer.sprite);
        Press(KeyCode.E);
        Assert.Same(sprites.spriteE, renderer.sprite);
    }

    [Fact]
    public void DropdownSample_shows_both_values_or_the_error_for_the_placeholder()
    {
        GameObject sample = new GameObject("DropdownSample");
        DropdownSample dropdowns = sample.AddComponent<DropdownSample>();
        TextMeshProUGUI text = sample.AddComponent<TextMeshProUGUI>();
        TMP_Dropdown without = new GameObject("Without").AddComponent<TMP_Dropdown>();
        TMP_Dropdown with = new GameObject("With").AddComponent<TMP_Dropdown>();
        Scenes.Set(dropdowns, "text", text);
        Scenes.Set(dropdowns, "dropdownWithoutPlaceholder", without);
        Scenes.Set(dropdowns, "dropdownWithPlaceholder", with);
        without.value = 1;
        // A value of -1 on the dropdown with a placeholder gives the error. Once it is 2, the text
        // shows both values as "1 - 2".
        with.value = -1;
        dropdowns.OnButtonClick();
        Assert.Equal("Error: Please make a selection", text.text);
        with.value = 2;
        dropdowns.OnButtonClick();
        Assert.Equal("Selected values:\n1 - 2", text.text);
    }
}
