/*
 * Holds the serialized list of sound configs and queries it: the first config with an id (null if
 * none), all configs in a category, and the distinct category names.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class SoundsManager 
	: Singleton<SoundsManager>
{
	public List<SoundConfig> Configs;

	public SoundConfig GetConfigById(string id)
	{
		return Configs.Find(c => c.id == id);
	}

	public List<SoundConfig> GetConfigsByCategory(string category)
	{
		return Configs.FindAll(c => c.category == category);
	}

	public List<string> GetCategoryList()
	{
		var hash = new HashSet<string>();

		Configs.ForEach (c => hash.Add (c.category));

		var result = new List<string> (hash);
		return result;
	}
}
