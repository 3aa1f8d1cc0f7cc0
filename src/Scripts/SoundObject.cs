/*
 * Plays one pooled sound through the attached AudioSource. SetCofig loads a SoundConfig into the
 * source, Play starts it at once or after the config's delay, and Update hands the object back to
 * SoundsController's pool once the source stops playing. Volume is the config volume scaled by the
 * environment or sound volume from the current options. It is computed again whenever the options
 * change.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SoundObject : MonoBehaviour 
{
	private AudioSource source;

	public SoundConfig Config 
	{
		get;
		private set;
	}

	private void Awake()
	{
		source = GetComponent<AudioSource> ();
		Singleton<OptionsController>.Instance.onOptionsChanged += OnOptionsApplied;
	}

	public void SetCofig(SoundConfig config)
	{
		source.Stop ();
		Config = config;
		if (config.type == SoundType.Single)
		{
			source.clip = config.clips [0];
		}
		if (config.type == SoundType.Random)
		{
			source.clip = config.clips [Random.Range(0, config.clips.Count)];
		}

		source.loop = config.isLoop;
		source.volume = config.volume
			* (Config.isEnviroment 
			? Singleton<OptionsController>.Instance.CurrentOptions.enviromentVolume 
			: Singleton<OptionsController>.Instance.CurrentOptions.soundVolume);
		// The config pitch is a spread around 1. For example, 0.1 gives a random pitch between 0.9
		// and 1.1.
		source.pitch = Random.Range (1f - config.pitch, 1f + config.pitch);
		source.panStereo = 0.1f;
		source.maxDistance = config.distance;
		source.rolloffMode = AudioRolloffMode.Linear;
		source.spatialBlend = Config.is3d ? 1 : 0;

	}

	public void Play()
	{
		if (Config.delay == 0) 
		{
			source.Play ();
		} else 
		{
			source.PlayDelayed (Config.delay);
		}
	}

	private void Update()
	{
		// FreeObject deactivates the object, so Update stops being called until the pool hands it
		// out again.
		if (!source.isPlaying)
		{
			Singleton<SoundsController>.Instance.FreeObject (this);
		}
	}

	public void Stop()
	{
		source.Stop ();
	}

	private void OnOptionsApplied(OptionsData optionsConfig)
	{
		if (source == null) 
		{
			return;
		}
		source.volume = Config.volume * (Config.isEnviroment ? optionsConfig.enviromentVolume : optionsConfig.soundVolume);
	}
}
