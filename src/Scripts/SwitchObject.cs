/*
 * On a left click while the mouse is over it, toggles the game's power and plays the "switch"
 * sound. Every frame it shows powerOn or powerOff to match the power state. Both do nothing while
 * no GameController instance exists.
 */
using UnityEngine;

public class SwitchObject : MonoBehaviour 
{
	public GameObject powerOn;
	public GameObject powerOff;

	private void OnMouseOver()
	{
		if (Input.GetMouseButtonDown (0)) 
		{
			if (Singleton<GameController>.IsInstance) {
				if (Singleton<GameController>.Instance.IsPower) {
					Singleton<GameController>.Instance.PowerOff ();
				} else {
					Singleton<GameController>.Instance.PowerOn ();
				}
				SoundsController.Play ("switch");
			}
		}

	}

	private void Update()
	{
		if (Singleton<GameController>.IsInstance) {
			powerOn.gameObject.SetActive (Singleton<GameController>.Instance.IsPower);
			powerOff.gameObject.SetActive (!Singleton<GameController>.Instance.IsPower);
		}
	}
}
