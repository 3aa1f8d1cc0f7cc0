/*
 * Level editor tests that send input lines through Play and read the board back from the
 * LevelMaker singleton. Each test builds a fresh editor with Play.Editor, then Play.Lines
 * continues in the same scene, so every assert depends on the lines before it.
 */
using UnityEngine;
using Xunit;

public class EditorTests
{
    private static LevelEditorPlay Editor
    {
        get { return Singleton<LevelEditorPlay>.Instance; }
    }

    private static TileInfo At(int x, int y)
    {
        return Singleton<LevelMaker>.Instance.GetTileByPosition(new Vector2I(x, y)).Info;
    }

    [Fact]
    public void PaintingPlacesDevicesWithTheirChildTilesPicksTurnsAndFills()
    {
        // Painting a Battery at (20, 5) also lays its child tiles and links it both ways with its
        // receive tile at (19, 5).
        Play.Editor("click Battery\nover 20 5\ndown Mouse0\nup Mouse0");
        Assert.Equal(TileTypes.Battery, At(20, 5).tileType);
        Assert.Equal(TileTypes.ChildSolid, At(21, 6).tileType);
        Assert.Equal(TileTypes.ChildReceive, At(19, 5).tileType);
        Assert.Equal(new Vector2I(19, 5), At(20, 5).connected1);
        Assert.Equal(new Vector2I(20, 5), At(19, 5).connected1);
        Assert.Equal("(20, 5)", Editor.positionText.text);

        // The middle button turns the device right; the receive child moves from (19, 5) to (20,
        // 4), the old place turns solid and the link follows.
        Play.Lines("down Mouse2\nup Mouse2");
        Assert.Equal(TileRotation.Right, At(20, 5).tileRotation);
        Assert.Equal(TileTypes.ChildSolid, At(19, 5).tileType);
        Assert.Equal(TileTypes.ChildReceive, At(20, 4).tileType);
        Assert.Equal(new Vector2I(20, 4), At(20, 5).connected1);

        // A right click picks the type under the pointer, so Battery replaces the chosen Xor.
        Play.Lines("click Xor\nover 0 0\ndown Mouse1\nup Mouse1\nover 20 5\ndown Mouse1\nup Mouse1");
        Assert.Equal("Battery", Editor.typeText.text);

        // Painting an empty cell over the device turns its children back to Solid as well.
        Play.Lines("click CellEmpty\ndown Mouse0\nup Mouse0");
        Assert.Equal(TileTypes.CellEmpty, At(20, 5).tileType);
        Assert.Equal(TileTypes.Solid, At(20, 4).tileType);
        Assert.Equal(TileTypes.Solid, At(21, 6).tileType);

        // Shift with a left click fills from (0, 0), reaching (34, 19) without touching the
        // painted cell or the battery at (5, 10).
        Play.Lines("click Solid\nover 0 0\ndown LeftShift\ndown Mouse0\nup Mouse0\nup LeftShift");
        Assert.Equal(TileTypes.Solid, At(34, 19).tileType);
        Assert.Equal(TileTypes.CellEmpty, At(20, 5).tileType);
        Assert.Equal(TileTypes.Battery, At(5, 10).tileType);

        var board = Singleton<LevelMaker>.Instance.GetTiles().ConvertAll(t => t.tileType);
        Play.Lines("down LeftShift\ndown Mouse0\nup Mouse0\nup LeftShift");
        Assert.Equal(board, Singleton<LevelMaker>.Instance.GetTiles().ConvertAll(t => t.tileType));
    }

    [Fact]
    public void SaveKeepsTilesAndRulesInTheListAndTheBufferKeepsACopy()
    {
        // Rule toggles are saved as numbers: Rule1.1 false gives rules[0].red 0, and Rule2.3 true
        // gives rules[1].green 1.
        Play.Editor("click Battery\nover 20 5\ndown Mouse0\nup Mouse0\nset Rule1.1 false\nset Rule2.3 true\nclick Save");
        var level = Singleton<LevelsManager>.Instance.GetLevel(0);
        Assert.Equal(0, level.rules[0].red);
        Assert.Equal(1, level.rules[1].green);
        Assert.Equal(TileTypes.Battery, level.tiles.Find(t => t.position.x == 20 && t.position.y == 5).tileType);

        Play.Lines("set Level 2");
        Assert.Equal(TileTypes.Condenser1, At(12, 10).tileType);
        Assert.True(Editor.toggles2[4].isOn);
        Assert.False(Editor.toggles2[2].isOn);

        Play.Lines("set Level 0");
        Assert.Equal(TileTypes.Battery, At(20, 5).tileType);
        Assert.True(Editor.toggles2[2].isOn);
        Assert.False(Editor.toggles1[0].isOn);

        // The buffer copy outlives later edits: LoadFromBuffer brings back the battery and the
        // Rule2.3 toggle.
        Play.Lines("click SaveToBuffer\nclick Empty\nover 20 5\ndown Mouse0\nup Mouse0\nset Rule2.3 false");
        Assert.Equal(TileTypes.Empty, At(20, 5).tileType);
        Assert.Contains("Load from buffer!", Play.Lines("click LoadFromBuffer"));
        Assert.Equal(TileTypes.Battery, At(20, 5).tileType);
        Assert.True(Editor.toggles2[2].isOn);
    }

    [Fact]
    public void MakeItCoolCentresTheLevelWithItsLinks()
    {
        // MakeItCool moves level 0's parts together, the battery from (5, 10) to (14, 7), and
        // keeps each link pointing at its moved partner.
        Play.Editor("click MakeItCool");
        Assert.Equal(TileTypes.Empty, At(5, 10).tileType);
        Assert.Equal(TileTypes.Battery, At(14, 7).tileType);
        Assert.Equal(new Vector2I(15, 7), At(14, 7).connected1);
        Assert.Equal(new Vector2I(14, 7), At(15, 7).connected1);
        Assert.Equal(new Vector2I(21, 7), At(22, 7).connected1);
        Assert.Equal(TileTypes.LampRed, At(22, 7).tileType);
    }
}
