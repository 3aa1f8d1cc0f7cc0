/*
 * Level-select form that shows fifteen level buttons per page and pages through them with next and
 * previous buttons that change offset. Each refresh relabels the buttons and unlocks those within
 * both the last level and the highest opened one. It also paints tile previews of the page's
 * levels into a shared texture. The table refreshes whenever the game enters the menu state.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelButtonsPanel : Form
{
    public ButtonExtended[] levelButtons;
    public Button nextButton;
    public Button prevButton;
    public Texture2D levelsTextures;

    private int offset = 0;

    private void Awake()
    {
        foreach (var bt in levelButtons)
        {
            bt.onClickId += OnClickLevelButton;
        }

        nextButton.onClick.AddListener(OnClickNext);
        prevButton.onClick.AddListener(OnClickPrev);

        Singleton<GameController>.Instance.onGameStateChanged += OnGameStateChanged;
    }

    public void FillTable()
    {
        BakeLevelsToTexture();

        // offset stays between 0 and 3 because next is disabled at 3 and previous at 0, which
        // gives four pages.
        nextButton.interactable = offset < 3;
        prevButton.interactable = offset > 0;

        for (int i = 0; i < levelButtons.Length; i++)
        {
            // For example, page offset 2 and button 4 give level index 34, labelled "Level 35".
            int levelNum = i + 15 * offset;

            levelButtons[i].buttonText.text = "Level " + (levelNum + 1);
            levelButtons[i].id = levelNum;

            // Unlocked buttons show iconImage; locked ones are disabled and show iconImage2
            // instead.
            if (levelNum <= GameController.MaxLevel && levelNum <= Singleton<GameController>.Instance.MaxOpenedLevel)
            {
                levelButtons[i].interactable = true;
                levelButtons[i].iconImage.gameObject.SetActive(true);
                levelButtons[i].iconImage2.gameObject.SetActive(false);
            }
            else
            {
                levelButtons[i].interactable = false;
                levelButtons[i].iconImage.gameObject.SetActive(false);
                levelButtons[i].iconImage2.gameObject.SetActive(true);
            }
        }
    }

    private void OnClickLevelButton(int id)
    {
        Singleton<UIController>.Instance.ShowNextLevelDialog(id);
    }

    private void OnClickNext()
    {
        offset++;
        FillTable();
    }

    private void OnClickPrev()
    {
        offset--;
        FillTable();
    }

    private void OnGameStateChanged(GameStates state)
    {
        if (state == GameStates.Menu)
            FillTable();
    }

    private void BakeLevelsToTexture()
    {
        Color chipColor = Color.white;
        Color emptyColor = new Color(1, 1, 1, 0.4f);

        for (int y = 0; y < 4; y++)
        {
            for (int x = 0; x < 4; x++)
            {
                // Preview slot (x, y) in the 4 by 4 layout reads level x + 4y of the current page.
                var level = Singleton<LevelsManager>.Instance.GetLevel(x + y * 4 + 15 * offset);

                var pixels = new Color32[GameController.GridXSize * GameController.GridYSize];
                foreach (var tile in level.tiles)
                {
                    // Empty tiles are painted translucent white and every other tile opaque white,
                    // one pixel per grid cell.
                    pixels[tile.position.x + tile.position.y * GameController.GridXSize] = tile.tileType == TileTypes.Empty ? emptyColor : chipColor;
                }

                // Each level fills a GridXSize by GridYSize block whose corner depends on its
                // slot; Apply uploads the changed pixels.
                levelsTextures.SetPixels32(GameController.GridXSize * x, GameController.GridYSize * y, GameController.GridXSize, GameController.GridYSize, pixels);
                levelsTextures.Apply();
            }
        }
    }
}
