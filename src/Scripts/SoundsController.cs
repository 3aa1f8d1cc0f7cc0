/*
 * Pools SoundObject instances and starts sounds by id. A request looks up the SoundConfig in
 * SoundsManager and refuses a once-only sound whose id is already active. It then takes an object
 * from the free stack or creates a new GameObject, configures and activates it, and plays it at
 * once or after placing it at a position or under a transform. When its source stops, a
 * SoundObject calls FreeObject, which moves it from the active list back to the stack.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class SoundsController 
	: Singleton<SoundsController> 
{
	private Stack<SoundObject> objects;
	private List<SoundObject> activeSounds;

	public static SoundObject Play(string soundId)
	{
		return Instance.PlaySound (soundId);
	}

	public static SoundObject Play(string soundId, Vector3 v)
	{
		return Instance.PlaySound (soundId, v);
	}

	public static SoundObject Play(string soundId, Transform t)
	{
		return Instance.PlaySound (soundId, t);
	}


	private void Awake()
	{
		objects = new Stack<SoundObject> ();
		activeSounds = new List<SoundObject> ();
	}

	private SoundObject GetObject()
	{
		SoundObject result;
		if (objects.Count > 0) 
		{
			result = objects.Pop ();
		} else 
		{
			var obj = new GameObject ("SoundObject", new Type[]{ typeof(SoundObject) });
			result = obj.GetComponent<SoundObject> ();
		}
		activeSounds.Add (result);
		return result;
	}

	public void FreeObject(SoundObject sound)
	{
		sound.Stop ();
		// Reparenting to the controller detaches sounds that were attached to a transform, so a
		// freed object is not moved or destroyed along with its old parent.
		sound.transform.parent = this.transform;
		sound.gameObject.SetActive (false);
		activeSounds.Remove (sound);
		objects.Push (sound);
	}


	private SoundObject PlaySound(string soundId, bool isPlay)
	{
		var config = Singleton<SoundsManager>.Instance.GetConfigById (soundId);
		if (config == null)
		{
			Debug.LogWarning ("Can't find sound: " + soundId);
			return null;
		}
		if (config.isOnceTime) 
		{
			if (activeSounds.Find (s => s.Config.id == config.id) != null) 
			{
				return null;
			}
		}
		var obj = GetObject ();
		obj.SetCofig(config);
		obj.gameObject.SetActive (true);
		if (isPlay)
			obj.Play ();

		return obj;

	}

	public SoundObject PlaySound(string soundId)
	{
		return PlaySound (soundId, true);
	}

	public SoundObject PlaySound(string soundId, Vector3 position)
	{
		// The object is configured but not yet played, so the position is set before playback
		// starts.
		var obj = PlaySound (soundId, false);
		if (obj == null)
		{
			return null;
		}
		obj.transform.position = position;
		obj.Play ();

		return obj;
	}

	public SoundObject PlaySound(string soundId, Transform t)
	{
		var obj = PlaySound (soundId, false);
		if (obj == null)
		{
			return null;
		}

		obj.transform.parent = t;
		obj.transform.localPosition = Vector3.zero;
		obj.Play ();

		return obj;
	}
}
