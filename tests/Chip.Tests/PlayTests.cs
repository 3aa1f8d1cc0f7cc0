/*
 * Play tests for the game scene: soldering empty cells, the power switch at (3, 17) that runs
 * timed ticks checked against the level's rules, completion and its save, tick speed, breaking
 * gates and unreadable saves. Each test starts a fresh scene, loads a level with its number key
 * and a 1.1 s wait, then points at cells by x, y.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests
{
    private static GameController Game
    {
        get { return Singleton<GameController>.Instance; }
    }

    /// <summary>
    /// Returns the live Tile rather than its Info, so power, break state and lamp renderers can be
    /// checked.
    /// </summary>
    private static Tile At(int x, int y)
    {
        return Singleton<LevelMaker>.Instance.GetTileByPosition(new Vector2I(x, y));
    }

    private static string[] Sounds()
    {
        return UnityEngine.Object.FindObjectsOfType<SoundObject>().Select(s => s.Config.id).ToArray();
    }

    private static string LoadLevel(int number)
    {
        return Play.Lines("down Alpha" + number + "\nup Alpha" + number + "\nwait 1.1");
    }

    // Holding the left button over every empty cell of the level.
    private static string SolderAll()
    {
        var cells = Game.CurrentLevel.tiles.FindAll(t => t.tileType == TileTypes.CellEmpty);
        var lines = cells.ConvertAll(c => "over " + c.position.x + " " + c.position.y);
        // The button goes down after the first over, so it starts on the first cell and is held
        // across the rest: cells A, B, C give over A, down, over B, over C, up. At least one empty
        // cell is needed, as Insert(1) throws on an empty list.
        lines.Insert(1, "down Mouse0");
        return Play.Lines(string.Join("\n", lines) + "\nup Mouse0");
    }

    private const string Switch = "over 3 17\ndown Mouse0\nup Mouse0";

    [Fact]
    public void HoldingTheButtonSoldersCellsAndPowerOnRefuses()
    {
        Play.Game("");
        LoadLevel(1);
        Play.Lines("over 7 10\ndown Mouse0");
        Assert.Equal(TileTypes.CellFilled, At(7, 10).Info.tileType);
        Assert.Contains("placing", Sounds());
        Play.Lines("over 8 10\nover 9 10\nup Mouse0\nover 8 10\ndown Mouse0\nover 9 10\nover 10 10\nup Mouse0");
        Assert.Equal(TileTypes.CellFilled, At(7, 10).Info.tileType);
        Assert.Equal(TileTypes.CellEmpty, At(8, 10).Info.tileType);
        Assert.Equal(TileTypes.CellEmpty, At(9, 10).Info.tileType);
        Assert.Equal(TileTypes.CellEmpty, At(10, 10).Info.tileType);

        // With the power on, a hold on an empty cell is refused with the ui_error sound.
        Play.Lines(Switch + "\nover 10 10\ndown Mouse0");
        Assert.Equal(TileTypes.CellEmpty, At(10, 10).Info.tileType);
        Assert.Contains("ui_error", Sounds());
    }

    [Fact]
    public void ThePowerSwitchRunsTicksThatLightLampsAndMarkTheRules()
    {
        Play.Game("");
        LoadLevel(1);
        SolderAll();
        var lamp = At(13, 10);

        // The first tick runs at power on: one result with red 1, the lamp at (13, 10) lit red,
        // and the first mark correct.
        Assert.Contains("Power On!", Play.Lines(Switch));
        Assert.True(Game.IsPower);
        Assert.Single(Game.ActualRules);
        Assert.Equal(1, Game.ActualRules[0].red);
        Assert.Same(lamp.lampRed, lamp.redLamp.GetComponent<Renderer>().sharedMaterial);
        var debug = Singleton<UIController>.Instance.debugPanel;
        Assert.True(debug.correctTests[0].activeSelf);
        Assert.False(debug.wrongTests[0].activeSelf);
        Assert.False(debug.correctTests[1].activeSelf);

        // Wait 0.8 plays 48 frames, enough for one more tick at the default speed.
        Play.Lines("wait 0.8");
        Assert.Equal(2, Game.ActualRules.Count);
        Assert.True(debug.correctTests[1].activeSelf);

        Assert.Contains("Power Off!", Play.Lines(Switch));
        Assert.Empty(Game.ActualRules);
        Assert.False(lamp.IsPower);
        Assert.Same(lamp.lampDefRed, lamp.redLamp.GetComponent<Renderer>().sharedMaterial);
        Assert.False(debug.correctTests[0].activeSelf);

        // Clicking (11, 10) with the power off changes the circuit, so the first result becomes
        // red 0 and is marked wrong.
        Play.Lines("over 11 10\ndown Mouse0\nup Mouse0\n" + Switch);
        Assert.Equal(0, Game.ActualRules[0].red);
        Assert.True(debug.wrongTests[0].activeSelf);
    }

    [Fact]
    public void CompletingALevelSavesProgressAndTheNextLevelButtonLoadsTheNext()
    {
        var dataPath = Directory.CreateTempSubdirectory("chip").FullName;
        Play.Game("", dataPath);
        LoadLevel(1);
        SolderAll();
        // With a 1 s clip, the completion lands between 3.6 s and 3.8 s after power on.
        Singleton<SoundsManager>.Instance.GetConfigById("level_complete").clips[0].length = 1;
        var log = Play.Lines(Switch + "\nwait 3.6");
        Assert.DoesNotContain("Level Complete!", log);
        log = Play.Lines("wait 0.2");
        Assert.Contains("Level Complete!", log);
        Assert.Contains("Saving...", log);
        Assert.Contains("level_complete", Sounds());
        // MaxOpenedLevel counts from 0, so 1 opens the second level; the progress is written to
        // chip.save in the data folder.
        Assert.Equal(1, Game.MaxOpenedLevel);
        Assert.True(File.Exists(Path.Combine(dataPath, "chip.save")));
        var next = UnityEngine.Object.FindObjectOfType<NextLevelButton>();
        Assert.True(next.IsActive);

        Play.Lines("over 36 5\ndown Mouse0\nup Mouse0\nwait 1.1");
        Assert.False(next.IsActive);
        Assert.Equal(1, Game.LevelNum);
        Assert.Equal(TileTypes.Storage1, At(12, 10).Info.tileType);

        // A new start with the same folder reads the save: two levels open, the third still
        // locked.
        Play.Game("", dataPath);
        var buttons = Singleton<UIController>.Instance.levelButtonsPanel.levelButtons;
        Assert.True(buttons[1].interactable);
        Assert.False(buttons[2].interactable);
    }

    [Fact]
    public void ASpeedButtonSetsTheTimeBetweenTicks()
    {
        Play.Game("");
        var buttons = UnityEngine.Object.FindObjectsOfType<SimulationSpeedButton>();
        Assert.Equal(new[] { true, false, true }, buttons.Select(b => b.IsActive));
        LoadLevel(1);
        Play.Lines("over 36 1\ndown Mouse0\nup Mouse0");
        Assert.Equal(0.25f, Game.SimulationSpeed);
        // The one inactive button marks the current speed; the button at (36, 1) picks 0.25 s
        // between ticks.
        Assert.Equal(new[] { false, true, true }, buttons.Select(b => b.IsActive));

        Play.Lines(Switch + "\nwait 0.6");
        // At 0.25 s, wait 0.6 (36 frames) covers ticks at power on, 0.25 s and 0.5 s, giving three
        // results.
        Assert.Equal(3, Game.ActualRules.Count);
    }

    [Fact]
    public void EveryLevelCompletesWithEveryEmptyCellSolderedAndNotWithNone()
    {
        // The fast speed is picked once for all levels, so wait 1.5 covers all six ticks, at 0 to
        // 1.25 s.
        Play.Game("over 36 1\ndown Mouse0\nup Mouse0");
        for (int level = 1; level <= 6; level++)
        {
            LoadLevel(level);
            Play.Lines(Switch + "\nwait 1.5");
            Assert.Equal(6, Game.ActualRules.Count);
            Assert.False(Game.IsLevelCompleted, "level " + level + " without wires");

            Play.Lines(Switch);
            SolderAll();
            Play.Lines(Switch + "\nwait 1.5");
            Assert.True(Game.IsLevelCompleted, "level " + level);
        }
    }

    [Fact]
    public void AGateSwitchingTooOftenInOneTickBreaksAndDropsItsOutput()
    {
        Play.Game("");
        LoadLevel(6);
        SolderAll();
        foreach (var (x, y) in new[] { (18, 12), (19, 12), (19, 11), (19, 10), (19, 9) })
        {
            // Extra wires set straight on the board make the gate at (17, 10) switch too often
            // within one tick.
            Singleton<LevelMaker>.Instance.SetTypeToTile(new Vector2I(x, y), TileTypes.CellFilled);
        }

        var log = Play.Lines(Switch);
        var gate = At(17, 10);
        Assert.Contains("Broken!", log);
        Assert.True(gate.IsBroken);
        Assert.True(gate.brokenObject.activeSelf);
        Assert.False(At(17, 11).IsPower);
        Assert.False(At(17, 15).IsPower);
        Assert.Equal(10, Game.CountBeforeBreak);
    }

    [Fact]
    public void ACorruptSaveLoadsAsAFirstStart()
    {
        var dataPath = Directory.CreateTempSubdirectory("chip").FullName;
        // A five-byte save that cannot be read leaves progress at 0, with only the first level
        // open.
        File.WriteAllBytes(Path.Combine(dataPath, "chip.save"), new byte[] { 1, 0, 0, 0, 9 });
        Play.Game("", dataPath);
        Assert.Equal(0, Game.MaxOpenedLevel);
        var buttons = Singleton<UIController>.Instance.levelButtonsPanel.levelButtons;
        Assert.True(buttons[0].interactable);
        Assert.False(buttons[1].interactable);
    }
}
