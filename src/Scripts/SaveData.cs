/*
 * Named int and float settings kept in two dictionaries. Getters return the given default for a
 * missing name. Setters add the name or overwrite it, so setting the same name twice keeps the
 * last value.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class SaveData
{
    /// <summary>
    /// Ints and floats are stored apart, so one name can hold a value of each kind.
    /// </summary>
    public Dictionary<string, int> intValues = new Dictionary<string, int>();
    public Dictionary<string, float> floatValues = new Dictionary<string, float>();

    public int GetInt(string name, int defaultValue)
    {
        if (intValues.ContainsKey(name))
        {
            return intValues[name];
        }
        else
        {
            return defaultValue;
        }
    }

    public float GetFloat(string name, float defaultValue)
    {
        if (floatValues.ContainsKey(name))
        {
            return floatValues[name];
        }
        else
        {
            return defaultValue;
        }
    }

    public void SetInt(string name, int value)
    {
        if (intValues.ContainsKey(name))
        {
            intValues[name] = value;
        }
        else
        {
            intValues.Add(name, value);
        }
    }

    public void SetFloat(string name, float value)
    {
        if (floatValues.ContainsKey(name))
        {
            floatValues[name] = value;
        }
        else
        {
            floatValues.Add(name, value);
        }
    }
}
