/*
 * Keeps the mod's files on disk in the shape the rest of the script reads, and turns vision
 * effects on and off. The settings file beside the script is created with default keys or brought
 * up to date, then read into the toggle and modifier key fields. Entries in the clothing JSON that
 * lack a Type get one before the constructor parses them. ToggleVisionEffect is where the toggles
 * set the night and thermal vision natives.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GTA;
using GTA.Native;
using Newtonsoft.Json;
using Keys = System.Windows.Forms.Keys;

public partial class WearableControl
{
    /// <summary>
    /// Applies the given vision effect
    /// </summary>
    /// <param name="effect">The effect that was defined</param>
    private void ToggleVisionEffect(VisionEffect effect)
    {
        // Each case sets both natives, so at most one of night vision and thermal vision is left
        // on; a value outside the three named members changes neither.
        switch (effect)
        {
            case VisionEffect.None:
                GTA.Native.Function.Call(Hash.SET_NIGHTVISION, false);
                GTA.Native.Function.Call(Hash.SET_SEETHROUGH, false);
                break;
            case VisionEffect.NightVision:
                GTA.Native.Function.Call(Hash.SET_NIGHTVISION, true);
                GTA.Native.Function.Call(Hash.SET_SEETHROUGH, false);
                break;
            case VisionEffect.ThermalVision:
                GTA.Native.Function.Call(Hash.SET_NIGHTVISION, false);
                GTA.Native.Function.Call(Hash.SET_SEETHROUGH, true);
                break;
        }
    }

    private void EnsureSettingsFileExists()
    {
        // The file sits beside the script assembly; LoadSettings builds the same path, so the two
        // must stay in step.
        string iniFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WearableControl.ini");

        if (!File.Exists(iniFilePath))
        {
            // A missing file gets all three sections with the same keys LoadSettings falls back to
            // when a value is absent.
            using (StreamWriter writer = File.CreateText(iniFilePath))
            {
                writer.WriteLine("[Hats]");
                writer.WriteLine("ToggleKey=N");
                writer.WriteLine("; Possible ModifierKeys: None, Shift, Control, Alt");
                writer.WriteLine("ModifierKey=None");
                writer.WriteLine("[Mask]");
                writer.WriteLine("ToggleKey=K");
                writer.WriteLine("; Possible ModifierKeys: None, Shift, Control, Alt");
                writer.WriteLine("ModifierKey=None");
                writer.WriteLine("[Menu]");
                writer.WriteLine("ToggleKey=F7");
                writer.WriteLine("; Possible ModifierKeys: None, Shift, Control, Alt");
                writer.WriteLine("ModifierKey=None");
            }
        }
        else
        {
            //check if the file matches the updated structure
            string fileContent = File.ReadAllText(iniFilePath);

            //handle renaming from [Settings] to [Hats]
            fileContent = fileContent.Replace("[Settings]", "[Hats]");

            //add [Menu] section if not present
            if (!fileContent.Contains("[Menu]"))
            {
                // The leading newline keeps the appended section from joining the old file's last
                // line when that line has no trailing break.
                fileContent += Environment.NewLine;
                fileContent += "[Menu]" + Environment.NewLine;
                fileContent += "ToggleKey=F7" + Environment.NewLine;
                fileContent += "; Possible ModifierKeys: None, Shift, Control, Alt" + Environment.NewLine;
                fileContent += "ModifierKey=None" + Environment.NewLine;
            }

            // The file is written back on every call, even when neither migration changed
            // anything.
            File.WriteAllText(iniFilePath, fileContent);
        }
    }

    private void LoadSettings()
    {
        string iniFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WearableControl.ini");

        // Any key missing from the file yields the default passed in its GetValue call, so an
        // older file without a [Menu] section would still bind F7.
        ScriptSettings settings = ScriptSettings.Load(iniFilePath);

        //hats settings
        _hatToggleKey = settings.GetValue<Keys>("Hats", "ToggleKey", Keys.N);
        _hatModifierKey = settings.GetValue<Keys>("Hats", "ModifierKey", Keys.None);

        //mask settings
        _maskToggleKey = settings.GetValue<Keys>("Mask", "ToggleKey", Keys.K);
        _maskModifierKey = settings.GetValue<Keys>("Mask", "ModifierKey", Keys.None);

        //menu settings
        _menuToggleKey = settings.GetValue<Keys>("Menu", "ToggleKey", Keys.F7);
        _menuModifierKey = settings.GetValue<Keys>("Menu", "ModifierKey", Keys.None);
    }

    /// <summary>
    /// Entries are read as plain dictionaries so every field, known or not, survives the round
    /// trip. Only entries with no Type key gain Type Hat, which is also the value ConvertToClothing
    /// falls back to. The file is rewritten indented whether or not anything was added.
    /// </summary>
    public void UpdateJsonDataWithType()
    {
        var pathToDataFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WearableControlData.json");
        var jsonString = File.ReadAllText(pathToDataFile);

        // Deserialize to a dynamic list to check and add "Type"
        var data = JsonConvert.DeserializeObject<List<Dictionary<string, object>>>(jsonString);

        foreach (var clothing in data)
        {
            if (!clothing.ContainsKey("Type"))
            {
                clothing["Type"] = "Hat";
            }
        }

        // Serialize back to JSON
        var updatedJsonString = JsonConvert.SerializeObject(data, Formatting.Indented);

        // Write the updated JSON back to the file
        File.WriteAllText(pathToDataFile, updatedJsonString);
    }
}
