/*
 * 3D button that moves to the next level. It is disabled on awake and on every level load, and
 * level completion enables it unless the current level is the last. On press it loads the next
 * level and disables itself.
 */
using UnityEngine;

public class NextLevelButton : Button3D
{
    protected override void Awake()
    {
        base.Awake();
        IsActive = false;

        Singleton<GameController>.Instance.onLevelLoaded += OnLevelLoaded;
        Singleton<GameController>.Instance.onLevelComplete += OnLevelComplete;
    }

    private void OnLevelLoaded(Level level)
    {
        meRenderer.sharedMaterial = disableMaterial;
        IsActive = false;
    }

    private void OnLevelComplete()
    {
        if (Singleton<GameController>.Instance.LevelNum < GameController.MaxLevel)
        {
            meRenderer.sharedMaterial = enableMaterial;
            IsActive = true;
        }
    }

    protected override void OnPress()
    {
        base.OnPress();
        Singleton<GameController>.Instance.LoadLevel(Singleton<GameController>.Instance.LevelNum + 1);
        meRenderer.sharedMaterial = disableMaterial;
        IsActive = false;
    }
}
