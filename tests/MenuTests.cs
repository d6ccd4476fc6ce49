/*
 * Drives the main menu and end scene through their buttons. It checks loading by index, loading by
 * name, a load delayed by a transition animator, errors for a missing scene, and quitting from
 * both scenes.
 */
using UnityEngine;
using Xunit;

public class MenuTests : Game
{
    [Fact]
    public void StartButton_loads_the_next_scene_by_index()
    {
        Run(0.1f);
        Click("StartButton");
        Run(0.1f);
        Assert.Equal("GameScene1", Scene);
        Assert.NotNull(Player);
    }

    [Fact]
    public void StartButton_loads_by_name_after_SetNextSceneName()
    {
        Run(0.1f);
        Find<MainMenu>().SetNextSceneName("GameScene3");
        Click("StartButton");
        Run(0.1f);
        Assert.Equal("GameScene3", Scene);
    }

    [Fact]
    public void A_transition_animator_delays_the_load_by_transitionTime()
    {
        // The child is added before the menu's scripts start, so the click fires the Start
        // trigger. The level loads between about 0.9 s and 1.1 s after the click.
        GameObject transition = new GameObject("Transition");
        transition.AddComponent<Animator>();
        transition.transform.SetParent(Find<MainMenu>().transform);
        Run(0.1f);
        Click("StartButton");
        Assert.Equal(1, Printed("[animator] Transition trigger Start"));
        Run(0.9f);
        Assert.Equal("MainMenu", Scene);
        Run(0.2f);
        Assert.Equal("GameScene1", Scene);
    }

    [Fact]
    public void A_bad_index_or_name_logs_an_error_and_stays()
    {
        Run(0.1f);
        MainMenu menu = Find<MainMenu>();
        // There are five scenes in the build, so index 5 is one past the last. Both bad clicks log
        // their errors and leave the menu loaded.
        menu.SetNextSceneIndex(5);
        Click("StartButton");
        menu.SetNextSceneName("GameScene9");
        Click("StartButton");
        Run(0.1f);
        Assert.Equal(1, Printed("Error: MainMenu: Scene index 5 is out of range! Total scenes: 5"));
        Assert.Equal(1, Printed("Error: MainMenu: Scene 'GameScene9' not found in build settings!"));
        Assert.Equal("MainMenu", Scene);
    }

    [Fact]
    public void QuitButton_quits_from_the_menu_and_the_end_scene()
    {
        Run(0.1f);
        Click("QuitButton");
        Assert.True(Application.quitRequested);
        // The second half starts the game over as the constructor does, then loads EndScene. The
        // output is not cleared, so a count of two shows that both clicks quit.
        Scenes.Start();
        Load("EndScene");
        Run(0.1f);
        Click("QuitButton");
        Assert.True(Application.quitRequested);
        Assert.Equal(2, Printed("Quit button clicked!"));
    }
}
