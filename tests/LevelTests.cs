/*
 * Drives each level's beat lights, death zone, game over, restart and level timer with held keys
 * and counted frames. It checks which beam is lit, whether the game is over and what was printed.
 * A lit beam kills a player whose mask differs from it, so tests of other parts turn
 * enableDeathCheck off first. Times below count Load's one frame plus the frames run, at 60 frames
 * a second.
 */
using TMPro;
using UnityEngine;
using Xunit;
using State = PlayerStateSystem.PlayerState;

public class LevelTests : Game
{
    [Fact]
    public void Level1_alternates_red_and_yellow_beams_and_a_lit_beam_of_another_colour_kills()
    {
        Load("GameScene1");
        BeatLight_Level1 lights = Find<BeatLight_Level1>();
        // The player starts red, so the red beam lit by about 0.8 s is harmless. The yellow beam
        // lit by about 1.55 s ends the game.
        Run(0.8f);
        Assert.True(lights.redBeam.activeSelf);
        Assert.False(IsGameOver);
        Run(0.75f);
        Assert.True(lights.yellowBeam.activeSelf);
        Assert.False(lights.redBeam.activeSelf);
        Assert.True(IsGameOver);
        Assert.True(Printed("Player in Yellow beam with wrong color! Player: Red") > 0);
    }

    [Fact]
    public void Level2_whitens_the_root_before_each_beat_and_lights_the_sequence_in_order()
    {
        Load("GameScene2");
        BeatLight_Level2 lights = Find<BeatLight_Level2>();
        // The root's alpha is 0.3 at about 0.27 s and full at about 0.37 s, ahead of the red beam
        // lit by about 0.57 s.
        Run(0.25f);
        Assert.Equal(0.3f, lights.rootRenderer.color.a);
        Run(0.1f);
        Assert.Equal(1f, lights.rootRenderer.color.a);
        Run(0.2f);
        Assert.True(lights.redBeam.activeSelf);
        Run(0.25f);
        // Q lands at about 0.85 s, so the player is blue when blue lights at about 1.1 s. E at
        // about 1.33 s makes the player yellow for the yellow beam at about 1.63 s. Still yellow
        // when red lights again at about 2.1 s, the player dies.
        Press(KeyCode.Q);
        Run(0.25f);
        Assert.True(lights.blueBeam.activeSelf);
        Run(0.2f);
        Press(KeyCode.E);
        Run(0.3f);
        Assert.True(lights.yellowBeam.activeSelf);
        Assert.False(IsGameOver);
        Run(0.5f);
        Assert.True(lights.redBeam.activeSelf);
        Assert.True(IsGameOver);
    }

    [Fact]
    public void Level3_lights_red_for_the_left_pattern_and_blue_for_the_right()
    {
        Load("GameScene3");
        BeatLight3 lights = Find<BeatLight3>();
        Run(0.8f);
        Assert.True(lights.beamRed.activeSelf);
        Assert.False(IsGameOver);
        Run(0.75f);
        Assert.True(lights.beamBlue.activeSelf);
        Assert.True(Printed("Player in Blue beam with wrong color! Player: Red") > 0);
    }

    [Fact]
    public void Level3_green_on_a_step_of_both_needs_yellow_and_exempts_red_and_blue()
    {
        Load("GameScene3");
        BeatLight3 lights = Find<BeatLight3>();
        // The player turns blue at about 1.25 s and yellow at about 1.98 s. At about 2.38 s green,
        // red and blue are all lit, and a yellow player survives although red and blue are lit
        // too.
        Run(1.2f);
        Press(KeyCode.Q);
        Run(0.7f);
        Press(KeyCode.E);
        Run(0.4f);
        Assert.True(lights.beamGreen.activeSelf && lights.beamRed.activeSelf && lights.beamBlue.activeSelf);
        Assert.False(IsGameOver);
    }

    [Fact]
    public void Level3_plays_each_pattern_to_its_own_end_when_their_lengths_differ()
    {
        Load("GameScene3");
        BeatLight3 lights = Find<BeatLight3>();
        // Load's frame only builds the scene and its scripts start on the next one, so patterns
        // set here are in place before the first beat.
        lights.enableDeathCheck = false;
        lights.leftPattern = new[] { false, false, true };
        lights.rightPattern = new[] { false, true };
        // At about 2.3 s the three-step left pattern lights red while the two-step right one keeps
        // blue off. The second run checks a one-step left pattern beside a two-step right one.
        Run(2.3f);
        Assert.True(lights.beamRed.activeSelf && !lights.beamBlue.activeSelf);

        Load("GameScene3");
        lights = Find<BeatLight3>();
        lights.enableDeathCheck = false;
        lights.leftPattern = new[] { false };
        lights.rightPattern = new[] { false, true };
        Run(1.55f);
        Assert.True(lights.beamBlue.activeSelf);
    }

    [Fact]
    public void DeathZone_is_tinted_blue_and_entering_it_red_kills()
    {
        Load("GameScene2");
        Find<BeatLight_Level2>().enableDeathCheck = false;
        Run(0.1f);
        // The zone's renderer is tinted (0.3, 0.3, 1, 0.5). A red player jumping into it dies
        // once, and the mask stays red.
        Assert.Equal(new Color(0.3f, 0.3f, 1f, 0.5f), Find<DeathZone>().GetComponent<SpriteRenderer>().color);
        Press(KeyCode.Space);
        Run(0.3f);
        Assert.True(IsGameOver);
        Assert.Equal(State.Red, States.CurrentState);
        Assert.True(Printed("Wrong color when entering death zone! Current: Red, Required: Blue") > 0);
        Assert.Equal(1, Printed("=== GAME OVER ==="));
    }

    [Fact]
    public void DeathZone_in_the_right_mask_locks_the_keys_until_the_player_leaves()
    {
        Load("GameScene2");
        Find<BeatLight_Level2>().enableDeathCheck = false;
        Run(0.1f);
        // Q makes the player blue, the mask the zone needs. W inside the zone is ignored. After
        // 1.5 s the player has left, so W turns the player red without a death.
        Press(KeyCode.Q);
        Press(KeyCode.Space);
        Run(0.3f);
        Press(KeyCode.W);
        Assert.Equal(State.Blue, States.CurrentState);
        Run(1.5f);
        Press(KeyCode.W);
        Assert.Equal(State.Red, States.CurrentState);
        Assert.False(IsGameOver);
    }

    [Fact]
    public void DeathZone_a_cycle_to_another_mask_inside_kills_once_and_keeps_the_state()
    {
        Load("GameScene2");
        Find<BeatLight_Level2>().enableDeathCheck = false;
        Run(0.1f);
        Press(KeyCode.Q);
        Press(KeyCode.Space);
        Run(0.3f);
        // CycleToNextState goes round the key lock. The cycle inside the zone ends the game once,
        // yet the state read afterwards is still Blue, and no second GameOver call is logged.
        States.CycleToNextState();
        Run(0.5f);
        Assert.True(IsGameOver);
        Assert.Equal(State.Blue, States.CurrentState);
        Assert.Equal(1, Printed("=== GAME OVER ==="));
        Assert.Equal(0, Printed("GameOver called but already game over"));
    }

    [Fact]
    public void T_ends_the_game_once_and_RestartButton_reloads_the_level()
    {
        Load("GameScene1");
        Run(0.5f);
        Press(KeyCode.Space);
        Run(0.1f);
        Press(KeyCode.T);
        // The first T comes while the player is in the air from the jump. It leaves the vertical
        // velocity between -1 and 0, and the second T only logs that the game is already over.
        Assert.InRange(Player.GetComponent<Rigidbody2D>().velocity.y, -1f, 0f);
        Press(KeyCode.T);
        Assert.False(Player.GetComponent<PlatformerPlayer>().enabled);
        Assert.Equal("Game Over", GameObject.Find("GameOverText").GetComponent<TextMeshProUGUI>().text);
        Assert.Equal(1, Printed("=== GAME OVER ==="));
        Assert.Equal(1, Printed("GameOver called but already game over"));
        // After the reload the level is GameScene1 again, not over, and has no GameOverUI.
        Click("RestartButton");
        Run(0.1f);
        Assert.Equal("GameScene1", Scene);
        Assert.False(IsGameOver);
        Assert.Null(GameObject.Find("GameOverUI"));
    }

    [Fact]
    public void Falling_below_the_camera_ends_the_game_and_RestartLevel_reloads()
    {
        Load("GameScene1");
        Find<BeatLight_Level1>().enableDeathCheck = false;
        Run(0.1f);
        // With the ground gone the player falls, and within 1.5 s the game is over with one fall
        // message. RestartLevel builds the level again, so Ground is found once more.
        GameObject.Find("Ground").SetActive(false);
        Run(1.5f);
        Assert.True(IsGameOver);
        Assert.Equal(1, Printed("Player fell out!"));
        GameManager.Instance.RestartLevel();
        Run(0.1f);
        Assert.False(IsGameOver);
        Assert.NotNull(GameObject.Find("Ground"));
    }

    [Fact]
    public void The_level_timer_loads_the_next_scene_after_levelDuration()
    {
        Load("GameScene1");
        Find<BeatLight_Level1>().enableDeathCheck = false;
        // After about 60.5 s the level is unchanged, and by about 61.1 s GameScene2 is active, so
        // the timer runs out between the two checks.
        Run(60.5f);
        Assert.Equal("GameScene1", Scene);
        Run(0.6f);
        Assert.Equal("GameScene2", Scene);
    }

    [Fact]
    public void A_death_pauses_the_level_timer_and_blocks_loading_the_next_level()
    {
        Load("GameScene1");
        // With the death check on, the player dies by about 2 s, as in the first test. The next 62
        // s pass without a scene change, and a direct LoadNextLevel is refused.
        Run(2f);
        Assert.True(IsGameOver);
        Run(62f);
        Find<SceneLoader>().LoadNextLevel();
        Run(1.5f);
        Assert.Equal("GameScene1", Scene);
        Assert.Equal(1, Printed("Timer paused due to player death."));
        Assert.Equal(1, Printed("Cannot load next level: Player is dead!"));
    }
}
