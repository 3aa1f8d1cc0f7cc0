/*
 * Menu and screen tests for the game scene, each driven by input lines through Play. Play.Game
 * builds a fresh scene with its own save folder, a new temporary one unless a path is passed;
 * passing the same path again acts as a next start that reads what the first one saved.
 */
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

public class MenuTests
{
    private static UIController UI
    {
        get { return Singleton<UIController>.Instance; }
    }

    private static AudioSource Ambient()
    {
        return UnityEngine.Object.FindObjectsOfType<SoundObject>().Single(s => s.Config.id == "ambient").GetComponent<AudioSource>();
    }

    [Fact]
    public void NextAndPrevPageTheLevelList()
    {
        // On a first start the second page, levels 16 to 30, is all locked, and Prev becomes
        // usable.
        Play.Game("click Next");
        var panel = UI.levelButtonsPanel;
        Assert.Equal("Level 16", panel.levelButtons[0].buttonText.text);
        Assert.Equal("Level 30", panel.levelButtons[14].buttonText.text);
        Assert.DoesNotContain(panel.levelButtons, b => b.interactable);
        Assert.True(panel.prevButton.interactable);

        Play.Lines("click Prev");
        Assert.Equal("Level 1", panel.levelButtons[0].buttonText.text);
        Assert.False(panel.prevButton.interactable);
    }

    [Fact]
    public void AppliedOptionsSetTheScreenAndVolumesAndAreThereAtTheNextStart()
    {
        var dataPath = Directory.CreateTempSubdirectory("chip").FullName;
        Play.Game("click Options", dataPath);
        var panel = UI.optionsPanel;
        Assert.True(panel.IsShown);
        Assert.Equal(new[] { "800x600", "1024x768", "1280x720", "1920x1080" }, panel.resolutionDropdown.options);
        Assert.Equal(1, panel.resolutionDropdown.value);
        Assert.Equal(0.6f, Ambient().volume, 3);

        // After Apply, Resolution 3 (the fourth option) sets the screen to 1920x1080, and
        // Environment 0.3 sets the ambient volume.
        var log = Play.Lines("set Resolution 3\nset Fullscreen true\nset Sound 0.5\nset Environment 0.3\nclick Apply");
        Assert.Contains("Saving...", log);
        Assert.Equal(1920, Screen.width);
        Assert.Equal(1080, Screen.height);
        Assert.True(Screen.fullScreen);
        Assert.Equal(0.3f, Ambient().volume, 3);

        Play.Game("click Options", dataPath);
        Assert.Equal(1920, Screen.width);
        Assert.True(Screen.fullScreen);
        Assert.Equal(3, UI.optionsPanel.resolutionDropdown.value);
        Assert.True(UI.optionsPanel.fullscreenTogle.isOn);
        Assert.Equal(0.5f, UI.optionsPanel.soundSlider.value);
        Assert.Equal(0.3f, Ambient().volume, 3);

        // Reset brings back the defaults, even over an unapplied Sound change.
        Play.Lines("set Sound 0.1\nclick Reset");
        Assert.Equal(1, UI.optionsPanel.resolutionDropdown.value);
        Assert.False(UI.optionsPanel.fullscreenTogle.isOn);
        Assert.Equal(0.8f, UI.optionsPanel.soundSlider.value);
        Assert.Equal(0.6f, UI.optionsPanel.enviromentSldier.value);
    }

    [Fact]
    public void ExitAsksAndYesQuits()
    {
        Play.Game("click Exit");
        Assert.Equal("Do you really want to exit?", UI.dialogPanel.dialogText.text);
        Assert.False(UI.levelButtonsPanel.IsShown);
        Play.Lines("click No");
        Assert.True(UI.levelButtonsPanel.IsShown);

        // Yes sets the quit flag, so Player.Run stops reading and the bad last line is never
        // reported as skipped.
        var log = Play.Game("click Exit\nclick Yes\nnot run");
        Assert.DoesNotContain("not run", log);
    }

    [Fact]
    public void EscapeSwitchesBetweenGameAndMenuOnceTheCameraHasSettled()
    {
        // Each wait 1.1 plays 66 frames, giving the camera time to settle; Escape pressed right
        // after a switch, before another such wait, is ignored.
        Play.Game("click LevelButton1\nclick Yes\nwait 1.1\ndown Escape\nup Escape");
        var game = Singleton<GameController>.Instance;
        Assert.Equal(GameStates.Menu, game.GameState);
        Play.Lines("down Escape\nup Escape");
        Assert.Equal(GameStates.Menu, game.GameState);
        Play.Lines("wait 1.1\ndown Escape\nup Escape");
        Assert.Equal(GameStates.Game, game.GameState);
    }

    [Fact]
    public void TheCameraTurnsNearAScreenEdgeAfterAMoment()
    {
        // x = 10 is near the left edge. After 9 frames the camera has not turned, after 30 more it
        // has, and it turns back once the pointer is at (512, 384).
        Play.Game("mouse 10 384\nwait 0.15");
        var camera = Singleton<CameraController>.Instance.cameraObject.transform;
        Assert.Equal(1, camera.localRotation.w);
        Play.Lines("wait 0.5");
        Assert.True(camera.localRotation.y < -0.01f);
        Play.Lines("mouse 512 384\nwait 3");
        Assert.True(camera.localRotation.y > -0.001f);
    }

    [Fact]
    public void TheHintShowsA3DButtonsHintOrElseTheClock()
    {
        // (36, 5) is the next-level 3D button; once nothing is pointed at, the hint falls back to
        // the clock as two-digit hours and minutes.
        Play.Game("over 36 5");
        Assert.Equal("Next level", UI.hintText.text);
        Play.Lines("over\nwait 0.3");
        Assert.Matches(@"^\d\d:\d\d$", UI.hintText.text);
    }

    [Fact]
    public void TheFpsCounterShowsTheFramesOfEachHalfSecond()
    {
        // Four frames are counted: the scene's first frame and the three of wait 0.05, with the
        // 600 ms sleep passing half a second of real time.
        Play.Game("");
        Thread.Sleep(600);
        Play.Lines("wait 0.05");
        Assert.Contains("FPS: 4", GUI.labels);
    }

    [Fact]
    public void KeysOneToSixLoadLevels()
    {
        // Key 6 loads LevelNum 5, so level numbers count from 0.
        Play.Game("down Alpha6\nup Alpha6\nwait 1.1");
        Assert.Equal(5, Singleton<GameController>.Instance.LevelNum);
        Assert.Equal(TileTypes.Xor, Singleton<LevelMaker>.Instance.GetTileByPosition(new Vector2I(17, 10)).Info.tileType);
    }

    [Fact]
    public void SoundsArePooledTheAmbientLoopsAndUnknownIdsAreLogged()
    {
        Play.Game("wait 2");
        Assert.True(Ambient().isPlaying);
        var pool = Singleton<SoundsController>.Instance.transform;

        // Clicking a level plays sounds from a pool of two objects, inactive again after 3 frames;
        // the second round reuses them instead of adding more.
        Play.Lines("click LevelButton1\nwait 0.05");
        Assert.Equal(2, pool.Cast<Transform>().Count());
        Assert.DoesNotContain(pool.Cast<Transform>(), t => t.gameObject.activeSelf);
        Play.Lines("click No\nclick LevelButton1\nwait 0.05");
        Assert.Equal(2, pool.Cast<Transform>().Count());

        // An unknown id gives null and a single warning line.
        var log = Play.Logged(() => Assert.Null(SoundsController.Play("missing")));
        Assert.Equal("Warning: Can't find sound: missing", log.Trim());
    }
}
