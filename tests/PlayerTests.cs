/*
 * Drives the player's mask switching and jumping in the levels. It checks the state, sprite,
 * event, effect and sounds of a switch, the keys and cycling a level allows, the mask UI, double
 * jumps and coyote time.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using State = PlayerStateSystem.PlayerState;

public class PlayerTests : Game
{
    [Fact]
    public void Q_switches_to_blue_with_sprite_event_effect_and_sound()
    {
        Load("GameScene2");
        Run(0.1f);
        List<State> heard = new List<State>();
        // heard.Add records each state the event passes, so a single Blue entry shows that Q
        // raised the event once.
        States.OnStateChanged.AddListener(heard.Add);
        Press(KeyCode.Q);
        Assert.Equal(State.Blue, States.CurrentState);
        Assert.Equal("PlayerBlue", Player.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(new[] { State.Blue }, heard);
        Assert.Equal(1, Printed("[particles] SwitchEffect plays"));
        Assert.Equal(1, Printed("[sound] SwitchMaskAudioSource plays switch-mask"));
    }

    [Fact]
    public void Letters_and_digits_map_to_their_masks_and_reselecting_does_nothing()
    {
        Load("GameScene2");
        Run(0.1f);
        (KeyCode key, State state)[] presses =
        {
            (KeyCode.Alpha2, State.Blue), (KeyCode.Alpha3, State.Yellow), (KeyCode.Alpha1, State.Red),
            (KeyCode.E, State.Yellow), (KeyCode.W, State.Red), (KeyCode.W, State.Red),
        };
        // Digits 1, 2 and 3 pick red, blue and yellow like W, Q and E. Six presses give five
        // switch sounds, because the second W picks the mask already worn.
        foreach (var (key, state) in presses)
        {
            Press(key);
            Assert.Equal(state, States.CurrentState);
        }
        Assert.Equal(5, Printed("switch-mask"));
    }

    [Fact]
    public void A_mask_the_level_disallows_is_skipped_by_keys_and_cycles()
    {
        Load("GameScene1");
        Run(0.1f);
        // GameScene1 bars blue, so Q and 2 leave the player red. Cycling goes Red → Yellow → Red,
        // and back to Yellow, skipping Blue both ways.
        Press(KeyCode.Q);
        Press(KeyCode.Alpha2);
        Assert.Equal(State.Red, States.CurrentState);
        States.CycleToNextState();
        Assert.Equal(State.Yellow, States.CurrentState);
        States.CycleToNextState();
        Assert.Equal(State.Red, States.CurrentState);
        States.CycleToPreviousState();
        Assert.Equal(State.Yellow, States.CurrentState);
    }

    [Fact]
    public void MaskUI_shows_only_the_current_mask()
    {
        Load("GameScene2");
        Run(0.1f);
        Assert.NotNull(GameObject.Find("redMaskUI"));
        Press(KeyCode.E);
        Assert.Null(GameObject.Find("redMaskUI"));
        Assert.Null(GameObject.Find("blueMaskUI"));
        Assert.NotNull(GameObject.Find("yellowMaskUI"));
    }

    [Fact]
    public void MaskUI_with_images_shows_only_the_current_image()
    {
        Load("GameScene2");
        // The object is kept inactive until Scenes.Set has filled its three image fields. After Q
        // only the blue image is still found.
        GameObject ui = new GameObject("ImageMaskUI");
        ui.SetActive(false);
        MaskUI maskUI = ui.AddComponent<MaskUI>();
        foreach (string colour in new[] { "red", "blue", "yellow" })
        {
            GameObject image = new GameObject(colour + "Image");
            image.transform.SetParent(ui.transform);
            Scenes.Set(maskUI, colour + "MaskImage", image.AddComponent<Image>());
        }
        ui.SetActive(true);
        Run(0.1f);
        Press(KeyCode.Q);
        Assert.Null(GameObject.Find("redImage"));
        Assert.NotNull(GameObject.Find("blueImage"));
        Assert.Null(GameObject.Find("yellowImage"));
    }

    [Fact]
    public void Space_jumps_then_double_jumps_up_to_maxJumpCount_and_landing_resets()
    {
        Load("GameScene1");
        Find<BeatLight_Level1>().enableDeathCheck = false;
        Run(0.1f);
        float ground = Player.transform.position.y;
        // A press on the ground gives jump 1 and a press in the air gives jump 2. The third press,
        // 0.1 s later, finds no jump left. After landing, a fourth press is jump 1 again, so four
        // presses give three jumps and three jump sounds.
        Press(KeyCode.Space);
        Run(0.2f);
        Assert.True(Player.transform.position.y > ground + 1);
        Press(KeyCode.Space);
        Run(0.1f);
        Press(KeyCode.Space);
        Run(2f);
        Assert.Equal(ground, Player.transform.position.y);
        Press(KeyCode.Space);
        Assert.Equal(2, Printed("Jump executed! Count: 1"));
        Assert.Equal(1, Printed("Jump executed! Count: 2"));
        Assert.Equal(3, Printed("[sound] JumpAudioSource plays jump"));
        Assert.Equal(2, Printed("[sound] LandAudioSource plays land"));
    }

    [Fact]
    public void Coyote_time_allows_a_jump_just_after_leaving_the_ground_only()
    {
        Load("GameScene1");
        Run(0.1f);
        // With the ground gone, a press after about 0.05 s still jumps with Grounded False. After
        // 0.2 s the press prints nothing. The output is not cleared between the halves, so the
        // single line is the first jump.
        GameObject.Find("Ground").SetActive(false);
        Run(0.05f);
        Press(KeyCode.Space);
        Assert.Equal(1, Printed("Jump executed! Count: 1, Power: 10, Grounded: False"));
        Scenes.Start();
        Load("GameScene1");
        Run(0.1f);
        GameObject.Find("Ground").SetActive(false);
        Run(0.2f);
        Press(KeyCode.Space);
        Assert.Equal(1, Printed("Jump executed!"));
    }
}
