/*
 * Keeps first-launch, sound and viewed-painting flags in PlayerPrefs, loading launch and sound
 * settings in Awake and applying sound through the global AudioListener volume.
 */
using System;
using UnityEngine;

public class DataManager : MonoBehaviour
{
    private const string firstPlayKey = "First_Play";
    private const string soundKey = "Sound_Enabled";
    /// <summary>
    /// Formatted with a painting's trackable name, giving one key per painting.
    /// </summary>
    private const string paintingKey = "Viewed_Painting_{0}";

    public static bool firstPlay = true;
    public static bool soundOn = true;

    private void Awake()
    {
        LoadMiscSettings();
        LoadSoundSettings();
    }

    public static void EraseAllData()
    {
        PlayerPrefs.DeleteAll();
        Application.Quit();
    }

    public static void RecordPaintingView(Painting painting)
    {
        string key = string.Format(paintingKey, painting.trackableName);
        //record painting found
        PlayerPrefs.SetInt(key, 1);
        Debug.Log("Viewed painting: " + painting.trackableName);
    }
    
    public static bool HasViewedPainting(Painting painting)
    {
        string key = string.Format(paintingKey, painting.trackableName);
        
        // Only the key's presence counts, not its stored value.
        return PlayerPrefs.HasKey(key);
    }
    
    public static int GetUnlockedPaintingsCount()
    {
        Painting[] paintings = UICollection.instance.paintings;
        int collected = 0;
        foreach (Painting painting in paintings)
        {
            if (HasViewedPainting(painting))
                collected++;
        }
        return collected;
    }

    static void LoadMiscSettings()
    {
        // True only on a run without the key; the key is written straight away, so the next launch
        // reads false.
        firstPlay = !PlayerPrefs.HasKey(firstPlayKey);
        
        if(firstPlay)
            PlayerPrefs.SetInt(firstPlayKey, 1);
    }

    public static void ToggleSound()
    {
        soundOn = !soundOn;

        ApplySoundSettings();
    }

    static void LoadSoundSettings()
    {
        // With no stored value soundOn keeps its default of true; the setting is then applied and
        // saved either way.
        if (PlayerPrefs.HasKey(soundKey))
        {
            int soundSetting = PlayerPrefs.GetInt(soundKey);
            soundOn = Convert.ToBoolean(soundSetting);
        }

        ApplySoundSettings();
    }

    static void ApplySoundSettings()
    {
        AudioListener.volume = soundOn ? 1f : 0f;
        PlayerPrefs.SetInt(soundKey, soundOn ? 1 : 0);
        PlayerPrefs.Save();
    }

}
