/*
 * Checks the two sound managers that outlive scene loads. Effect sounds play at the master level
 * times the effect level, each held between 0 and 1. Music starts once with the game. A trip to a
 * level and back to the menu keeps the first instances.
 */
using UnityEngine;
using Xunit;

public class AudioTests : Game
{
    [Fact]
    public void AudioManager_lasts_into_the_level_and_plays_at_master_times_sfx_clamped()
    {
        Load("GameScene1");
        Run(0.1f);
        // A master of 2 counts as 1, so the Space jump plays at 1 × 0.8 = 0.8. Once master is 0.5,
        // the E switch plays at 0.5 × 0.8 = 0.4. An effect level of -1 counts as 0, so W leaves
        // its source at volume 0.
        AudioManager.Instance.SetMasterVolume(2f);
        AudioManager.Instance.SetSFXVolume(0.8f);
        Press(KeyCode.Space);
        AudioManager.Instance.SetMasterVolume(0.5f);
        Press(KeyCode.E);
        AudioManager.Instance.SetSFXVolume(-1f);
        Press(KeyCode.W);
        Assert.Equal(1, Printed("[sound] JumpAudioSource plays jump at volume 0.8"));
        Assert.Equal(1, Printed("[sound] SwitchMaskAudioSource plays switch-mask at volume 0.4"));
        Assert.Equal(0f, GameObject.Find("SwitchMaskAudioSource").GetComponent<AudioSource>().volume);
    }

    [Fact]
    public void BGMManager_plays_at_start_and_lasts_into_the_level()
    {
        Load("GameScene1");
        Assert.Equal(1, Printed("[sound] BGMManager plays music"));
        // The start line, then Stop, Play and Play, give two play lines, not three: a Play while
        // music is already playing prints nothing.
        BGMManager.Instance.Stop();
        BGMManager.Instance.Play();
        BGMManager.Instance.Play();
        BGMManager.Instance.SetVolume(0.3f);
        Assert.Equal(1, Printed("[sound] BGMManager stops"));
        Assert.Equal(2, Printed("[sound] BGMManager plays music"));
        Assert.Equal(0.3f, BGMManager.Instance.GetComponent<AudioSource>().volume);
    }

    [Fact]
    public void Returning_to_the_menu_keeps_the_first_AudioManager_and_BGMManager()
    {
        // These are read before any Load, so they are the menu's first managers; after the round
        // trip, Find must still return their objects.
        AudioManager audio = AudioManager.Instance;
        BGMManager music = BGMManager.Instance;
        Load("GameScene1");
        Load("MainMenu");
        Run(0.1f);
        Assert.Same(audio, AudioManager.Instance);
        Assert.Same(music, BGMManager.Instance);
        Assert.Same(audio.gameObject, GameObject.Find("AudioManager"));
        Assert.Same(music.gameObject, GameObject.Find("BGMManager"));
        Assert.Equal(1, Printed("[sound] BGMManager plays music"));
    }
}
