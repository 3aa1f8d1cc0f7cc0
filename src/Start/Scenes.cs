/*
 * Builds each scene from nothing in code: Game and Editor first call Engine.Reset, then create
 * game objects, add components and set every field and button listener by hand. Because Reset puts
 * the engine back into loading, none of these components gets Awake until the next Engine.Frame,
 * so every field set here is already in place by then. Both scenes share Board, which reads the
 * level list from levels.json and has LevelMaker build the tile grid from a prefab of the scene's
 * own Tile type. Small helpers make named child objects under a parent, each with one component,
 * as a MeshRenderer part, or as six numbered children at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;
using UnityEngine;
using UnityEngine.UI;

// The game's two scenes, built in code as the scene files hold them.
public static class Scenes
{
    /// <summary>
    /// Besides the board, the play scene gets the controllers, seven one-shot sounds and one
    /// looping ambient sound, the camera rig, the animated table, the 3D buttons, and the UI tree
    /// under the UI object.
    /// </summary>
    public static void Game()
    {
        // Reset must come first: it clears the previous scene and sets the engine to defer Awake,
        // so the references wired below exist before any Awake reads them.
        Engine.Reset();
        var game = new GameObject("GameController").AddComponent<GameController>();
        // The options start as a new OptionsData, with whatever defaults that type gives.
        new GameObject("OptionsController").AddComponent<OptionsController>().CurrentOptions = new OptionsData();
        new GameObject("SoundsController").AddComponent<SoundsController>();
        var sounds = new GameObject("SoundsManager").AddComponent<SoundsManager>();
        sounds.Configs = new List<SoundConfig>();
        // Each of these ids gets a config in the game group; the ambient config added below is the
        // only one in the environment group and the only loop.
        foreach (var id in new[] { "ui_button_click", "ui_button_hover", "placing", "ui_error", "switch", "test_complete", "level_complete" })
        {
            sounds.Configs.Add(new SoundConfig("game") { id = id });
        }
        sounds.Configs.Add(new SoundConfig("environment") { id = "ambient", isLoop = true, isEnviroment = true });
        new GameObject("Ambient").AddComponent<PlayOnStart>().soundId = "ambient";
        new GameObject("GameConsole").AddComponent<GameConsole>();
        new GameObject("FPSCounter").AddComponent<FPSCounter>();

        Board<GameTile>();

        var cameraRig = new GameObject("CameraRig", typeof(Animator), typeof(CameraController));
        var cameraController = cameraRig.GetComponent<CameraController>();
        cameraController.cameraAnimator = cameraRig.GetComponent<Animator>();
        // With a length of 1, a change of the IsMenu bool plays this clip, and the first frame at
        // least one second later sends FreeCamera to the rig's components; a change at time 10
        // sends it at time 11 or later.
        cameraController.cameraAnimator.SetClip("IsMenu", 1, "FreeCamera");
        cameraController.cameraObject = Node("Camera", cameraRig.transform);

        var table = new GameObject("Table", typeof(Animator), typeof(TableAnimation));
        // In the same way, a change of IsLoading sends OnRebuildLevel to the table's own
        // components, TableAnimation among them, one second later.
        table.GetComponent<Animator>().SetClip("IsLoading", 1, "OnRebuildLevel");
        game.tableAnimation = table.GetComponent<TableAnimation>();

        // The y argument becomes world z, which is the axis the engine's pointer test compares
        // with the second pointer coordinate.
        Place3DButton<NextLevelButton>("NextLevelButton", 36, 5, "Next level");
        // Each tuple gives a speed and its row in column 36; the speed field is set on the
        // component that Place3DButton returns.
        foreach (var (speed, y) in new[] { (0.25f, 1), (0.75f, 2), (1.5f, 3) })
        {
            Place3DButton<SimulationSpeedButton>("Speed" + speed, 36, y, "Simulation speed " + speed).speed = speed;
        }

        var ui = new GameObject("UI").AddComponent<UIController>();
        ui.hintText = Make<Text>("Hint", ui.transform);
        Make<Button>("Levels", ui.transform).onClick.AddListener(ui.OnLevelsClick);
        Make<Button>("Options", ui.transform).onClick.AddListener(ui.OnOptionsClick);
        Make<Button>("Exit", ui.transform).onClick.AddListener(ui.ShowExitDialog);

        var levels = ui.levelButtonsPanel = Make<LevelButtonsPanel>("LevelButtonsPanel", ui.transform);
        // The panel has exactly fifteen level buttons, LevelButton1 to LevelButton15, and each one
        // holds a Text child and two images, with Lock going into iconImage2.
        levels.levelButtons = new ButtonExtended[15];
        for (int i = 0; i < levels.levelButtons.Length; i++)
        {
            var button = levels.levelButtons[i] = Make<ButtonExtended>("LevelButton" + (i + 1), levels.transform);
            Make<Text>("Text", button.transform);
            button.iconImage = Make<Image>("Icon", button.transform);
            button.iconImage2 = Make<Image>("Lock", button.transform);
        }
        levels.nextButton = Make<Button>("Next", levels.transform);
        levels.prevButton = Make<Button>("Prev", levels.transform);
        // The texture is created blank at 140 x 80; nothing here draws into it.
        levels.levelsTextures = new Texture2D(140, 80);

        var dialog = ui.dialogPanel = Make<DialogPanel>("DialogPanel", ui.transform);
        dialog.dialogText = Make<Text>("Message", dialog.transform);
        dialog.yesButton = Make<Button>("Yes", dialog.transform);
        dialog.noButton = Make<Button>("No", dialog.transform);

        var options = ui.optionsPanel = Make<OptionsPanel>("OptionsPanel", ui.transform);
        options.resolutionDropdown = Make<Dropdown>("Resolution", options.transform);
        options.fullscreenTogle = Make<Toggle>("Fullscreen", options.transform);
        options.soundSlider = Make<Slider>("Sound", options.transform);
        options.enviromentSldier = Make<Slider>("Environment", options.transform);
        options.applyButton = Make<Button>("Apply", options.transform);
        options.resetButton = Make<Button>("Reset", options.transform);

        var debug = ui.debugPanel = Make<DebugPanel>("DebugPanel", ui.transform);
        // Each debug field gets six marks named from its prefix, such as Correct1 to Correct6 or
        // Line1.1 to Line1.6.
        debug.correctTests = Marks("Correct", debug.transform);
        debug.wrongTests = Marks("Wrong", debug.transform);
        debug.line1 = Marks("Line1.", debug.transform);
        debug.line2 = Marks("Line2.", debug.transform);
        debug.line3 = Marks("Line3.", debug.transform);
        debug.line4 = Marks("Line4.", debug.transform);
        debug.line5 = Marks("Line5.", debug.transform);
        debug.line6 = Marks("Line6.", debug.transform);
    }

    /// <summary>
    /// The editor scene has the same board, but built from EditorTile, plus the LevelEditorPlay
    /// controls; none of the game's sound, camera, table or UI objects are made here.
    /// </summary>
    public static void Editor()
    {
        Engine.Reset();
        Board<EditorTile>();

        var editor = new GameObject("LevelEditor").AddComponent<LevelEditorPlay>();
        editor.levelText = Make<Text>("LevelText", editor.transform);
        editor.typeText = Make<Text>("TypeText", editor.transform);
        editor.positionText = Make<Text>("PositionText", editor.transform);
        editor.levelSlider = Make<Slider>("Level", editor.transform);
        // The lambda drops the slider's value and calls LevelChanged without an argument.
        editor.levelSlider.onValueChanged.AddListener(value => editor.LevelChanged());
        // This gives six rows of six toggles, named Rule1.1 to Rule6.6.
        editor.toggles1 = Toggles(1, editor.transform);
        editor.toggles2 = Toggles(2, editor.transform);
        editor.toggles3 = Toggles(3, editor.transform);
        editor.toggles4 = Toggles(4, editor.transform);
        editor.toggles5 = Toggles(5, editor.transform);
        editor.toggles6 = Toggles(6, editor.transform);
        Make<Button>("Save", editor.transform).onClick.AddListener(editor.SaveLevel);
        Make<Button>("SaveToBuffer", editor.transform).onClick.AddListener(editor.SaveLevelToBuffer);
        Make<Button>("LoadFromBuffer", editor.transform).onClick.AddListener(editor.LoadLevelFromBuffer);
        Make<Button>("MakeItCool", editor.transform).onClick.AddListener(editor.MakeItCool);
        // There is one button per TileTypes value, named after that value and selecting it as an
        // int; a foreach variable is new on each pass, so each lambda keeps its own type.
        foreach (TileTypes type in Enum.GetValues(typeof(TileTypes)))
        {
            Make<Button>(type.ToString(), editor.transform).onClick.AddListener(() => editor.SelectType((int)type));
        }
    }

    // The level list and the board of 35 x 20 tiles made from the tile prefab, which is then removed.
    private static void Board<T>() where T : Tile
    {
        // The options let the deserializer fill public fields as well as properties, and read enum
        // values from their names; levels.json must be in the program's base directory, and if it
        // is missing, ReadAllText throws and the scene build stops.
        var json = new JsonSerializerOptions { IncludeFields = true, Converters = { new JsonStringEnumConverter() } };
        var levels = new GameObject("LevelsManager").AddComponent<LevelsManager>();
        levels.levels = JsonSerializer.Deserialize<List<Level>>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "levels.json")), json);

        var maker = new GameObject("LevelMaker").AddComponent<LevelMaker>();
        maker.tileObject = TilePrefab<T>();
        maker.CreateGrid();
        // The prefab is destroyed only after CreateGrid returns; because the engine's destroy
        // takes effect at once and Awake waits for the first frame, the prefab's own Tile never
        // gets Awake or Start.
        UnityEngine.Object.DestroyImmediate(maker.tileObject);
    }

    private static GameObject TilePrefab<T>() where T : Tile
    {
        // The BoxCollider on the tile root lets the engine's pointer test pick the tile by its
        // rounded x and z.
        var tile = new GameObject("Tile", typeof(BoxCollider), typeof(T)).GetComponent<T>();
        var root = tile.transform;
        tile.emptyCell = Part("EmptyCell", root);
        tile.emptyBase = Part("EmptyBase", root);
        tile.cellBase = Part("CellBase", root);
        tile.childBase = Part("ChildBase", root);
        tile.battery = Part("Battery", root);
        // Each lamp is a grandchild of the tile: the lamp field holds the inner object, not its
        // holder.
        tile.redLamp = Part("RedLamp", Part("RedLampHolder", root).transform);
        tile.greenLamp = Part("GreenLamp", Part("GreenLampHolder", root).transform);
        tile.blueLamp = Part("BlueLamp", Part("BlueLampHolder", root).transform);
        tile.storage1Object = Part("Storage", root);
        tile.condenserObject = Part("Condenser", root);
        tile.orObject = Part("Or", root);
        tile.andObject = Part("And", root);
        tile.xorObject = Part("Xor", root);
        tile.brokenObject = Part("Broken", root);
        // The broken part is the only part that starts inactive.
        tile.brokenObject.SetActive(false);
        tile.solderObject = Part("Solder", root);
        tile.solderUp = Part("SolderUp", tile.solderObject.transform);
        tile.solderDown = Part("SolderDown", tile.solderObject.transform);
        tile.solderLeft = Part("SolderLeft", tile.solderObject.transform);
        tile.solderRight = Part("SolderRight", tile.solderObject.transform);
        tile.solderCenter = Part("SolderCenter", tile.solderObject.transform);

        tile.switchObject = Part("Switch", root);
        // The switch is raised to local height 1, so where it shares x and z with the tile's own
        // collider, the pointer test picks the switch because it has the greater y (1 against the
        // tile's 0).
        tile.switchObject.transform.localPosition = new Vector3(0, 1, 0);
        var switchObject = tile.switchObject.AddComponent<SwitchObject>();
        tile.switchObject.AddComponent<BoxCollider>();
        switchObject.powerOn = Part("PowerOn", switchObject.transform);
        switchObject.powerOff = Part("PowerOff", switchObject.transform);

        // The arrays are empty and the materials carry no data, so these assignments only keep the
        // fields from being null.
        tile.solidMaterials = new Material[0];
        tile.baseMaterials = new Material[0];
        tile.lampDefRed = new Material();
        tile.lampDefGreen = new Material();
        tile.lampDefBlue = new Material();
        tile.lampRed = new Material();
        tile.lampGreen = new Material();
        tile.lampBlue = new Material();
        tile.solderDef = new Material();
        tile.solderPower = new Material();
        return tile.gameObject;
    }

    /// <summary>
    /// Returns the typed component so that a caller can set fields of that type, as the speed
    /// buttons do.
    /// </summary>
    private static T Place3DButton<T>(string name, int x, int y, string hint) where T : Button3D
    {
        var button = new GameObject(name, typeof(MeshRenderer), typeof(T)).GetComponent<T>();
        button.transform.position = new Vector3(x, 0, y);
        button.hintText = hint;
        button.enableMaterial = new Material();
        button.hoveredMaterial = new Material();
        button.disableMaterial = new Material();
        return button;
    }

    /// <summary>
    /// A part is a named child with only a MeshRenderer; the result is the child object, not the
    /// renderer.
    /// </summary>
    private static GameObject Part(string name, Transform parent)
    {
        return Make<MeshRenderer>(name, parent).gameObject;
    }

    private static T Make<T>(string name, Transform parent) where T : Component
    {
        return Node(name, parent).AddComponent<T>();
    }

    /// <summary>
    /// SetParent keeps the world position, so the new node stays at world (0, 0, 0), and its local
    /// position is minus the parent's world position.
    /// </summary>
    private static GameObject Node(string name, Transform parent)
    {
        var gameObject = new GameObject(name);
        gameObject.transform.SetParent(parent);
        return gameObject;
    }

    private static GameObject[] Marks(string name, Transform parent)
    {
        // Always six children, named name1 to name6, all made by the same Node call.
        var marks = new GameObject[6];
        for (int i = 0; i < marks.Length; i++)
        {
            marks[i] = Node(name + (i + 1), parent);
        }
        return marks;
    }

    private static Toggle[] Toggles(int line, Transform parent)
    {
        var toggles = new Toggle[6];
        for (int i = 0; i < toggles.Length; i++)
        {
            toggles[i] = Make<Toggle>("Rule" + line + "." + (i + 1), parent);
        }
        return toggles;
    }
}
