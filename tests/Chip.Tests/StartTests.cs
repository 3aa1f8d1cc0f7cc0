/*
 * Start tests for the game scene: the first load with its level list and thumbnails, and choosing
 * a level through its confirm dialog.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void GameStartLoadsTheSaveFillsTheListAndBakesThumbnails()
    {
        var log = Play.Game("");

        Assert.Contains("Loading...", log);
        var panel = Singleton<UIController>.Instance.levelButtonsPanel;
        Assert.True(panel.IsShown);
        Assert.Equal("Level 1", panel.levelButtons[0].buttonText.text);
        Assert.True(panel.levelButtons[0].interactable);
        Assert.Equal("Level 15", panel.levelButtons[14].buttonText.text);
        Assert.False(panel.levelButtons[14].interactable);
        // A locked level shows the second icon.
        Assert.True(panel.levelButtons[14].iconImage2.gameObject.activeSelf);
        // The thumbnails share one texture, indexed row by row at 140 pixels wide, so pixel (5,
        // 10) is 5 + 10 × 140 = 1405; it is opaque, while (20, 10) is clear.
        var pixels = panel.levelsTextures.GetPixels32();
        Assert.Equal(255, pixels[5 + 10 * 140].a);
        Assert.Equal(0, pixels[20 + 10 * 140].a);
    }

    [Fact]
    public void ChoosingALevelAsksFirstAndYesLoadsItAfterTheTableAnimation()
    {
        Play.Game("click LevelButton1");
        var ui = Singleton<UIController>.Instance;
        Assert.True(ui.dialogPanel.IsShown);
        Assert.False(ui.levelButtonsPanel.IsShown);
        Assert.Equal("Do you really want to load another level?", ui.dialogPanel.dialogText.text);

        Play.Lines("click No");
        Assert.False(ui.dialogPanel.IsShown);
        Assert.True(ui.levelButtonsPanel.IsShown);

        // Yes powers off and switches to the game, but the level's tiles are still empty 0.5 s
        // later.
        var log = Play.Lines("click LevelButton1\nclick Yes\nwait 0.5");
        Assert.Contains("Power Off!", log);
        Assert.Equal(GameStates.Game, Singleton<GameController>.Instance.GameState);
        var battery = Singleton<LevelMaker>.Instance.GetTileByPosition(new Vector2I(5, 10));
        Assert.Equal(TileTypes.Empty, battery.Info.tileType);

        Play.Lines("wait 0.6");
        Assert.Equal(TileTypes.Battery, battery.Info.tileType);
        Assert.Equal(new Vector2I(6, 10), battery.Info.connected1);
        Assert.Equal(new Vector2I(5, 10), Singleton<LevelMaker>.Instance.GetTileByPosition(new Vector2I(6, 10)).Info.connected1);
        Assert.True(battery.battery.activeSelf);
        Assert.True(ui.debugPanel.line1[0].activeSelf);
        Assert.False(ui.debugPanel.line1[1].activeSelf);
        Assert.False(ui.debugPanel.line1[2].activeSelf);
    }
}
