/*
 * Editor UI that drives LevelMaker. A slider picks a level index, which is loaded from
 * LevelsManager onto the grid, and six rows of six toggles show that level's rules. Saving turns
 * the grid and toggles back into a Level and stores it at the same index, or in an in-memory
 * buffer that can be loaded onto another level. It also shows the hovered tile's position and can
 * centre the layout.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

public class LevelEditorPlay : Singleton<LevelEditorPlay>
{
    public Text levelText;
    public Slider levelSlider;
    public Text typeText;
    public Text positionText;
    public Toggle[] toggles1;
    public Toggle[] toggles2;
    public Toggle[] toggles3;
    public Toggle[] toggles4;
    public Toggle[] toggles5;
    public Toggle[] toggles6;
    public int currentLevel = 0;

    Level bufLevel = null;

    protected override void Awake()
    {
        LoadLevel(Singleton<LevelsManager>.Instance.GetLevel(0));
    }

    private void Update()
    {
        if (Tile.HoveredTile != null && Tile.HoveredTile.Info != null)
        {
            positionText.text = Tile.HoveredTile.Info.position.ToString();
        }
    }

    public void LevelChanged()
    {
        levelText.text = levelSlider.value.ToString();

        // The slider value is truncated to an integer level index.
        currentLevel = (int)levelSlider.value;
        LoadLevel(Singleton<LevelsManager>.Instance.GetLevel(currentLevel));
    }


    public void SaveLevel()
    {
        Singleton<LevelsManager>.Instance.SaveLavel(currentLevel, CreateLevel());
    }

    public void SaveLevelToBuffer()
    {
        Debug.Log("Save to buffer!");
        bufLevel = CreateLevel();
    }

    public void LoadLevelFromBuffer()
    {
        // Loading from the buffer does nothing until something has been saved to it.
        if (bufLevel != null)
        {
            Debug.Log("Load from buffer!");
            LoadLevel(bufLevel);
        }
    }

    public void SelectType(int id)
    {
        // The id is cast straight to TileTypes, so callers pass the enum's integer values.
        Singleton<LevelMaker>.Instance.SelectedType = (TileTypes)id;
        typeText.text = Singleton<LevelMaker>.Instance.SelectedType.ToString();
    }

    public void MakeItCool()
    {
        // Needs at least one non-empty tile, because Min and Max throw on an empty sequence.
        var tiles = Singleton<LevelMaker>.Instance.GetTiles().FindAll(i => i.tileType != TileTypes.Empty);

        var min = new Vector2I(tiles.Min(i => i.position.x), tiles.Min(i => i.position.y));
        var max = new Vector2I(tiles.Max(i => i.position.x), tiles.Max(i => i.position.y));

        // Centres the bounding box. Example with width 10 and tiles at x 1 to 4: shift.x = -((10 -
        // 4 - 1) / 2) = -2, and ShiftLevel moves the content to x 3 to 6.
        var shift = new Vector2I(-((GameController.GridXSize - max.x - min.x) / 2), -((GameController.GridYSize - max.y - min.y) / 2));

        Singleton<LevelMaker>.Instance.ShiftLevel(shift);
    }

    private Level CreateLevel()
    {
        var level = new Level();
        level.tiles = Singleton<LevelMaker>.Instance.GetTiles();
        // The constructor's six rules are replaced by ones read from the toggle rows, in row
        // order.
        level.rules = new List<Rule>();

        level.rules.Add(GetRuleByToggles(toggles1));
        level.rules.Add(GetRuleByToggles(toggles2));
        level.rules.Add(GetRuleByToggles(toggles3));
        level.rules.Add(GetRuleByToggles(toggles4));
        level.rules.Add(GetRuleByToggles(toggles5));
        level.rules.Add(GetRuleByToggles(toggles6));

        return level;
    }

    private void LoadLevel(Level level)
    {
        Singleton<LevelMaker>.Instance.LoadLevel(level);

        // Needs at least six rules; both the Level constructor and CreateLevel give exactly six.
        SetTogglesByRule(toggles1, level.rules[0]);
        SetTogglesByRule(toggles2, level.rules[1]);
        SetTogglesByRule(toggles3, level.rules[2]);
        SetTogglesByRule(toggles4, level.rules[3]);
        SetTogglesByRule(toggles5, level.rules[4]);
        SetTogglesByRule(toggles6, level.rules[5]);
    }

    private Rule GetRuleByToggles(Toggle[] toggles)
    {
        var rule = new Rule();

        // Each colour has two toggles, so a rule counts 0 to 2 per colour.
        if (toggles[0].isOn)
        {
            rule.red++;
        }

        if (toggles[1].isOn)
        {
            rule.red++;
        }

        if (toggles[2].isOn)
        {
            rule.green++;
        }

        if (toggles[3].isOn)
        {
            rule.green++;
        }

        if (toggles[4].isOn)
        {
            rule.blue++;
        }

        if (toggles[5].isOn)
        {
            rule.blue++;
        }

        return rule;
    }

    private void SetTogglesByRule(Toggle[] toggles, Rule rule)
    {
        // Inverse of GetRuleByToggles; counts above 2 still turn on only two toggles, so they come
        // back as 2.
        toggles[0].isOn = rule.red > 0;
        toggles[1].isOn = rule.red > 1;
        toggles[2].isOn = rule.green > 0;
        toggles[3].isOn = rule.green > 1;
        toggles[4].isOn = rule.blue > 0;
        toggles[5].isOn = rule.blue > 1;
    }
}
