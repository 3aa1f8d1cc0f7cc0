/*
 * Central game state: menu or game mode, the loaded level, power, and the timed simulation that
 * checks the player's circuit. LoadLevel powers off and starts the table animation; the
 * animation's rebuild callback then fetches and builds the level. PowerOn starts the Simulation
 * coroutine. Each tick, it resets the board and drives power from the batteries. It then reruns
 * logic gates until none changes and records one lit-lamp count, up to six. Once all six results
 * exist, the level is checked against its rules. State changes are announced through the public
 * Action fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameController : Singleton<GameController>
{
    public Action<Level> onLevelLoaded;
    public Action onStartLevelLoading;
    public Action onLevelComplete;
    public Action<bool> onPower;
    public Action<float> onSimulationSpeedChanged;
    public Action<GameStates> onGameStateChanged;

    public const int GridXSize = 35;
    public const int GridYSize = 20;
    public const int MaxLevel = 5;
    public bool IsPower { get; private set; }
    public bool IsLevelCompleted { get; private set; }
    public List<Rule> ActualRules { get; private set; }
    public Level CurrentLevel { get; private set; }
    public TableAnimation tableAnimation;
    public int LevelNum { get; private set; }

    private GameStates gameState;
    public GameStates GameState {
        get { return gameState; }
        // The event fires only on a real change, so setting the same state twice does not restart
        // the camera animation.
        set
        {
            if (GameState == value)
            {
                return;
            }

            gameState = value;
            if (onGameStateChanged != null)
            {
                onGameStateChanged(GameState);
            }
        }
    }
    public float SimulationSpeed { get; private set; }
    public TileTypes CurrentBrush { get; set; }
    public int MaxOpenedLevel { get; set; }

    public int CountBeforeBreak { get; set; }


    private void Start()
    {
        if (tableAnimation == null)
        {
            tableAnimation = FindObjectOfType<TableAnimation>();
        }

        tableAnimation.onRebuildLevel += OnLevelRebuild;

        SaveLoadController.Load();
        Singleton<UIController>.Instance.levelButtonsPanel.FillTable();

        SetSimulationSpeed(0.75f);
        GameState = GameStates.Menu;
        // A LevelNum of -1 means no level is loaded yet, which stops Escape from leaving the menu.
        LevelNum = -1;
    }

    private void Update()
    {

        // Clearing the brush whenever the left button is up lets GameTile pick a new paint
        // direction at the start of each drag.
        if (!Input.GetMouseButton(0))
        {
            CurrentBrush = TileTypes.Empty;
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape toggles between game and menu only while the camera animator is disabled.
            if (GameState == GameStates.Game && Singleton<CameraController>.Instance.cameraAnimator.enabled == false)
            {
                GameState = GameStates.Menu;
            }
            else if (GameState == GameStates.Menu && Singleton<CameraController>.Instance.cameraAnimator.enabled == false && LevelNum >= 0)
            {
                GameState = GameStates.Game;
            }
        }
    }

    public void PowerOn()
    {
        Debug.Log("Power On!");

        IsPower = true;

        ActualRules = new List<Rule>();

        StartCoroutine(Simulation());

        if (onPower != null)
        {
            onPower(true);
        }
    }

    public void PowerOff()
    {
        Debug.Log("Power Off!");

        IsPower = false;
        // Stopping every coroutine is what ends the Simulation loop.
        StopAllCoroutines();

        ActualRules = new List<Rule>();

        if (onPower != null)
        {
            onPower(false);
        }

        // The break threshold goes back to 6 on each power-off, undoing the +4 added each time a
        // gate breaks.
        CountBeforeBreak = 6;
        // A hard reset also clears stored charges and broken gates, which a soft reset during
        // simulation keeps.
        Singleton<LevelMaker>.Instance.ResetAll(true);
    }

    public void LoadLevel(int num)
    {
        PowerOff();
        if (onStartLevelLoading != null)
        {
            onStartLevelLoading();
        }

        LevelNum = num;
        IsLevelCompleted = false;

        CountBeforeBreak = 6;

        // The level is not built here; OnLevelRebuild does that when the table animation raises
        // onRebuildLevel.
        tableAnimation.StartAnimation();
    }

    private void OnLevelRebuild()
    {
        CurrentLevel = Singleton<LevelsManager>.Instance.GetLevel(LevelNum);
        Singleton<LevelMaker>.Instance.LoadLevel(CurrentLevel);

        if (onLevelLoaded != null)
        {
            onLevelLoaded(CurrentLevel);
        }
    }

    public void SetSimulationSpeed(float speed)
    {
        SimulationSpeed = speed;

        if (onSimulationSpeedChanged != null)
        {
            onSimulationSpeedChanged(SimulationSpeed);
        }
    }

    /// <summary>
    /// Needs six entries in ActualRules and in CurrentLevel.rules; the only call comes after the
    /// count reaches 6.
    /// </summary>
    private void CheckLevelComplete()
    {
        if (IsLevelCompleted)
        {
            return;
        }

        for (int i = 0; i < 6; i++)
        {
            if (!ActualRules[i].Check(CurrentLevel.rules[i]))
            {
                return;
            }
        }

        Debug.Log("Level Complete!");

        SoundsController.Play("level_complete");
        IsLevelCompleted = true;

        // Progress only moves forward: finishing level 2 with MaxOpenedLevel 2 unlocks 3 and
        // saves, while replaying an earlier level changes nothing.
        if (MaxOpenedLevel < LevelNum + 1)
        {
            MaxOpenedLevel = LevelNum + 1;
            SaveLoadController.Save();
        }
        if (onLevelComplete != null)
        {
            onLevelComplete();
        }
    }

    private IEnumerator Simulation()
    {
        
        while (true)
        {
            // A soft reset clears this tick's power but keeps charges, so storages and condensers
            // count across ticks.
            Singleton<LevelMaker>.Instance.ResetAll(false);

            Singleton<LevelMaker>.Instance.Batteries.ForEach(t => {
                // Power(false) means switching power on; the flag is a reverse flag.
                t.Power(false);
            });

            // Gates are rerun until none reports a change. Each rerun counts towards the gate's
            // switch limit, so an oscillating circuit eventually breaks a gate and stops.
            var changed = Singleton<LevelMaker>.Instance.Logics.FindAll(t => t.IsUpdated());

            while (changed.Count > 0)
            {
                Singleton<LevelMaker>.Instance.UpdateOldPowerState();

                foreach (var tile in changed)
                {
                    tile.SecondPass();
                }

                changed = Singleton<LevelMaker>.Instance.Logics.FindAll(t => t.IsUpdated());
            }

            // Each tick adds one test result until six exist; for example, at speed 0.75 the sixth
            // result arrives after about 4.5 s of ticks.
            if (ActualRules.Count < 6)
            {
                var actualRule = new Rule();
                actualRule.red = Singleton<LevelMaker>.Instance.Lamps.FindAll(t => t.IsPower && t.Info.tileType == TileTypes.LampRed).Count;
                actualRule.green = Singleton<LevelMaker>.Instance.Lamps.FindAll(t => t.IsPower && t.Info.tileType == TileTypes.LampGreen).Count;
                actualRule.blue = Singleton<LevelMaker>.Instance.Lamps.FindAll(t => t.IsPower && t.Info.tileType == TileTypes.LampBlue).Count;
                ActualRules.Add(actualRule);

                if (ActualRules[ActualRules.Count - 1].Check(CurrentLevel.rules[ActualRules.Count - 1]))
                {
                    SoundsController.Play("test_complete");
                }
            }

            if (ActualRules.Count == 6)
            {
                CheckLevelComplete();
            }
            // SimulationSpeed is the delay in seconds between ticks, so a smaller value runs
            // faster.
            yield return new WaitForSeconds(1 * SimulationSpeed);
        }
    }
}
