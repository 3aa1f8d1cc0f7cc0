/*
 * Saves and loads the highest opened level and the options in a binary file named chip.save under
 * Application.persistentDataPath. Save gathers the values into a SaveData under fixed names and
 * writes it. Load reads it back and pushes the values into GameController and OptionsController,
 * using defaults for names not found.
 */
using UnityEngine;
using System.IO;
using System;

public class SaveLoadController
{
    public static void Save()
    {
        Debug.Log("Saving...");

        SaveData data = new SaveData();
        data.SetInt("MaxLevel", Singleton<GameController>.Instance.MaxOpenedLevel);
        data.SetInt("ScreenWidth", Singleton<OptionsController>.Instance.CurrentOptions.screenWidth);
        data.SetInt("ScreenHeight", Singleton<OptionsController>.Instance.CurrentOptions.screenHeight);
        data.SetInt("IsFullScreen", BoolToInt(Singleton<OptionsController>.Instance.CurrentOptions.isFullScreen));
        data.SetFloat("SoundVolume", Singleton<OptionsController>.Instance.CurrentOptions.soundVolume);
        data.SetFloat("EnviromentVolume", Singleton<OptionsController>.Instance.CurrentOptions.enviromentVolume);

        try
        {
            // Any exception while creating or writing the file is caught and dropped, so Save
            // reports nothing when it fails.
            FileStream file = File.Create(Application.persistentDataPath + "/chip.save");
            BinaryWriter writer = new BinaryWriter(file);
            WriteData(writer, data);
            writer.Close();
        }
        catch (Exception)
        {

        }
    }

    public static void Load()
    {
        Debug.Log("Loading...");

        SaveData data = new SaveData();

        if (File.Exists(Application.persistentDataPath + "/chip.save"))
        {
            try
            {
                FileStream file = File.Open(Application.persistentDataPath + "/chip.save", FileMode.Open);
                BinaryReader reader = new BinaryReader(file);
                // The reader is closed in finally whether or not ReadData succeeds.
                try
                {
                    data = ReadData(reader);
                }
                finally
                {
                    reader.Close();
                }
            }
            catch (Exception)
            {

            }
        }

        // data stays the empty SaveData when the file is missing or reading fails, so every value
        // falls back to its default, such as level 0.
        Singleton<GameController>.Instance.MaxOpenedLevel = data.GetInt("MaxLevel", 0);
        OptionsData op = new OptionsData();

        op.screenWidth = data.GetInt("ScreenWidth", op.screenWidth);
        op.screenHeight = data.GetInt("ScreenHeight", op.screenHeight);
        // BoolToInt stores 1 or 0; IntToBool treats any value other than 1 as false.
        op.isFullScreen = IntToBool(data.GetInt("IsFullScreen", 0));
        op.soundVolume = data.GetFloat("SoundVolume", op.soundVolume);
        op.enviromentVolume = data.GetFloat("EnviromentVolume", op.enviromentVolume);
        // This always applies the screen mode, even when there is no save file.
        Singleton<OptionsController>.Instance.SetData(op);
    }

    public static int BoolToInt(bool v)
    {
        return v ? 1 : 0;
    }

    public static bool IntToBool(int v)
    {
        return v == 1;
    }

    /// <summary>
    /// Layout is an Int32 count, then that many length-prefixed names, each followed by an Int32;
    /// then a second count and name/Single pairs.
    /// </summary>
    private static void WriteData(BinaryWriter writer, SaveData data)
    {
        writer.Write(data.intValues.Count);
        foreach (var pair in data.intValues)
        {
            writer.Write(pair.Key);
            writer.Write(pair.Value);
        }

        writer.Write(data.floatValues.Count);
        foreach (var pair in data.floatValues)
        {
            writer.Write(pair.Key);
            writer.Write(pair.Value);
        }
    }

    /// <summary>
    /// Must read in exactly the order WriteData writes.
    /// </summary>
    private static SaveData ReadData(BinaryReader reader)
    {
        SaveData data = new SaveData();

        int intCount = reader.ReadInt32();
        for (int i = 0; i < intCount; i++)
        {
            string name = reader.ReadString();
            data.SetInt(name, reader.ReadInt32());
        }

        int floatCount = reader.ReadInt32();
        for (int i = 0; i < floatCount; i++)
        {
            string name = reader.ReadString();
            data.SetFloat(name, reader.ReadSingle());
        }

        return data;
    }
}
