/*
 * Fires the Animator's loading trigger, and passes OnRebuildLevel calls on to onRebuildLevel
 * subscribers, doing nothing when there are none.
 */
using UnityEngine;
using System;

public class TableAnimation : MonoBehaviour 
{
	private Animator meAnimator;

	public event Action onRebuildLevel;

	// Use this for initialization
	private void Awake () 
	{
		meAnimator = this.GetComponent<Animator> ();
	}

	public void StartAnimation()
	{
		meAnimator.SetTrigger ("IsLoading");
	}

	public void OnRebuildLevel()
	{
		if (onRebuildLevel != null) onRebuildLevel ();
	}




}
