/*
 * Drives the menus, level select and tutorial through text commands and checks scenes, music and
 * printed lines, using the GameTest helpers Play, Scene, Printed, Find and Host. The scene indices
 * used here are 0 for the title, 1 to 5 for levels, 6 for credits and 7 for level select.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void TitlePlaysMusicShowsLogosAndKeepsOneMusicObject()
    {
        // Captured once so the final checks can prove the same music instance survives a trip to a
        // level and back.
        BGMController music = BGMController.s_BGMController;
        Assert.True(music.GetComponent<AudioSource>().isPlaying);
        Image logo = GameObject.Find("LogoImage").GetComponent<Image>();
        Assert.Equal("brand logo", logo.sprite.name);
        // The first logo lasts about a second, and one more second hides the logo.
        Play("wait 1.05");
        Assert.Equal("studio logo", logo.sprite.name);
        Play("wait 1");
        Assert.False(logo.gameObject.activeSelf);

        Play("click SceneController.LoadLevelSelectScene", "wait 0.6", "click LevelSceneController.MoveToLevelScene 1", "wait 0.1");
        Assert.Equal(1, Scene);
        Assert.False(music.GetComponent<AudioSource>().isPlaying);
        Play("click SceneController.LoadMainScene", "wait 0.6");
        Assert.Equal(0, Scene);
        Assert.True(music.GetComponent<AudioSource>().isPlaying);
        Assert.Same(music, BGMController.s_BGMController);
        // Exactly one screen line starting with "BGM " means returning to the title made no second
        // music object.
        Assert.Single(Host.Screen().Split('\n'), line => line.StartsWith("BGM "));
    }

    [Fact]
    public void QuitPrintsAndEndsTheProgram()
    {
        // Main reads these commands, and quitting ends its loop, so show never prints the scene
        // line counted below.
        Console.SetIn(new StringReader("click Quit.QuitNow\nshow\n"));
        Program.Main();
        Assert.Equal(1, Printed("Quit!"));
        Assert.True(Host.HasQuit);
        Assert.Equal(0, Printed("scene 0, time scale 1"));
    }

    [Fact]
    public void BadLinesPrintTheUsageAndAnIndexOutsideTheBuildLoadsNothing()
    {
        // Only the level-select click and the wait are valid, and each of the other six lines
        // prints the usage once.
        Play("click SceneController.Bogus", "tap 3", "wait x", "key Enter", "click SceneController.LoadLevelSelectScene x",
            "click SceneController.LoadLevelSelectScene", "wait 0.6", "click LevelSceneController.MoveToLevelScene");
        Assert.Equal(6, Printed("Commands: tap X Y, key NAME, wait SECONDS, click Script.Method [INT], show"));
        Assert.Equal(7, Scene);
        // Scene 9 is outside the build, so an error prints and level select stays loaded with its
        // controller alive.
        Play("click LevelSceneController.MoveToLevelScene 9", "wait 0.1");
        Assert.Equal(1, Printed("Error: scene 9 can't be loaded, it is not in the build"));
        Assert.Equal(7, Scene);
        Assert.NotNull(Find<LevelSceneController>());
    }

    [Fact]
    public void NavigationLoadsEachSceneHalfASecondLaterEvenWhilePaused()
    {
        string[] buttons = { "LoadCreditsScene", "LoadMainScene", "LoadLevelSelectScene" };
        int[] scenes = { 6, 0, 7 };
        for (int i = 0; i < buttons.Length; i++)
        {
            // At 0.45 s the old scene is still loaded and by 0.55 s the new one is, which brackets
            // a half-second delay.
            Play("click SceneController." + buttons[i], "wait 0.45");
            Assert.NotEqual(scenes[i], Scene);
            Play("wait 0.1");
            Assert.Equal(scenes[i], Scene);
        }
        Play("click LevelSceneController.LoadMainMenuScene", "wait 0.6", "click SceneController.LoadLevelScene", "wait 0.6");
        Assert.Equal(1, Scene);

        Canvas pauseMenu = GameObject.Find("PauseMenu").GetComponent<Canvas>();
        Assert.False(pauseMenu.enabled);
        // Unpausing a game that is already running must leave it running, and pausing then sets
        // time scale 0 and shows the canvas.
        Play("click SceneController.UnPauseGame", "click SceneController.PauseGame");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(pauseMenu.enabled);
        Play("click SceneController.UnPauseGame");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(pauseMenu.enabled);

        // The reload still lands while time scale is 0, and "Scene 1 loaded" now counts the first
        // entry plus this reload.
        Play("click SceneController.PauseGame", "click SceneController.LoadCurrentLevel", "wait 0.6");
        Assert.Equal(2, Printed("Scene 1 loaded"));
        Play("click SceneController.LoadNextLevel", "wait 0.6");
        Assert.Equal(2, Scene);
    }

    [Fact]
    public void NextLevelAfterTheLastGoesBackToTheTitle()
    {
        // Level 5 is the last, so asking for the next level goes back to the title.
        Play("click SceneController.LoadLevelSelectScene", "wait 0.6", "click LevelSceneController.MoveToLevelScene 5", "wait 0.1");
        Play("click SceneController.LoadNextLevel", "wait 0.6");
        Assert.Equal(0, Scene);
    }

    [Fact]
    public void LevelSelectUnlocksTheFirstLevelAndLoadsThePickedOne()
    {
        Play("click SceneController.LoadLevelSelectScene", "wait 0.6");
        Button[] buttons = Find<LevelSceneController>().selectLevelButtons;
        // With nothing stored, opening level select writes 1, so only the first button is enabled
        // and every other button shows its second child.
        Assert.Equal(1, PlayerPrefs.GetInt("MaxAbleScene"));
        for (int i = 0; i < buttons.Length; i++)
        {
            Assert.Equal(i == 0, buttons[i].enabled);
            Assert.Equal(i != 0, buttons[i].transform.GetChild(1).gameObject.activeSelf);
        }

        Play("click LevelSceneController.LoadMainMenuScene", "wait 0.45");
        Assert.Equal(7, Scene);
        // Picking a level stops the music at once and switches scene within 0.02 s, rather than
        // after the half-second menu delay.
        Play("wait 0.1", "click SceneController.LoadLevelSelectScene", "wait 0.6", "click LevelSceneController.MoveToLevelScene 2");
        Assert.False(BGMController.s_BGMController.GetComponent<AudioSource>().isPlaying);
        Play("wait 0.02");
        Assert.Equal(2, Scene);
    }

    [Theory]
    [InlineData(3, 3, 3)]
    [InlineData(6, 5, 5)]
    public void LevelSelectUnlocksUpToTheStoredLevelAtMostFive(int stored, int unlocked, int kept)
    {
        // A stored 6 is cut to 5 and the cut value is written back, while a stored 3 is kept as it
        // is.
        PlayerPrefs.SetInt("MaxAbleScene", stored);
        Play("click SceneController.LoadLevelSelectScene", "wait 0.6");
        Button[] buttons = Find<LevelSceneController>().selectLevelButtons;
        for (int i = 0; i < buttons.Length; i++)
        {
            Assert.Equal(i < unlocked, buttons[i].enabled);
            Assert.Equal(i >= unlocked, buttons[i].transform.GetChild(1).gameObject.activeSelf);
        }
        Assert.Equal(kept, PlayerPrefs.GetInt("MaxAbleScene"));
    }

    [Fact]
    public void TutorialShowsOneHintPerStateAndLoadsTheNextScene()
    {
        EnterLevel(1);
        GameObject[] hints = Find<TutorialController>().m_tutorialGameObjects;
        Assert.Equal(new[] { true, false, false, false }, Array.ConvertAll(hints, hint => hint.activeSelf));
        Play("click TutorialController.MoveToTutorialState 2", "wait 0.02");
        Assert.Equal(new[] { false, false, true, false }, Array.ConvertAll(hints, hint => hint.activeSelf));
        // State 4 is past the last of the four hints, so they stay as state 2 left them.
        Play("click TutorialController.MoveToTutorialState 4", "wait 0.02");
        Assert.Equal(new[] { false, false, true, false }, Array.ConvertAll(hints, hint => hint.activeSelf));
        // Loading the next scene also removes the tutorial controller.
        Play("click TutorialController.MoveToNextScene 2", "wait 0.02");
        Assert.Equal(2, Scene);
        Assert.Null(Find<TutorialController>());
    }
}
