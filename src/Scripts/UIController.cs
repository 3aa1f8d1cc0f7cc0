/*
 * Drives the menu UI. It switches among the level list, options and confirmation dialog panels,
 * and updates a hint text every frame. In Awake it subscribes to GameController's level-loaded and
 * loading-started events, which pass the level to the debug panel or clear it with HideAll. Each
 * confirmation dialog takes a yes callback and a no callback, and both bring the level list back.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class UIController 
	: Singleton<UIController> 
{

	public LevelButtonsPanel levelButtonsPanel;
	public DialogPanel dialogPanel;
	public OptionsPanel optionsPanel;
	public DebugPanel debugPanel;

	public Text hintText;

	protected override void Awake()
	{
		Singleton<GameController>.Instance.onLevelLoaded += OnLevelLoaded;
		Singleton<GameController>.Instance.onStartLevelLoading += OnStartLoading;
	}

	// Use this for initialization
	void Start () 
	{
		dialogPanel.Hide ();
		optionsPanel.Hide ();
		levelButtonsPanel.Show ();
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Shows a 3D button's hint for 0.2 s after its hover time. Otherwise it shows the local
		// clock as zero-padded hours and minutes, so 9:05 becomes "09:05".
		if (Time.time - Button3D.HoverTime < 0.2f) 
		{
			hintText.text = Button3D.HintText;
		} else 
		{
			var time = DateTime.Now;
			hintText.text = string.Format ("{0:D2}:{1:D2}", time.Hour, time.Minute);
		}
	}

	public void OnOptionsClick()
	{
		dialogPanel.Hide ();
		levelButtonsPanel.Hide ();
		optionsPanel.Show ();
	}

	public void OnLevelsClick()
	{
		dialogPanel.Hide ();
		optionsPanel.Hide ();
		levelButtonsPanel.Show ();
	}

	public void ShowNextLevelDialog(int num)
	{
		levelButtonsPanel.Hide ();
		dialogPanel.SetData ("Do you really want to load another level?", 
			() => 
			{
				Singleton<GameController>.Instance.LoadLevel(num);
				Singleton<GameController>.Instance.GameState = GameStates.Game; 
				levelButtonsPanel.Show();
			}, 
			() => 
			{
				levelButtonsPanel.Show();
			});
		dialogPanel.Show ();
	}

	public void ShowExitDialog()
	{
		levelButtonsPanel.Hide ();
		optionsPanel.Hide ();
		dialogPanel.SetData ("Do you really want to exit?", 
			() => 
			{
				levelButtonsPanel.Show();
				Application.Quit();
			}, 
			() => 
			{
				levelButtonsPanel.Show();
			});
		dialogPanel.Show ();
	}



		

	private void OnLevelLoaded(Level level)
	{
		debugPanel.SetLevel (level);
	}



	private void OnStartLoading()
	{
		debugPanel.HideAll ();
	}
}
